/*
 * Reads pieces of a chart's XML into the ChartsWindows structs: the default run properties of a
 * text, the fill and line of an element, and the number or string caches of a series. Each reader
 * writes only what the XML states and returns 1, or -13 when the element or generalProperties is
 * null. The cache readers size their arrays from c:ptCount, or else from the highest c:idx, and
 * allocate them with Marshal global memory. Each filled ChartData must therefore later go through
 * FreeChartData, and a Title's text through FreeTitle.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using ChartsWindows;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Packaging;

internal partial class Module1
{
    /* This function resolves a scheme colour of a chart through the presentation's colour map and theme.
       A chart has no style colour of its own, so the colour stands for itself (as GetSolidFillBrush does). */
    internal static uint GetChartSchemeColor(GeneralProperties generalProperties, SchemeColor schemeColor)
    {
        return GetSchemeColor(generalProperties.Pptx, schemeColor, schemeColor);
    }

    /* This function is extracting the default run properties (a:defRPr) of a chart text. */
    internal static unsafe int ReadDefaultRunProperties(DefaultRunProperties defRPr, _RunProps* runProps, GeneralProperties generalProperties)
    {
        // Fields whose attribute is absent keep the caller's values, so the caller presets
        // defaults and this call layers the text's settings over them. For example sz 1800 at 96
        // dpi gives 96 × 18 / 72 = 24 px.
        if (defRPr != null && generalProperties != null)
        {
            /* sz is in hundredths of a point. */
            if (defRPr.FontSize != null && defRPr.FontSize.HasValue)
            {
                (*runProps).size = generalProperties.dpi * (defRPr.FontSize.Value / 100.0) / 72.0;
            }
            if (defRPr.Bold != null && defRPr.Bold.HasValue)
            {
                (*runProps).bold = defRPr.Bold.Value ? 1 : 0;
            }
            if (defRPr.Italic != null && defRPr.Italic.HasValue)
            {
                (*runProps).italic = defRPr.Italic.Value ? 1 : 0;
            }
            // Any underline style other than none counts, so single and double both give 1.
            if (defRPr.Underline != null && defRPr.Underline.HasValue)
            {
                (*runProps).underline = defRPr.Underline.Value != TextUnderlineValues.None ? 1 : 0;
            }
            if (defRPr.Strike != null && defRPr.Strike.HasValue)
            {
                (*runProps).strike = defRPr.Strike.Value != TextStrikeValues.NoStrike ? 1 : 0;
            }

            LatinFont latinXml = defRPr.GetFirstChild<LatinFont>();
            if (latinXml != null && latinXml.Typeface != null && latinXml.Typeface.HasValue)
            {
                string face = latinXml.Typeface.Value;
                // +mj-lt and +mn-lt refer to the theme's major and minor Latin font and are
                // replaced by the typeface named in the font scheme.
                if (face == "+mj-lt" || face == "+mn-lt")
                {
                    /* The theme of the slide's master, else the presentation's. */
                    PresentationPart presentationPart = generalProperties.Pptx.PptxDoc.PresentationPart;
                    ThemePart themePart = presentationPart.ThemePart;
                    SlideMasterPart masterPart = generalProperties.Pptx.MyPptxSlide.PptxSlideMasterPart;
                    if (masterPart != null && masterPart.ThemePart != null)
                    {
                        themePart = masterPart.ThemePart;
                    }
                    FontScheme fontScheme = themePart.Theme.ThemeElements.FontScheme;
                    face = (face == "+mj-lt" ? fontScheme.MajorFont.LatinFont : fontScheme.MinorFont.LatinFont).Typeface.Value;
                }
                // At most 31 characters plus a terminating null are written, so face needs room
                // for 32. A 40-character typeface keeps its first 31 and gets the null at index
                // 31.
                int length = face.Length > 31 ? 31 : face.Length;
                int i;
                for (i = 0; i < length; i++)
                {
                    (*runProps).face[i] = face[i];
                }
                (*runProps).face[i] = '\0';
            }

            SolidFill solidFillXml = defRPr.GetFirstChild<SolidFill>();
            if (solidFillXml != null)
            {
                tagLOGBRUSH brush = default(tagLOGBRUSH);
                // colorSet marks that color came from the XML, so a caller can tell a given colour
                // from the struct's default.
                FillSolidBrush(generalProperties, solidFillXml, &brush);
                (*runProps).color = brush.lbColor;
                (*runProps).colorSet = 1;
            }
            return 1;
        }
        return -13;
    }

    /* This function is extracting the fill and line of a chart element (c:spPr). */
    internal static unsafe int ReadShapeProperties(ChartShapeProperties spPr, _ShapePr* shapePr, GeneralProperties generalProperties)
    {
        if (spPr != null && generalProperties != null)
        {
            // An spPr under c:marker describes a data marker; any other parent makes the element a
            // rectangle.
            int forMarker = spPr.Parent is Marker ? 1 : 0;
            (*shapePr).type = forMarker != 0 ? (int)SimpleShape.marker : (int)SimpleShape.rectangle;
            (*shapePr).forMarker = forMarker;

            // noFill wins over any other fill child. Without noFill or a fill that FillShapeBrush
            // accepts, areaFormat, pattern and brush keep the caller's values.
            if (spPr.GetFirstChild<NoFill>() != null)
            {
                (*shapePr).areaFormat = (int)Pattern.none;
                (*shapePr).pattern = (int)Pattern.none;
                /* BS_NULL */
                (*shapePr).brush.lbStyle = 1;
            }
            else if (FillShapeBrush(generalProperties, spPr, &shapePr->brush) == 1)
            {
                /* FillShapeBrush takes a solid fill before a gradient one. */
                int pattern = spPr.GetFirstChild<SolidFill>() != null ? (int)Pattern.solid : (int)Pattern.gradient;
                (*shapePr).areaFormat = pattern;
                (*shapePr).pattern = pattern;
            }

            Outline lineXml = spPr.GetFirstChild<Outline>();
            if (lineXml != null)
            {
                (*shapePr).lineExist = lineXml.GetFirstChild<NoFill>() != null ? 0 : 1;
                // A line without noFill counts as present even if it names no width or colour.
                // Example: 12700 EMU, one point, at 96 dpi gives 96 × 12700 / 914400 ≈ 1.33 px.
                if (lineXml.Width != null && lineXml.Width.HasValue)
                {
                    /* EMU to pixels. */
                    (*shapePr).lineWidth = generalProperties.dpi * lineXml.Width.Value / 914400.0;
                }
                // Only a solid line fill sets lineColor.
                SolidFill lineFillXml = lineXml.GetFirstChild<SolidFill>();
                if (lineFillXml != null)
                {
                    tagLOGBRUSH lineBrush = default(tagLOGBRUSH);
                    FillSolidBrush(generalProperties, lineFillXml, &lineBrush);
                    (*shapePr).lineColor = lineBrush.lbColor;
                }
            }
            return 1;
        }
        return -13;
    }

    /* This function is extracting a number cache or literal (c:numCache, c:numLit) into chart data.
       A point that is missing stays NaN; with numToStr the texts of the numbers are kept as well. */
    internal static unsafe int ReadNumberCache(ChartData* chartData, NumberDataType numXml, Formula formulaXml, int numToStr, GeneralProperties generalProperties)
    {
        if (numXml != null && generalProperties != null)
        {
            FormatCode formatCodeXml = numXml.GetFirstChild<FormatCode>();
            if (formatCodeXml != null && formatCodeXml.Text != null)
            {
                (*chartData).formatCode = (char*)Marshal.StringToHGlobalUni(formatCodeXml.Text);
            }

            // When count is zero or less, success comes back with no values or texts allocated.
            // FreeChartData frees any non-null pointer, so the struct must start zeroed.
            int count = GetCachePointCount(numXml, numXml);
            (*chartData).pointCount = count;
            if (count <= 0)
            {
                return 1;
            }
            (*chartData).values = (double*)Marshal.AllocHGlobal(count * sizeof(double));
            // Every slot starts as NaN so that absent points stay NaN. For ptCount 3 with idx 0 =
            // 5 and idx 2 = -1, the values become 5, NaN, -1, with min -1 and max 5.
            for (int i = 0; i < count; i++)
            {
                (*chartData).values[i] = double.NaN;
            }
            if (numToStr != 0)
            {
                (*chartData).texts = AllocPointTexts(count);
            }

            // found makes the first parsed value set both minValue and maxValue. If nothing
            // parses, both keep the caller's values.
            int found = 0;
            foreach (NumericPoint pointXml in numXml.Elements<NumericPoint>())
            {
                // Points without an idx, with an idx at or past count, or without c:v are skipped,
                // which keeps every write inside the arrays.
                if (pointXml.Index == null || !pointXml.Index.HasValue || pointXml.Index.Value >= (uint)count || pointXml.NumericValue == null)
                {
                    continue;
                }
                int idx = (int)pointXml.Index.Value;
                string text = pointXml.NumericValue.Text;
                double value;
                // A text that fails to parse under generalProperties.culture leaves its slot NaN
                // and leaves min and max alone. With numToStr its text is still kept.
                if (double.TryParse(text, NumberStyles.Float, generalProperties.culture, out value))
                {
                    (*chartData).values[idx] = value;
                    if (found == 0 || value < (*chartData).minValue)
                    {
                        (*chartData).minValue = value;
                    }
                    if (found == 0 || value > (*chartData).maxValue)
                    {
                        (*chartData).maxValue = value;
                    }
                    found = 1;
                }
                if (numToStr != 0)
                {
                    (*chartData).texts[idx] = (char*)Marshal.StringToHGlobalUni(text);
                }
            }
            return 1;
        }
        return -13;
    }

    /* This function is extracting a string cache or literal (c:strCache, c:strLit, c:multiLvlStrCache) into
       chart data, one text a point. Of several levels the first, the innermost, names the points. */
    internal static unsafe int ReadStringCache(ChartData* chartData, OpenXmlCompositeElement strXml, Formula formulaXml, int multiLevel, GeneralProperties generalProperties)
    {
        if (strXml != null && generalProperties != null)
        {
            // A multi-level cache reads only its first c:lvl, yet its count still comes from the
            // cache's own c:ptCount when present.
            OpenXmlCompositeElement pointsXml = multiLevel != 0 ? strXml.GetFirstChild<Level>() : strXml;
            int count = GetCachePointCount(strXml, pointsXml);
            (*chartData).pointCount = count;
            if (count <= 0 || pointsXml == null)
            {
                return 1;
            }
            (*chartData).texts = AllocPointTexts(count);
            foreach (StringPoint pointXml in pointsXml.Elements<StringPoint>())
            {
                // StringPoint keeps its text in c:v, exposed as NumericValue. Skipped points leave
                // their texts null.
                if (pointXml.Index != null && pointXml.Index.HasValue && pointXml.Index.Value < (uint)count && pointXml.NumericValue != null)
                {
                    (*chartData).texts[(int)pointXml.Index.Value] = (char*)Marshal.StringToHGlobalUni(pointXml.NumericValue.Text);
                }
            }
            return 1;
        }
        return -13;
    }

    /* The point count of a cache (c:ptCount), else one past the highest c:idx of its points. */
    internal static int GetCachePointCount(OpenXmlCompositeElement cacheXml, OpenXmlCompositeElement pointsXml)
    {
        PointCount pointCountXml = cacheXml.GetFirstChild<PointCount>();
        if (pointCountXml != null && pointCountXml.Val != null && pointCountXml.Val.HasValue)
        {
            return (int)pointCountXml.Val.Value;
        }
        // Without ptCount the count is one past the highest idx, so points at idx 0 and 4 give 5.
        // Children that are neither numeric nor string points are ignored.
        int count = 0;
        if (pointsXml != null)
        {
            foreach (OpenXmlElement pointXml in pointsXml.ChildElements)
            {
                UInt32Value idx = pointXml is NumericPoint ? ((NumericPoint)pointXml).Index : (pointXml is StringPoint ? ((StringPoint)pointXml).Index : null);
                if (idx != null && idx.HasValue && (int)idx.Value >= count)
                {
                    count = (int)idx.Value + 1;
                }
            }
        }
        return count;
    }

    /* An array of count texts, all null. */
    internal static unsafe char** AllocPointTexts(int count)
    {
        // Null entries let FreeChartData free only the texts that were set.
        char** texts = (char**)Marshal.AllocHGlobal(count * sizeof(char*));
        for (int i = 0; i < count; i++)
        {
            texts[i] = null;
        }
        return texts;
    }

    /* This function frees what a title owns: its text. */
    internal static unsafe void FreeTitle(ChartsWindows.Title* title)
    {
        if ((*title).text != null)
        {
            Marshal.FreeHGlobal((IntPtr)(*title).text);
            (*title).text = null;
        }
    }

    /* This function frees what chart data owns: values, texts and format code. */
    internal static unsafe void FreeChartData(ChartData* chartData)
    {
        if ((*chartData).texts != null)
        {
            // pointCount serves as the length of texts here, so it must not change between
            // allocation and this call. Nulled pointers and a zero count make a second call do
            // nothing.
            for (int i = 0; i < (*chartData).pointCount; i++)
            {
                if ((*chartData).texts[i] != null)
                {
                    Marshal.FreeHGlobal((IntPtr)(*chartData).texts[i]);
                }
            }
            Marshal.FreeHGlobal((IntPtr)(*chartData).texts);
            (*chartData).texts = null;
        }
        if ((*chartData).values != null)
        {
            Marshal.FreeHGlobal((IntPtr)(*chartData).values);
            (*chartData).values = null;
        }
        if ((*chartData).formatCode != null)
        {
            Marshal.FreeHGlobal((IntPtr)(*chartData).formatCode);
            (*chartData).formatCode = null;
        }
        (*chartData).pointCount = 0;
    }
}
