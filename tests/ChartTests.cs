/*
 * Tests Module1's chart code against chart spaces built from plot-area XML. Cs wraps a fragment in
 * chartSpace/chart/plotArea and El picks one element from it. Gp attaches the chart to a slide of
 * a new presentation so theme colours, fonts and the colour map resolve; G serves readers that
 * need only the dpi. The loaders fill records passed by address and return 1, or -13 for null
 * input, and the asserts read the fields back. DrawChartPart's choice of renderer is read from
 * ChartRendererTrace, and record deletion is checked through the allocator handing freed blocks
 * back.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using ChartsWindows;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Packaging;
using PptxWindows;
using Xunit;
using static Module1;
using Title = ChartsWindows.Title;
using Trace = ChartRendererTrace;

// Charts: properties, drawing, record clean-up. Colours are 0xAABBGGRR.
public unsafe class ChartTests
{
    // A chart space from the plot area's inner XML (c: the default namespace, a: DrawingML).
    static ChartSpace Cs(string plot) => new ChartSpace("<chartSpace xmlns='http://schemas.openxmlformats.org/drawingml/2006/chart' " +
        "xmlns:a='http://schemas.openxmlformats.org/drawingml/2006/main'><chart><plotArea>" + plot + "</plotArea></chart></chartSpace>");

    /// <summary>
    /// Enumerable.First throws InvalidOperationException when the fragment has no T, so each
    /// fragment must contain the element asked for.
    /// </summary>
    static T El<T>(string plot) where T : OpenXmlElement => Cs(plot).Descendants<T>().First();

    // A chart part on a Deck slide; the general properties (144 dpi) reach its theme and colour map.
    static GeneralProperties Gp(string plot, out ChartPart part)
    {
        // The chart part hangs off the first slide. The Pptx gets that slide and its layout's
        // master, and GetSchemeColor uses that master for the theme.
        var doc = Deck.Create(Deck.Slide());
        var slide = doc.PresentationPart.SlideParts.First();
        part = slide.AddNewPart<ChartPart>();
        part.ChartSpace = Cs(plot);
        var pptx = new Pptx { PptxDoc = doc };
        pptx.MyPptxSlide.PptxSlidePart = slide;
        pptx.MyPptxSlide.PptxSlideMasterPart = slide.SlideLayoutPart.SlideMasterPart;
        // 144 dpi is twice 72, so each point is two pixels in the sizes expected below.
        return new GeneralProperties { dpi = 144, Pptx = pptx };
    }

    /// <summary>
    /// Has no Pptx, so it serves only readers that do not look up the theme.
    /// </summary>
    static readonly GeneralProperties G = new GeneralProperties { dpi = 144 };

    [Fact]
    public void ChartPartLoadsIntoTheRecordsAndNullGivesMinus13()
    {
        var gp = Gp("<layout><manualLayout><layoutTarget val='inner'/><x val='0.1'/><y val='0.2'/><w val='0.5'/><h val='0.6'/></manualLayout></layout>" +
            "<lineChart><grouping val='stacked'/><varyColors val='0'/><ser><marker><symbol val='diamond'/><size val='8'/></marker>" +
            "<cat><strRef><strCache><ptCount val='2'/><pt idx='0'><v>Q1</v></pt><pt idx='1'><v>Q2</v></pt></strCache></strRef></cat>" +
            "<val><numRef><numCache><formatCode>0.0</formatCode><ptCount val='2'/><pt idx='0'><v>1.5</v></pt><pt idx='1'><v>-2</v></pt></numCache></numRef></val>" +
            "</ser><dLbls><showVal val='0'/></dLbls><marker val='1'/><smooth val='1'/></lineChart>" +
            "<catAx><txPr><a:bodyPr rot='-5400000'/><a:p><a:pPr><a:defRPr sz='1200' b='1'><a:solidFill><a:schemeClr val='accent2'/></a:solidFill>" +
            "<a:latin typeface='+mn-lt'/></a:defRPr></a:pPr></a:p></txPr></catAx>", out var part);
        var plot = part.ChartSpace.Descendants<PlotArea>().First();
        var lineXml = plot.GetFirstChild<LineChart>();
        var ser = lineXml.GetFirstChild<LineChartSeries>();
        // line, layout, ax and marker are never assigned before their addresses are passed, so the
        // loaders must write every field the asserts read; tp starts at default.
        _LineChart line; _LAYOUT layout; Axis ax; _Marker marker; _TextProps tp = default;
        ChartData cat = default, val = default;
        // cat is read as text data, while val keeps the zero dataType.
        cat.dataType = (int)ChartDataType.str;
        // Each loader returns 1 on success.
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, new[] { LoadLineChart(lineXml, &line, gp), ReadLayout(plot.Layout, &layout), ReadMarker(ser.Marker, &marker, gp),
            ReadChartValues(&cat, ser.GetFirstChild<CategoryAxisData>().StringReference, 1, 0, 0, gp),
            ReadChartValues(&val, ser.GetFirstChild<Values>().NumberReference, 1, 0, 0, gp), ReadTextProperties(plot.GetFirstChild<CategoryAxis>().TextProperties, &tp, gp) });
        // The grouping read from the line chart feeds InitAxisMode.
        var grouping = GetSeriesGrouping(lineXml, _CHARTTYPE.LINE);
        InitAxisMode(&ax, _CHARTTYPE.LINE, 1, grouping);

        // A dLbls element sets dataLabelsExist even though its showVal is 0.
        Assert.Equal(new[] { 0, 1, 1, 1, 0 }, new[] { line.varyColors, line.dataLabelsExist, line.showMarker, line.smooth, line.dataLabels.showValue });
        // 'inner' is target 1. With no modes in the XML, x and y default to mode 1 and w and h to
        // mode 2, as the layout test also shows.
        Assert.Equal(new object[] { 1, 1, 0.1, 1, 0.2, 2, 0.5, 2, 0.6 }, new object[] { layout.layoutTarget, layout.xMode, layout.left, layout.yMode, layout.top, layout.wMode, layout.width, layout.hMode, layout.height });
        Assert.Equal(new object[] { _SeriesGrouping.STACKED, Axis._AxisMode._Category, 1, 1 }, new object[] { grouping, ax.axisMode, ax.autoLayout, ax.stacked });
        // 8 pt is 16 px.
        Assert.Equal(new[] { (int)_MarkerType.diamond, 16, (int)SimpleShape.marker, 1 }, new[] { marker.symbol, marker.sizePixel, marker.shapePr.type, marker.shapePr.forMarker });
        // Numbers and texts come in idx order, minValue and maxValue are -2 and 1.5, and the
        // format code is copied as text.
        Assert.Equal(new object[] { 2, "Q1", "Q2", 1.5, -2.0, "0.0", -2.0, 1.5 }, new object[] { cat.pointCount, new string(cat.texts[0]), new string(cat.texts[1]),
            val.values[0], val.values[1], new string(val.formatCode), val.minValue, val.maxValue });
        // rot -90° is 270°; 12 pt is 24 px; accent2 C0504D; +mn-lt is the theme's minor font.
        Assert.Equal(new object[] { 270.0, 24.0, 1, 1, 0xFF4D50C0u, "Calibri" },
            new object[] { tp.bodyPr.rotation, tp.runProps.size, tp.runProps.bold, tp.runProps.colorSet, tp.runProps.color, new string(tp.runProps.face) });

        // b is never written in this test, so FillShapeBrush must return before touching it when
        // the element is null.
        tagLOGBRUSH b;
        // Every call here passes null for both the element and the record, and each must return
        // -13.
        Assert.All(new[] { LoadLineChart(null, null, gp), LoadPieChart(null, null, gp), LoadRadarChart(null, null, gp), LoadScatterChart(null, null, gp),
            LoadBarChart(null, null, gp), ReadLayout(null, null), ReadDataLabels(null, null, gp), ReadMarker(null, null, gp), ReadDataPoint(null, null, gp), ReadChartValues(null, null, 1, 0, 0, gp),
            FillShapeBrush(gp, null, &b), ReadTextProperties(null, null, gp), ReadBodyProperties(null, null) }, r => Assert.Equal(-13, r));
    }

    [Fact]
    public void ThreeDPieGoesToTqOtherChartsToUvNoChartToNeither()
    {
        // The rect is passed by address and the renderer's record copies it, so a width of 300 and
        // a height of 200 show that the same rect arrived.
        var rect = new L_RECTD { x = 1, y = 2, width = 300, height = 200 };
        var gp = Gp("<pie3DChart/>", out var part);
        // Scale 2.0 reaches only the 3-D pie renderer; DrawChart takes no scale.
        Assert.Equal(1, DrawChartPart(gp, null, part, &rect, 2.0));
        Assert.Equal(new object[] { "DrawPie3DChart", "pie3DChart", 300.0, 2.0 }, new object[] { Trace.Renderer, Trace.ChartType, Trace.Rect.width, Trace.Scale });
        // Every other listed type, including pieChart and bar3DChart, goes to DrawChart; the chart
        // space is replaced on the same part each time.
        foreach (var type in new[] { "scatterChart", "radarChart", "areaChart", "lineChart", "barChart", "bar3DChart", "pieChart" })
        {
            part.ChartSpace = Cs("<" + type + "/>");
            DrawChartPart(gp, null, part, &rect, 1.0);
            Assert.Equal(new object[] { "DrawChart", type, 200.0 }, new object[] { Trace.Renderer, Trace.ChartType, Trace.Rect.height });
        }
        // ChartRendererTrace is static, so calls are counted from here on rather than from zero.
        int calls = Trace.Calls;
        // A surfaceChart and an empty chart space still return 1 but reach neither renderer, so
        // Calls stays the same.
        part.ChartSpace = Cs("<surfaceChart/>");
        Assert.Equal(1, DrawChartPart(gp, null, part, &rect, 1.0));
        part.ChartSpace = new ChartSpace();
        Assert.Equal(1, DrawChartPart(gp, null, part, &rect, 1.0));
        Assert.Equal(calls, Trace.Calls);
    }

    // glibc's per-thread cache hands a freed block back to the next request of its size, the last freed first,
    // so getting each block back shows it was freed. The list's node (40 bytes) takes the block freed just before.
    static IntPtr[] Delete(void* record, Action<IntPtr> delete, params int[] sizes)
    {
        IntPtr node = Marshal.AllocHGlobal(40);
        Marshal.FreeHGlobal(node);
        L_ResourceAdd(RESOURCE_TYPE.RESOURCE_CLASS, record, 1, null);
        delete((IntPtr)record);
        // Each size is requested in turn, then one more 40-byte block. The list node's address is
        // appended for comparison, so the last two entries match only if deleting freed the node.
        var back = sizes.Select(Marshal.AllocHGlobal).Append(Marshal.AllocHGlobal(40)).Append(node).ToArray();
        // Every block got back is freed again except node, which was already freed, so no block
        // from the run is left allocated.
        foreach (var p in back.Take(back.Length - 1)) Marshal.FreeHGlobal(p);
        return back;
    }

    [Fact]
    public void DeleteTakesTheRecordOffTheListAndFreesItWithWhatItOwns()
    {
        var numRef = El<NumberReference>("<lineChart><ser><val><numRef><numCache><formatCode>0.0</formatCode><ptCount val='2'/>" +
            "<pt idx='0'><v>1.5</v></pt><pt idx='1'><v>-2</v></pt></numCache></numRef></val></ser></lineChart>");
        IntPtr[][] Run()
        {
            // The Title's text is "Sales" in UTF-16: five chars plus a terminator make 12 bytes,
            // the second size asked back.
            var title = (Title*)Marshal.AllocHGlobal(328);
            title->text = (char*)Marshal.StringToHGlobalUni("Sales");
            var ownTitle = new[] { (IntPtr)title, (IntPtr)title->text };
            // DeleteTitle must free both blocks; the first two addresses got back are compared
            // with title and its text.
            var backTitle = Delete(title, p => DeleteTitle(2, null, (Title*)p), 328, 12);
            var data = InitChartData((ChartData*)Marshal.AllocHGlobal(48));
            ReadChartValues(data, numRef, 1, 0, 1, G);
            // FreeChartData frees the texts, their array, the values, then the format code: 6- to 16-byte blocks share a bin.
            var ownData = new[] { (IntPtr)data, (IntPtr)data->formatCode, (IntPtr)data->values, (IntPtr)data->texts, (IntPtr)data->texts[1], (IntPtr)data->texts[0] };
            // The sizes follow the freeing order reversed: 48 for the record, then five 8-byte
            // requests that come back as the format code, the values, the text array, texts[1] and
            // texts[0], last freed first.
            return new[] { ownTitle, backTitle, ownData, Delete(data, p => DeleteChartData(3, null, (ChartData*)p), 48, 8, 8, 8, 8, 8) };
        }
        Run(); // compiles what runs
        var r = Run();
        // Each owned block came back, so each was freed.
        Assert.Equal(r[0], r[1].Take(2));
        // The fresh 40-byte block is the list node, so the record was taken off the list.
        Assert.Equal(r[1][2], r[1][3]);
        Assert.Equal(r[2], r[3].Take(6));
        Assert.Equal(r[3][6], r[3][7]);
    }

    [Fact]
    public void EachChartStyleAndGroupingValue()
    {
        _RadarChart radar; _ScatterChart scatter; _PieChart pie; _BarChart bar, col = default; Axis ax;
        var radarStyles = new[] { "filled", "marker", "standard" };
        var scatterStyles = new[] { "none", "line", "lineMarker", "marker", "smooth", "smoothMarker" };
        for (int i = radarStyles.Length - 1; i >= 0; i--) // the zero value last
        {
            LoadRadarChart(El<RadarChart>("<radarChart><radarStyle val='" + radarStyles[i] + "'/></radarChart>"), &radar, G);
            // A style's index in radarStyles is its value, and varyColors reads 1 when absent.
            Assert.Equal(new[] { i, 1 }, new[] { radar.style, radar.varyColors });
        }
        for (int i = scatterStyles.Length - 1; i > 0; i--) // the SDK (2.20) takes no "none"
        {
            LoadScatterChart(El<ScatterChart>("<scatterChart><scatterStyle val='" + scatterStyles[i] + "'/></scatterChart>"), &scatter, G);
            Assert.Equal(new[] { i, 1 }, new[] { scatter.style, scatter.varyColors });
        }
        LoadPieChart(El<PieChart>("<pieChart><varyColors val='1'/><dLbls><showPercent val='0'/></dLbls><firstSliceAng val='90'/></pieChart>"), &pie, G);
        // Absent label flags read as 1, so showCategoryName is 1 while showPercent is 0 as
        // written.
        Assert.Equal(new[] { 1, 1, 90, 0, 1 }, new[] { pie.varyColors, pie.dataLabelsExist, pie.firstSliceAngle, pie.dataLabels.showPercent, pie.dataLabels.showCategoryName });
        LoadBarChart(El<BarChart>("<barChart><barDir val='bar'/><gapWidth val='80'/><overlap val='-20'/></barChart>"), &bar, G);
        LoadBarChart(El<BarChart>("<barChart><barDir val='col'/></barChart>"), &col, G);
        // A column chart with no gapWidth gets 150, and a negative overlap is kept.
        Assert.Equal(new[] { (int)_Orientation.horizontal, 80, -20, 1, 150 }, new[] { bar.orientation, bar.gapWidth, bar.overlap, bar.varyColors, col.gapWidth });

        // An absent grouping, or a null chart, gives STANDARD.
        Assert.Equal(new[] { _SeriesGrouping.PERCENT_STACKED, _SeriesGrouping.CLUSTERED, _SeriesGrouping.STACKED, _SeriesGrouping.STANDARD, _SeriesGrouping.STANDARD },
            new[] { GetSeriesGrouping(El<AreaChart>("<areaChart><grouping val='percentStacked'/></areaChart>"), _CHARTTYPE.AREA),
                GetSeriesGrouping(El<BarChart>("<barChart><grouping val='clustered'/></barChart>"), _CHARTTYPE.BAR),
                GetSeriesGrouping(El<Bar3DChart>("<bar3DChart><grouping val='stacked'/></bar3DChart>"), _CHARTTYPE.BAR_3D),
                GetSeriesGrouping(El<AreaChart>("<areaChart/>"), _CHARTTYPE.AREA), GetSeriesGrouping(null, _CHARTTYPE.PIE) });
        // A 3-D bar's axis is a value axis that never lays itself out; only "stacked" stacks.
        InitAxisMode(&ax, _CHARTTYPE.BAR_3D, 1, _SeriesGrouping.PERCENT_STACKED);
        Assert.Equal(new object[] { Axis._AxisMode._Value, 0, 0 }, new object[] { ax.axisMode, ax.autoLayout, ax.stacked });
    }

    [Fact]
    public void LayoutModesCodeWidthAndHeightTheOtherWayRound()
    {
        _LAYOUT auto = default, factor = default;
        ReadLayout(El<Layout>("<layout/>"), &auto);
        ReadLayout(El<Layout>("<layout><manualLayout><layoutTarget val='outer'/><xMode val='factor'/><yMode val='factor'/><wMode val='factor'/>" +
            "<hMode val='factor'/><x val='0'/><y val='0'/><w val='1'/><h val='1'/></manualLayout></layout>"), &factor);
        // An empty layout is automatic, with target 1, x/y mode 1 and w/h mode 2. 'factor' flips
        // each: x/y become 2 and w/h become 1. 'outer' is target 2.
        Assert.Equal(new[] { 1, 1, 1, 1, 2, 2 }, new[] { auto.autoLayout, auto.layoutTarget, auto.xMode, auto.yMode, auto.wMode, auto.hMode });
        Assert.Equal(new[] { 0, 2, 2, 2, 1, 1 }, new[] { factor.autoLayout, factor.layoutTarget, factor.xMode, factor.yMode, factor.wMode, factor.hMode });
    }

    [Fact]
    public void AxisTickMarksLabelPositionsAndScaling()
    {
        Axis ax = default, log = default;
        var marks = new[] { "cross", "in", "none", "out" };
        var positions = new[] { "none", "high", "low", "nextTo" };
        // Value i of marks and positions maps to entry i of the expected enums; 'in' and 'out'
        // become inside and outside.
        for (int i = 0; i < 4; i++)
        {
            var axXml = El<ValueAxis>("<valAx><majorTickMark val='" + marks[i] + "'/><minorTickMark val='" + marks[i] + "'/><tickLblPos val='" + positions[i] + "'/></valAx>");
            ReadTickMark(&ax, axXml.MajorTickMark, &ax.majorTickMark);
            ReadTickMark(&ax, axXml.MinorTickMark, &ax.minorTickMark);
            ReadTickLabelPosition(&ax, axXml.TickLabelPosition);
            var mark = new[] { Axis._TickMark.cross, Axis._TickMark.inside, Axis._TickMark.none, Axis._TickMark.outside }[i];
            Assert.Equal(new object[] { mark, mark, new[] { Axis._TickLabelPos.none, Axis._TickLabelPos.high, Axis._TickLabelPos.low, Axis._TickLabelPos.nextTo }[i] },
                new object[] { ax.majorTickMark, ax.minorTickMark, ax.tickLabelPos });
        }
        // A tick mark without val reads as outside.
        ReadTickMark(&ax, new MajorTickMark(), &ax.majorTickMark);
        ReadScaling(&log, El<Scaling>("<valAx><scaling><logBase val='10'/><orientation val='maxMin'/><max val='100'/><min val='1'/></scaling></valAx>"));
        // min is preset to show that an empty Scaling leaves it alone, while setMin, setMax and
        // logBase read 0.
        ax.min = 3;
        ReadScaling(&ax, new Scaling());
        // logBase, min and max are set along with their flags, and the 'maxMin' orientation is
        // read.
        Assert.Equal(new object[] { 10.0, 1.0, 1, 100.0, 1, (int)Axis._Orient.maxmin }, new object[] { log.logBase, log.min, log.setMin, log.max, log.setMax, log.orientation });
        Assert.Equal(new object[] { Axis._TickMark.outside, 3.0, 0, 0, 0.0 }, new object[] { ax.majorTickMark, ax.min, ax.setMin, ax.setMax, ax.logBase });
    }

    [Fact]
    public void MarkersAndDataLabelsDefaultWhenAbsent()
    {
        _Marker m = default; _DLBLS d;
        ReadMarker(El<Marker>("<lineChart><ser><marker/></ser></lineChart>"), &m, G);
        // 7 pt at 144 dpi: (int)(14 + 0.5) px.
        Assert.Equal(new[] { (int)_MarkerType.automatic, 14, (int)SimpleShape.marker, 1 }, new[] { m.symbol, m.sizePixel, m.shapePr.type, m.shapePr.forMarker });
        // Every marker name except the first, automatic, is parsed from its enum name, so the enum
        // names must match the XML values.
        foreach (var name in Enum.GetNames(typeof(_MarkerType)).Skip(1))
        {
            ReadMarker(El<Marker>("<lineChart><ser><marker><symbol val='" + name + "'/></marker></ser></lineChart>"), &m, G);
            Assert.Equal((int)Enum.Parse(typeof(_MarkerType), name), m.symbol);
        }
        // An empty dLbls reads every show flag as 1; delete='1' turns only showDataLabel off.
        ReadDataLabels(El<DataLabels>("<lineChart><dLbls/></lineChart>"), &d, G);
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 1 }, new[] { d.showDataLabel, d.showBubbleSize, d.showCategoryName, d.showLeaderLines, d.showLegendKey, d.showPercent, d.showSeriesName, d.showValue });
        ReadDataLabels(El<DataLabels>("<lineChart><dLbls><delete val='1'/></dLbls></lineChart>"), &d, G);
        Assert.Equal(0, d.showDataLabel);
    }

    [Fact]
    public void SolidGradientSchemeAndNoFillsWithTheirLines()
    {
        const string grad = "<a:gradFill><a:gsLst><a:gs pos='0'><a:schemeClr val='tx2'/></a:gs><a:gs pos='100000'><a:srgbClr val='FFFFFF'/></a:gs></a:gsLst></a:gradFill>";
        var hexGrad = grad.Replace("schemeClr val='tx2'", "srgbClr val='FF0000'");
        var gp = Gp("<lineChart><ser><dPt><idx val='0'/><marker><spPr><a:solidFill><a:srgbClr val='123456'><a:alpha val='50000'/></a:srgbClr></a:solidFill></spPr></marker>" +
            "<spPr>" + grad + "<a:ln w='12700'><a:solidFill><a:srgbClr val='0000FF'/></a:solidFill></a:ln></spPr></dPt>" +
            "<dPt><idx val='1'/><marker><spPr>" + hexGrad + "</spPr></marker><spPr><a:noFill/><a:ln><a:noFill/></a:ln></spPr></dPt>" +
            "<dPt><idx val='2'/><spPr>" + grad.Replace("schemeClr val='tx2'", "sysClr val='highlight'") + "</spPr></dPt>" +
            "<dPt><idx val='3'/><spPr><a:solidFill><a:sysClr val='window' lastClr='3399FF'/></a:solidFill></spPr></dPt>" +
            "<dPt><idx val='4'/><spPr><a:solidFill><a:hslClr hue='1800000' sat='100000' lum='50000'/></a:solidFill></spPr></dPt>" +
            "<dPt><idx val='5'/><spPr>" + grad.Replace("schemeClr val='tx2'", "hslClr sat='100000' lum='50000'") + "</spPr></dPt></ser></lineChart>", out var part);
        var dPts = part.ChartSpace.Descendants<DataPoint>().ToArray();
        PointFormat p0 = default, p1 = default, p2 = default;
        // p1 is preset to 9 so the asserts show that noFill and a line of noFill overwrite area,
        // pattern and lineExist.
        p1.spPr.areaFormat = p1.spPr.pattern = p1.spPr.lineExist = 9;
        ReadDataPoint(&p0, dPts[0], gp);
        ReadDataPoint(&p1, dPts[1], gp);
        ReadDataPoint(&p2, dPts[2], gp);
        // tx2 is dk2 1F497D, FF0000 is 0xFF0000FF, the highlight system colour 0078D7; a data point draws its gradient solid in the first stop's colour; 1 pt of line is 2 px.
        Assert.Equal(new object[] { (int)Pattern.gradient, (int)Pattern.solid, 0xFF7D491Fu, 1, 2.0, 0xFFFF0000u },
            new object[] { p0.spPr.areaFormat, p0.spPr.pattern, p0.spPr.brush.lbColor, p0.spPr.lineExist, p0.spPr.lineWidth, p0.spPr.lineColor });
        // Alpha 50% is 0x7F.
        Assert.Equal(new object[] { (int)Pattern.solid, 0x7F563412u, (int)SimpleShape.marker, (int)SimpleShape.rectangle, 1, 1, 1 },
            new object[] { p0.marker.shapePr.pattern, p0.marker.shapePr.brush.lbColor, p0.marker.shapePr.type, p0.spPr.type, p1.idx, p1.markerExist, p1.spPrExist });
        // noFill gives pattern none with brush style 1 and no line, while the marker still takes
        // its gradient's first stop, red.
        Assert.Equal(new object[] { (int)Pattern.none, (int)Pattern.none, 1u, 0, (int)Pattern.gradient, (int)Pattern.gradient, 0xFF0000FFu },
            new object[] { p1.spPr.areaFormat, p1.spPr.pattern, p1.spPr.brush.lbStyle, p1.spPr.lineExist, p1.marker.shapePr.areaFormat, p1.marker.shapePr.pattern, p1.marker.shapePr.brush.lbColor });
        Assert.Equal(0xFFD77800u, p2.spPr.brush.lbColor);
        // lastClr 3399FF; hsl(30°, 100%, 50%) is FF7F00; a gradient's hsl first stop without hue is hue 0, red.
        var more = new uint[3];
        // Points 3 to 5 are read into fresh records.
        for (int i = 0; i < 3; i++) { PointFormat p = default; ReadDataPoint(&p, dPts[i + 3], gp); more[i] = p.spPr.brush.lbColor; }
        Assert.Equal(new[] { 0xFFFF9933u, 0xFF007FFFu, 0xFF0000FFu }, more);
    }

    [Fact]
    public void CachesAndLiteralsKeepValuesByIndexAndNumbersAsText()
    {
        ChartData num = default, lit = default, multi = default, str = default;
        multi.dataType = str.dataType = (int)ChartDataType.str;
        // The points arrive out of order and idx 1 is missing. Values are placed by idx, the gap
        // stays NaN, and minValue and maxValue skip it (2.5 and 1000).
        ReadChartValues(&num, El<NumberReference>("<lineChart><ser><val><numRef><numCache><ptCount val='4'/><pt idx='3'><v>1E3</v></pt><pt idx='0'><v>10</v></pt>" +
            "<pt idx='2'><v>2.5</v></pt></numCache></numRef></val></ser></lineChart>"), 1, 0, 1, G);
        // A literal with no ptCount gets 2 points from idx 1, and read with these arguments it
        // keeps no texts.
        ReadChartValues(&lit, El<NumberLiteral>("<lineChart><ser><val><numLit><pt idx='1'><v>7</v></pt></numLit></val></ser></lineChart>"), 0, 0, 0, G);
        // The texts come from the first lvl.
        ReadChartValues(&multi, El<MultiLevelStringReference>("<lineChart><ser><cat><multiLvlStrRef><multiLvlStrCache><ptCount val='2'/><lvl><pt idx='0'><v>Jan</v></pt>" +
            "<pt idx='1'><v>Feb</v></pt></lvl><lvl><pt idx='0'><v>2024</v></pt></lvl></multiLvlStrCache></multiLvlStrRef></cat></ser></lineChart>"), 1, 1, 0, G);
        // A ptCount of 3 with only idx 2 present leaves texts[0] null.
        ReadChartValues(&str, El<StringLiteral>("<lineChart><ser><cat><strLit><ptCount val='3'/><pt idx='2'><v>C</v></pt></strLit></cat></ser></lineChart>"), 0, 0, 0, G);
        // A missing point stays NaN, without text; without ptCount the count is one past the highest idx.
        Assert.Equal(new object[] { 4, 10.0, double.NaN, 2.5, 1000.0, 2.5, 1000.0 },
            new object[] { num.pointCount, num.values[0], num.values[1], num.values[2], num.values[3], num.minValue, num.maxValue });
        char** t = num.texts;
        // Each number's text is kept as written, so '1E3' stays '1E3' while its value is 1000.
        Assert.Equal(new[] { "10", null, "2.5", "1E3" }, new[] { new string(t[0]), t[1] == null ? null : "", new string(t[2]), new string(t[3]) });
        Assert.Equal(new object[] { 2, 7.0, true }, new object[] { lit.pointCount, lit.values[1], lit.texts == null });
        Assert.Equal(new object[] { 2, "Jan", "Feb", 3, true, "C" }, new object[] { multi.pointCount, new string(multi.texts[0]), new string(multi.texts[1]),
            str.pointCount, str.texts[0] == null, new string(str.texts[2]) });
    }

    [Fact]
    public void TextPropertiesOfVerticalTextKeepRotationAndWhatIsAbsent()
    {
        var gp = Gp("", out _);
        _TextProps vert = default;
        // Preset values show what the read keeps when the XML omits them.
        vert.bodyPr.rotation = 9; vert.runProps.size = 5; vert.runProps.bold = 1;
        ReadTextProperties(El<TextProperties>("<catAx><txPr><a:bodyPr rot='5400000' vert='vert'/><a:p><a:pPr><a:defRPr i='1' u='sng' strike='sngStrike' b='0'>" +
            "<a:latin typeface='+mj-lt'/></a:defRPr></a:pPr></a:p></txPr></catAx>"), &vert, gp);
        // Vertical text keeps its rotation; an absent size stays; +mj-lt is the theme's major font.
        Assert.Equal(new object[] { 9.0, 5.0, 0, 1, 1, 1, "Calibri Light" }, new object[] { vert.bodyPr.rotation, vert.runProps.size, vert.runProps.bold,
            vert.runProps.italic, vert.runProps.underline, vert.runProps.strike, new string(vert.runProps.face) });
        // vert='horz' is plain horizontal text: its rotation is read; Office's rot -60000000 (no set angle) leaves it.
        _TextProps horz = default, auto = default;
        auto.bodyPr.rotation = 9;
        // rot is in 60000ths of a degree, so -5400000 is -90°, stored as 270°.
        ReadTextProperties(El<TextProperties>("<catAx><txPr><a:bodyPr rot='-5400000' vert='horz'/><a:p/></txPr></catAx>"), &horz, gp);
        ReadTextProperties(El<TextProperties>("<catAx><txPr><a:bodyPr rot='-60000000' vert='horz'/><a:p/></txPr></catAx>"), &auto, gp);
        Assert.Equal(new[] { 270.0, 9.0 }, new[] { horz.bodyPr.rotation, auto.bodyPr.rotation });
    }

    [Fact]
    public void PieLabelPointsSitOnTheEllipseWhereEachSectionEnds()
    {
        // Two 72-byte sections. The double at +16 of each is set to 90, and the doubles at +48 and
        // +56 are read back as each label point's x and y.
        var sections = new byte[2 * 72];
        fixed (byte* s = sections)
        {
            *(double*)(s + 16) = 90; *(double*)(s + 72 + 16) = 90;
            var pie = new _PIE3DCHART { startAngle = 90, x = 10, y = 20, width = 100, height = 50, sections = s, sectionCount = 2 };
            // The ellipse has centre (60, 45) and half-axes 50 and 25. The first section ends at
            // 180°, giving (10, 45), and the second at 270°, giving (60, 20); results are rounded
            // to 6 places so trigonometric rounding error cannot fail the compare.
            CalcPieLabelPoints(&pie);
            // The box is x 10..110, y 20..70: 90° + 90° ends at its left, + 90° more at its top.
            Assert.Equal(new[] { 10.0, 45.0, 60.0, 20.0 }, new[] { *(double*)(s + 48), *(double*)(s + 56), *(double*)(s + 120), *(double*)(s + 128) }.Select(v => Math.Round(v, 6)));
        }
    }
}
