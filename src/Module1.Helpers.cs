/*
 * Turns chart formatting read through the Open XML SDK into packed colors, brush records and
 * pointer-based structs, and finds the SDK assembly when the runtime cannot. A color is a uint
 * with red in the low byte, then green, then blue, and a top byte of 0xFF unless an alpha is read.
 * FillShapeBrush chooses a solid or gradient fill and passes it to FillSolidBrush or
 * FillGradientBrush, which read the first color child present in a fixed order. The resolver only
 * helps if HookDomain registers it before the first SDK type is needed.
 */
using ChartsWindows;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Charts;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

internal sealed partial class Module1
{
	/// <summary>
	/// Handles AssemblyResolve for any name starting with "DocumentFormat.OpenXml" by probing the
	/// directory returned by L_IntGetResourceDirectory. Returning null tells the runtime this
	/// handler cannot supply the assembly, so the load fails or goes to another handler.
	/// </summary>
	internal unsafe static Assembly ResolveOpenXmlAssembly(object sender, ResolveEventArgs args)
	{
		if (args.Name.StartsWith("DocumentFormat.OpenXml"))
		{
			char* resourceDirectory = L_IntGetResourceDirectory(default(L_LEADResourceDirectory));
			if (resourceDirectory != null)
			{
				string assemblyPath = System.IO.Path.Combine(new string(resourceDirectory), "DocumentFormat.OpenXml.dll");
				Assembly assembly = null;
				if (File.Exists(assemblyPath))
				{
					assembly = Assembly.LoadFrom(assemblyPath);
				}
				else
				{
					// Lowercasing the whole path lets Contains and Replace match one directory
					// segment whatever its casing, and that segment is swapped for its
					// OpenXml-specific counterpart. If the file exists there, the lowercased path
					// is the one loaded.
					assemblyPath = assemblyPath.ToLower();
					if (assemblyPath.Contains("leadtools.dll.native"))
					{
						assemblyPath = assemblyPath.Replace("leadtools.dll.native", "leadtools.openxml.dll.native");
					}
					if (File.Exists(assemblyPath))
					{
						assembly = Assembly.LoadFrom(assemblyPath);
					}
				}
				if (assembly != null)
				{
					return assembly;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// A nonzero value subscribes and zero unsubscribes. Events keep duplicates, so two nonzero
	/// calls need two zero calls before the handler is gone.
	/// </summary>
	internal static void HookDomain(int hook)
	{
		AppDomain currentDomain = AppDomain.CurrentDomain;
		if (hook != 0)
		{
			currentDomain.AssemblyResolve += ResolveOpenXmlAssembly;
		}
		else
		{
			currentDomain.AssemblyResolve -= ResolveOpenXmlAssembly;
		}
	}

	/// <summary>
	/// Only the 3D bar type gets a value axis. Auto layout is kept only for a category axis, so on
	/// a 3D bar chart a requested auto layout is written as 0.
	/// </summary>
	internal unsafe static void InitAxisMode(Axis* axis, _CHARTTYPE chartType, int autoLayout, _SeriesGrouping grouping)
	{
		Axis._AxisMode axisMode = ((chartType != _CHARTTYPE._BAR3DCHART) ? Axis._AxisMode._Category : Axis._AxisMode._Value);
		axis->axisMode = axisMode;
		if (autoLayout != 0 && axisMode != Axis._AxisMode._Value)
		{
			axis->autoLayout = 1;
		}
		else
		{
			axis->autoLayout = 0;
		}
		if (grouping == _SeriesGrouping._STACKED)
		{
			axis->stacked = 1;
		}
		else
		{
			axis->stacked = 0;
		}
	}

	/// <summary>
	/// Writes HSL, each part in 0 to 1, through pointers that are not checked. Black gives all
	/// zeros, and a gray gives hue and saturation 0. Example: 0x00FF00 is pure green, with max 1,
	/// min 0, lightness 0.5 and saturation 1; the green-max branch with blue lowest gives hue (1 +
	/// 1) / 6 = 0.333.
	/// </summary>
	internal unsafe static void RgbToHsl(uint rgb, double* h, double* s, double* l)
	{
		double red = (byte)rgb / 255.0;
		double green = (byte)(rgb >> 8) / 255.0;
		double blue = (byte)(rgb >> 16) / 255.0;
		*h = 0.0;
		*s = 0.0;
		*l = 0.0;
		double maxRedGreen;
		if (red > green)
		{
			maxRedGreen = red;
		}
		else
		{
			maxRedGreen = green;
		}
		double max;
		if (maxRedGreen > blue)
		{
			max = maxRedGreen;
		}
		else
		{
			max = blue;
		}
		double minRedGreen;
		if (red < green)
		{
			minRedGreen = red;
		}
		else
		{
			minRedGreen = green;
		}
		double min;
		if (minRedGreen < blue)
		{
			min = minRedGreen;
		}
		else
		{
			min = blue;
		}
		double sum = min + max;
		double lightness = sum * 0.5;
		*l = lightness;
		if (lightness > 0.0)
		{
			double delta = max - min;
			*s = delta;
			if (delta > 0.0)
			{
				double divisor;
				if (*l <= 0.5)
				{
					divisor = sum;
				}
				else
				{
					divisor = 2.0 - max - min;
				}
				*s = delta / divisor;
				// Each distance measures how far a channel sits below the maximum, in units of
				// delta. Which channel is highest and which is lowest picks one of six sectors,
				// giving 0 to 6 before the division by 6.
				double redDistance = (max - red) / delta;
				double greenDistance = (max - green) / delta;
				double blueDistance = (max - blue) / delta;
				if (red == max)
				{
					if (green == min)
					{
						*h = blueDistance + 5.0;
					}
					else
					{
						*h = 1.0 - greenDistance;
					}
				}
				else if (green == max)
				{
					if (blue == min)
					{
						*h = redDistance + 1.0;
					}
					else
					{
						*h = 3.0 - blueDistance;
					}
				}
				else
				{
					if (red == min)
					{
						*h = greenDistance + 3.0;
					}
					else
					{
						*h = 5.0 - redDistance;
					}
				}
				*h = *h / 6.0;
			}
		}
	}

	/// <summary>
	/// Inverse of RgbToHsl, returning red in the low byte and 0xFF on top. Zero saturation or
	/// lightness leaves every channel at L. Example: H 1/3, S 1, L 0.5 give upper 1 and lower 0,
	/// and H scales to 2, so sector 2 has step 0. The result is red 0, green 1, blue 0, packed as
	/// 0xFF00FF00.
	/// </summary>
	internal static uint HslToRgb(double H, double S, double L, double A)
	{
		double red = L;
		double green = L;
		double blue = L;
		double upper;
		if (L <= 0.5)
		{
			upper = (S + 1.0) * L;
		}
		else
		{
			upper = S + L - S * L;
		}
		if (upper > 0.0)
		{
			double lower = L + L - upper;
			H *= 6.0;
			int sector = (int)H;
			double ratio = (upper - lower) / upper;
			double step = ratio * upper * (H - (double)sector);
			double rising = step + lower;
			double falling = upper - step;
			switch (sector)
			{
			case 0:
				red = upper;
				green = rising;
				blue = lower;
				break;
			case 1:
				red = falling;
				green = upper;
				blue = lower;
				break;
			case 2:
				red = lower;
				green = upper;
				blue = rising;
				break;
			case 3:
				red = lower;
				green = falling;
				blue = upper;
				break;
			case 4:
				red = rising;
				green = lower;
				blue = upper;
				break;
			case 5:
				red = upper;
				green = lower;
				blue = falling;
				break;
			}
		}
		// Channels are truncated to bytes, so 0.5 becomes 127. Blue ORed with 0xFFFFFF00 leaves
		// just 0xFF above it after both shifts: blue 0x12, green 0x34 and red 0x56 pack to
		// 0xFF123456.
		return ((((uint)(blue * 255.0) & 255u) | 4294967040u) << 8 | ((uint)(green * 255.0) & 255u)) << 8 | ((uint)(red * 255.0) & 255u);
	}

	/// <summary>
	/// Tests the absolute value against Math.Floor, so -3.0 gives 1 and 2.5 gives 0. NaN gives 0
	/// because it never equals its floor.
	/// </summary>
	internal static int IsWholeNumber(double value)
	{
		double absolute = value * -1.0;
		if (value >= 0.0)
		{
			absolute = value;
		}
		if (Math.Floor(absolute) != absolute)
		{
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Each channel rises by its headroom times dGradVal / 255, so 255 gives white. Example: red
	/// 100 with 51 gains 155 / 255 * 51 = 31, giving 131. Results cap at 255, and the top byte is
	/// forced to 0xFF, which drops any alpha in crBase.
	/// </summary>
	internal static uint LightenColor(uint crBase, double dGradVal)
	{
		byte red = (byte)crBase;
		byte green = (byte)(crBase >> 8);
		byte blue = (byte)(crBase >> 16);
		double redFactor = (255 - red) / 255.0;
		double greenFactor = (255 - green) / 255.0;
		double blueFactor = (255 - blue) / 255.0;
		double redValue = redFactor * dGradVal + (double)red;
		double redClamped;
		if (redValue < 255.0)
		{
			redClamped = redValue;
		}
		else
		{
			redClamped = 255.0;
		}
		byte newRed = (byte)((uint)redClamped & 255u);
		double blueValue = blueFactor * dGradVal + (double)blue;
		double blueClamped;
		if (blueValue < 255.0)
		{
			blueClamped = blueValue;
		}
		else
		{
			blueClamped = 255.0;
		}
		byte newBlue = (byte)((uint)blueClamped & 255u);
		double greenValue = greenFactor * dGradVal + (double)green;
		double greenClamped;
		if (greenValue < 255.0)
		{
			greenClamped = greenValue;
		}
		else
		{
			greenClamped = 255.0;
		}
		return (((uint)newBlue | 4294967040u) << 8 | ((uint)greenClamped & 255u)) << 8 | newRed;
	}

	/// <summary>
	/// Scales each channel by 1 - dGradVal / 255, flooring at 0. Example: red 200 with 51 loses 40,
	/// giving 160. The top byte becomes 0xFF.
	/// </summary>
	internal static uint DarkenColor(uint crBase, double dGradVal)
	{
		byte red = (byte)crBase;
		byte green = (byte)(crBase >> 8);
		byte blue = (byte)(crBase >> 16);
		double redValue = (double)red;
		double redFactor = redValue / 255.0;
		double greenValue = (double)green;
		double greenFactor = greenValue / 255.0;
		double blueValue = (double)blue;
		double blueFactor = blueValue / 255.0;
		double newRedValue = redValue - redFactor * dGradVal;
		double redClamped;
		if (newRedValue > 0.0)
		{
			redClamped = newRedValue;
		}
		else
		{
			redClamped = 0.0;
		}
		byte newRed = (byte)((uint)redClamped & 255u);
		double newBlueValue = blueValue - blueFactor * dGradVal;
		double blueClamped;
		if (newBlueValue > 0.0)
		{
			blueClamped = newBlueValue;
		}
		else
		{
			blueClamped = 0.0;
		}
		byte newBlue = (byte)((uint)blueClamped & 255u);
		double newGreenValue = greenValue - greenFactor * dGradVal;
		double greenClamped;
		if (newGreenValue > 0.0)
		{
			greenClamped = newGreenValue;
		}
		else
		{
			greenClamped = 0.0;
		}
		return (((uint)newBlue | 4294967040u) << 8 | ((uint)greenClamped & 255u)) << 8 | newRed;
	}

	/// <summary>
	/// Steps through the sections 72 bytes apart. Each time it adds the double at byte 16 to a
	/// running angle in degrees and stores the point on the ellipse inside the x, y, width, height
	/// box at that angle, as doubles at bytes 48 and 56. Example: box 0, 0, 200, 100, start 0 and a
	/// first value of 90 give the point (100, 100).
	/// </summary>
	internal unsafe static void CalcPieLabelPoints(_PIE3DCHART* pPieChart)
	{
		if (pPieChart != null)
		{
			double startAngle = pPieChart->startAngle;
			int sectionIndex = 0;
			if (0 < pPieChart->sectionCount)
			{
				int sectionOffset = 0;
				do
				{
					byte* section = sectionOffset + pPieChart->sections;
					double endAngle = *(double*)(section + 16) + startAngle;
					double radians = endAngle * 3.14159265 / 180.0;
					double halfSpanY = pPieChart->height * 0.5;
					double pointY = Math.Sin(radians) * halfSpanY + (pPieChart->y + halfSpanY);
					double halfSpanX = pPieChart->width * 0.5;
					*(double*)(section + 48) = Math.Cos(radians) * halfSpanX + (halfSpanX + pPieChart->x);
					*(double*)(section + 56) = pointY;
					startAngle = endAngle;
					sectionIndex++;
					sectionOffset += 72;
				}
				while (sectionIndex < pPieChart->sectionCount);
			}
		}
	}

	/// <summary>
	/// Zeroes the ints at byte offsets 0 to 20 and the named count, type and range fields. It
	/// returns the same pointer so the call can sit inline.
	/// </summary>
	internal unsafe static ChartData* InitChartData(ChartData* a)
	{
		byte* data = (byte*)a;
		*(int*)(data + 16) = 0;
		*(int*)(data + 4) = 0;
		*(int*)(data + 12) = 0;
		*(int*)(data + 8) = 0;
		a->maxValue = 0.0;
		a->minValue = 0.0;
		*(int*)data = 0;
		*(int*)(data + 20) = 0;
		a->pointCount = 0;
		a->dataType = 0;
		return a;
	}

	/// <summary>
	/// Clears the series except showMarker and visible, which start at 1. It returns the same
	/// pointer.
	/// </summary>
	internal unsafe static SeriesData* InitSeriesData(SeriesData* a)
	{
		a->order = 0;
		a->explosion = 0;
		a->bubble3D = 0;
		a->invertIfNegative = 0;
		a->idx = 0;
		a->smooth = 0;
		a->showMarker = 1;
		a->visible = 1;
		a->yMax = 0.0;
		a->yMin = 0.0;
		a->xMax = 0.0;
		a->xMin = 0.0;
		return a;
	}

	internal static int IsNaN(double value)
	{
		return _isnan(value);
	}

	/// <summary>
	/// Exact equality is checked first, so two equal infinities count as close even though their
	/// difference is NaN. Otherwise the gap must be strictly below epsilon: 1.0 and 1.0005 with
	/// epsilon 0.001 give 1. Any NaN gives 0.
	/// </summary>
	internal static int AreClose(double a, double b, double epsilon)
	{
		if (a != b && !(Math.Abs(a - b) < epsilon))
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}

	/// <summary>
	/// Searches forward from startIndex in a NUL-terminated string. A null or empty string, a
	/// negative start or a start at or past the length gives -1. Example: "abca" searching for 'a'
	/// from 1 returns 3.
	/// </summary>
	internal unsafe static int FindChar(char* str, [MarshalAs(UnmanagedType.U2)] char c, int startIndex)
	{
		if (str != null)
		{
			char* end = str;
			if (*str != '\0')
			{
				do
				{
					end++;
				}
				while (*end != '\0');
			}
			if (end - str != 0 && startIndex >= 0)
			{
				char* lengthEnd = str;
				if (*str != '\0')
				{
					do
					{
						lengthEnd++;
					}
					while (*lengthEnd != '\0');
				}
				int length = (int)(lengthEnd - str);
				if (startIndex >= length)
				{
					return -1;
				}
				int index = startIndex;
				do
				{
					if (str[index] == c)
					{
						return index;
					}
					index++;
				}
				while (index < length);
				return -1;
			}
		}
		return -1;
	}

	/// <summary>
	/// Searches backward from endIndex down to startIndex inclusive. Both indexes must be
	/// non-negative, in order and inside the string, or the result is -1. Example: "abca" with 'a',
	/// 0 and 2 checks 'c' and then 'b' before returning 0.
	/// </summary>
	internal unsafe static int FindLastChar(char* str, [MarshalAs(UnmanagedType.U2)] char c, int startIndex, int endIndex)
	{
		if (str != null)
		{
			char* end = str;
			if (*str != '\0')
			{
				do
				{
					end++;
				}
				while (*end != '\0');
			}
			if (end - str != 0 && startIndex >= 0 && endIndex >= 0 && startIndex <= endIndex)
			{
				char* lengthEnd = str;
				if (*str != '\0')
				{
					do
					{
						lengthEnd++;
					}
					while (*lengthEnd != '\0');
				}
				int length = (int)(lengthEnd - str);
				if (startIndex < length && endIndex < length)
				{
					int lastIndex = length - 1;
					int index;
					if (lastIndex >= endIndex)
					{
						index = endIndex;
					}
					else
					{
						index = lastIndex;
					}
					if (index >= startIndex)
					{
						do
						{
							if (str[index] == c)
							{
								return index;
							}
							index--;
						}
						while (index >= startIndex);
					}
					return -1;
				}
				return -1;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns 1 for null and for a zero-length string alike.
	/// </summary>
	internal unsafe static int IsEmptyString(char* pStr)
	{
		if (pStr == null)
		{
			return 1;
		}
		else
		{
			char* end = pStr;
			if (*pStr != '\0')
			{
				do
				{
					end++;
				}
				while (*end != '\0');
			}
			return ((end - pStr == 0) ? 1 : 0);
		}
	}

	/// <summary>
	/// Copies through a temporary unmanaged copy made by StringToHGlobalUni, and wcscpy_s bounds
	/// the copy by nDstLen characters, which includes the terminator. A null or empty source, or a
	/// null destination, leaves the buffer as it was.
	/// </summary>
	internal unsafe static void CopyToBuffer(char* pszDest, int nDstLen, string StrSource)
	{
		if (!string.IsNullOrEmpty(StrSource) && pszDest != null)
		{
			IntPtr hGlobal = Marshal.StringToHGlobalUni(StrSource);
			char* source = (char*)hGlobal.ToPointer();
			wcscpy_s(pszDest, unchecked((uint)nDstLen), source);
			Marshal.FreeHGlobal(new IntPtr(source));
		}
	}

	/// <summary>
	/// Uses the same sector math as HslToRgb and routes each byte through Convert.ToByte with an
	/// en-US culture. The packed layout matches HslToRgb.
	/// </summary>
	internal static uint HslToRgbInvariant(double H, double S, double L, double A)
	{
		double red = L;
		double green = L;
		double blue = L;
		CultureInfo provider = new CultureInfo("en-US");
		double upper;
		if (L <= 0.5)
		{
			upper = (S + 1.0) * L;
		}
		else
		{
			upper = S + L - S * L;
		}
		if (upper > 0.0)
		{
			double lower = L + L - upper;
			H *= 6.0;
			int sector = (int)H;
			double ratio = (upper - lower) / upper;
			double step = ratio * upper * (H - (double)sector);
			double rising = step + lower;
			double falling = upper - step;
			switch (sector)
			{
			case 0:
				red = upper;
				green = rising;
				blue = lower;
				break;
			case 1:
				red = falling;
				green = upper;
				blue = lower;
				break;
			case 2:
				red = lower;
				green = upper;
				blue = rising;
				break;
			case 3:
				red = lower;
				green = falling;
				blue = upper;
				break;
			case 4:
				red = rising;
				green = lower;
				blue = upper;
				break;
			case 5:
				red = upper;
				green = lower;
				blue = falling;
				break;
			}
		}
		uint blueAndAlpha = ((uint)Convert.ToByte((byte)((uint)(blue * 255.0) & 255u), provider) | 4294967040u) << 8;
		uint upperBytes = ((uint)Convert.ToByte((byte)((uint)(green * 255.0) & 255u), provider) | blueAndAlpha) << 8;
		return Convert.ToByte((byte)((uint)(red * 255.0) & 255u), provider) | upperBytes;
	}

	/// <summary>
	/// Matches RgbToHsl, except that a null output pointer makes it return with all outputs
	/// unchanged.
	/// </summary>
	internal unsafe static void RgbToHslChecked(uint rgb, double* pH, double* pS, double* pL)
	{
		if (pH != null && pS != null && pL != null)
		{
			double red = (byte)rgb / 255.0;
			double green = (byte)(rgb >> 8) / 255.0;
			double blue = (byte)(rgb >> 16) / 255.0;
			*pH = 0.0;
			*pS = 0.0;
			*pL = 0.0;
			double maxRedGreen;
			if (red > green)
			{
				maxRedGreen = red;
			}
			else
			{
				maxRedGreen = green;
			}
			double max;
			if (maxRedGreen > blue)
			{
				max = maxRedGreen;
			}
			else
			{
				max = blue;
			}
			double minRedGreen;
			if (red < green)
			{
				minRedGreen = red;
			}
			else
			{
				minRedGreen = green;
			}
			double min;
			if (minRedGreen < blue)
			{
				min = minRedGreen;
			}
			else
			{
				min = blue;
			}
			double sum = min + max;
			double lightness = sum * 0.5;
			*pL = lightness;
			if (lightness > 0.0)
			{
				double delta = max - min;
				*pS = delta;
				if (delta > 0.0)
				{
					double divisor;
					if (*pL <= 0.5)
					{
						divisor = sum;
					}
					else
					{
						divisor = 2.0 - max - min;
					}
					*pS = delta / divisor;
					double redDistance = (max - red) / delta;
					double greenDistance = (max - green) / delta;
					double blueDistance = (max - blue) / delta;
					if (red == max)
					{
						if (green == min)
						{
							*pH = blueDistance + 5.0;
						}
						else
						{
							*pH = 1.0 - greenDistance;
						}
					}
					else if (green == max)
					{
						if (blue == min)
						{
							*pH = redDistance + 1.0;
						}
						else
						{
							*pH = 3.0 - blueDistance;
						}
					}
					else
					{
						if (red == min)
						{
							*pH = greenDistance + 3.0;
						}
						else
						{
							*pH = 5.0 - redDistance;
						}
					}
					*pH = *pH / 6.0;
				}
			}
		}
	}

	/// <summary>
	/// Takes the first present of HSL, preset, hex, percentage and system color. A hex element
	/// without a usable value, or no color at all, gives 0xFF000000. Malformed hex or system text
	/// makes int.Parse throw out of this method.
	/// </summary>
	internal static uint GetColor2TypeRgb(Color2Type Clr2Type)
	{
		if (Clr2Type.HslColor != null)
		{
			int hue;
			if (Clr2Type.HslColor.HueValue != null)
			{
				hue = Int32Value.ToInt32(Clr2Type.HslColor.HueValue);
			}
			else
			{
				hue = 0;
			}
			int saturation;
			if (Clr2Type.HslColor.SatValue != null)
			{
				saturation = Int32Value.ToInt32(Clr2Type.HslColor.SatValue);
			}
			else
			{
				saturation = 0;
			}
			int luminance;
			if (Clr2Type.HslColor.LumValue != null)
			{
				luminance = Int32Value.ToInt32(Clr2Type.HslColor.LumValue);
			}
			else
			{
				luminance = 0;
			}
			// DrawingML hue is in 60000ths of a degree, and saturation and luminance are in
			// thousandths of a percent. So hue 7200000, which is 120 degrees, becomes 0.333.
			return HslToRgbInvariant(hue / 21600000.0, saturation / 100000.0, luminance / 100000.0, 1.0);
		}
		if (Clr2Type.PresetColor != null)
		{
			return GetPresetColor(Clr2Type.PresetColor);
		}
		if (Clr2Type.RgbColorModelHex != null)
		{
			if (Clr2Type.RgbColorModelHex.Val != null && Clr2Type.RgbColorModelHex.Val.HasValue && Clr2Type.RgbColorModelHex.Val.InnerText != null)
			{
				uint rgb = unchecked((uint)int.Parse(Clr2Type.RgbColorModelHex.Val.InnerText, NumberStyles.AllowHexSpecifier));
				// The text parses as 0xRRGGBB, so the bytes are reversed to put red low: "FF8000"
				// becomes 0xFF0080FF.
				return (((uint)(byte)rgb | 4294967040u) << 8 | (byte)(rgb >> 8)) << 8 | (byte)(rgb >> 16);
			}
			else
			{
				return 4278190080u;
			}
		}
		if (Clr2Type.RgbColorModelPercentage != null)
		{
			return GetRgbPercentageColor(Clr2Type.RgbColorModelPercentage);
		}
		if (Clr2Type.SystemColor != null && Clr2Type.SystemColor.LastColor != null)
		{
			uint lastColor = unchecked((uint)int.Parse(Clr2Type.SystemColor.LastColor.InnerText, NumberStyles.AllowHexSpecifier));
			return (((uint)(byte)lastColor | 4294967040u) << 8 | (byte)(lastColor >> 8)) << 8 | (byte)(lastColor >> 16);
		}
		return 4278190080u;
	}

	/// <summary>
	/// Sets style 0, BS_SOLID in the Win32 LOGBRUSH convention, and then takes the first present of
	/// HSL, preset, hex, percentage, scheme and system color. If none is present, lbColor keeps its
	/// previous value.
	/// </summary>
	internal unsafe static void FillSolidBrush(GeneralProperties chartStruct, SolidFill SolidFilling, tagLOGBRUSH* pMyBrush)
	{
		if (chartStruct != null && SolidFilling != null && pMyBrush != null)
		{
			pMyBrush->lbStyle = 0;
			if (SolidFilling.HslColor != null)
			{
				int hue;
				if (SolidFilling.HslColor.HueValue != null)
				{
					hue = Int32Value.ToInt32(SolidFilling.HslColor.HueValue);
				}
				else
				{
					hue = 0;
				}
				int saturation;
				if (SolidFilling.HslColor.SatValue != null)
				{
					saturation = Int32Value.ToInt32(SolidFilling.HslColor.SatValue);
				}
				else
				{
					saturation = 0;
				}
				int luminance;
				if (SolidFilling.HslColor.LumValue != null)
				{
					luminance = Int32Value.ToInt32(SolidFilling.HslColor.LumValue);
				}
				else
				{
					luminance = 0;
				}
				pMyBrush->lbColor = HslToRgbInvariant(hue / 21600000.0, saturation / 100000.0, luminance / 100000.0, 1.0);
			}
			else if (SolidFilling.PresetColor != null)
			{
				pMyBrush->lbColor = GetPresetColor(SolidFilling.PresetColor);
			}
			else if (SolidFilling.RgbColorModelHex != null)
			{
				uint rgb = 0u;
				if (SolidFilling.RgbColorModelHex.Val != null && SolidFilling.RgbColorModelHex.Val.HasValue && SolidFilling.RgbColorModelHex.Val.InnerText != null)
				{
					rgb = unchecked((uint)int.Parse(SolidFilling.RgbColorModelHex.Val.InnerText, NumberStyles.AllowHexSpecifier));
				}
				// Alpha is in thousandths of a percent and becomes the top byte. Example: 50000
				// gives 127.5, truncated to 0x7F.
				double alpha = 1.0;
				Alpha alphaElement = SolidFilling.RgbColorModelHex.GetFirstChild<Alpha>();
				if (alphaElement != null && alphaElement.Val != null && alphaElement.Val.HasValue)
				{
					alpha = (double)(int)alphaElement.Val / 100000.0;
				}
				pMyBrush->lbColor = unchecked((uint)(((((int)(uint)(alpha * 255.0) & 255) << 8 | (byte)rgb) << 8 | (byte)(rgb >> 8)) << 8 | (byte)(rgb >> 16)));
			}
			else if (SolidFilling.RgbColorModelPercentage != null)
			{
				pMyBrush->lbColor = GetRgbPercentageColor(SolidFilling.RgbColorModelPercentage);
			}
			else if (SolidFilling.SchemeColor != null)
			{
				pMyBrush->lbColor = GetChartSchemeColor(chartStruct, SolidFilling.SchemeColor);
			}
			else if (SolidFilling.SystemColor != null)
			{
				// A parse failure is swallowed and leaves 0, which gives black with 0xFF on top.
				int systemColor = 0;
				try
				{
					if (SolidFilling.SystemColor.LastColor != null && SolidFilling.SystemColor.LastColor.HasValue)
					{
						systemColor = Convert.ToInt32(SolidFilling.SystemColor.LastColor.Value, 16);
					}
				}
				catch (Exception)
				{
				}
				pMyBrush->lbColor = unchecked((uint)((((byte)systemColor | -256) << 8 | (byte)(systemColor >> 8)) << 8 | (byte)(systemColor >> 16)));
			}
		}
	}

	/// <summary>
	/// Draws a gradient as a solid brush in the color of its first stop, and delegates the hex case
	/// to GetElementColor. A gradient with no stops gets style 1, a hollow brush in the LOGBRUSH
	/// convention.
	/// </summary>
	internal unsafe static void FillGradientBrush(GeneralProperties chartStruct, GradientFill GradFilling, tagLOGBRUSH* pMyBrush)
	{
		if (chartStruct != null && GradFilling != null && pMyBrush != null)
		{
			GradientStop firstStop = GradFilling.GradientStopList.GetFirstChild<GradientStop>();
			if (firstStop != null)
			{
				pMyBrush->lbStyle = 0;
				if (firstStop.HslColor != null)
				{
					pMyBrush->lbColor = HslToRgbInvariant((firstStop.HslColor.HueValue?.Value ?? 0) / 21600000.0, (firstStop.HslColor.SatValue?.Value ?? 0) / 100000.0, (firstStop.HslColor.LumValue?.Value ?? 0) / 100000.0, 1.0);
				}
				else if (firstStop.PresetColor != null)
				{
					pMyBrush->lbColor = GetPresetColor(firstStop.PresetColor);
				}
				else if (firstStop.RgbColorModelHex != null && firstStop.RgbColorModelHex.Val != null && firstStop.RgbColorModelHex.Val.HasValue && firstStop.RgbColorModelHex.Val.InnerText != null)
				{
					pMyBrush->lbColor = GetElementColor(chartStruct.Pptx, firstStop.RgbColorModelHex);
				}
				else if (firstStop.RgbColorModelPercentage != null)
				{
					pMyBrush->lbColor = GetRgbPercentageColor(firstStop.RgbColorModelPercentage);
				}
				else if (firstStop.SchemeColor != null)
				{
					pMyBrush->lbColor = GetChartSchemeColor(chartStruct, firstStop.SchemeColor);
				}
				else if (firstStop.SystemColor != null && firstStop.SystemColor.Val != null && firstStop.SystemColor.Val.HasValue)
				{
					// Keeps the bytes of the GetSysColor result in place, with the low byte as red
					// and bits 16 to 23 as blue, and adds 0xFF on top.
					uint blueAndAlpha = ((uint)(byte)(GetSysColor(Convert.ToInt32(firstStop.SystemColor.Val.Value, chartStruct.culture)) >> 16) | 4294967040u) << 8;
					uint upperBytes = ((uint)(byte)(GetSysColor(Convert.ToInt32(firstStop.SystemColor.Val.Value, chartStruct.culture)) >> 8) | blueAndAlpha) << 8;
					pMyBrush->lbColor = (byte)GetSysColor(Convert.ToInt32(firstStop.SystemColor.Val.Value, chartStruct.culture)) | upperBytes;
				}
			}
			else
			{
				pMyBrush->lbStyle = 1;
			}
		}
	}

	/// <summary>
	/// A solid fill wins over a gradient fill. The result is 1 when a fill was applied, 0 when
	/// there is none and -13 for a null argument. A result of 1 does not promise that a color was
	/// found.
	/// </summary>
	internal unsafe static int FillShapeBrush(GeneralProperties chartStruct, ChartShapeProperties chartSpProp, tagLOGBRUSH* pMyBrush)
	{
		if (chartStruct != null && chartSpProp != null && pMyBrush != null)
		{
			SolidFill solidFill = chartSpProp.GetFirstChild<SolidFill>();
			GradientFill gradientFill = chartSpProp.GetFirstChild<GradientFill>();
			if (solidFill != null)
			{
				FillSolidBrush(chartStruct, solidFill, pMyBrush);
			}
			else
			{
				if (gradientFill == null)
				{
					return 0;
				}
				FillGradientBrush(chartStruct, gradientFill, pMyBrush);
			}
			return 1;
		}
		return -13;
	}

	/// <summary>
	/// Returns a boxed OpenXmlAttribute, or null when the element or name is missing. Any exception
	/// from GetAttribute is swallowed, so a failed lookup also gives null.
	/// </summary>
	internal static ValueType GetAttributeValue(OpenXmlElement element, string attrName, string nameSpaceUri)
	{
		if (element != null && !string.IsNullOrEmpty(attrName))
		{
			ValueType value = null;
			try
			{
				value = element.GetAttribute(attrName, nameSpaceUri);
			}
			catch (Exception)
			{
			}
			return value;
		}
		return null;
	}

	/// <summary>
	/// Copies the rotation only for horizontal, non-upright text whose rotation is present and is
	/// not -60000000. Otherwise bodyPr keeps its value.
	/// </summary>
	internal unsafe static int ReadBodyProperties(BodyProperties bodyPrElement, _BodyPr* bodyPr)
	{
		if (bodyPrElement == null)
		{
			return -13;
		}
		if ((bodyPrElement.Vertical == null || bodyPrElement.Vertical.Value == TextVerticalValues.Horizontal) && (bodyPrElement.UpRight == null || !bodyPrElement.UpRight.HasValue || bodyPrElement.UpRight.Value != true) && bodyPrElement.Rotation != null && bodyPrElement.Rotation.HasValue && bodyPrElement.Rotation.Value != -60000000)
		{
			// Rotation is in 60000ths of a degree, and negative angles move into 0 to 360:
			// -2700000 becomes -45, then 315.
			double rotation = (double)bodyPrElement.Rotation.Value / 60000.0;
			bodyPr->rotation = rotation;
			if (rotation < 0.0)
			{
				bodyPr->rotation = rotation + 360.0;
			}
		}
		return 1;
	}

	/// <summary>
	/// A failing body read is returned at once and skips the run properties of the first paragraph.
	/// When neither part is present the result is 1.
	/// </summary>
	internal unsafe static int ReadTextProperties(TextProperties txPr, _TextProps* textProps, GeneralProperties generalProps)
	{
		if (txPr != null && generalProps != null)
		{
			int result = 1;
			BodyProperties bodyProperties = txPr.GetFirstChild<BodyProperties>();
			if (bodyProperties != null)
			{
				result = ReadBodyProperties(bodyProperties, &textProps->bodyPr);
				if (result != 1)
				{
					return result;
				}
			}
			Paragraph paragraph = txPr.GetFirstChild<Paragraph>();
			if (paragraph != null && paragraph.ParagraphProperties != null)
			{
				DefaultRunProperties runProperties = paragraph.ParagraphProperties.GetFirstChild<DefaultRunProperties>();
				if (runProperties != null)
				{
					result = ReadDefaultRunProperties(runProperties, &textProps->runProps, generalProps);
				}
			}
			return result;
		}
		return -13;
	}
}
