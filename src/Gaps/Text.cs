using DocumentFormat.OpenXml.Drawing;
using PptxWindows;

internal partial class Module1
{
    internal static unsafe void yt(Pptx Pptx, Outline outline, tagLOGPEN* pLogPen) { throw new System.NotImplementedException(); }
}
