using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Presentation;
using PptxWindows;

internal partial class Module1
{
    // The p:ph of a p:sp, or null when the shape is no placeholder.
    internal static PlaceholderShape GetPlaceholderShape(DocumentFormat.OpenXml.Presentation.Shape shape)
    {
        if (shape != null && shape.NonVisualShapeProperties != null && shape.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties != null)
            return shape.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape;
        return null;
    }

    // The layout's (0) or master's (1) p:sp whose ph@idx is index, groups included.
    internal static DocumentFormat.OpenXml.Presentation.Shape FindPlaceholderByIndex(Pptx Pptx, uint index, int bUseMaster)
    {
        CommonSlideData commonSlideData;
        if (bUseMaster == 1)
            commonSlideData = Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.CommonSlideData;
        else
            commonSlideData = Pptx.MyPptxSlide.PptxSlidePart.SlideLayoutPart.SlideLayout.CommonSlideData;
        if (commonSlideData == null || commonSlideData.ShapeTree == null)
            return null;
        foreach (DocumentFormat.OpenXml.Presentation.Shape shape in commonSlideData.ShapeTree.Descendants<DocumentFormat.OpenXml.Presentation.Shape>())
        {
            PlaceholderShape placeholderShape = GetPlaceholderShape(shape);
            if (placeholderShape != null && placeholderShape.Index != null && (uint)placeholderShape.Index == index)
                return shape;
        }
        return null;
    }

    internal static DocumentFormat.OpenXml.Presentation.Shape xc(Pptx Pptx, DocumentFormat.OpenXml.Presentation.Shape shape, int bUseMaster)
    {
        PlaceholderShape placeholderShape = GetPlaceholderShape(shape);
        if (placeholderShape == null || placeholderShape.Index == null)
            return null;
        return FindPlaceholderByIndex(Pptx, (uint)placeholderShape.Index, bUseMaster);
    }

    internal static ListStyle wn(Pptx Pptx, DocumentFormat.OpenXml.Presentation.Shape shape, int bUseMaster)
    {
        DocumentFormat.OpenXml.Presentation.Shape bodyShape = xc(Pptx, shape, bUseMaster);
        if (bodyShape != null && bodyShape.TextBody != null)
            return bodyShape.TextBody.ListStyle;
        return null;
    }

    internal static void YY01700(Pptx Pptx, MySlide MyPptxSlide, CommonSlideData commonSlideData, int bIsMaster) { throw new System.NotImplementedException(); }

    internal static unsafe int YY01250_3dpk(Pptx Pptx, _MYSHAPE* pMyShape, PptxManagedRect GrpSpDimensions, PptxManagedRect GrpSpChDimensions, int bIsGroupShape, PlaceholderValues type) { throw new System.NotImplementedException(); }

    internal static unsafe int YY01550_3dpk(Pptx Pptx, _MYSHAPE* pMyShape, PptxManagedRect GrpSpDimensions, PptxManagedRect GrpSpChDimensions, int bIsGroupShape) { throw new System.NotImplementedException(); }
}
