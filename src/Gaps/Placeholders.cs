using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Presentation;
using PptxWindows;

internal partial class Module1
{
    internal static DocumentFormat.OpenXml.Presentation.Shape xc(Pptx Pptx, DocumentFormat.OpenXml.Presentation.Shape shape, int bUseMaster) { throw new System.NotImplementedException(); }

    internal static ListStyle wn(Pptx Pptx, DocumentFormat.OpenXml.Presentation.Shape shape, int bUseMaster) { throw new System.NotImplementedException(); }

    internal static void YY01700(Pptx Pptx, MySlide MyPptxSlide, CommonSlideData commonSlideData, int bIsMaster) { throw new System.NotImplementedException(); }

    internal static unsafe int YY01250_3dpk(Pptx Pptx, _MYSHAPE* pMyShape, PptxManagedRect GrpSpDimensions, PptxManagedRect GrpSpChDimensions, int bIsGroupShape, PlaceholderValues type) { throw new System.NotImplementedException(); }

    internal static unsafe int YY01550_3dpk(Pptx Pptx, _MYSHAPE* pMyShape, PptxManagedRect GrpSpDimensions, PptxManagedRect GrpSpChDimensions, int bIsGroupShape) { throw new System.NotImplementedException(); }
}
