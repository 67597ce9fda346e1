internal partial class Module1
{
    internal static unsafe int tq(ChartsWindows.GeneralProperties generalProps, ltdrw.Engine* engineDispatch, DocumentFormat.OpenXml.Drawing.Charts.ChartSpace chartSpace, L_RECTD* chartRect, double scale) { throw new System.NotImplementedException(); }

    internal static unsafe int uv(DocumentFormat.OpenXml.Drawing.Charts.ChartSpace chartSpace, ChartsWindows.GeneralProperties generalProps, ltdrw.Engine* engineDispatch, L_RECTD* chartRect) { throw new System.NotImplementedException(); }
}
