/*
 * Converts DrawingML text and table settings from an Open XML presentation into the program's own
 * records and flag words. Paragraph settings are merged into a MyParagraphProperties, and run
 * formatting is written through a pointer into a _MYRUNPROPERTIES, resolving theme fonts and
 * colours from the slide master's theme or the presentation's theme. Table and cell options become
 * bitmasks, and two small geometry helpers rotate points and reset a matrix. Slide XML can also be
 * parsed once into an XDocument that is cached on its part, which CollectRunTexts walks to gather
 * the text of every run.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using PptxWindows;

internal partial class Module1
{
	/// <summary>
	/// Only attributes and bullet children present on the source overwrite the destination;
	/// anything absent keeps its earlier value, and a null source leaves the destination untouched.
	/// </summary>
	internal static void CopyParagraphProperties(MyParagraphProperties MyPfProp, TextParagraphPropertiesType SrcPfProp)
	{
		if (SrcPfProp != null)
		{
			if (SrcPfProp.Alignment != null)
			{
				MyPfProp.ParagProp.Alignment = SrcPfProp.Alignment;
			}
			if (SrcPfProp.DefaultTabSize != null)
			{
				MyPfProp.ParagProp.DefaultTabSize = (Int32Value)SrcPfProp.DefaultTabSize.Clone();
			}
			if (SrcPfProp.EastAsianLineBreak != null)
			{
				MyPfProp.ParagProp.EastAsianLineBreak = (BooleanValue)SrcPfProp.EastAsianLineBreak.Clone();
			}
			if (SrcPfProp.FontAlignment != null)
			{
				MyPfProp.ParagProp.FontAlignment = SrcPfProp.FontAlignment;
			}
			if (SrcPfProp.Height != null)
			{
				MyPfProp.ParagProp.Height = (BooleanValue)SrcPfProp.Height.Clone();
			}
			if (SrcPfProp.Indent != null)
			{
				MyPfProp.ParagProp.Indent = (Int32Value)SrcPfProp.Indent.Clone();
			}
			if (SrcPfProp.LatinLineBreak != null)
			{
				MyPfProp.ParagProp.LatinLineBreak = (BooleanValue)SrcPfProp.LatinLineBreak.Clone();
			}
			if (SrcPfProp.LeftMargin != null)
			{
				MyPfProp.ParagProp.LeftMargin = (Int32Value)SrcPfProp.LeftMargin.Clone();
			}
			if (SrcPfProp.Level != null)
			{
				MyPfProp.ParagProp.Level = (Int32Value)SrcPfProp.Level.Clone();
			}
			if (SrcPfProp.LineSpacing != null)
			{
				MyPfProp.ParagProp.LineSpacing = (LineSpacing)SrcPfProp.LineSpacing.Clone();
			}
			if (SrcPfProp.RightMargin != null)
			{
				MyPfProp.ParagProp.RightMargin = (Int32Value)SrcPfProp.RightMargin.Clone();
			}
			if (SrcPfProp.RightToLeft != null)
			{
				MyPfProp.ParagProp.RightToLeft = (BooleanValue)SrcPfProp.RightToLeft.Clone();
			}
			if (SrcPfProp.SpaceAfter != null)
			{
				MyPfProp.ParagProp.SpaceAfter = (SpaceAfter)SrcPfProp.SpaceAfter.Clone();
			}
			if (SrcPfProp.SpaceBefore != null)
			{
				MyPfProp.ParagProp.SpaceBefore = (SpaceBefore)SrcPfProp.SpaceBefore.Clone();
			}
			// Bullet children are stored as references to the source elements themselves, so the
			// destination and the source tree share them.
			NoBullet noBullet = SrcPfProp.GetFirstChild<NoBullet>();
			CharacterBullet characterBullet = SrcPfProp.GetFirstChild<CharacterBullet>();
			BulletFont bulletFont = SrcPfProp.GetFirstChild<BulletFont>();
			BulletFontText bulletFontText = SrcPfProp.GetFirstChild<BulletFontText>();
			BulletColor bulletColor = SrcPfProp.GetFirstChild<BulletColor>();
			BulletColorText bulletColorText = SrcPfProp.GetFirstChild<BulletColorText>();
			BulletSizePoints bulletSizePoints = SrcPfProp.GetFirstChild<BulletSizePoints>();
			BulletSizePercentage bulletSizePercentage = SrcPfProp.GetFirstChild<BulletSizePercentage>();
			AutoNumberedBullet autoNumberedBullet = SrcPfProp.GetFirstChild<AutoNumberedBullet>();
			PictureBullet pictureBullet = SrcPfProp.GetFirstChild<PictureBullet>();
			if (noBullet != null)
			{
				MyPfProp.NoBullet = noBullet;
			}
			if (characterBullet != null)
			{
				MyPfProp.CharacterBullet = characterBullet;
			}
			if (bulletFont != null)
			{
				MyPfProp.BulletFont = bulletFont;
			}
			if (bulletFontText != null)
			{
				MyPfProp.BulletFontText = bulletFontText;
			}
			if (bulletColor != null)
			{
				MyPfProp.BulletColor = bulletColor;
			}
			if (bulletColorText != null)
			{
				MyPfProp.BulletColorText = bulletColorText;
			}
			if (bulletSizePoints != null)
			{
				MyPfProp.BulletSizePoints = bulletSizePoints;
			}
			if (bulletSizePercentage != null)
			{
				MyPfProp.BulletSizePercentage = bulletSizePercentage;
			}
			if (autoNumberedBullet != null)
			{
				MyPfProp.BulletAutoNum = autoNumberedBullet;
			}
			if (pictureBullet != null)
			{
				MyPfProp.PictureBullet = pictureBullet;
			}
			// An earlier buNone must not hide a bullet defined here. HasBullet treats any NoBullet
			// as "no bullet", so it is cleared when this source has bullet settings but no buNone
			// of its own. For example, with buNone already stored and this source holding buChar,
			// NoBullet becomes null and HasBullet returns 1. The two bullet size children are not
			// part of this test.
			if (MyPfProp.NoBullet != null && noBullet == null && (characterBullet != null || bulletFont != null || bulletFontText != null || bulletColor != null || bulletColorText != null || autoNumberedBullet != null || pictureBullet != null))
			{
				MyPfProp.NoBullet = noBullet;
			}
		}
	}

	/// <summary>
	/// Defaults for the charset and pen are written first, so an outline element can override the
	/// pen afterwards. Fields with no matching attribute or child are left as the caller set them.
	/// </summary>
	internal unsafe static void GetRunProperties(Pptx Pptx, TextCharacterPropertiesType RunProp, _MYRUNPROPERTIES* pMyRunProp)
	{
		pMyRunProp->lf.lfCharSet = 1;
		pMyRunProp->pen.lopnStyle = 0;
		pMyRunProp->pen.lopnWidthX = 1;
		if (RunProp.FontSize != null)
		{
			// sz is in hundredths of a point, and pixels = uYResolution * points / 72. For
			// example, sz 1100 at resolution 96 gives 11 pt, then 14.67 px; rounding adds 0.5 and
			// truncates to 15, so lfHeight is -15.
			double fontSizeHundredths = Convert.ToDouble(RunProp.FontSize.InnerText);
			double fontSizePixels = (double)Pptx.Options.uYResolution * (fontSizeHundredths / 100.0) / 72.0;
			pMyRunProp->dSize = fontSizePixels;
			pMyRunProp->lf.lfHeight = -(int)(fontSizePixels + 0.5);
		}
		if (RunProp.Bold != null && (bool)RunProp.Bold)
		{
			pMyRunProp->lf.lfWeight = 700;
		}
		if (RunProp.Underline != null && (TextUnderlineValues)RunProp.Underline != TextUnderlineValues.None)
		{
			pMyRunProp->lf.lfUnderline = 1;
		}
		if (RunProp.Italic != null && (bool)RunProp.Italic)
		{
			pMyRunProp->lf.lfItalic = 1;
		}
		if (RunProp.Strike != null && (TextStrikeValues)RunProp.Strike != TextStrikeValues.NoStrike)
		{
			pMyRunProp->lf.lfStrikeOut = 1;
		}
		if (RunProp.Outline != null)
		{
			GetRunOutlinePen(Pptx, RunProp.Outline, &pMyRunProp->pen);
		}
		if (RunProp.Capital != null)
		{
			// Only "all" (1) and "small" (2) change nCaps; any other value leaves it as it was.
			if (RunProp.Capital.InnerText != null && RunProp.Capital.InnerText.Equals("all"))
			{
				pMyRunProp->nCaps = 1;
			}
			else if (RunProp.Capital.InnerText != null && RunProp.Capital.InnerText.Equals("small"))
			{
				pMyRunProp->nCaps = 2;
			}
		}
		if (RunProp.Spacing != null)
		{
			pMyRunProp->nSpacing = (int)RunProp.Spacing;
		}
		// The loop runs ChildElements.Count times while stepping with NextSibling, so each child
		// is visited exactly once, in document order.
		OpenXmlElement openXmlElement = RunProp.GetFirstChild<OpenXmlElement>();
		for (int i = 0; i < RunProp.ChildElements.Count; i++)
		{
			LatinFont latinFont;
			if (openXmlElement is LatinFont)
			{
				// The slide master's theme is preferred when it exists; otherwise the
				// presentation's theme is used.
				ThemePart themePart = Pptx.PptxDoc.PresentationPart.ThemePart;
				SlideMasterPart pptxSlideMasterPart = Pptx.MyPptxSlide.PptxSlideMasterPart;
				if (pptxSlideMasterPart != null && pptxSlideMasterPart.ThemePart != null)
				{
					themePart = Pptx.MyPptxSlide.PptxSlideMasterPart.ThemePart;
				}
				// "+mj-lt" and "+mn-lt" refer to the theme's major and minor Latin fonts, so they
				// are swapped for the theme's own LatinFont before the name is copied.
				if (((LatinFont)openXmlElement).Typeface.Value == "+mj-lt")
				{
					latinFont = themePart.Theme.ThemeElements.FontScheme.MajorFont.LatinFont;
				}
				else if (((LatinFont)openXmlElement).Typeface.Value == "+mn-lt")
				{
					latinFont = themePart.Theme.ThemeElements.FontScheme.MinorFont.LatinFont;
				}
				else
				{
					latinFont = (LatinFont)openXmlElement;
				}
				// At most 31 characters are copied and a terminator is written at index
				// faceLength, so the buffer needs 32 slots. A 40-character name keeps its first 31
				// characters, with '\0' at index 31.
				int faceLength = latinFont.Typeface.Value.Length;
				string typeface = latinFont.Typeface.Value;
				if (faceLength > 31)
				{
					faceLength = 31;
				}
				int j;
				for (j = 0; j < faceLength; j++)
				{
					pMyRunProp->lf.lfFaceName[j] = typeface[j];
				}
				pMyRunProp->lf.lfFaceName[j] = '\0';
			}
			else if (openXmlElement is SolidFill)
			{
				// Both fill kinds write into the same brush, so the last fill child in document
				// order wins.
				GetSolidFillBrush(Pptx, openXmlElement as SolidFill, null, &pMyRunProp->brush);
			}
			else if (openXmlElement is GradientFill)
			{
				GetGradientBrush(Pptx, openXmlElement as GradientFill, null, &pMyRunProp->brush);
			}
			else if (openXmlElement is Highlight)
			{
				Highlight highlight = (Highlight)openXmlElement;
				pMyRunProp->highlightColor = GetColorTypeAlphaValue(Pptx, highlight);
				pMyRunProp->bHighlight = 1;
			}
			else if (openXmlElement is SymbolFont)
			{
				SymbolFont symbolFont = (SymbolFont)openXmlElement;
				int symbolFaceLength = symbolFont.Typeface.Value.Length;
				string symbolTypeface = symbolFont.Typeface.Value;
				if (symbolFaceLength > 31)
				{
					symbolFaceLength = 31;
				}
				int j;
				for (j = 0; j < symbolFaceLength; j++)
				{
					pMyRunProp->symbolFace[j] = symbolTypeface[j];
				}
				pMyRunProp->symbolFace[j] = '\0';
			}
			// This theme lookup runs for every child, not only for hlinkClick.
			ThemePart hyperlinkThemePart = Pptx.PptxDoc.PresentationPart.ThemePart;
			SlideMasterPart slideMasterPart = Pptx.MyPptxSlide.PptxSlideMasterPart;
			if (slideMasterPart != null && slideMasterPart.ThemePart != null)
			{
				hyperlinkThemePart = Pptx.MyPptxSlide.PptxSlideMasterPart.ThemePart;
			}
			// A hyperlink forces the theme's hyperlink colour and an underline. Because children
			// are handled in order, whichever of a fill or hlinkClick comes later sets the brush
			// last.
			if (openXmlElement is HyperlinkOnClick && hyperlinkThemePart.Theme.ThemeElements.ColorScheme.Hyperlink != null)
			{
				pMyRunProp->brush.status = 0;
				pMyRunProp->brush.color = GetColor2TypeValue(Pptx, hyperlinkThemePart.Theme.ThemeElements.ColorScheme.Hyperlink);
				pMyRunProp->lf.lfUnderline = 1;
			}
			openXmlElement = openXmlElement.NextSibling();
		}
	}

	/// <summary>
	/// Returns 1 only when there is no buNone and a character, auto-number or picture bullet is
	/// present. Bullet font, colour or size alone do not count, and null properties give 0.
	/// </summary>
	internal static int HasBullet(MyParagraphProperties MyParagProperties)
	{
		if (MyParagProperties != null && MyParagProperties.NoBullet == null && (MyParagProperties.CharacterBullet != null || MyParagProperties.BulletAutoNum != null || MyParagProperties.PictureBullet != null))
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Bits: first row 1, banded rows 2, last row 4, first column 8, banded columns 0x10, last
	/// column 0x20. For example, first row plus banded rows gives 3; null properties give 0.
	/// </summary>
	internal static int GetTableFlags(TableProperties tblPr)
	{
		int tableFlags = 0;
		if (tblPr != null)
		{
			if (tblPr.FirstRow != null)
			{
				if ((bool)tblPr.FirstRow)
				{
					tableFlags = 1;
				}
			}
			if (tblPr.BandRow != null && (bool)tblPr.BandRow)
			{
				tableFlags |= 2;
			}
			if (tblPr.LastRow != null && (bool)tblPr.LastRow)
			{
				tableFlags |= 4;
			}
			if (tblPr.FirstColumn != null && (bool)tblPr.FirstColumn)
			{
				tableFlags |= 8;
			}
			if (tblPr.BandColumn != null && (bool)tblPr.BandColumn)
			{
				tableFlags |= 0x10;
			}
			if (tblPr.LastColumn != null && (bool)tblPr.LastColumn)
			{
				tableFlags |= 0x20;
			}
		}
		return tableFlags;
	}

	/// <summary>
	/// Every cell starts with bit 1, and a header row cell gets 0x80 as well (129). Corner bits are
	/// 0x800 for top-left, 0x400 for top-right, 0x2000 for bottom-left and 0x1000 for bottom-right.
	/// </summary>
	internal static uint GetTableCellFlags(TableCell TblCell, int nRow, int nCol, int nTotalRows, int nTotalCols, int nTableFlags)
	{
		uint cellFlags = 1u;
		int firstRowFlag = nTableFlags & 1;
		if (firstRowFlag != 0)
		{
			if (nRow == 0)
			{
				cellFlags = 129u;
			}
		}
		if ((nTableFlags & 4) != 0 && nRow == nTotalRows - 1)
		{
			cellFlags |= 0x200u;
		}
		int firstColumnFlag = nTableFlags & 8;
		if (firstColumnFlag != 0 && nCol == 0)
		{
			cellFlags |= 0x40u;
		}
		if ((nTableFlags & 0x20) != 0 && nCol == nTotalCols - 1)
		{
			cellFlags |= 0x100u;
		}
		// Banding parity shifts by one when a first column is styled, so the first data column
		// always gets 4 and the next gets 0x10. Without a first column, column 0 gets 4 and column
		// 1 gets 0x10.
		if ((nTableFlags & 0x10) != 0)
		{
			if (firstColumnFlag != 0)
			{
				if ((nCol + 1) % 2 == 0)
				{
					cellFlags |= 4u;
				}
				else
				{
					cellFlags |= 0x10u;
				}
			}
			else if (nCol % 2 == 0)
			{
				cellFlags |= 4u;
			}
			else
			{
				cellFlags |= 0x10u;
			}
		}
		// Rows follow the same rule with 2 and 8. For example, with table flags 3, cell (0,0) gets
		// 129 | 8 | 0x800 = 0x889, and cell (1,0) gets 1 | 2 = 3.
		if ((nTableFlags & 2) != 0)
		{
			if (firstRowFlag != 0)
			{
				if ((nRow + 1) % 2 == 0)
				{
					cellFlags |= 2u;
				}
				else
				{
					cellFlags |= 8u;
				}
			}
			else if (nRow % 2 == 0)
			{
				cellFlags |= 2u;
			}
			else
			{
				cellFlags |= 8u;
			}
		}
		if (nRow == 0)
		{
			if (nCol == nTotalCols - 1)
			{
				cellFlags |= 0x400u;
			}
			if (nCol == 0)
			{
				cellFlags |= 0x800u;
			}
		}
		if (nCol == 0 && nRow == nTotalRows - 1)
		{
			cellFlags |= 0x2000u;
		}
		if (nCol == nTotalCols - 1 && nRow == nTotalRows - 1)
		{
			cellFlags |= 0x1000u;
		}
		return cellFlags;
	}

	/// <summary>
	/// Returns 1 and writes *ElementType for shapes and connection shapes; for any other element it
	/// returns 0 and leaves *ElementType unwritten.
	/// </summary>
	internal unsafe static int GetElementType(OpenXmlElement Element, _PPTX_ELEMENT_TYPE* ElementType)
	{
		if (Element is DocumentFormat.OpenXml.Presentation.Shape || Element is DocumentFormat.OpenXml.Office.Drawing.Shape)
		{
			*ElementType = _PPTX_ELEMENT_TYPE.PPTX_ELEMENT_SHAPE;
			return 1;
		}
		else if (Element is DocumentFormat.OpenXml.Presentation.ConnectionShape)
		{
			*ElementType = _PPTX_ELEMENT_TYPE.PPTX_ELEMENT_CONNECTION_SHAPE;
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Rotates the point in place about (cx, cy) by angle in radians: x' = dx·cos − dy·sin + cx and
	/// y' = dx·sin + dy·cos + cy. Sine, cosine and the results are narrowed to float. For example,
	/// (1,0) about (0,0) at π/2 becomes roughly (0,1).
	/// </summary>
	internal unsafe static void RotatePoint(double cx, double cy, float angle, L_POINTD* point)
	{
		float sinAngle = (float)Math.Sin(angle);
		float cosAngle = (float)Math.Cos(angle);
		double dx = point->x - cx;
		double dy = point->y - cy;
		float rotatedY = (float)(cosAngle * dy + sinAngle * dx);
		point->x = (float)(dx * cosAngle - dy * sinAngle) + cx;
		point->y = rotatedY + cy;
	}

	/// <summary>
	/// Fills nine entries with ones at indices 0, 4 and 8, which is the 3×3 identity.
	/// </summary>
	internal unsafe static void InitIdentityMatrix(double* matrix)
	{
		matrix[0] = 1.0;
		matrix[1] = 0.0;
		matrix[2] = 0.0;
		matrix[3] = 0.0;
		matrix[4] = 1.0;
		matrix[5] = 0.0;
		matrix[6] = 0.0;
		matrix[7] = 0.0;
		matrix[8] = 1.0;
	}

	/// <summary>
	/// The parsed document is cached as an annotation on the part, so later calls return the same
	/// instance without rereading the stream. Edits made to it are not written back, and stream
	/// changes after the first call are not seen.
	/// </summary>
	internal static XDocument GetXDocument(OpenXmlPart part)
	{
		XDocument xDocument = part.Annotation<XDocument>();
		if (xDocument != null)
		{
			return xDocument;
		}
		using (StreamReader streamReader = new StreamReader(part.GetStream()))
		using (XmlReader xmlReader = XmlReader.Create(streamReader))
		{
			xDocument = XDocument.Load(xmlReader);
		}
		part.AddAnnotation(xDocument);
		return xDocument;
	}

	/// <summary>
	/// Walks root → first cSld → first spTree → each direct sp → its first txBody → p → r,
	/// appending each run's text to Pptx.AllRunTexts. Shapes nested inside groups are not visited.
	/// </summary>
	internal static void CollectRunTexts(Pptx Pptx, OpenXmlPart part)
	{
		XDocument xDocument = GetXDocument(part);
		if (xDocument.Root.FirstNode as XElement != null)
		{
			for (XElement rootChild = (XElement)xDocument.Root.FirstNode; rootChild != null; rootChild = (XElement)rootChild.NextNode)
			{
				if (rootChild.Name.LocalName == "cSld")
				{
					for (XElement cSldChild = (XElement)rootChild.FirstNode; cSldChild != null; cSldChild = (XElement)cSldChild.NextNode)
					{
						if (cSldChild.Name.LocalName == "spTree")
						{
							for (XElement spTreeChild = (XElement)cSldChild.FirstNode; spTreeChild != null; spTreeChild = (XElement)spTreeChild.NextNode)
							{
								if (spTreeChild.Name.LocalName == "sp")
								{
									// txBody is found by scanning the shape's children, and shapes
									// without one are skipped.
									XElement txBody = (XElement)spTreeChild.FirstNode;
									while (txBody != null && txBody.Name.LocalName != "txBody")
									{
										txBody = (XElement)txBody.NextNode;
									}
									if (txBody == null)
									{
										continue;
									}
									for (XElement txBodyChild = (XElement)txBody.FirstNode; txBodyChild != null; txBodyChild = (XElement)txBodyChild.NextNode)
									{
										if (txBodyChild.Name.LocalName == "p")
										{
											for (XElement paragraphChild = (XElement)txBodyChild.FirstNode; paragraphChild != null; paragraphChild = (XElement)paragraphChild.NextNode)
											{
												if (paragraphChild.Name.LocalName == "r")
												{
													// XElement.Value joins all descendant text nodes,
													// which gives the run's a:t text.
													Pptx.AllRunTexts.Add(paragraphChild.Value);
												}
											}
										}
									}
								}
							}
							break;
						}
					}
					break;
				}
			}
		}
	}
}
