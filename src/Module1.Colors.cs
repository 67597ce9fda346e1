/*
 * Turns DrawingML color elements from an Open XML presentation into packed 32-bit values, with red
 * in the low byte, then green, then blue, and alpha or 0xFF in the top byte. Each resolver looks
 * for color children in a fixed order and uses the first one it finds. Scheme names are mapped to
 * theme slots through the slide master's color map or an override mapping, with
 * ParseSchemeColorName turning the mapping text into enum values. ColorToHsl reads the same byte
 * layout back into fractional HSL. The scheme and fallback paths read Pptx.MyPptxSlide, so its
 * master part and clBackColor must be set before those paths run.
 */
using System;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using PptxWindows;
using System.Globalization;

internal partial class Module1
{
    /// <summary>
    /// Writes the resolved fill color into the caller's unmanaged brush struct, which must point to
    /// valid memory. The precedence is HSL, preset, RGB hex, RGB percentage, scheme, then system.
    /// </summary>
    internal static unsafe void GetSolidFillBrush(Pptx Pptx, OpenXmlCompositeElement SolidFilling, SchemeColor schColor, _MYPPTXBRUSH* pMyPptxBrush)
    {
        // status is cleared on entry, before any branch is chosen.
        pMyPptxBrush->status = 0;
        // A missing fill yields color 0, which is fully transparent black in this packing.
        if (SolidFilling == null)
        {
            pMyPptxBrush->color = 0;
            return;
        }
        // The system and scheme children are fetched here but tested last, so any HSL, preset or
        // RGB child in the same fill wins over them.
        SystemColor systemColor = SolidFilling.GetFirstChild<SystemColor>();
        HslColor hslColor = SolidFilling.GetFirstChild<HslColor>();
        if (hslColor != null)
        {
            pMyPptxBrush->color = GetHslColor(Int32Value.ToInt32(hslColor.HueValue), Int32Value.ToInt32(hslColor.SatValue), Int32Value.ToInt32(hslColor.LumValue), 1d);
            return;
        }
        SchemeColor schemeColor = SolidFilling.GetFirstChild<SchemeColor>();
        PresetColor presetColor = SolidFilling.GetFirstChild<PresetColor>();
        if (presetColor != null)
        {
            pMyPptxBrush->color = GetPresetColor(presetColor);
            return;
        }
        RgbColorModelHex rgbColorModelHex = SolidFilling.GetFirstChild<RgbColorModelHex>();
        if (rgbColorModelHex != null)
        {
            // The hex text is parsed as an int and reinterpreted as unsigned, so "FF8000" gives
            // 0x00FF8000.
            uint iColor = unchecked((uint)int.Parse( rgbColorModelHex.Val.InnerText, NumberStyles.AllowHexSpecifier));
            double alpha = 1d;
            Alpha alpha1 = rgbColorModelHex.GetFirstChild<Alpha>();
            // Alpha is applied only when an Alpha child with a value is present; otherwise the
            // color is fully opaque. The code treats ParsePercentage's result as a 0..1 fraction,
            // because it multiplies it by 255.
            if (alpha1 != null && alpha1.Val != null)
            {
                alpha = ParsePercentage(alpha1.Val.InnerText);
            }
            // Packs the value as alpha, blue, green, red from high byte to low. For "FF8000" at
            // alpha 1, this gives 0xFF0080FF.
            pMyPptxBrush->color = (((((uint)(alpha * 255d)) & 0xFF) << 8 | (iColor & 0xFF)) << 8 | ((iColor >> 8) & 0xFF)) << 8 | ((iColor >> 16) & 0xFF);
            return;
        }
        RgbColorModelPercentage rgbColorModelPercentage = SolidFilling.GetFirstChild<RgbColorModelPercentage>();
        if (rgbColorModelPercentage != null)
        {
            pMyPptxBrush->color = GetRgbPercentageColor(rgbColorModelPercentage);
            return;
        }
        // When the caller passes no schColor, the fill's own scheme element is used for both
        // scheme arguments of GetSchemeColor.
        if (schemeColor != null)
        {
            if (null == schColor)
            {
                schColor = schemeColor;
            }
            pMyPptxBrush->color = GetSchemeColor(Pptx, schColor, schemeColor);
            return;
        }
        // If the fill has none of the recognized children, no branch runs and pMyPptxBrush->color
        // keeps whatever the caller left in it. Only status is written.
        if (systemColor != null)
        {
            // These three lines call GetSysColor three times and put its three low bytes back in
            // the same order above a 0xFF top byte. For example, 0x00112233 becomes 0xFF112233.
            uint iSysColor = (((GetSysColor( Convert.ToInt32( systemColor.Val.Value)) >> 16) & 0xFF) | 0xFFFFFF00) << 8;
            iSysColor = (((GetSysColor( Convert.ToInt32( systemColor.Val.Value)) >> 8) & 0xFF) | iSysColor) << 8;
            pMyPptxBrush->color = (GetSysColor( Convert.ToInt32( systemColor.Val.Value)) & 0xFF) | iSysColor;
        }
    }
    
    /// <summary>
    /// Converts DrawingML HSL to a packed 0xFFBBGGRR value. Hue is given in 60000ths of a degree,
    /// and saturation and luminance in 100000ths.
    /// </summary>
    internal static uint GetHslColor(double H, double S, double L, double A)
    {
        // 21600000 is 360 × 60000, so after this step H, S and L are all fractions between 0 and
        // 1.
        H = H / 21600000d;
        S = S / 100000d;
        L = L / 100000d;
        // Every channel starts at L, so when vM is not positive (for example L = 0) the result is
        // a gray of that luminance.
        double R = L;
        double G = L;
        double B = L;
        
        double vM;
        // vM is the largest channel value: L × (1 + S) up to half luminance, and L + S − L × S
        // above it.
        if (L <= 0.5)
        {
            vM = (S + 1d) * L;
        }
        else
        {
            vM = S + L - (S * L);
        }
        double sv;
        double vm;
        int sextant;
        double VSF;
        double v1;
        double v2;
        if (vM > 0d)
        {
            // vm is the smallest channel, mirrored around L. VSF is the amount a channel moves
            // across the current sixth of the hue circle; v2 rises from vm and v1 falls from vM.
            vm = L + L - vM;
            sv = (vM - vm) / vM;
            H *= 6d;
            // The integer part of H × 6 selects the sextant. For example, hue 7200000 (120°) gives
            // H = 2, which is sextant 2 (green peak).
            sextant = (int)H;
            VSF = vM * sv * (H - sextant);
            v2 = vm + VSF;
            v1 = vM - VSF;
            // Each case assigns the peak, the trough and the moving value to the channels in the
            // order they take around the color wheel.
            switch (sextant)
            {
                case 0:
                    R = vM;
                    G = v2;
                    B = vm;
                    break;
                case 1:
                    R = v1;
                    G = vM;
                    B = vm;
                    break;
                case 2:
                    R = vm;
                    G = vM;
                    B = v2;
                    break;
                case 3:
                    R = vm;
                    G = v1;
                    B = vM;
                    break;
                case 4:
                    R = v2;
                    G = vm;
                    B = vM;
                    break;
                case 5:
                    R = vM;
                    G = vm;
                    B = v1;
                    break;
                default:
                    break;
            }
        }
        // Channels are truncated, not rounded. For example, 0.5 × 255 = 127.5 becomes 127. H=0,
        // S=100000, L=50000 gives R=1, G=0, B=0, which packs to 0xFF0000FF.
        uint iColor = ((uint)(B * 255d)) & 0xFF | 0xFFFFFF00;
        iColor = (((iColor << 8)) | ( ((uint)(G * 255d)) & 0xFF));
        iColor = (((iColor << 8)) | ( ((uint)(R * 255d)) & 0xFF));
        return iColor;
    }
    
    /// <summary>
    /// Copies at most length − 1 characters of sText into the unmanaged buffer. Index length − 1
    /// and beyond are never written, and no terminator is written by this method.
    /// </summary>
    internal static unsafe int CopyTextToBuffer(char* pszText, int length, string sText)
    {
        int i;
        int ns;
        int nt;
        char[] arr;
        
        arr = sText.ToCharArray();
        // For example, length 5 with "abcdefg" copies "abcd", while "ab" copies just two
        // characters.
        nt = (length - 1);
        if (sText.Length < nt)
        {
            ns = sText.Length;
        }
        else
        {
            ns = nt;
        }
        i = 0;
        // When length is 1 or less, or sText is empty, ns is zero or negative and nothing is
        // copied.
        if (i < ns)
        {
            {
                do
                {
                    pszText[i] = arr[i];
                    i = i + 1;
                }
                while (i < ns);
            }
        }
        // The return value is 1 on every path, whatever was copied.
        return 1;
    }
    
    /// <summary>
    /// Converts percentage RGB, in 100000ths per channel, to packed 0xFFBBGGRR using integer
    /// arithmetic.
    /// </summary>
    internal static uint GetRgbPercentageColor(RgbColorModelPercentage pSCRGB)
    {
        int BlueValue;
        
        // Integer division truncates the result. For example, 50000 × 255 / 100000 = 127, and
        // 100000 gives exactly 255.
        int RedValue = ((Int32Value.ToInt32(pSCRGB.RedPortion) * 255) / 100000);
        int GreenValue = ((Int32Value.ToInt32(pSCRGB.GreenPortion) * 255) / 100000);
        BlueValue = ((Int32Value.ToInt32(pSCRGB.BluePortion) * 255) / 100000);
        // Blue sits under the 0xFF top byte, then green, with red ending in the low byte.
        uint iColor = unchecked((uint)BlueValue) & 0xFF | 0xFFFFFF00;
        return ((((iColor << 8)) | ( unchecked((uint)GreenValue) & 0xFF)) << 8) | ( unchecked((uint)RedValue) & 0xFF);
    }
    
    /// <summary>
    /// Resolves a logical scheme name such as bg1, tx1, the accents or the hyperlink names to a
    /// theme slot through the current slide master's color map. Every link in the Pptx.MyPptxSlide
    /// chain must be non-null.
    /// </summary>
    internal static SchemeColorValues MapSchemeColor(Pptx Pptx, SchemeColor SchemColor, SchemeColor StyleSchemeColor)
    {
        // Any value not named in the switch is returned unchanged.
        SchemeColorValues ClrMapColor = SchemColor.Val.Value;
        switch (SchemColor.Val.Value)
        {
            // The color map stores the target slot as text, for example bg1 to "lt1", which
            // ParseSchemeColorName turns into Light1.
            case SchemeColorValues.Background1:
                ClrMapColor = (ParseSchemeColorName(Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.ColorMap.Background1.InnerText));
                break;
            case SchemeColorValues.Text1:
                ClrMapColor = ParseSchemeColorName(Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.ColorMap.Text1.InnerText);
                break;
            case SchemeColorValues.Background2:
                ClrMapColor = ParseSchemeColorName(Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.ColorMap.Background2.InnerText);
                break;
            case SchemeColorValues.Text2:
                ClrMapColor = ParseSchemeColorName(Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.ColorMap.Text2.InnerText);
                break;
            case SchemeColorValues.Accent1:
                ClrMapColor = ParseSchemeColorName(Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.ColorMap.Accent1.InnerText);
                break;
            case SchemeColorValues.Accent2:
                ClrMapColor = ParseSchemeColorName(Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.ColorMap.Accent2.InnerText);
                break;
            case SchemeColorValues.Accent3:
                ClrMapColor = ParseSchemeColorName(Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.ColorMap.Accent3.InnerText);
                break;
            case SchemeColorValues.Accent4:
                ClrMapColor = ParseSchemeColorName(Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.ColorMap.Accent4.InnerText);
                break;
            case SchemeColorValues.Accent5:
                ClrMapColor = ParseSchemeColorName(Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.ColorMap.Accent5.InnerText);
                break;
            case SchemeColorValues.Accent6:
                ClrMapColor = ParseSchemeColorName(Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.ColorMap.Accent6.InnerText);
                break;
            case SchemeColorValues.Hyperlink:
                ClrMapColor = ParseSchemeColorName(Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.ColorMap.Hyperlink.InnerText);
                break;
            case SchemeColorValues.FollowedHyperlink:
                ClrMapColor = ParseSchemeColorName(Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.ColorMap.FollowedHyperlink.InnerText);
                break;
            // phColor is replaced by the style's scheme color when one is passed. Otherwise it is
            // returned as phColor.
            case SchemeColorValues.PhColor:
                if (StyleSchemeColor != null)
                {
                    ClrMapColor = StyleSchemeColor.Val.Value;
                }
                else
                {
                    ClrMapColor = SchemColor.Val.Value;
                }
                break;
            // These four are concrete theme slots and pass through as they are; the assignments
            // match the initial value.
            case SchemeColorValues.Dark1:
                ClrMapColor = SchemColor.Val.Value;
                break;
            case SchemeColorValues.Light1:
                ClrMapColor = SchemColor.Val.Value;
                break;
            case SchemeColorValues.Dark2:
                ClrMapColor = SchemColor.Val.Value;
                break;
            case SchemeColorValues.Light2:
                ClrMapColor = SchemColor.Val.Value;
                break;
        }
        return ClrMapColor;
    }
    
    /// <summary>
    /// Does the same mapping as MapSchemeColor, but reads the slot names from an override mapping
    /// instead of the slide master. No presentation state is needed.
    /// </summary>
    internal static SchemeColorValues MapSchemeColorOverride(SchemeColor SchemColor, SchemeColor StyleSchemeColor, OverrideColorMapping overrideColorMapping)
    {
        SchemeColorValues ClrMapColor = SchemColor.Val.Value;
        switch (SchemColor.Val.Value)
        {
            case SchemeColorValues.Background1:
                // Each mapped attribute read here must be present on the override mapping, because
                // InnerText is read directly.
                ClrMapColor = ParseSchemeColorName(overrideColorMapping.Background1.InnerText);
                break;
            case SchemeColorValues.Text1:
                ClrMapColor = ParseSchemeColorName(overrideColorMapping.Text1.InnerText);
                break;
            case SchemeColorValues.Background2:
                ClrMapColor = ParseSchemeColorName(overrideColorMapping.Background2.InnerText);
                break;
            case SchemeColorValues.Text2:
                ClrMapColor = ParseSchemeColorName(overrideColorMapping.Text2.InnerText);
                break;
            case SchemeColorValues.Accent1:
                ClrMapColor = ParseSchemeColorName(overrideColorMapping.Accent1.InnerText);
                break;
            case SchemeColorValues.Accent2:
                ClrMapColor = ParseSchemeColorName(overrideColorMapping.Accent2.InnerText);
                break;
            case SchemeColorValues.Accent3:
                ClrMapColor = ParseSchemeColorName(overrideColorMapping.Accent3.InnerText);
                break;
            case SchemeColorValues.Accent4:
                ClrMapColor = ParseSchemeColorName(overrideColorMapping.Accent4.InnerText);
                break;
            case SchemeColorValues.Accent5:
                ClrMapColor = ParseSchemeColorName(overrideColorMapping.Accent5.InnerText);
                break;
            case SchemeColorValues.Accent6:
                ClrMapColor = ParseSchemeColorName(overrideColorMapping.Accent6.InnerText);
                break;
            case SchemeColorValues.Hyperlink:
                ClrMapColor = ParseSchemeColorName(overrideColorMapping.Hyperlink.InnerText);
                break;
            case SchemeColorValues.FollowedHyperlink:
                ClrMapColor = ParseSchemeColorName(overrideColorMapping.FollowedHyperlink.InnerText);
                break;
            // phColor is handled as in MapSchemeColor: the style's scheme color if given,
            // otherwise it is left as is.
            case SchemeColorValues.PhColor:
                if (StyleSchemeColor != null)
                {
                    ClrMapColor = StyleSchemeColor.Val.Value;
                }
                else
                {
                    ClrMapColor = SchemColor.Val.Value;
                }
                break;
            case SchemeColorValues.Dark1:
                ClrMapColor = SchemColor.Val.Value;
                break;
            case SchemeColorValues.Light1:
                ClrMapColor = SchemColor.Val.Value;
                break;
            case SchemeColorValues.Dark2:
                ClrMapColor = SchemColor.Val.Value;
                break;
            case SchemeColorValues.Light2:
                ClrMapColor = SchemColor.Val.Value;
                break;
        }
        return ClrMapColor;
    }
    
    /// <summary>
    /// Turns color-map attribute text into a SchemeColorValues member by ordinal, case-sensitive
    /// comparison.
    /// </summary>
    internal static SchemeColorValues ParseSchemeColorName(string StrColor)
    {
        // Any text not listed, such as "ACCENT1" or an empty string, falls back to Text1.
        SchemeColorValues ClrMapColor = SchemeColorValues.Text1;
        if ((StrColor == "bg1"))
        {
            ClrMapColor = SchemeColorValues.Background1;
        }
        else if ((StrColor == "dk1"))
        {
            ClrMapColor = SchemeColorValues.Dark1;
        }
        else if ((StrColor == "tx1"))
        {
            ClrMapColor = SchemeColorValues.Text1;
        }
        else if ((StrColor == "lt1"))
        {
            ClrMapColor = SchemeColorValues.Light1;
        }
        else if ((StrColor == "bg2"))
        {
            ClrMapColor = SchemeColorValues.Background2;
        }
        else if ((StrColor == "dk2"))
        {
            ClrMapColor = SchemeColorValues.Dark2;
        }
        else if ((StrColor == "tx2"))
        {
            ClrMapColor = SchemeColorValues.Text2;
        }
        else if ((StrColor == "lt2"))
        {
            ClrMapColor = SchemeColorValues.Light2;
        }
        else if ((StrColor == "accent1"))
        {
            ClrMapColor = SchemeColorValues.Accent1;
        }
        else if ((StrColor == "accent2"))
        {
            ClrMapColor = SchemeColorValues.Accent2;
        }
        else if ((StrColor == "accent3"))
        {
            ClrMapColor = SchemeColorValues.Accent3;
        }
        else if ((StrColor == "accent4"))
        {
            ClrMapColor = SchemeColorValues.Accent4;
        }
        else if ((StrColor == "accent5"))
        {
            ClrMapColor = SchemeColorValues.Accent5;
        }
        else if ((StrColor == "accent6"))
        {
            ClrMapColor = SchemeColorValues.Accent6;
        }
        else if ((StrColor == "hlink"))
        {
            ClrMapColor = SchemeColorValues.Hyperlink;
        }
        else if ((StrColor == "folHlink"))
        {
            ClrMapColor = SchemeColorValues.FollowedHyperlink;
        }
        return ClrMapColor;
    }
    
    /// <summary>
    /// Converts a packed color (red in the low byte) into hue, saturation and luminance, each
    /// written as a 0..1 fraction through the three pointers.
    /// </summary>
    internal static unsafe void ColorToHsl(uint rgb, double* pH, double* pS, double* pL)
    {
        double R, G, B;
        
        double divisor;
        double minRG;
        double maxRG;
        double Max;
        double Min;
        double maxPlusMin;
        double tmpR;
        double tmpG;
        double tmpB;
        
        // Only the three low bytes are read; the top byte is ignored.
        R = (rgb & 0xFF) / 255.0;
        G = (((rgb >> 8)) & 0xFF) / 255.0;
        B = (((rgb >> 16)) & 0xFF) / 255.0;
        *pH = 0;
        *pS = 0;
        *pL = 0;
        
        // Max and Min are found by two pairwise comparisons each.
        if (R > G)
        {
            maxRG = R;
        }
        else
        {
            maxRG = G;
        }
        if (maxRG > B)
        {
            Max = maxRG;
        }
        else
        {
            Max = B;
        }
        if (R < G)
        {
            minRG = R;
        }
        else
        {
            minRG = G;
        }
        if (minRG < B)
        {
            Min = minRG;
        }
        else
        {
            Min = B;
        }
        // Luminance is the midpoint of the largest and smallest channel.
        maxPlusMin = Max + Min;
        *pL = maxPlusMin * 0.5;
        // Black (L = 0) leaves H and S at their initial zero.
        if ((*pL > 0))
        {
            *pS = (Max - Min);
            {
                // Equal channels (a gray) give Max − Min = 0, so H and S both stay 0 and the
                // divisions below never see a zero denominator.
                if (*pS > 0)
                {
                    // Above half luminance, saturation is divided by 2 − Max − Min; otherwise it
                    // is divided by Max + Min.
                    if ((*pL > 0.5))
                    {
                        divisor = (2.0 - Max) - Min;
                    }
                    else
                    {
                        divisor = maxPlusMin;
                    }
                    *pS = *pS / divisor;
                    // Each tmp value is that channel's distance below Max, scaled to 0..1 by the
                    // channel range.
                    tmpR = ((Max - R) / (Max - Min));
                    tmpG = ((Max - G) / (Max - Min));
                    tmpB = ((Max - B) / (Max - Min));
                    // R is tested before G, so when channels tie for Max, the red branch is used.
                    // For example, pure green 0x0000FF00 takes the G branch with B as Min, giving
                    // H = 1 + 1 = 2, which becomes 1/3 after dividing by 6.
                    if (R == Max)
                    {
                        if (G == Min)
                        {
                            *pH = 5.0 + tmpB;
                        }
                        else
                        {
                            *pH = 1.0 - tmpG;
                        }
                    }
                    else if (G == Max)
                    {
                        if (B == Min)
                        {
                            *pH = tmpR + 1.0;
                        }
                        else
                        {
                            *pH = 3.0 - tmpB;
                        }
                    }
                    else
                    {
                        if (R == Min)
                        {
                            *pH = tmpG + 3.0;
                        }
                        else
                        {
                            *pH = 5.0 - tmpR;
                        }
                    }
                    *pH = *pH / 6.0;
                }
            }
        }
    }
    
    /// <summary>
    /// Resolves a Color2Type element to packed 0xFFBBGGRR in the order HSL, preset, RGB hex, RGB
    /// percentage, system. No alpha child is read on the hex path.
    /// </summary>
    internal static uint GetColor2TypeValue(Pptx Pptx, Color2Type Clr2Type)
    {
        uint iColor;
        HslColor hslColor = Clr2Type.HslColor;
        PresetColor presetColor = Clr2Type.PresetColor;
        RgbColorModelHex rgbColorModelHex = Clr2Type.RgbColorModelHex;
        RgbColorModelPercentage rgbColorModelPercentage = Clr2Type.RgbColorModelPercentage;
        SystemColor systemColor = Clr2Type.SystemColor;
        if (hslColor != null)
        {
            iColor = GetHslColor(Int32Value.ToInt32(hslColor.HueValue), Int32Value.ToInt32(hslColor.SatValue), Int32Value.ToInt32(hslColor.LumValue), 1d);
        }
        else if (presetColor != null)
        {
            iColor = GetPresetColor(presetColor);
        }
        else if (rgbColorModelHex != null)
        {
            // The hex value is reordered into blue, green, red under a fixed 0xFF top byte. For
            // example, "FF8000" gives 0xFF0080FF.
            uint iTestColor = unchecked((uint)int.Parse( rgbColorModelHex.Val.InnerText, NumberStyles.AllowHexSpecifier));
            iColor = (((iTestColor & 0xFF) | 0xFFFFFF00) << 8 | ((iTestColor >> 8) & 0xFF)) << 8;
            iColor = iColor | ((iTestColor >> 16) & 0xFF);
        }
        else if (rgbColorModelPercentage != null)
        {
            iColor = GetRgbPercentageColor(rgbColorModelPercentage);
        }
        else if (systemColor == null)
        {
            iColor = Pptx.MyPptxSlide.clBackColor;
        }
        else
        {
            // The system color is taken from its LastColor hex attribute rather than from
            // GetSysColor, and is packed the same way as the hex path.
            uint iTestColor = unchecked((uint)int.Parse( systemColor.LastColor.InnerText, NumberStyles.AllowHexSpecifier));
            iColor = (((iTestColor & 0xFF) | 0xFFFFFF00) << 8 | ((iTestColor >> 8) & 0xFF)) << 8;
            iColor = iColor | ((iTestColor >> 16) & 0xFF);
        }
        return iColor;
    }
    
    /// <summary>
    /// Resolves a ColorType element, including scheme colors. On the RGB hex path it also applies
    /// the Alpha and AlphaOffset children to the top byte.
    /// </summary>
    internal static uint GetColorTypeAlphaValue(Pptx Pptx, ColorType ClrType)
    {
        uint iColor;
        
        HslColor hslColor = ClrType.HslColor;
        PresetColor presetColor = ClrType.PresetColor;
        RgbColorModelHex rgbColorModelHex = ClrType.RgbColorModelHex;
        RgbColorModelPercentage rgbColorModelPercentage = ClrType.RgbColorModelPercentage;
        SchemeColor schemeColor = ClrType.SchemeColor;
        SystemColor systemColor = ClrType.SystemColor;
        if (hslColor != null)
        {
            iColor = GetHslColor(Int32Value.ToInt32(hslColor.HueValue), Int32Value.ToInt32(hslColor.SatValue), Int32Value.ToInt32(hslColor.LumValue), 1d);
        }
        else if (presetColor != null)
        {
            iColor = GetPresetColor(presetColor);
        }
        else if (rgbColorModelHex != null)
        {
            // Val is converted to its string form here and then parsed as hex, as in the other hex
            // paths.
            uint iTestColor = unchecked((uint)int.Parse( rgbColorModelHex.Val, NumberStyles.AllowHexSpecifier));
            AlphaOffset alphaOffset = rgbColorModelHex.GetFirstChild<AlphaOffset>();
            double alpha = 1d;
            Alpha alpha1 = rgbColorModelHex.GetFirstChild<Alpha>();
            // Without an Alpha child, alpha starts at 1. A positive offset is then clamped back to
            // 1, so only a negative offset has an effect.
            if (alpha1 != null && alpha1.Val != null)
            {
                alpha = ParsePercentage(alpha1.Val.InnerText);
            }
            if (alphaOffset != null && alphaOffset.Val != null)
            {
                // The offset is added to alpha and clamped to 0..1. For example, 0.5 plus 0.25
                // gives 0.75, which becomes byte 191 (0xBF).
                alpha = Math.Max(0d, Math.Min(1d, ParsePercentage(alphaOffset.Val.InnerText) + alpha));
            }
            // Alpha takes the top byte, followed by blue, green and red, as in GetSolidFillBrush.
            iColor = (((((uint)(alpha * 255)) & 0xFF) << 8 | (iTestColor & 0xFF))  << 8| ((iTestColor >> 8) & 0xFF))  << 8| ((iTestColor >> 16) & 0xFF);
        }
        else if (rgbColorModelPercentage != null)
        {
            iColor = GetRgbPercentageColor(rgbColorModelPercentage);
        }
        else if (schemeColor != null)
        {
            // The same scheme element is passed in both scheme argument positions of
            // GetSchemeColor.
            iColor = GetSchemeColor(Pptx, schemeColor, schemeColor);
        }
        else if (systemColor == null)
        {
            iColor = Pptx.MyPptxSlide.clBackColor;
        }
        else
        {
            // A system color with no value is looked up as index 0, and the result's top byte is
            // forced to 0xFF.
            iColor = GetSysColor(systemColor.Val == null ? 0 : Convert.ToInt32( systemColor.Val.Value)) | 0xFF000000;
        }
        return iColor;
    }
    
    /// <summary>
    /// Resolves an outer shadow's color with the same precedence as GetColorTypeAlphaValue, but the
    /// hex path ignores alpha children.
    /// </summary>
    internal static uint GetOuterShadowColor(Pptx Pptx, OuterShadow ClrType)
    {
        uint Clr;
        
        HslColor hslColor = ClrType.HslColor;
        PresetColor presetColor = ClrType.PresetColor;
        RgbColorModelHex rgbColorModelHex = ClrType.RgbColorModelHex;
        RgbColorModelPercentage rgbColorModelPercentage = ClrType.RgbColorModelPercentage;
        SchemeColor schemeColor = ClrType.SchemeColor;
        SystemColor systemColor = ClrType.SystemColor;
        if (hslColor != null)
        {
            Clr = GetHslColor(Int32Value.ToInt32(hslColor.HueValue), Int32Value.ToInt32(hslColor.SatValue), Int32Value.ToInt32(hslColor.LumValue), 1d);
        }
        else if (presetColor != null)
        {
            Clr = GetPresetColor(presetColor);
        }
        else if (rgbColorModelHex != null)
        {
            uint IniCol = unchecked((uint)int.Parse( rgbColorModelHex.Val, NumberStyles.AllowHexSpecifier));
            // The top byte is fixed at 0xFF, and the three hex bytes are reversed into blue,
            // green, red order.
            Clr = (((IniCol & 0xFF) | 0xFFFFFF00) << 8 | ((IniCol >> 8) & 0xFF))  << 8| ((IniCol >> 16) & 0xFF);
        }
        else if (rgbColorModelPercentage != null)
        {
            Clr = GetRgbPercentageColor(rgbColorModelPercentage);
        }
        else if (schemeColor != null)
        {
            Clr = GetSchemeColor(Pptx, schemeColor, schemeColor);
        }
        else if (systemColor == null)
        {
            // A shadow with no color child takes the current slide's clBackColor.
            Clr = Pptx.MyPptxSlide.clBackColor;
        }
        else
        {
            // Unlike GetColorTypeAlphaValue, this path reads systemColor.Val.Value without a null
            // check.
            Clr = GetSysColor( Convert.ToInt32( systemColor.Val.Value)) | 0xFF000000;
        }
        return Clr;
    }
}
