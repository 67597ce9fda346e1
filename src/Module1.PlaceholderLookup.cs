/*
 * Links slide placeholders to the layout and master shapes they inherit from. CollectPlaceholders
 * sorts the p:ph shapes of a layout or master into MySlide slots by type and records each box that
 * has a full a:xfrm. GetMasterPlaceholderDimensions later reads those master slots, so collection
 * must run first. The index lookups search a layout or master shape tree, groups included, for the
 * ph with a matching idx. GetLayoutBodyDimensions uses the idx of Pptx.CurrentPlaceholder to
 * borrow the layout shape's box. The dimension methods return 1 with the box filled, or 0 with it
 * untouched.
 */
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

    /// <summary>
    /// Returns null when the shape is no placeholder or has no idx, since matching is by idx only.
    /// </summary>
    internal static DocumentFormat.OpenXml.Presentation.Shape FindPlaceholderByShapeIndex(Pptx Pptx, DocumentFormat.OpenXml.Presentation.Shape shape, int bUseMaster)
    {
        PlaceholderShape placeholderShape = GetPlaceholderShape(shape);
        if (placeholderShape == null || placeholderShape.Index == null)
            return null;
        return FindPlaceholderByIndex(Pptx, (uint)placeholderShape.Index, bUseMaster);
    }

    /// <summary>
    /// Returns null when no layout or master shape shares the idx, or when that shape has no text
    /// body.
    /// </summary>
    internal static ListStyle GetPlaceholderListStyle(Pptx Pptx, DocumentFormat.OpenXml.Presentation.Shape shape, int bUseMaster)
    {
        DocumentFormat.OpenXml.Presentation.Shape bodyShape = FindPlaceholderByShapeIndex(Pptx, shape, bUseMaster);
        if (bodyShape != null && bodyShape.TextBody != null)
            return bodyShape.TextBody.ListStyle;
        return null;
    }

    /// <summary>
    /// bIsMaster 1 fills MasterPlaceholders, anything else fills Placeholders. The typed slots must
    /// already exist, because their LayoutShape is read directly.
    /// </summary>
    internal static unsafe void CollectPlaceholders(Pptx Pptx, MySlide MyPptxSlide, CommonSlideData commonSlideData, int bIsMaster)
    {
        MyPlaceholders myPlaceholders = bIsMaster == 1 ? MyPptxSlide.MasterPlaceholders : MyPptxSlide.Placeholders;
        if (commonSlideData == null || commonSlideData.ShapeTree == null)
            return;
        foreach (DocumentFormat.OpenXml.Presentation.Shape shape in commonSlideData.ShapeTree.Descendants<DocumentFormat.OpenXml.Presentation.Shape>())
        {
            PlaceholderShape placeholderShape = GetPlaceholderShape(shape);
            if (placeholderShape == null)
                continue;
            MyPlaceholder myPlaceholder = null;
            // A ph without a type counts as obj. Like every unlisted type, it gets its own new
            // entry in phOthers, so such placeholders never compete for a slot.
            switch (placeholderShape.Type == null ? PlaceholderValues.Object : (PlaceholderValues)placeholderShape.Type)
            {
                case PlaceholderValues.Title: myPlaceholder = myPlaceholders.PhTitle; break;
                case PlaceholderValues.Body: myPlaceholder = myPlaceholders.PhBody; break;
                case PlaceholderValues.CenteredTitle: myPlaceholder = myPlaceholders.PhCenterTitle; break;
                case PlaceholderValues.SubTitle: myPlaceholder = myPlaceholders.PhSubTitle; break;
                case PlaceholderValues.DateAndTime: myPlaceholder = myPlaceholders.PhDateTime; break;
                case PlaceholderValues.SlideNumber: myPlaceholder = myPlaceholders.PhSlideNumber; break;
                case PlaceholderValues.Footer: myPlaceholder = myPlaceholders.PhFooter; break;
                case PlaceholderValues.Header: myPlaceholder = myPlaceholders.phHeader; break;
                default:
                    myPlaceholder = new MyPlaceholder();
                    myPlaceholders.phOthers.Add(myPlaceholder);
                    break;
            }
            if (myPlaceholder.LayoutShape != null) // the first of a type keeps its slot; FindPlaceholderByShapeIndex finds the others by idx
                continue;
            myPlaceholder.LayoutShape = shape;
            myPlaceholder.Placeholder = placeholderShape;
            // The box is recorded only when offset and extents are both present. Otherwise
            // bSizeFound is not set here, and the master lookup skips the slot.
            if (shape.ShapeProperties != null && shape.ShapeProperties.Transform2D != null && shape.ShapeProperties.Transform2D.Offset != null && shape.ShapeProperties.Transform2D.Extents != null)
            {
                _PPTXRECT2 rcDimensions;
                GetShapeDimensions(Pptx, &rcDimensions, shape.ShapeProperties);
                myPlaceholder.bSizeFound = 1;
                myPlaceholder.Left = rcDimensions.dLeft;
                myPlaceholder.Top = rcDimensions.dTop;
                myPlaceholder.Width = rcDimensions.dWidth;
                myPlaceholder.Height = rcDimensions.dHeight;
            }
        }
    }

    /// <summary>
    /// Only title, body and subtitle have master boxes here. Any other type returns 0, as does a
    /// slot whose size was never found.
    /// </summary>
    internal static unsafe int GetMasterPlaceholderDimensions(Pptx Pptx, _MYSHAPE* pMyShape, PptxManagedRect GrpSpDimensions, PptxManagedRect GrpSpChDimensions, int bIsGroupShape, PlaceholderValues type)
    {
        MyPlaceholder myPlaceholder = null;
        switch (type)
        {
            case PlaceholderValues.Title: myPlaceholder = Pptx.MyPptxSlide.MasterPlaceholders.PhTitle; break;
            case PlaceholderValues.Body: myPlaceholder = Pptx.MyPptxSlide.MasterPlaceholders.PhBody; break;
            case PlaceholderValues.SubTitle: myPlaceholder = Pptx.MyPptxSlide.MasterPlaceholders.PhSubTitle; break;
        }
        if (myPlaceholder == null || myPlaceholder.bSizeFound == 0)
            return 0;
        pMyShape->dLeft = myPlaceholder.Left;
        pMyShape->dTop = myPlaceholder.Top;
        pMyShape->dWidth = myPlaceholder.Width;
        pMyShape->dHeight = myPlaceholder.Height;
        // Inside a group, the slot's slide box is mapped with the group's box and child extents.
        if (bIsGroupShape != 0)
            MapToGroupCoordinates((_PPTXRECT2*)pMyShape, GrpSpDimensions, GrpSpChDimensions);
        return 1;
    }

    /// <summary>
    /// Expects Pptx.CurrentPlaceholder to be the shape being laid out. With no idx, or a layout
    /// shape lacking a full a:xfrm, it returns 0 and leaves the box unchanged.
    /// </summary>
    internal static unsafe int GetLayoutBodyDimensions(Pptx Pptx, _MYSHAPE* pMyShape, PptxManagedRect GrpSpDimensions, PptxManagedRect GrpSpChDimensions, int bIsGroupShape)
    {
        if (Pptx.CurrentPlaceholder == null || Pptx.CurrentPlaceholder.Index == null)
            return 0;
        DocumentFormat.OpenXml.Presentation.Shape layoutShape = FindPlaceholderByIndex(Pptx, (uint)Pptx.CurrentPlaceholder.Index, 0);
        if (layoutShape == null || layoutShape.ShapeProperties == null || layoutShape.ShapeProperties.Transform2D == null
            || layoutShape.ShapeProperties.Transform2D.Offset == null || layoutShape.ShapeProperties.Transform2D.Extents == null)
            return 0;
        GetShapeDimensions(Pptx, (_PPTXRECT2*)pMyShape, layoutShape.ShapeProperties);
        if (bIsGroupShape != 0)
            MapToGroupCoordinates((_PPTXRECT2*)pMyShape, GrpSpDimensions, GrpSpChDimensions);
        return 1;
    }
}
