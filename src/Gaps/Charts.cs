using ChartsWindows;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Charts;

internal partial class Module1
{
    internal static uint tk(GeneralProperties generalProperties, SchemeColor schemeColor) { throw new System.NotImplementedException(); }

    internal static unsafe int ts(DefaultRunProperties defRPr, _RunProps* runProps, GeneralProperties generalProperties) { throw new System.NotImplementedException(); }

    internal static unsafe int tv(ChartShapeProperties spPr, _ShapePr* shapePr, GeneralProperties generalProperties) { throw new System.NotImplementedException(); }

    internal static unsafe int ug(ChartData* chartData, NumberDataType numXml, Formula formulaXml, int numToStr, GeneralProperties generalProperties) { throw new System.NotImplementedException(); }

    internal static unsafe int uh(ChartData* chartData, OpenXmlCompositeElement strXml, Formula formulaXml, int multiLevel, GeneralProperties generalProperties) { throw new System.NotImplementedException(); }

    internal static unsafe void sm(ChartsWindows.Title* title) { throw new System.NotImplementedException(); }

    internal static unsafe void sr(ChartData* chartData) { throw new System.NotImplementedException(); }
}
