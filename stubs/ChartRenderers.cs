// PLAIN STAND-INS for the two chart renderers DrawChartPart calls: DrawPie3DChart (3-D pie) and DrawChart (every other
// chart type). The real renderers would outgrow all their callers; these draw nothing. Each only
// records what it was asked to draw in ChartRendererTrace and returns 1 (success), so DrawChartPart
// runs and its choice of renderer can be observed.
using System.Linq;
using DocumentFormat.OpenXml.Drawing.Charts;

internal static class ChartRendererTrace
{
    public static string Renderer;    // "DrawPie3DChart" or "DrawChart"
    public static string ChartType;   // local name of the plot area's first chart type element, e.g. "barChart"
    public static L_RECTD Rect;
    public static double Scale;
    public static int Calls;

    internal static unsafe void Record(string renderer, ChartSpace chartSpace, L_RECTD* chartRect, double scale)
    {
        Renderer = renderer;
        PlotArea plotArea = chartSpace.GetFirstChild<Chart>().PlotArea;
        ChartType = plotArea.ChildElements.Select(e => e.LocalName).FirstOrDefault(n => n.EndsWith("Chart"));
        Rect = chartRect != null ? *chartRect : default(L_RECTD);
        Scale = scale;
        Calls++;
    }
}

internal partial class Module1
{
    internal static unsafe int DrawPie3DChart(ChartsWindows.GeneralProperties generalProps, ltdrw.Engine* engineDispatch, DocumentFormat.OpenXml.Drawing.Charts.ChartSpace chartSpace, L_RECTD* chartRect, double scale)
    {
        ChartRendererTrace.Record("DrawPie3DChart", chartSpace, chartRect, scale);
        return 1;
    }

    internal static unsafe int DrawChart(DocumentFormat.OpenXml.Drawing.Charts.ChartSpace chartSpace, ChartsWindows.GeneralProperties generalProps, ltdrw.Engine* engineDispatch, L_RECTD* chartRect)
    {
        ChartRendererTrace.Record("DrawChart", chartSpace, chartRect, 1.0);
        return 1;
    }
}
