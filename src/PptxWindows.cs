/*
 * Turns DrawingML fill descriptions from a presentation, read with the Open XML SDK, into a native
 * brush record reached by pointer, or into gradient data for a shape. GetConnectionShapeBrush
 * picks one fill source for a connector and hands it to a specialised builder: group, solid,
 * pattern, gradient, or a theme fill reference. Fill and background-style references find their
 * fill in the theme's fill style list, using the slide master's theme when it has one. Every
 * builder writes into the same brush fields (status, color, palette arrays and flags). Two bitmap
 * helpers apply blip effects to a brush bitmap or reverse a bitmap through the imaging library.
 */
using System;
using System.Globalization;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;

internal partial class Module1
{
    /// <summary>
    /// Tries the fill sources in a fixed order and uses the first that applies: group fill,
    /// explicit no-fill, solid, pattern, gradient, then the shape style's fill reference. Group
    /// fill counts only when the caller passes group shape properties. Without them it falls
    /// through to the other checks. The connector must have shape properties, since their children
    /// are read with no null check.
    /// </summary>
    internal unsafe static void GetConnectionShapeBrush(PptxWindows.Pptx Pptx, DocumentFormat.OpenXml.Presentation.ConnectionShape Sp, PptxWindows._MYPPTXBRUSH* pMyPptxBrush, DocumentFormat.OpenXml.Presentation.GroupShapeProperties grpSpPr)
    {
        PatternFill patternFill;
        GradientFill gradientFill;
        DocumentFormat.OpenXml.Presentation.ShapeProperties shapeProperties = Sp.GetFirstChild<DocumentFormat.OpenXml.Presentation.ShapeProperties>();
        DocumentFormat.OpenXml.Presentation.ShapeStyle shapeStyle = Sp.GetFirstChild<DocumentFormat.OpenXml.Presentation.ShapeStyle>();
        SolidFill solidFill = shapeProperties.GetFirstChild<SolidFill>();
        gradientFill = shapeProperties.GetFirstChild<GradientFill>();
        patternFill = shapeProperties.GetFirstChild<PatternFill>();
        NoFill noFill = shapeProperties.GetFirstChild<NoFill>();
        PresetGeometry presetGeometry = shapeProperties.GetFirstChild<PresetGeometry>();
        if (shapeProperties.GetFirstChild<GroupFill>() != null && grpSpPr != null)
        {
            GetGroupFillBrush(Pptx, grpSpPr, pMyPptxBrush);
        }
        else if (noFill != null)
        {
            pMyPptxBrush->status = 1;
        }
        else if (solidFill != null)
        {
            GetSolidFillBrush(Pptx, solidFill, null, pMyPptxBrush);
        }
        else if (patternFill != null)
        {
            GetPatternBrush(Pptx, patternFill, pMyPptxBrush);
        }
        else if (gradientFill != null)
        {
            GetGradientBrush(Pptx, gradientFill, null, pMyPptxBrush);
        }
        else if (shapeStyle != null && shapeStyle.FillReference != null && presetGeometry != null && (ShapeTypeValues)presetGeometry.Preset != ShapeTypeValues.Arc)
        {
            // A style fill reference is used only when there is also a preset geometry and that
            // geometry is not an arc. An arc, or a shape with custom geometry, drops to the final
            // branch and is treated like an explicit no-fill.
            GetFillReferenceBrush(Pptx, shapeStyle.FillReference, pMyPptxBrush);
        }
        else
        {
            // Nothing usable was found, so this sets the same status as the explicit no-fill
            // branch.
            pMyPptxBrush->status = 1;
        }
    }

    /// <summary>
    /// Applies a blip's duotone and fixed alpha modulation to the brush bitmap, but only when bit 0
    /// of dwFlags is set. It returns the first failing library status; otherwise it returns 1,
    /// including when the flag is clear or no effect is present.
    /// </summary>
    internal unsafe static int ApplyBlipEffects(PptxWindows.Pptx Pptx, global::DocumentFormat.OpenXml.Drawing.Blip Blp, PptxWindows._MYPPTXBRUSH* pMyPptxBrush)
    {
        uint ForeColor = 0u;
        uint BackColor = 0u;
        int result;
        if ((pMyPptxBrush->dwFlags & 1) != 0)
        {
            Duotone Dt = Blp.GetFirstChild<Duotone>();
            if (Dt != null)
            {
                ForeColor = 0u;
                BackColor = 0u;
                int i = 0;
                OpenXmlElement node;
                // The first color child becomes ForeColor and every later one overwrites
                // BackColor. With three colors, the third one is the back color.
                for (node = Dt.FirstChild; node != null; node = node.NextSibling())
                {
                    if (IsColorElement(node) != 0)
                    {
                        if (i == 0)
                        {
                            ForeColor = GetElementColor(Pptx, node);
                        }
                        else
                        {
                            BackColor = GetElementColor(Pptx, node);
                        }
                        i++;
                    }
                }
                // A duotone needs at least two colors. With a single color child the effect is
                // skipped silently.
                if (i >= 2)
                {
                    result = ApplyDuotone(&pMyPptxBrush->bHnd, ForeColor, BackColor);
                    if (result != 1)
                    {
                        return result;
                    }
                }
            }
            AlphaModulationFixed alphaModulationFixed = Blp.GetFirstChild<AlphaModulationFixed>();
            if (alphaModulationFixed != null)
            {
                // The alpha value is the inverse of the parsed amount, scaled by 255 and masked to
                // 16 bits. A larger modulation amount therefore gives a smaller value here.
                ushort AlphaValue = (ushort)((uint)((1.0 - ParsePercentage(alphaModulationFixed.Amount.InnerText)) * 255.0) & 65535u);
                // The bitmap is converted first and its alpha values are set only after that. If
                // the conversion fails, the alpha step does not run.
                result = L_ColorResBitmap(&pMyPptxBrush->bHnd, &pMyPptxBrush->bHnd, 216u, 32, 518u, 0, 0, 0u, 0, 0);
                if (result != PptxWindows.PegConstants.SUCCESS)
                {
                    return result;
                }
                result = L_SetBitmapAlphaValues(&pMyPptxBrush->bHnd, AlphaValue);
                if (result != PptxWindows.PegConstants.SUCCESS)
                {
                    return result;
                }
            }
        }
        return 1;
    }

    /// <summary>
    /// Rotates the bitmap, flips it, and rotates it back by the opposite amount. Each step runs
    /// only if the previous one returned SUCCESS. A failure part-way returns that status and leaves
    /// the bitmap in its partly transformed state.
    /// </summary>
    internal unsafe static int ReverseBitmap(_BITMAPHANDLE* pBitmap)
    {
        int status = L_RotateBitmap(pBitmap, 9000, 1u, 16777215u);
        if (status != PptxWindows.PegConstants.SUCCESS)
        {
            return status;
        }
        status = L_FlipBitmap(pBitmap);
        if (status != PptxWindows.PegConstants.SUCCESS)
        {
            return status;
        }
        status = L_RotateBitmap(pBitmap, -9000, 1u, 16777215u);
        return status;
    }

    /// <summary>
    /// Resolves a background style reference into the brush. Unlike GetFillReferenceBrush, a
    /// gradient theme fill only sets dwTextureReady here. No gradient stops are built. The color is
    /// then taken from the reference's own color child.
    /// </summary>
    internal unsafe static void GetBackgroundStyleBrush(PptxWindows.Pptx Pptx, DocumentFormat.OpenXml.Presentation.BackgroundStyleReference BgFillRef, PptxWindows._MYPPTXBRUSH* pMyPptxBrush)
    {
        // Status starts at 0. Only an Index of exactly 0 or 1000 changes it, to 1. Any index above
        // 1000 leaves status at 0 and skips the theme lookup.
        pMyPptxBrush->status = 0;
        if (BgFillRef.Index != null)
        {
            if (BgFillRef.Index.Value != 0u && BgFillRef.Index.Value != 1000u)
            {
                if (BgFillRef.Index.Value > 0u && BgFillRef.Index.Value < 1000u)
                {
                    // The presentation's theme is the default. The slide master's theme replaces
                    // it when that master has one.
                    DocumentFormat.OpenXml.Packaging.ThemePart themePart = Pptx.PptxDoc.PresentationPart.ThemePart;
                    SlideMasterPart pptxSlideMasterPart = Pptx.MyPptxSlide.PptxSlideMasterPart;
                    if (pptxSlideMasterPart != null && pptxSlideMasterPart.ThemePart != null)
                    {
                        themePart = Pptx.MyPptxSlide.PptxSlideMasterPart.ThemePart;
                    }
                    if (themePart.Theme.ThemeElements.FormatScheme.FillStyleList != null)
                    {
                        OpenXmlElement fillStyle = themePart.Theme.ThemeElements.FormatScheme.FillStyleList.GetFirstChild<OpenXmlElement>();
                        // Theme fill styles are counted from 1 in document order. If the index is
                        // larger than the list, the loop ends with fillStyle null, which is not a
                        // GradientFill, so nothing is set.
                        uint index = 0u;
                        while (fillStyle != null)
                        {
                            index += 1u;
                            if (index == BgFillRef.Index.Value)
                            {
                                break;
                            }
                            fillStyle = fillStyle.NextSibling<OpenXmlElement>();
                        }
                        if (fillStyle is GradientFill)
                        {
                            pMyPptxBrush->dwTextureReady = 1;
                        }
                    }
                }
            }
            else
            {
                pMyPptxBrush->status = 1;
            }
        }
        // Only the first color child present is used, checked in the order HSL, preset, hex,
        // percentage, scheme, system. Its value overwrites color, whatever the index branch did.
        if (BgFillRef.HslColor != null)
        {
            pMyPptxBrush->color = GetHslColor(Int32Value.ToInt32(BgFillRef.HslColor.HueValue), Int32Value.ToInt32(BgFillRef.HslColor.SatValue), Int32Value.ToInt32(BgFillRef.HslColor.LumValue), 1.0);
            return;
        }
        if (BgFillRef.PresetColor != null)
        {
            pMyPptxBrush->color = GetPresetColor(BgFillRef.PresetColor);
            return;
        }
        if (BgFillRef.RgbColorModelHex != null)
        {
            pMyPptxBrush->color = GetElementColor(Pptx, BgFillRef.RgbColorModelHex);
            return;
        }
        if (BgFillRef.RgbColorModelPercentage != null)
        {
            pMyPptxBrush->color = GetRgbPercentageColor(BgFillRef.RgbColorModelPercentage);
            return;
        }
        if (BgFillRef.SchemeColor != null)
        {
            pMyPptxBrush->color = GetSchemeColor(Pptx, BgFillRef.SchemeColor, BgFillRef.SchemeColor);
            return;
        }
        if (BgFillRef.SystemColor != null)
        {
            // The top byte of the system color is forced to 0xFF. The same rule applies to system
            // colors in every method below.
            pMyPptxBrush->color = GetSysColor(Convert.ToInt32(BgFillRef.SystemColor.Val.Value)) | 0xFF000000;
        }
    }

    /// <summary>
    /// Like GetBackgroundStyleBrush, except that a gradient theme fill is built fully through
    /// GetGradientBrush. The reference's scheme color is passed along so that scheme colors in the
    /// stops can be replaced by it.
    /// </summary>
    internal unsafe static void GetFillReferenceBrush(PptxWindows.Pptx Pptx, global::DocumentFormat.OpenXml.Drawing.FillReference FillRef, PptxWindows._MYPPTXBRUSH* pMyPptxBrush)
    {
        pMyPptxBrush->status = 0;
        if (FillRef.Index != null)
        {
            if (FillRef.Index.Value != 0u && FillRef.Index.Value != 1000u)
            {
                if (FillRef.Index.Value > 0u && FillRef.Index.Value < 1000u)
                {
                    DocumentFormat.OpenXml.Packaging.ThemePart themePart = Pptx.PptxDoc.PresentationPart.ThemePart;
                    SlideMasterPart pptxSlideMasterPart = Pptx.MyPptxSlide.PptxSlideMasterPart;
                    if (pptxSlideMasterPart != null && pptxSlideMasterPart.ThemePart != null)
                    {
                        themePart = Pptx.MyPptxSlide.PptxSlideMasterPart.ThemePart;
                    }
                    if (themePart.Theme.ThemeElements.FormatScheme.FillStyleList != null)
                    {
                        OpenXmlElement fillStyle = themePart.Theme.ThemeElements.FormatScheme.FillStyleList.GetFirstChild<OpenXmlElement>();
                        uint index = 0u;
                        while (fillStyle != null)
                        {
                            index += 1u;
                            if (index == FillRef.Index.Value)
                            {
                                break;
                            }
                            fillStyle = fillStyle.NextSibling<OpenXmlElement>();
                        }
                        // The cast can only succeed here, so the null check after it never fails.
                        // dwTextureReady is set again after GetGradientBrush, which already set
                        // it.
                        if (fillStyle is GradientFill)
                        {
                            global::DocumentFormat.OpenXml.Drawing.GradientFill gradientFill = (global::DocumentFormat.OpenXml.Drawing.GradientFill)fillStyle;
                            if (gradientFill != null)
                            {
                                global::DocumentFormat.OpenXml.Drawing.SchemeColor schColor = null;
                                if (FillRef.SchemeColor != null)
                                {
                                    schColor = FillRef.SchemeColor;
                                }
                                GetGradientBrush(Pptx, gradientFill, schColor, pMyPptxBrush);
                            }
                            pMyPptxBrush->dwTextureReady = 1;
                        }
                    }
                }
            }
            else
            {
                pMyPptxBrush->status = 1;
            }
        }
        // This runs after any gradient was built. A color child on the reference therefore
        // replaces the first-stop color that GetGradientBrush stored in color. The palette arrays
        // are left as they are.
        if (FillRef.HslColor != null)
        {
            pMyPptxBrush->color = GetHslColor(Int32Value.ToInt32(FillRef.HslColor.HueValue), Int32Value.ToInt32(FillRef.HslColor.SatValue), Int32Value.ToInt32(FillRef.HslColor.LumValue), 1.0);
            return;
        }
        if (FillRef.PresetColor != null)
        {
            pMyPptxBrush->color = GetPresetColor(FillRef.PresetColor);
            return;
        }
        if (FillRef.RgbColorModelHex != null)
        {
            pMyPptxBrush->color = GetElementColor(Pptx, FillRef.RgbColorModelHex);
            return;
        }
        if (FillRef.RgbColorModelPercentage != null)
        {
            pMyPptxBrush->color = GetRgbPercentageColor(FillRef.RgbColorModelPercentage);
            return;
        }
        if (FillRef.SchemeColor != null)
        {
            pMyPptxBrush->color = GetSchemeColor(Pptx, FillRef.SchemeColor, FillRef.SchemeColor);
            return;
        }
        if (FillRef.SystemColor != null)
        {
            pMyPptxBrush->color = GetSysColor(Convert.ToInt32(FillRef.SystemColor.Val.Value)) | 0xFF000000;
        }
    }

    /// <summary>
    /// Stores an optional alpha child of element into *AlphaVal and clears the top byte of *rgb. A
    /// null element returns at once and leaves both outputs untouched. The result is always 1.
    /// </summary>
    internal unsafe static int ApplyAlphaValue(OpenXmlElement element, uint* rgb, byte* AlphaVal)
    {
        if (null == element)
        {
            return 1;
        }
        // The three low bytes are split out and repacked in the same order. The top byte is
        // dropped: 0xFF0080FF becomes 0x000080FF. The byte at offset 2 is bits 16 to 23 only on a
        // little-endian machine.
        uint value = *rgb;
        byte low = (byte)value;
        byte high = *((byte*)rgb + 2);
        byte middle = (byte)((ushort)value >> 8);
        DocumentFormat.OpenXml.Drawing.Alpha alpha = element.GetFirstChild<DocumentFormat.OpenXml.Drawing.Alpha>();
        // If there is no alpha child, *AlphaVal keeps whatever value the caller passed in. The
        // parsed value is scaled by 255 and masked to a byte.
        if (alpha != null && alpha.Val != null && alpha.Val.InnerText != null)
        {
            *AlphaVal = (byte)((uint)(ParsePercentage(alpha.Val.InnerText) * 255.0) & 255u);
        }
        *rgb = (uint)((int)high << 8 | (int)middle) << 8 | (uint)low;
        return 1;
    }

    /// <summary>
    /// Fills the brush's gradient arrays (dwPalette, dwAlpha, dPosition) from the stops in document
    /// order and sets the angle. colorCount is never reset here, so stops are appended after any
    /// entries already present. The caller has to zero it before the first call.
    /// </summary>
    internal unsafe static void GetGradientBrush(PptxWindows.Pptx Pptx, DocumentFormat.OpenXml.Drawing.GradientFill GradFilling, global::DocumentFormat.OpenXml.Drawing.SchemeColor schColor, PptxWindows._MYPPTXBRUSH* pMyPptxBrush)
    {
        pMyPptxBrush->dwTextureReady = 1;
        pMyPptxBrush->blendFactor = 1;
        pMyPptxBrush->linAng = 270;
        int isFirst = 1;
        // A stop with no recognised color child keeps the previous stop's color. Before the first
        // match, that is uint.MaxValue.
        uint color = uint.MaxValue;
        for (OpenXmlElement element = GradFilling.GradientStopList.GetFirstChild<OpenXmlElement>(); element != null; element = element.NextSibling())
        {
            if (!(element is GradientStop))
            {
                continue;
            }
            GradientStop gradientStop = (GradientStop)element;
            // status becomes 0 once there is at least one stop. A gradient with an empty stop list
            // leaves status unchanged.
            pMyPptxBrush->status = 0;
            if (gradientStop.HslColor != null)
            {
                color = GetHslColor(Int32Value.ToInt32(gradientStop.HslColor.HueValue), Int32Value.ToInt32(gradientStop.HslColor.SatValue), Int32Value.ToInt32(gradientStop.HslColor.LumValue), 1.0);
            }
            else if (gradientStop.PresetColor != null)
            {
                color = GetPresetColor(gradientStop.PresetColor);
            }
            else if (gradientStop.RgbColorModelHex != null)
            {
                uint hexColor = (uint)int.Parse(gradientStop.RgbColorModelHex.Val.InnerText, NumberStyles.AllowHexSpecifier);
                // Reorders hex RRGGBB into 0xAABBGGRR with alpha 0xFF. For "FF8000": 0xFFFFFF00
                // shifted gives 0xFFFF0000, OR 0x80 and shift gives 0xFF008000, then OR 0xFF gives
                // 0xFF0080FF.
                color = (((byte)hexColor | 4294967040u) << 8 | (byte)((ushort)hexColor >> 8)) << 8 | (byte)(hexColor >> 16);
            }
            else if (gradientStop.RgbColorModelPercentage != null)
            {
                color = GetRgbPercentageColor(gradientStop.RgbColorModelPercentage);
            }
            else if (gradientStop.SchemeColor != null)
            {
                color = GetSchemeColor(Pptx, gradientStop.SchemeColor, schColor);
            }
            else if (gradientStop.SystemColor != null)
            {
                color = GetSysColor(Convert.ToInt32(gradientStop.SystemColor.Val.Value)) | 0xFF000000;
            }
            // Only the first ten stops are stored; any after that are dropped from the arrays. The
            // first stop still sets color below.
            if (pMyPptxBrush->colorCount < 10)
            {
                // The alpha is read from the stop's first child, which is its color element. A
                // stop with no child element at all would make this call fail.
                DocumentFormat.OpenXml.Drawing.Alpha alpha = gradientStop.GetFirstChild<OpenXmlElement>().GetFirstChild<DocumentFormat.OpenXml.Drawing.Alpha>();
                if (alpha != null && alpha.Val != null)
                {
                    byte alphaValue = (byte)((uint)(ParsePercentage(alpha.Val.InnerText) * 255.0) & 255u);
                    pMyPptxBrush->dwAlpha[pMyPptxBrush->colorCount] = alphaValue;
                }
                else
                {
                    // A stop without an alpha child gets the fixed value 50.
                    pMyPptxBrush->dwAlpha[pMyPptxBrush->colorCount] = 50;
                }
                // A stop without a position attribute leaves its dPosition slot with whatever
                // value was already there.
                if (gradientStop.Position != null)
                {
                    pMyPptxBrush->dPosition[pMyPptxBrush->colorCount] = ParsePercentage(gradientStop.Position.InnerText);
                }
                pMyPptxBrush->dwPalette[pMyPptxBrush->colorCount] = color;
                pMyPptxBrush->colorCount++;
            }
            // color always holds the first stop's color, even when the arrays are already full.
            if (isFirst == 1)
            {
                pMyPptxBrush->color = color;
            }
            isFirst = 0;
        }
        LinearGradientFill linearGradientFill = GradFilling.GetFirstChild<LinearGradientFill>();
        if (linearGradientFill != null && linearGradientFill.Angle != null)
        {
            // DrawingML angles are in 60000ths of a degree, and this uses integer division:
            // 5400000 gives 90. Without a linear element, the angle stays at the default of 270
            // set above.
            pMyPptxBrush->linAng = linearGradientFill.Angle.Value / 60000;
        }
    }

    /// <summary>
    /// Finds the gradient for a shape and returns 0 when there is none. Otherwise it sets objAngle
    /// and returns the result of GetGradientStops. An explicit gradient in the shape properties
    /// takes priority. The style's theme fill reference is used only when pMyShape-&gt;status is
    /// nonzero.
    /// </summary>
    internal unsafe static int ConvertShapeGradient(PptxWindows.Pptx Pptx, ltdrw.Engine* engineDispatch, OpenXmlElement shapeElement, PptxWindows._MYSHAPE* pMyShape)
    {
        global::DocumentFormat.OpenXml.Drawing.SchemeColor schemeColor = null;
        GradientFill gradientFill = shapeElement.GetFirstChild<DocumentFormat.OpenXml.Presentation.ShapeProperties>().GetFirstChild<GradientFill>();
        DocumentFormat.OpenXml.Presentation.ShapeStyle shapeStyle;
        if (null == gradientFill)
        {
            shapeStyle = shapeElement.GetFirstChild<DocumentFormat.OpenXml.Presentation.ShapeStyle>();
            // The fill reference's Index is read with no null check. Only indices 1 to 999 are
            // looked up, using the same 1-based walk as the brush builders.
            if (null != shapeStyle && shapeStyle.FillReference != null && pMyShape->status != 0 && shapeStyle.FillReference.Index.Value > 0u && shapeStyle.FillReference.Index.Value < 1000u)
            {
                DocumentFormat.OpenXml.Packaging.ThemePart themePart = Pptx.PptxDoc.PresentationPart.ThemePart;
                SlideMasterPart pptxSlideMasterPart = Pptx.MyPptxSlide.PptxSlideMasterPart;
                if (pptxSlideMasterPart != null && pptxSlideMasterPart.ThemePart != null)
                {
                    themePart = Pptx.MyPptxSlide.PptxSlideMasterPart.ThemePart;
                }
                if (themePart.Theme.ThemeElements.FormatScheme.FillStyleList != null)
                {
                    OpenXmlElement fillStyle = themePart.Theme.ThemeElements.FormatScheme.FillStyleList.GetFirstChild<OpenXmlElement>();
                    uint index = 0u;
                    while (fillStyle != null)
                    {
                        index += 1u;
                        if (index == shapeStyle.FillReference.Index.Value)
                        {
                            break;
                        }
                        fillStyle = fillStyle.NextSibling<OpenXmlElement>();
                    }
                    if (fillStyle is GradientFill)
                    {
                        gradientFill = (GradientFill)fillStyle;
                        // A scheme color is passed on only for a theme gradient. An explicit
                        // gradient keeps schemeColor null, so the colors in its own stops are used
                        // unchanged.
                        schemeColor = shapeStyle.FillReference.SchemeColor;
                    }
                }
            }
        }
        if (null == gradientFill)
        {
            return 0;
        }
        OpenXmlElementList childElements = gradientFill.GradientStopList.ChildElements;
        LinearGradientFill linearGradientFill = gradientFill.GetFirstChild<LinearGradientFill>();
        if (null != linearGradientFill && linearGradientFill.Angle != null)
        {
            // Unlike GetGradientBrush, this divides as a double and keeps fractions: 1350000 gives
            // 22.5. Without a linear element, objAngle is left unchanged.
            pMyShape->objAngle = (int)linearGradientFill.Angle / 60000.0;
        }
        return GetGradientStops(Pptx, engineDispatch, pMyShape, childElements, schemeColor);
    }

    /// <summary>
    /// Sets backColor from the background color and color from the foreground color, and sets
    /// status to 2 for every preset. Presets are grouped into pattern codes: horizontal and trellis
    /// 0, vertical 1, upward diagonal 2, downward diagonal 3, crosses and grids 4, diagonal cross
    /// 5.
    /// </summary>
    internal unsafe static void GetPatternBrush(PptxWindows.Pptx Pptx, PatternFill PatFill, PptxWindows._MYPPTXBRUSH* pMyPptxBrush)
    {
        pMyPptxBrush->backColor = GetColorTypeValue(Pptx, PatFill.GetFirstChild<BackgroundColor>());
        switch ((PresetPatternValues)PatFill.Preset)
        {
            case PresetPatternValues.LightHorizontal:
            case PresetPatternValues.DarkHorizontal:
            case PresetPatternValues.Trellis:
                pMyPptxBrush->status = 2;
                pMyPptxBrush->color = GetColorTypeValue(Pptx, PatFill.GetFirstChild<ForegroundColor>());
                pMyPptxBrush->patternValue = 0;
                break;
            case PresetPatternValues.LightVertical:
            case PresetPatternValues.DarkVertical:
            case PresetPatternValues.DashedVertical:
            case PresetPatternValues.Vertical:
            case PresetPatternValues.NarrowVertical:
                pMyPptxBrush->status = 2;
                pMyPptxBrush->color = GetColorTypeValue(Pptx, PatFill.GetFirstChild<ForegroundColor>());
                pMyPptxBrush->patternValue = 1;
                break;
            case PresetPatternValues.Cross:
            case PresetPatternValues.SmallGrid:
            case PresetPatternValues.LargeGrid:
            case PresetPatternValues.DotGrid:
                pMyPptxBrush->status = 2;
                pMyPptxBrush->color = GetColorTypeValue(Pptx, PatFill.GetFirstChild<ForegroundColor>());
                pMyPptxBrush->patternValue = 4;
                break;
            case PresetPatternValues.LightDownwardDiagonal:
            case PresetPatternValues.DarkDownwardDiagonal:
            case PresetPatternValues.DashedDownwardDiagonal:
            case PresetPatternValues.DownwardDiagonal:
            case PresetPatternValues.WideDownwardDiagonal:
                pMyPptxBrush->status = 2;
                pMyPptxBrush->color = GetColorTypeValue(Pptx, PatFill.GetFirstChild<ForegroundColor>());
                pMyPptxBrush->patternValue = 3;
                break;
            case PresetPatternValues.LightUpwardDiagonal:
            case PresetPatternValues.DarkUpwardDiagonal:
            case PresetPatternValues.DashedUpwardDiagonal:
            case PresetPatternValues.UpwardDiagonal:
            case PresetPatternValues.WideUpwardDiagonal:
                pMyPptxBrush->status = 2;
                pMyPptxBrush->color = GetColorTypeValue(Pptx, PatFill.GetFirstChild<ForegroundColor>());
                pMyPptxBrush->patternValue = 2;
                break;
            case PresetPatternValues.DiagonalCross:
                pMyPptxBrush->status = 2;
                pMyPptxBrush->color = GetColorTypeValue(Pptx, PatFill.GetFirstChild<ForegroundColor>());
                pMyPptxBrush->patternValue = 5;
                break;
            // Presets not listed above use the same code as the horizontal group. Dots,
            // percentages and similar presets therefore draw with pattern 0.
            default:
                pMyPptxBrush->status = 2;
                pMyPptxBrush->color = GetColorTypeValue(Pptx, PatFill.GetFirstChild<ForegroundColor>());
                pMyPptxBrush->patternValue = 0;
                break;
        }
    }

    /// <summary>
    /// Converts the first color child of a color container into a 32-bit value, using the same
    /// order and hex reordering as GetGradientBrush.
    /// </summary>
    internal static uint GetColorTypeValue(PptxWindows.Pptx Pptx, ColorType ClrType)
    {
        // A missing container, like one without any recognised color child, falls back to the
        // slide's background color.
        if (ClrType == null)
        {
            return Pptx.MyPptxSlide.clBackColor;
        }
        if (ClrType.HslColor != null)
        {
            return GetHslColor(Int32Value.ToInt32(ClrType.HslColor.HueValue), Int32Value.ToInt32(ClrType.HslColor.SatValue), Int32Value.ToInt32(ClrType.HslColor.LumValue), 1.0);
        }
        if (ClrType.PresetColor != null)
        {
            return GetPresetColor(ClrType.PresetColor);
        }
        if (ClrType.RgbColorModelHex != null)
        {
            uint hexColor = (uint)int.Parse((string)ClrType.RgbColorModelHex.Val, NumberStyles.AllowHexSpecifier);
            return (((byte)hexColor | 4294967040u) << 8 | (byte)((ushort)hexColor >> 8)) << 8 | (byte)(hexColor >> 16);
        }
        if (ClrType.RgbColorModelPercentage != null)
        {
            return GetRgbPercentageColor(ClrType.RgbColorModelPercentage);
        }
        if (ClrType.SchemeColor != null)
        {
            return GetSchemeColor(Pptx, ClrType.SchemeColor, ClrType.SchemeColor);
        }
        if (ClrType.SystemColor != null)
        {
            return GetSysColor(Convert.ToInt32(ClrType.SystemColor.Val.Value)) | 0xFF000000;
        }
        return Pptx.MyPptxSlide.clBackColor;
    }
}
