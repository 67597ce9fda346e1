/*
 * Turns DrawingML colour elements into 0xAABBGGRR values for drawing. GetPresetColor looks a
 * preset name up in a dictionary that is built once, on the first call, from PresetColorTable's
 * name/hex pairs. GetSchemeColor first maps a scheme colour through the master's colour map. It
 * then reads the matching slot of the theme's colour scheme (the master's theme if it has one,
 * else the presentation's) and applies the luminance, tint, shade and alpha children in document
 * order. GetGradientStops runs each gradient stop through GetSchemeColor or GetElementColor and
 * writes the results into a shape's fixed palette and position arrays.
 */
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using PptxWindows;

internal partial class Module1
{
    // ST_PresetColorVal: each preset name (as written in a:prstClr@val) with its RRGGBB value.
    static readonly string[] PresetColorTable = {
        "aliceBlue", "F0F8FF", "antiqueWhite", "FAEBD7", "aqua", "00FFFF", "aquamarine", "7FFFD4", "azure", "F0FFFF",
        "beige", "F5F5DC", "bisque", "FFE4C4", "black", "000000", "blanchedAlmond", "FFEBCD", "blue", "0000FF",
        "blueViolet", "8A2BE2", "brown", "A52A2A", "burlyWood", "DEB887", "cadetBlue", "5F9EA0", "chartreuse", "7FFF00",
        "chocolate", "D2691E", "coral", "FF7F50", "cornflowerBlue", "6495ED", "cornsilk", "FFF8DC", "crimson", "DC143C",
        "cyan", "00FFFF", "dkBlue", "00008B", "dkCyan", "008B8B", "dkGoldenrod", "B8860B", "dkGray", "A9A9A9",
        "dkGreen", "006400", "dkKhaki", "BDB76B", "dkMagenta", "8B008B", "dkOliveGreen", "556B2F", "dkOrange", "FF8C00",
        "dkOrchid", "9932CC", "dkRed", "8B0000", "dkSalmon", "E9967A", "dkSeaGreen", "8FBC8B", "dkSlateBlue", "483D8B",
        "dkSlateGray", "2F4F4F", "dkTurquoise", "00CED1", "dkViolet", "9400D3", "deepPink", "FF1493", "deepSkyBlue", "00BFFF",
        "dimGray", "696969", "dodgerBlue", "1E90FF", "firebrick", "B22222", "floralWhite", "FFFAF0", "forestGreen", "228B22",
        "fuchsia", "FF00FF", "gainsboro", "DCDCDC", "ghostWhite", "F8F8FF", "gold", "FFD700", "goldenrod", "DAA520",
        "gray", "808080", "green", "008000", "greenYellow", "ADFF2F", "honeydew", "F0FFF0", "hotPink", "FF69B4",
        "indianRed", "CD5C5C", "indigo", "4B0082", "ivory", "FFFFF0", "khaki", "F0E68C", "lavender", "E6E6FA",
        "lavenderBlush", "FFF0F5", "lawnGreen", "7CFC00", "lemonChiffon", "FFFACD", "ltBlue", "ADD8E6", "ltCoral", "F08080",
        "ltCyan", "E0FFFF", "ltGoldenrodYellow", "FAFAD2", "ltGray", "D3D3D3", "ltGreen", "90EE90", "ltPink", "FFB6C1",
        "ltSalmon", "FFA07A", "ltSeaGreen", "20B2AA", "ltSkyBlue", "87CEFA", "ltSlateGray", "778899", "ltSteelBlue", "B0C4DE",
        "ltYellow", "FFFFE0", "lime", "00FF00", "limeGreen", "32CD32", "linen", "FAF0E6", "magenta", "FF00FF",
        "maroon", "800000", "medAquamarine", "66CDAA", "medBlue", "0000CD", "medOrchid", "BA55D3", "medPurple", "9370DB",
        "medSeaGreen", "3CB371", "medSlateBlue", "7B68EE", "medSpringGreen", "00FA9A", "medTurquoise", "48D1CC",
        "medVioletRed", "C71585", "midnightBlue", "191970", "mintCream", "F5FFFA", "mistyRose", "FFE4E1", "moccasin", "FFE4B5",
        "navajoWhite", "FFDEAD", "navy", "000080", "oldLace", "FDF5E6", "olive", "808000", "oliveDrab", "6B8E23",
        "orange", "FFA500", "orangeRed", "FF4500", "orchid", "DA70D6", "paleGoldenrod", "EEE8AA", "paleGreen", "98FB98",
        "paleTurquoise", "AFEEEE", "paleVioletRed", "DB7093", "papayaWhip", "FFEFD5", "peachPuff", "FFDAB9", "peru", "CD853F",
        "pink", "FFC0CB", "plum", "DDA0DD", "powderBlue", "B0E0E6", "purple", "800080", "red", "FF0000", "rosyBrown", "BC8F8F",
        "royalBlue", "4169E1", "saddleBrown", "8B4513", "salmon", "FA8072", "sandyBrown", "F4A460", "seaGreen", "2E8B57",
        "seaShell", "FFF5EE", "sienna", "A0522D", "silver", "C0C0C0", "skyBlue", "87CEEB", "slateBlue", "6A5ACD",
        "slateGray", "708090", "snow", "FFFAFA", "springGreen", "00FF7F", "steelBlue", "4682B4", "tan", "D2B48C",
        "teal", "008080", "thistle", "D8BFD8", "tomato", "FF6347", "turquoise", "40E0D0", "violet", "EE82EE", "wheat", "F5DEB3",
        "white", "FFFFFF", "whiteSmoke", "F5F5F5", "yellow", "FFFF00", "yellowGreen", "9ACD32", "darkBlue", "00008B",
        "darkCyan", "008B8B", "darkGoldenrod", "B8860B", "darkGray", "A9A9A9", "darkGrey", "A9A9A9", "darkGreen", "006400",
        "darkKhaki", "BDB76B", "darkMagenta", "8B008B", "darkOliveGreen", "556B2F", "darkOrange", "FF8C00",
        "darkOrchid", "9932CC", "darkRed", "8B0000", "darkSalmon", "E9967A", "darkSeaGreen", "8FBC8B", "darkSlateBlue", "483D8B",
        "darkSlateGray", "2F4F4F", "darkSlateGrey", "2F4F4F", "darkTurquoise", "00CED1", "darkViolet", "9400D3",
        "lightBlue", "ADD8E6", "lightCoral", "F08080", "lightCyan", "E0FFFF", "lightGoldenrodYellow", "FAFAD2",
        "lightGray", "D3D3D3", "lightGrey", "D3D3D3", "lightGreen", "90EE90", "lightPink", "FFB6C1", "lightSalmon", "FFA07A",
        "lightSeaGreen", "20B2AA", "lightSkyBlue", "87CEFA", "lightSlateGray", "778899", "lightSlateGrey", "778899",
        "lightSteelBlue", "B0C4DE", "lightYellow", "FFFFE0", "mediumAquamarine", "66CDAA", "mediumBlue", "0000CD",
        "mediumOrchid", "BA55D3", "mediumPurple", "9370DB", "mediumSeaGreen", "3CB371", "mediumSlateBlue", "7B68EE",
        "mediumSpringGreen", "00FA9A", "mediumTurquoise", "48D1CC", "mediumVioletRed", "C71585", "dkGrey", "A9A9A9",
        "dimGrey", "696969", "dkSlateGrey", "2F4F4F", "grey", "808080", "ltGrey", "D3D3D3", "ltSlateGrey", "778899",
        "slateGrey", "708090"
    };

    /// <summary>
    /// Null until GetPresetColor first runs; the keys are the names exactly as written, and the
    /// values are already converted to 0xFFBBGGRR.
    /// </summary>
    static Dictionary<string, uint> PresetColors;

    // Preset colour -> 0xFFBBGGRR. A name that is not a preset colour (or none) gives opaque black,
    // as GetColor2TypeRgb answers when a colour has no value.
    internal static uint GetPresetColor(PresetColor presetColor)
    {
        // The dictionary is filled in a local and stored in PresetColors only after every pair is
        // added, so the field never holds a partly built table.
        if (PresetColors == null)
        {
            Dictionary<string, uint> presetColors = new Dictionary<string, uint>();
            // Steps two entries at a time over name/value pairs, so the table must have an even
            // length or PresetColorTable[i + 1] runs past its end. Assigning through the indexer
            // lets a repeated name replace the earlier entry instead of throwing.
            for (int i = 0; i < PresetColorTable.Length; i += 2)
            {
                // AllowHexSpecifier reads the six digits as hex with no prefix; a value with a
                // non-hex character would throw FormatException here.
                uint rgb = uint.Parse(PresetColorTable[i + 1], System.Globalization.NumberStyles.AllowHexSpecifier);
                // Reverses the byte order and sets alpha. For 0x123456: the low byte or-ed with
                // 0xFFFFFF00 is 0xFFFFFF56, which shifts to 0xFFFF5600; or-ing in 0x34 and
                // shifting gives 0xFF563400; or-ing in 0x12 gives 0xFF563412. Shifts of a uint
                // drop the bits pushed past 32 and are never overflow-checked.
                presetColors[PresetColorTable[i]] = ((((rgb & 0xFF) | 0xFFFFFF00) << 8 | ((rgb >> 8) & 0xFF)) << 8) | ((rgb >> 16) & 0xFF);
            }
            PresetColors = presetColors;
        }
        uint iColor;
        // The dictionary uses its default ordinal comparer, so the case must match the table
        // exactly; a missing Val or an unknown name falls through to opaque black.
        if (presetColor.Val != null && presetColor.Val.InnerText != null && PresetColors.TryGetValue(presetColor.Val.InnerText, out iColor))
        {
            return iColor;
        }
        return 0xFF000000;
    }

    // Scheme colour -> 0xAABBGGRR: through the master's colour map (phClr takes the style colour, which is
    // mapped in turn), from the theme's colour scheme, then the colour's lumMod/lumOff/tint/shade/alpha
    // (the style colour's first when it stands for phClr).
    internal static unsafe uint GetSchemeColor(Pptx Pptx, SchemeColor SchemColor, SchemeColor StyleSchemeColor)
    {
        SchemeColorValues ClrMapColor = MapSchemeColor(Pptx, SchemColor, StyleSchemeColor);
        // Holds up to two elements whose child transforms are applied in array order, and a null
        // slot is skipped. By default only the colour itself contributes.
        OpenXmlElement[] transforms = { SchemColor, null };
        // Mapping the style colour against itself gives the slot to read. The phClr element moves
        // to the second slot, so its own children still apply after the style colour's.
        if (SchemColor.Val.Value == SchemeColorValues.PhColor && ClrMapColor != SchemeColorValues.PhColor)
        {
            ClrMapColor = MapSchemeColor(Pptx, StyleSchemeColor, StyleSchemeColor);
            transforms[0] = StyleSchemeColor;
            transforms[1] = SchemColor;
        }
        // Starts from the presentation's theme and switches to the master's theme only when the
        // slide has a master part that carries one.
        ThemePart themePart = Pptx.PptxDoc.PresentationPart.ThemePart;
        SlideMasterPart pptxSlideMasterPart = Pptx.MyPptxSlide.PptxSlideMasterPart;
        if (pptxSlideMasterPart != null && pptxSlideMasterPart.ThemePart != null)
        {
            themePart = pptxSlideMasterPart.ThemePart;
        }
        ColorScheme colorScheme = themePart.Theme.ThemeElements.ColorScheme;
        Color2Type clr2Type = null;
        // Only these twelve values pick a slot. Any other value, including one the colour map left
        // unresolved, leaves clr2Type null.
        switch (ClrMapColor)
        {
            case SchemeColorValues.Dark1: clr2Type = colorScheme.Dark1Color; break;
            case SchemeColorValues.Light1: clr2Type = colorScheme.Light1Color; break;
            case SchemeColorValues.Dark2: clr2Type = colorScheme.Dark2Color; break;
            case SchemeColorValues.Light2: clr2Type = colorScheme.Light2Color; break;
            case SchemeColorValues.Accent1: clr2Type = colorScheme.Accent1Color; break;
            case SchemeColorValues.Accent2: clr2Type = colorScheme.Accent2Color; break;
            case SchemeColorValues.Accent3: clr2Type = colorScheme.Accent3Color; break;
            case SchemeColorValues.Accent4: clr2Type = colorScheme.Accent4Color; break;
            case SchemeColorValues.Accent5: clr2Type = colorScheme.Accent5Color; break;
            case SchemeColorValues.Accent6: clr2Type = colorScheme.Accent6Color; break;
            case SchemeColorValues.Hyperlink: clr2Type = colorScheme.Hyperlink; break;
            case SchemeColorValues.FollowedHyperlink: clr2Type = colorScheme.FollowedHyperlinkColor; break;
        }
        // Without a slot, the slide's background colour is returned as it is, with no transforms
        // and no alpha change.
        if (clr2Type == null)
        {
            return Pptx.MyPptxSlide.clBackColor;
        }
        uint rgb = GetColor2TypeValue(Pptx, clr2Type);
        // Alpha is kept apart in alphaVal, so whatever top byte the HSL conversions leave in rgb
        // does not reach the result.
        byte alphaVal = (byte)(rgb >> 24);
        double H = 0, S = 0, L = 0;
        // bHsl is 1 while H, S and L hold the current colour and rgb is stale. It carries over
        // from the first transform element to the second.
        int bHsl = 0;
        foreach (OpenXmlElement transform in transforms)
        {
            if (transform == null)
            {
                continue;
            }
            // ApplyAlphaValue gets the addresses of rgb and alphaVal, so whatever it sets is in
            // place before this element's children are walked.
            ApplyAlphaValue(transform, &rgb, &alphaVal);
            for (OpenXmlElement element = transform.FirstChild; element != null; element = element.NextSibling())
            {
                if (element is LuminanceModulation || element is LuminanceOffset)
                {
                    // The first luminance step converts rgb to HSL once. Later luminance steps in
                    // a row keep working on the same L without converting back.
                    if (bHsl == 0)
                    {
                        RgbToHsl(rgb, &H, &S, &L);
                        // A hue of 1.0 is the same angle as 0.0, so it is wrapped to keep H below
                        // 1.
                        if (H >= 1.0)
                        {
                            H -= 1.0;
                        }
                        bHsl = 1;
                    }
                    if (element is LuminanceModulation)
                    {
                        // For example, if ParsePercentage gives 0.75 for lumMod and 0.25 for the
                        // following lumOff, an L of 0.4 becomes 0.3 and then 0.55.
                        L *= ParsePercentage(((LuminanceModulation)element).Val.InnerText);
                    }
                    else
                    {
                        L += ParsePercentage(((LuminanceOffset)element).Val.InnerText);
                    }
                    // Clamped after each step, so an offset that overshoots is cut to 1.0 before
                    // any further modulation sees it.
                    L = L < 0.0 ? 0.0 : (L > 1.0 ? 1.0 : L);
                }
                else if (element is Tint || element is Shade)
                {
                    // Tint and shade work on RGB, so pending HSL changes are written back first;
                    // this keeps every step in document order.
                    if (bHsl != 0)
                    {
                        rgb = HslToRgb(H, S, L, 1.0);
                        bHsl = 0;
                    }
                    if (element is Tint)
                    {
                        // The amount passed is the share of 255 that the percentage leaves out: a
                        // tint that parses to 0.4 passes 0.6 × 255 = 153.
                        rgb = LightenColor(rgb, (1.0 - ParsePercentage(((Tint)element).Val.InnerText)) * 255.0);
                    }
                    else
                    {
                        rgb = DarkenColor(rgb, (1.0 - ParsePercentage(((Shade)element).Val.InnerText)) * 255.0);
                    }
                }
            }
        }
        // HSL changes not yet written back, for example when the last step was a lumOff, are
        // converted here.
        if (bHsl != 0)
        {
            rgb = HslToRgb(H, S, L, 1.0);
        }
        // Only the low 24 bits of rgb are kept, so alphaVal replaces whatever top byte the base
        // value or HslToRgb produced.
        return (rgb & 0xFFFFFF) | ((uint)alphaVal << 24);
    }

    // The gradient stops of a shape -> its palette and stop positions (at most 10); phClr takes schColor.
    internal static unsafe int GetGradientStops(Pptx Pptx, ltdrw.Engine* engineDispatch, _MYSHAPE* pMyShape, OpenXmlElementList gradientStops, SchemeColor schColor)
    {
        // colorCount is reset first and then serves as the write index for dwPalette and
        // dPosition, which hold 10 entries each.
        pMyShape->colorCount = 0;
        foreach (OpenXmlElement element in gradientStops)
        {
            GradientStop gradientStop = element as GradientStop;
            // Children that are not stops are skipped. Once 10 colours are stored, later stops are
            // skipped as well instead of being written past the fixed arrays, and the loop still
            // runs to the end.
            if (gradientStop == null || pMyShape->colorCount >= 10)
            {
                continue;
            }
            // A stop's colour is its first child. Scheme colours pass schColor as the style colour
            // so that phClr resolves against it; every other kind goes to GetElementColor.
            OpenXmlElement clr = gradientStop.FirstChild;
            uint color = clr is SchemeColor ? GetSchemeColor(Pptx, (SchemeColor)clr, schColor) : GetElementColor(Pptx, clr);
            pMyShape->dwPalette[pMyShape->colorCount] = color;
            // A stop without pos is placed at 0.0.
            pMyShape->dPosition[pMyShape->colorCount] = gradientStop.Position != null ? ParsePercentage(gradientStop.Position.InnerText) : 0.0;
            pMyShape->colorCount++;
        }
        // Always returns 1, the value that PegConstants.SUCCESS names.
        return 1;
    }
}
