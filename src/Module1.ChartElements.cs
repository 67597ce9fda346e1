/*
 * Copies chart settings from Open XML chart markup into structs reached through pointers: layouts,
 * axis tick marks, tick label positions, axis scaling, data labels, markers, data points, series
 * values and bar chart options. Each reader writes a field only when the matching child element
 * and its value are present, so fields it skips keep whatever the caller already stored, unless
 * the reader writes a default first. The functions that return an int give 1 on success and -13
 * when a required element or the GeneralProperties object is null. Nested readers are called from
 * ReadMarker, ReadDataPoint, ReadChartValues and LoadBarChart, and any result other than 1 from
 * ReadMarker or ReadShapeProperties is passed straight back to the caller.
 */
using System;
using ChartsWindows;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing.Charts;

unsafe partial class Module1
{
    /// <summary>
    /// Fills a layout struct from a layout element and returns -13 only for a null element,
    /// otherwise 1. When there is no manualLayout child, fixed automatic defaults are written.
    /// Otherwise only the targets and positions actually present are written, and autoLayout is
    /// left as the caller set it.
    /// </summary>
    internal static unsafe int ReadLayout(
        Layout layoutXml,
        _LAYOUT* layout)
    {

        // Returns without touching the struct, so the caller keeps whatever it already held.
        if (layoutXml == null)
        {
            return -13;
        }
        ManualLayout manualLayoutXml = layoutXml.GetFirstChild<ManualLayout>();
        // Only the flags and mode fields are set on this path; left, top, width and height are
        // never written, so a caller must not read them as meaningful here.
        if (manualLayoutXml == null)
        {

            (*layout).autoLayout = 1;
            (*layout).layoutTarget = 1;
            (*layout).hMode = 2;
            (*layout).wMode = 2;
            (*layout).xMode = 1;
            (*layout).yMode = 1;
            return 1;
        }

        // Only "inner" (1) and "outer" (2) change layoutTarget; a missing or other value keeps the
        // caller's value, since this path writes no default for it.
        if ((manualLayoutXml.LayoutTarget != null &&
            manualLayoutXml.LayoutTarget.Val != null &&
            manualLayoutXml.LayoutTarget.Val.HasValue &&
            manualLayoutXml.LayoutTarget.Val.InnerText != null))
        {

            if (manualLayoutXml.LayoutTarget.Val.InnerText == "inner")
            {
                (*layout).layoutTarget = 1;
            }
            else
            {
                if ((manualLayoutXml.LayoutTarget.Val.InnerText == "outer"))
                {
                    (*layout).layoutTarget = 2;
                }
            }
        }
        // A left value sets xMode to 1, and a leftMode of "factor" changes it to 2. For example,
        // left 0.25 with leftMode "factor" gives left = 0.25 and xMode = 2, while left 0.25 with
        // no leftMode gives xMode = 1.
        if (manualLayoutXml.Left != null &&
            manualLayoutXml.Left.Val != null &&
            manualLayoutXml.Left.Val.HasValue)
        {

            (*layout).left = ((double)(manualLayoutXml.Left.Val));

            (*layout).xMode = 1;

            if ((manualLayoutXml.LeftMode != null)
                && (manualLayoutXml.LeftMode.Val != null) &&
                (manualLayoutXml.LeftMode.Val.HasValue) &&
                (manualLayoutXml.LeftMode.Val.InnerText != null) &&
                (manualLayoutXml.LeftMode.Val.InnerText == "factor"))
            {

                (*layout).xMode = 2;
            }
        }

        // Same rule as left: a top value gives yMode 1, and a topMode of "factor" gives 2.
        if (manualLayoutXml.Top != null &&
            manualLayoutXml.Top.Val != null &&
            manualLayoutXml.Top.Val.HasValue)
        {

            (*layout).top = ((double)(manualLayoutXml.Top.Val));


            (*layout).yMode = 1;
            if ((manualLayoutXml.TopMode != null) &&
                (manualLayoutXml.TopMode.Val != null) &&
                (manualLayoutXml.TopMode.Val.HasValue) &&
                (manualLayoutXml.TopMode.Val.InnerText != null) &&
                (manualLayoutXml.TopMode.Val.InnerText == "factor"))
            {

                (*layout).yMode = 2;
            }
        }

        // The numbering is reversed compared with xMode and yMode: a width value sets wMode to 2,
        // and "factor" turns it into 1. Code that reads these modes must not treat the two pairs
        // as sharing one meaning.
        if (manualLayoutXml.Width != null &&
            manualLayoutXml.Width.Val != null &&
            manualLayoutXml.Width.Val.HasValue)
        {

            (*layout).width = ((double)(manualLayoutXml.Width.Val));

            (*layout).wMode = 2;
            if ((manualLayoutXml.WidthMode != null) &&
                (manualLayoutXml.WidthMode.Val != null) &&
                (manualLayoutXml.WidthMode.Val.HasValue) &&
                (manualLayoutXml.WidthMode.Val.InnerText != null) &&
                (manualLayoutXml.WidthMode.Val.InnerText == "factor"))
            {

                (*layout).wMode = 1;
            }
        }

        // Height follows the width numbering: hMode is 2 by default and 1 for "factor", which
        // matches the 2 written on the automatic path above.
        if (manualLayoutXml.Height != null &&
            manualLayoutXml.Height.Val != null &&
            manualLayoutXml.Height.Val.HasValue)
        {

            (*layout).height = ((double)(manualLayoutXml.Height.Val));

            (*layout).hMode = 2;

            if ((manualLayoutXml.HeightMode != null) &&
                (manualLayoutXml.HeightMode.Val != null) &&
                (manualLayoutXml.HeightMode.Val.HasValue) &&
                (manualLayoutXml.HeightMode.Val.InnerText != null) &&
                (manualLayoutXml.HeightMode.Val.InnerText == "factor"))
            {

                (*layout).hMode = 1;
            }
        }
        // Reached whether or not any child of manualLayout was present; an empty manualLayout
        // still succeeds and writes nothing.
        return 1;
    }

    /* This function is extracting the axis tick mark properties. */
    internal static unsafe void ReadTickMark(
        Axis* axis,
        OpenXmlElement tickMarkNode,
        Axis._TickMark* tickMark)
    {

        // The tick mark text comes from whichever of the two element types the node is; any other
        // node, or one with no value, leaves the text null.
        string tickMarkXml;
        // The as casts give null for a non-matching type, so exactly one of these is non-null for
        // a major or minor tick node, and both are null for anything else.
        MajorTickMark majorXml = tickMarkNode as MajorTickMark;
        MinorTickMark minorXml = tickMarkNode as MinorTickMark;

        if (majorXml != null)
        {
            if (majorXml.Val != null && majorXml.Val.HasValue && majorXml.Val.InnerText != null)
            {
                tickMarkXml = majorXml.Val.InnerText;
            }
            else
                tickMarkXml = null;
        }
        else if (minorXml != null)
        {
            if (minorXml.Val != null && minorXml.Val.HasValue && minorXml.Val.InnerText != null)
            {
                tickMarkXml = minorXml.Val.InnerText;
            }
            else
                tickMarkXml = null;
        }
        else
            tickMarkXml = null;
        // A null or unrecognised value leaves *tickMark as the caller set it. The text "in" maps
        // to inside and "out" maps to outside.
        if (tickMarkXml != null)
        {
            if (tickMarkXml == "cross")
            {

                (*tickMark) = Axis._TickMark.cross;
            }
            else if (tickMarkXml == "in")
            {
                (*tickMark) = Axis._TickMark.inside;
            }
            else if (tickMarkXml == "none")
            {
                (*tickMark) = Axis._TickMark.none;
            }
            else if (tickMarkXml == "out")
            {
                (*tickMark) = Axis._TickMark.outside;
            }
        }
    }
    /* This function is extraction axis tick label position. */
    internal static unsafe void ReadTickLabelPosition(
        Axis* axis,
        TickLabelPosition tickLblPosNode)
    {

        // The node itself must be non-null because its Val is read directly. A value other than
        // the four listed keeps the axis's existing tickLabelPos.
        if (tickLblPosNode.Val != null && tickLblPosNode.Val.HasValue && tickLblPosNode.Val.InnerText != null)
        {
            if (tickLblPosNode.Val.InnerText == "none")
            {
                axis->tickLabelPos = Axis._TickLabelPos.none;
            }
            else if (tickLblPosNode.Val.InnerText == "high")
            {
                axis->tickLabelPos = Axis._TickLabelPos.high;
            }
            else if (tickLblPosNode.Val.InnerText == "low")
            {
                axis->tickLabelPos = Axis._TickLabelPos.low;
            }
            else if (tickLblPosNode.Val.InnerText == "nextTo")
            {
                axis->tickLabelPos = Axis._TickLabelPos.nextTo;
            }
        }
    }

    /* This function is capturing the axis scaling properties. */
    internal static unsafe void ReadScaling(
        Axis* axis,
        Scaling scalingXml)
    {

        // logBase has no companion flag, so the caller must judge whether it was set from the
        // value the field already held.
        if (scalingXml.LogBase != null &&
            scalingXml.LogBase.Val != null &&
            scalingXml.LogBase.Val.HasValue)
        {
            axis->logBase = (double)(scalingXml.LogBase.Val);
        }
        if (scalingXml.MaxAxisValue != null &&
            scalingXml.MaxAxisValue.Val != null &&
            scalingXml.MaxAxisValue.Val.HasValue)
        {
            // setMax is raised together with max, so later code can tell an explicit upper limit
            // from an unset one; a missing element leaves both untouched.
            axis->max = (double)(scalingXml.MaxAxisValue.Val);
            axis->setMax = 1;
        }
        if (scalingXml.MinAxisValue != null &&
            scalingXml.MinAxisValue.Val != null &&
            scalingXml.MinAxisValue.Val.HasValue)
        {
            // Same pairing for the lower limit through setMin.
            axis->min = (double)(scalingXml.MinAxisValue.Val);
            axis->setMin = 1;
        }
        // Orientation is stored as the integer of Axis._Orient. Text other than "minMax" or
        // "maxMin" keeps the previous value.
        if (scalingXml.Orientation != null && scalingXml.Orientation.Val != null && scalingXml.Orientation.Val.HasValue && scalingXml.Orientation.Val.InnerText != null)
        {
            if (scalingXml.Orientation.Val.InnerText == "minMax")
            {
                axis->orientation = (int)Axis._Orient.minmax;
            }
            else if (scalingXml.Orientation.Val.InnerText == "maxMin")
            {
                axis->orientation = (int)Axis._Orient.maxmin;
            }
        }
    }

    /* This function is extracting the data label. */
    internal static unsafe int ReadDataLabels(
        DataLabels dLbls,
        _DLBLS* dataLabels,
        GeneralProperties generalProperties)
    {

        // Both arguments must be non-null or the function returns -13 and writes nothing. Every
        // show flag is first set to 1, so a missing child element means that part of the label is
        // shown.
        if (dLbls != null && generalProperties != null)
        {
            Delete deleteXml;

            deleteXml = dLbls.GetFirstChild<Delete>();
            (*dataLabels).showDataLabel = 1;
            // delete is inverted into showDataLabel. For example, a delete value of true gives 0,
            // a value of false gives 1, and no delete element at all also gives 1.
            if (deleteXml != null && deleteXml.Val != null && deleteXml.Val.HasValue)
            {
                (*dataLabels).showDataLabel = deleteXml.Val ? 0 : 1;
            }
            ShowBubbleSize showBubbleSizeXml = dLbls.GetFirstChild<ShowBubbleSize>();
            (*dataLabels).showBubbleSize = 1;
            if (showBubbleSizeXml != null &&
                showBubbleSizeXml.Val != null && 
                showBubbleSizeXml.Val.HasValue)
            {
                (*dataLabels).showBubbleSize = showBubbleSizeXml.Val ? 1 : 0;
            }
            ShowCategoryName showCategoryNameXml = dLbls.GetFirstChild<ShowCategoryName>();
            (*dataLabels).showCategoryName = 1;
            if (showCategoryNameXml != null &&
                showCategoryNameXml.Val != null && 
                showCategoryNameXml.Val.HasValue)
            {
                (*dataLabels).showCategoryName = showCategoryNameXml.Val ? 1 : 0;
            }
            ShowLeaderLines showLeaderLinesXml = dLbls.GetFirstChild<ShowLeaderLines>();
            (*dataLabels).showLeaderLines = 1;
            if (showLeaderLinesXml != null &&
                showLeaderLinesXml.Val != null && 
                showLeaderLinesXml.Val.HasValue)
            {
                (*dataLabels).showLeaderLines = showLeaderLinesXml.Val ? 1 : 0;
            }
            ShowLegendKey showLegendKeyXml = dLbls.GetFirstChild<ShowLegendKey>();
            (*dataLabels).showLegendKey = 1;
            if (showLegendKeyXml != null &&
                showLegendKeyXml.Val != null &&
                showLegendKeyXml.Val.HasValue)
            {
                (*dataLabels).showLegendKey = showLegendKeyXml.Val ? 1 : 0;
            }
            ShowPercent showPercentXml = dLbls.GetFirstChild<ShowPercent>();
            (*dataLabels).showPercent = 1;
            if (showPercentXml != null &&
                showPercentXml.Val != null &&
                showPercentXml.Val.HasValue)
            {
                (*dataLabels).showPercent = showPercentXml.Val ? 1 : 0;
            }
            (*dataLabels).showSeriesName = 1;
            // The default is written before the lookup here, unlike the other flags, but the
            // result is the same: 1 unless the element says false.
            ShowSeriesName showSeriesNameXml = dLbls.GetFirstChild<ShowSeriesName>();
            if (showSeriesNameXml != null &&
                showSeriesNameXml.Val != null &&
                showSeriesNameXml.Val.HasValue)
            {
                (*dataLabels).showSeriesName = showSeriesNameXml.Val ? 1 : 0;
            }
            ShowValue showValueXml = dLbls.GetFirstChild<ShowValue>();
            (*dataLabels).showValue = 1;
            if (showValueXml != null && 
                showValueXml.Val != null &&
                showValueXml.Val.HasValue)
            {
                (*dataLabels).showValue = showValueXml.Val ? 1 : 0;
            }
            // Always 1 on this path; none of the flag reads can fail.
            return 1;
        }
        return -13;
    }
    /* This function is extracting the marker from chart xml. */
    internal static unsafe int ReadMarker(
        Marker markerXml,
        _Marker* marker,
        GeneralProperties generalProperties)
    {

        // Returns -13 when either argument is null. Otherwise the size is always written, and the
        // shape type and symbol are set unless ReadShapeProperties fails first.
        if (markerXml != null && generalProperties != null)
        {
            int ret;

            /* Set default marker size. */
            if (markerXml.Size != null && markerXml.Size.Val != null && markerXml.Size.Val.HasValue) {
                // The size is in points and is converted to pixels as dpi * size / 72, rounded by
                // adding 0.5 before the int cast. For example, at 96 dpi a size of 5 gives 6.67 +
                // 0.5 = 7.17, so 7 pixels; the fallback size of 7 gives 9.33 + 0.5, so 9 pixels.
                double sizeXml = (double)((byte)(markerXml.Size.Val));
                (*marker).sizePixel = (int)(generalProperties.dpi * sizeXml / 72.0 + 0.5);
            }
            else {
                (*marker).sizePixel = (int)(generalProperties.dpi * 7.0 / 72.0 + 0.5);
            }

            // On a ReadShapeProperties result other than 1 the function returns at once, so the
            // symbol below is never written.
            ChartShapeProperties spPrXml = markerXml.GetFirstChild<ChartShapeProperties>();
            if (spPrXml != null)
            {
                ret = ReadShapeProperties(spPrXml,
                    &marker->shapePr,
                    generalProperties);
                if (ret != 1)
                    return ret;
            }
            else
            {
                // Without spPr, only the shape type and the forMarker flag are set; the other
                // shape fields keep the caller's values.
                marker->shapePr.type = (int)SimpleShape.marker;
                marker->shapePr.forMarker = 1;
            }

            // A missing symbol gives automatic, but a present value that matches none of the
            // listed names leaves symbol unchanged.
            if (markerXml.Symbol != null && markerXml.Symbol.Val != null && markerXml.Symbol.Val.HasValue && markerXml.Symbol.Val.InnerText != null)
            {
                if (markerXml.Symbol.Val.InnerText == "none")
                {
                    (*marker).symbol = (int)_MarkerType.none;
                }
                else if (markerXml.Symbol.Val.InnerText == "circle")
                {
                    (*marker).symbol = (int)_MarkerType.circle;
                }
                else if (markerXml.Symbol.Val.InnerText == "dash")
                {
                    (*marker).symbol = (int)_MarkerType.dash;
                }
                else if (markerXml.Symbol.Val.InnerText == "diamond")
                {
                    (*marker).symbol = (int)_MarkerType.diamond;
                }
                else if (markerXml.Symbol.Val.InnerText == "dot")
                {
                    (*marker).symbol = (int)_MarkerType.dot;
                }
                else if (markerXml.Symbol.Val.InnerText == "picture")
                {
                    (*marker).symbol = (int)_MarkerType.picture;
                }
                else if (markerXml.Symbol.Val.InnerText == "plus")
                {
                    (*marker).symbol = (int)_MarkerType.plus;
                }
                else if (markerXml.Symbol.Val.InnerText == "square")
                {
                    (*marker).symbol = (int)_MarkerType.square;
                }
                else if (markerXml.Symbol.Val.InnerText == "star")
                {
                    (*marker).symbol = (int)_MarkerType.star;
                }
                else if (markerXml.Symbol.Val.InnerText == "triangle")
                {
                    (*marker).symbol = (int)_MarkerType.triangle;
                }
                else if (markerXml.Symbol.Val.InnerText == "x")
                {
                    (*marker).symbol = (int)_MarkerType.x;
                }
            }
            else
            {
                (*marker).symbol = (int)_MarkerType.automatic;
            }
            return 1;
        }
        return -13;
    }

    /* This function is extracting data point format. */
    internal static unsafe int ReadDataPoint(
        PointFormat* pointFormat,
        DataPoint dPt,
        GeneralProperties generalProps)
    {
        // Returns -13 when either argument is null. Each child element is optional, and its
        // absence leaves the matching fields of *pointFormat as they were.
        if (dPt != null && generalProps != null)
        {
            int ret = 1;

            Index indexXml = dPt.GetFirstChild<Index>();
            // The index is read as an unsigned value and then cast to int.
            if (indexXml != null && indexXml.Val != null && indexXml.Val.HasValue)
            {
                (*pointFormat).idx = (int)(uint)(indexXml.Val);
            }

            Bubble3D bubbleXml = dPt.GetFirstChild<Bubble3D>();
            if (bubbleXml != null && bubbleXml.Val != null && bubbleXml.Val.HasValue)
            {
                (*pointFormat).bubble3D = bubbleXml.Val ? 1 : 0;
            }

            InvertIfNegative invertXml = dPt.GetFirstChild<InvertIfNegative>();
            if (invertXml != null && invertXml.Val != null && invertXml.Val.HasValue)
            {
                (*pointFormat).invertNeg = invertXml.Val ? 1 : 0;
            }

            Marker markerXml = dPt.GetFirstChild<Marker>();
            if (markerXml != null)
            {
                // markerExist is raised before the read, so it stays 1 even when ReadMarker fails
                // and its error is returned.
                pointFormat->markerExist = 1;
                ret = ReadMarker(
                    markerXml,
                    &pointFormat->marker,
                    generalProps);
                if (ret != 1)
                    return ret;
            }

            // spPrExist is likewise raised before ReadShapeProperties is called, and a failure
            // returns that function's result.
            ChartShapeProperties spPrXml = dPt.GetFirstChild<ChartShapeProperties>();
            if (spPrXml != null)
            {
                pointFormat->spPrExist = 1;
                ret = ReadShapeProperties(spPrXml,
                    &pointFormat->spPr,
                    generalProps);
                if (ret != 1)
                    return ret;
                // After a successful read, any area format other than Pattern.none forces the
                // pattern to solid.
                if (pointFormat->spPr.areaFormat != (int)Pattern.none)
                    pointFormat->spPr.pattern = (int)Pattern.solid;
            }
            // By this point ret is 1, either from its starting value or because each nested read
            // returned 1.
            return ret;
        }
        return -13;
    }
    /* This function is extracting the data from "val" xml node. */
    internal static unsafe int ReadChartValues(
        ChartData* chartData,
        OpenXmlCompositeElement valsXml,
        int dataRef,
        int multiLevel,
        int numToStr,
        GeneralProperties generalProperties)
    {

        // dataType on *chartData decides which reader runs. Types other than integer and str do
        // nothing and return 1, and a missing cache also returns 1 with *chartData unchanged.
        if (valsXml != null && generalProperties != null)
        {
            int ret = 1;
            OpenXmlCompositeElement cacheXml = null;
            // The formula may be null, for example for literal data; it is passed on to whichever
            // cache reader runs.
            Formula formulaXml = valsXml.GetFirstChild<Formula>();

            int type = (*chartData).dataType;
            if (type == (int)ChartDataType.integer)
            {
                NumberDataType valXml = null;
                // A non-zero dataRef means the numbers sit in a numCache under a reference.
                // Otherwise valsXml must itself be a NumberLiteral, or the explicit cast throws an
                // InvalidCastException.
                if (dataRef != 0)
                    valXml = valsXml.GetFirstChild<NumberingCache>();
                else
                    valXml = (NumberLiteral)valsXml;
                if (valXml != null)
                {
                    ret = ReadNumberCache(
                        chartData,
                        valXml,
                        formulaXml,
                        numToStr,
                        generalProperties);
                }
            }
            else if (type == (int)ChartDataType.str)
            {
                // With a reference, multiLevel picks a multi-level or a plain string cache;
                // without one, valsXml itself is handed to ReadStringCache as the literal.
                if (dataRef != 0)
                {
                    if (multiLevel != 0)
                        cacheXml = valsXml.GetFirstChild<MultiLevelStringCache>();
                    else
                        cacheXml = valsXml.GetFirstChild<StringCache>();
                }
                else
                    cacheXml = valsXml;
                if (cacheXml != null)
                {
                    ret = ReadStringCache(
                        chartData,
                        cacheXml,
                        formulaXml,
                        multiLevel,
                        generalProperties);
                }
            }
            return ret;
        }
        return -13;
    }
    /* This function returns bar chart properties from chart xml. */
    internal static unsafe int LoadBarChart(
        OpenXmlCompositeElement chartElement,
        _BarChart* barChart,
        GeneralProperties generalProperties)
    {

        // Returns -13 when either argument is null. Otherwise varyColors and gapWidth always get a
        // value, while orientation and overlap are written only when their elements are present.
        if (chartElement != null && generalProperties != null)
        {

            VaryColors varyColorsXml;
            BarDirection barDirxml;
            GapWidth gapWidthXml;
            Overlap overlapXml;
            DataLabels dataLabelsXml;

            int ret = 1;

            (*barChart).varyColors = 1;

            varyColorsXml = chartElement.GetFirstChild<VaryColors>();
            if (varyColorsXml != null && varyColorsXml.Val != null && varyColorsXml.Val.HasValue)
            {
                (*barChart).varyColors = varyColorsXml.Val ? 1 : 0;
            }

            barDirxml = chartElement.GetFirstChild<BarDirection>();
            // The text "bar" gives horizontal, and any other text gives vertical; a missing
            // element leaves orientation as it was.
            if (barDirxml != null && barDirxml.Val != null && barDirxml.Val.HasValue && barDirxml.Val.InnerText != null)
            {

                (*barChart).orientation = barDirxml.Val.InnerText == "bar" ? (int)_Orientation.horizontal : (int)_Orientation.vertical;
            }

            /* excel default value */
            (*barChart).gapWidth = 150;
            gapWidthXml = chartElement.GetFirstChild<GapWidth>();
            if (gapWidthXml != null && gapWidthXml.Val != null && gapWidthXml.Val.HasValue)
            {
                (*barChart).gapWidth = (int)(UInt16)gapWidthXml.Val;
            }

            overlapXml = chartElement.GetFirstChild<Overlap>();
            if (overlapXml != null && overlapXml.Val != null && overlapXml.Val.HasValue)
            {
                (*barChart).overlap = (int)(sbyte)overlapXml.Val;
            }

            dataLabelsXml = chartElement.GetFirstChild<DataLabels>();
            if (dataLabelsXml != null)
            {
                (*barChart).dataLabelsExist = 1;
                // ReadDataLabels returns -13 only for null arguments, and both are known to be
                // non-null here, so ret stays 1.
                ret = ReadDataLabels(
                    dataLabelsXml,
                    &barChart->dataLabels,
                    generalProperties);
            }
            return ret;
        }
        return -13;
    }
}
