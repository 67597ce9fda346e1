using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using PptxWindows;

internal partial class Module1
{
    internal static uint xy(PresetColor presetColor) { throw new System.NotImplementedException(); }

    internal static uint ya(Pptx Pptx, SchemeColor SchemColor, SchemeColor StyleSchemeColor) { throw new System.NotImplementedException(); }

    internal static unsafe int vn(Pptx Pptx, ltdrw.Engine* engineDispatch, _MYSHAPE* pMyShape, OpenXmlElementList gradientStops, SchemeColor schColor) { throw new System.NotImplementedException(); }
}
