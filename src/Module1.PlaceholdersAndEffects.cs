/*
 * Works out where placeholder shapes sit on a slide, converts DrawingML color elements into packed
 * 32-bit colors, applies a picture's blip effects to a bitmap, finds the layout or master shape a
 * placeholder inherits from, and resolves a group shape's fill brush. Placeholder geometry and
 * inherited shapes come from the MyPlaceholders tables that LoadPlaceholders fills from the slide
 * layout and then the master. Those tables must be loaded before GetPlaceholderDimensions or
 * GetPlaceholderLayoutShape can find anything in them. Picture effects run in a fixed order on one
 * bitmap, and the first failing step ends the chain.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml;
using ShapeProperties = DocumentFormat.OpenXml.Drawing.ShapeProperties;
using PptxWindows;
using HslColor = DocumentFormat.OpenXml.Drawing.HslColor;

    partial class Module1
    {
        /// <summary>
        /// Fills the position and size of pMyShape for the current placeholder. It uses the
        /// slide-layout placeholder's stored size when one was found, then the master's dimensions,
        /// and last fixed fractions of the slide size. Only sizes taken from placeholders or from
        /// the master step are mapped into group coordinates. Fixed defaults are written unmapped.
        /// </summary>
        unsafe internal static void GetPlaceholderDimensions(PptxWindows.Pptx Pptx, _MYSHAPE* pMyShape, PptxWindows.PptxManagedRect GrpSpDimensions, PptxWindows.PptxManagedRect GrpSpChDimensions, int bIsGroupShape)
        {
            // A typed placeholder is matched by type. An untyped one is matched by its index among
            // the other placeholders.
            if (Pptx.CurrentPlaceholder != null && Pptx.CurrentPlaceholder.Type != null)
            {
                
                MyPlaceholder myPlaceholder = null;

                switch ((PlaceholderValues)Pptx.CurrentPlaceholder.Type)
                {
                    case PlaceholderValues.Title:
                        myPlaceholder = Pptx.MyPptxSlide.Placeholders.PhTitle;
                        // A non-zero bSizeFound means the layout placeholder carried its own
                        // geometry, so those values are copied as they are.
                        if (myPlaceholder != null && myPlaceholder.bSizeFound != 0)
                        {
                            pMyShape->dLeft = myPlaceholder.Left;
                            pMyShape->dTop = myPlaceholder.Top;
                            pMyShape->dWidth = myPlaceholder.Width;
                            pMyShape->dHeight = myPlaceholder.Height;
                            // Shapes inside a group are converted from slide space into the
                            // group's child coordinate space, using the group's outer and child
                            // rectangles.
                            if (bIsGroupShape != 0)
                                MapToGroupCoordinates((_PPTXRECT2*)pMyShape, GrpSpDimensions, GrpSpChDimensions);
                        }
                        else
                        {
                            // Any result other than 1 from the master lookup counts as no master
                            // geometry, so the fixed default below is used.
                            if (GetMasterPlaceholderDimensions(Pptx, pMyShape, GrpSpDimensions, GrpSpChDimensions, bIsGroupShape, PlaceholderValues.Title) != 1)
                            {
                                // Default title box: 5.4% margins left and right, near the top. On
                                // a 960 x 540 slide this gives left 51.84, width 856.32, top 22.14
                                // and height 92.88.
                                pMyShape->dLeft = Pptx.MyPptxSlide.nWidth * .054;
                                pMyShape->dWidth = Pptx.MyPptxSlide.nWidth * .892;
                                pMyShape->dTop = Pptx.MyPptxSlide.nHeight * .041;
                                pMyShape->dHeight = Pptx.MyPptxSlide.nHeight * .172;
                            }
                        }
                        break;
                    case PlaceholderValues.Body:
                        myPlaceholder = Pptx.MyPptxSlide.Placeholders.PhBody;
                        if (myPlaceholder != null && myPlaceholder.bSizeFound != 0)
                        {
                            // For a body placeholder, the dedicated layout-body lookup wins. The
                            // PhBody copy is only a fallback when that lookup does not return 1.
                            if (GetLayoutBodyDimensions(Pptx, pMyShape, GrpSpDimensions, GrpSpChDimensions, bIsGroupShape) != 1)
                            {
                                pMyShape->dLeft = myPlaceholder.Left;
                                pMyShape->dTop = myPlaceholder.Top;
                                pMyShape->dWidth = myPlaceholder.Width;
                                pMyShape->dHeight = myPlaceholder.Height;
                                if (bIsGroupShape != 0)
                                    MapToGroupCoordinates((_PPTXRECT2*)pMyShape, GrpSpDimensions, GrpSpChDimensions);
                            }
                        }
                        else
                        {
                            if (GetMasterPlaceholderDimensions(Pptx, pMyShape, GrpSpDimensions, GrpSpChDimensions, bIsGroupShape, PlaceholderValues.Body) != 1)
                            {
                                // Default body box: the same horizontal span as the title,
                                // starting at 24.1% of the height and reaching 92.1% of it.
                                pMyShape->dLeft = Pptx.MyPptxSlide.nWidth * .054;
                                pMyShape->dWidth = Pptx.MyPptxSlide.nWidth * .892;
                                pMyShape->dTop = Pptx.MyPptxSlide.nHeight * .241;
                                pMyShape->dHeight = Pptx.MyPptxSlide.nHeight * .680;
                            }
                        }
                        break;
                    // Unlike Title and Body, a centered title never consults the master. It goes
                    // straight from the layout geometry to the default box.
                    case PlaceholderValues.CenteredTitle:
                        MySlide MyPptxSlide = Pptx.MyPptxSlide;

                        myPlaceholder = MyPptxSlide.Placeholders.PhCenterTitle;
                        if (myPlaceholder != null && myPlaceholder.bSizeFound != 0)
                        {
                            pMyShape->dLeft = myPlaceholder.Left;
                            pMyShape->dTop = myPlaceholder.Top;
                            pMyShape->dWidth = myPlaceholder.Width;
                            pMyShape->dHeight = myPlaceholder.Height;
                            if (bIsGroupShape != 0)
                                MapToGroupCoordinates((_PPTXRECT2*)pMyShape, GrpSpDimensions, GrpSpChDimensions);
                            DocumentFormat.OpenXml.Presentation.Shape layoutShape = myPlaceholder.LayoutShape;
                            // Rotation is taken only from the layout shape's transform, and only
                            // in the case where layout geometry was found.
                            if (null != layoutShape && null != layoutShape.ShapeProperties && null != myPlaceholder.LayoutShape.ShapeProperties.Transform2D && null != myPlaceholder.LayoutShape.ShapeProperties.Transform2D.Rotation)
                            {
                                // DrawingML stores rotation in 60,000ths of a degree, so 5400000
                                // becomes 90.0.
                                pMyShape->fRotation = (float)(Int32Value.ToInt32(myPlaceholder.LayoutShape.ShapeProperties.Transform2D.Rotation) / 60000.0);
                            }
                        }
                        else
                        {
                            //Default settings
                            pMyShape->dLeft = MyPptxSlide.nWidth * .075;
                            // Centered-title default: 7.5% + 85% leaves a matching 7.5% margin on
                            // the right, about a third of the way down.
                            pMyShape->dWidth = Pptx.MyPptxSlide.nWidth * .85;
                            pMyShape->dTop = Pptx.MyPptxSlide.nHeight * .310;
                            pMyShape->dHeight = Pptx.MyPptxSlide.nHeight * .220;
                        }
                        break;
                    case PlaceholderValues.SubTitle:
                        myPlaceholder = Pptx.MyPptxSlide.Placeholders.PhSubTitle;
                        if (myPlaceholder != null && myPlaceholder.bSizeFound != 0)
                        {
                            pMyShape->dLeft = myPlaceholder.Left;
                            pMyShape->dTop = myPlaceholder.Top;
                            pMyShape->dWidth = myPlaceholder.Width;
                            pMyShape->dHeight = myPlaceholder.Height;
                            if (bIsGroupShape != 0)
                                MapToGroupCoordinates((_PPTXRECT2*)pMyShape, GrpSpDimensions, GrpSpChDimensions);
                        }
                        else
                        {
                            if (GetMasterPlaceholderDimensions(Pptx, pMyShape, GrpSpDimensions, GrpSpChDimensions, bIsGroupShape, PlaceholderValues.SubTitle) != 1)
                            {
                                //Default settings
                                pMyShape->dLeft = Pptx.MyPptxSlide.nWidth * .150;
                                // Subtitle default is centered horizontally (15% + 70% leaves 15%)
                                // and sits in the lower half of the slide.
                                pMyShape->dWidth = Pptx.MyPptxSlide.nWidth * .7;
                                pMyShape->dTop = Pptx.MyPptxSlide.nHeight * .56;
                                pMyShape->dHeight = Pptx.MyPptxSlide.nHeight * .26;
                            }
                        }
                        break;
                    case PlaceholderValues.DateAndTime:
                        // Date, slide number and footer use fixed sizes anchored at 92.6% of the
                        // slide height. Only the left edge scales with the slide width.
                        pMyShape->dLeft = Pptx.MyPptxSlide.nWidth * 0.050;
                        pMyShape->dWidth = 87;
                        pMyShape->dTop = Pptx.MyPptxSlide.nHeight * 0.926;
                        pMyShape->dHeight = 40;
                        break;
                    case PlaceholderValues.SlideNumber:
                        // A quarter-size slide number gets a wide box (48% to 80% of the width).
                        // Any other size gets a narrow fixed box near the right edge.
                        if (Pptx.CurrentPlaceholder.Size != null && Pptx.CurrentPlaceholder.Size == PlaceholderSizeValues.Quarter) //For some reason the width is very wide when compared to PowerPoint
                        {
                            pMyShape->dLeft = Pptx.MyPptxSlide.nWidth * 0.48;
                            pMyShape->dWidth = Pptx.MyPptxSlide.nWidth * 0.32;
                            pMyShape->dTop = Pptx.MyPptxSlide.nHeight * 0.926;
                            pMyShape->dHeight = Pptx.MyPptxSlide.nHeight * 0.050;
                        }
                        else
                        {
                            pMyShape->dLeft = Pptx.MyPptxSlide.nWidth * 0.916;
                            pMyShape->dWidth = 35;
                            pMyShape->dTop = Pptx.MyPptxSlide.nHeight * 0.926;
                            pMyShape->dHeight = 40;
                        }
                        break;
                    case PlaceholderValues.Footer:
                        pMyShape->dLeft = Pptx.MyPptxSlide.nWidth * .442;
                        pMyShape->dWidth = 110;
                        pMyShape->dTop = Pptx.MyPptxSlide.nHeight * .926;
                        pMyShape->dHeight = 40;
                        break;
                    // Other placeholder types, header included, leave pMyShape unchanged.
                    default:
                        break;
                }
            }
            else
            {
                //Search for index
                MyPlaceholder myPlaceholder = null;
                // The loop has no break, so when several entries share the index, the last one
                // wins.
                for (int index = 0; index < Pptx.MyPptxSlide.Placeholders.phOthers.Count; index++)
                {
                    if (Pptx.MyPptxSlide.Placeholders.phOthers[index].Placeholder.Index != null && Pptx.CurrentPlaceholder.Index != null &&
                        ((uint)Pptx.MyPptxSlide.Placeholders.phOthers[index].Placeholder.Index == (uint)Pptx.CurrentPlaceholder.Index))
                    {
                        myPlaceholder = Pptx.MyPptxSlide.Placeholders.phOthers[index];
                    }
                }
                if (myPlaceholder != null && myPlaceholder.bSizeFound != 0)
                {
                    pMyShape->dLeft = myPlaceholder.Left;
                    pMyShape->dTop = myPlaceholder.Top;
                    pMyShape->dWidth = myPlaceholder.Width;
                    pMyShape->dHeight = myPlaceholder.Height;
                    if (bIsGroupShape != 0)
                        MapToGroupCoordinates((_PPTXRECT2*)pMyShape, GrpSpDimensions, GrpSpChDimensions);
                }
                else
                {
                    // An unmatched indexed placeholder borrows the master's Body geometry, then
                    // falls back to the default body box.
                    if (GetMasterPlaceholderDimensions(Pptx, pMyShape, GrpSpDimensions, GrpSpChDimensions, bIsGroupShape, PlaceholderValues.Body) != 1)
                    {
                        //Default settings
                        pMyShape->dLeft = Pptx.MyPptxSlide.nWidth * .054;
                        pMyShape->dWidth = Pptx.MyPptxSlide.nWidth * .892;
                        pMyShape->dTop = Pptx.MyPptxSlide.nHeight * .241;
                        pMyShape->dHeight = Pptx.MyPptxSlide.nHeight * .680;
                    }
                }
            }
        }
        /// <summary>
        /// Layout placeholders are gathered first with flag 0, then master placeholders with flag
        /// 1. Each step is skipped when that part has no root element.
        /// </summary>
        internal static void LoadPlaceholders(PptxWindows.Pptx Pptx, PptxWindows.MySlide MyPptxSlide)
        {
            SlideLayout slideLayout = MyPptxSlide.PptxSlidePart.SlideLayoutPart.SlideLayout;
            SlideMaster slideMaster = MyPptxSlide.PptxSlideMasterPart.SlideMaster;
            CommonSlideData commonSlideData;
            if (null != slideLayout)
            {
                commonSlideData = slideLayout.CommonSlideData;
                CollectPlaceholders(Pptx, MyPptxSlide, commonSlideData, 0);
            }
            if (null != slideMaster)
            {
                commonSlideData = slideMaster.CommonSlideData;
                CollectPlaceholders(Pptx, MyPptxSlide, commonSlideData, 1);
            }
        }
        /// <summary>
        /// Returns a packed color for any of the six DrawingML color element types, with the alpha
        /// byte set to 0xFF where this code builds it. An unrecognized element gives 0xFFFFFF,
        /// whose top byte is 0.
        /// </summary>
        internal static uint GetElementColor(PptxWindows.Pptx Pptx, OpenXmlElement element)
        {
            if (element is HslColor)
            {
                HslColor hslColor = (HslColor)element;
                return (GetHslColor(Int32Value.ToInt32(hslColor.HueValue), Int32Value.ToInt32(hslColor.SatValue), Int32Value.ToInt32(hslColor.LumValue), 1));
            }
            else if (element is PresetColor)
            {
                return (GetPresetColor((PresetColor)element));
            }
            else if (element is RgbColorModelHex)
            {
                // The hex string is parsed as 0x00RRGGBB. A value that is not valid hex makes
                // uint.Parse throw.
                uint rgb = uint.Parse(((RgbColorModelHex)element).Val, System.Globalization.NumberStyles.AllowHexSpecifier);
                // Reverses the byte order and forces alpha: 0x00RRGGBB becomes 0xFFBBGGRR, with
                // red in the low byte. For example, "FF8000" becomes 0xFF0080FF; the left shifts
                // drop the surplus 0xFF bytes off the top.
                return ((((0x000000FF & rgb) | 0xFFFFFF00) << 8 | ((0x0000ff00 & rgb) >> 8)) << 8 | ((0x00ff0000 & rgb) >> 16));
            }
            else if (element is RgbColorModelPercentage)
            {
                return (GetRgbPercentageColor((RgbColorModelPercentage)element));
            }
            else if (element is SchemeColor)
            {
                return (GetSchemeColor(Pptx, (SchemeColor)element, (SchemeColor)element));
            }
            else if (element is SystemColor)
            {
                // The system color value is ORed with 0xFF000000 so its top byte is fully set.
                return (GetSysColor(Convert.ToInt32(((SystemColor)element).Val.Value)) | 0xFF000000);
            }

            return (0xFFFFFF);
        }
        /// <summary>
        /// Reports 1 for exactly the element types GetElementColor can convert. ApplyPictureEffects
        /// uses this to skip non-color children of a duotone.
        /// </summary>
        internal static int IsColorElement(OpenXmlElement element)
        {
            if (element is HslColor || element is PresetColor || element is RgbColorModelHex || element is RgbColorModelPercentage || element is SchemeColor || element is SystemColor)
                return (1);
            return (0);
        }
        /// <summary>
        /// Replaces the colorChange's from-color with its to-color. A region is selected by clrFrom
        /// and filled with clrTo, and the to-color's top byte can then be written as the bitmap's
        /// alpha. If either color is missing, nothing happens and SUCCESS is returned.
        /// </summary>
        unsafe internal static int ApplyColorChange(PptxWindows.Pptx pPptx, _BITMAPHANDLE* pBitmap, ColorChange colorChange)
        {
            bool bUseAlpha;
            int iResult = PegConstants.SUCCESS;

            if (colorChange.ColorFrom != null && colorChange.ColorTo != null)
            {
                uint clrFrom, clrTo;
                clrFrom = GetColorTypeAlphaValue(pPptx, colorChange.ColorFrom);
                clrTo = GetColorTypeAlphaValue(pPptx, colorChange.ColorTo);
                // Alpha is applied unless the element explicitly sets UseAlpha to false.
                bUseAlpha = true;
                if (colorChange.UseAlpha != null && colorChange.UseAlpha.HasValue == true)
                    bUseAlpha = colorChange.UseAlpha;
                // The region must be set before the fill. Every path that reaches the alpha or
                // region-release steps frees it again with L_FreeBitmapRgn.
                iResult = L_SetBitmapRgnColor(pBitmap, clrFrom, 1);
                if (iResult == PegConstants.SUCCESS)
                {
                    iResult = L_FillBitmap(pBitmap, clrTo);
                    if (iResult == PegConstants.SUCCESS)
                    {
                        if (bUseAlpha == true)
                        {
                            // Bitmaps below 32 bits per pixel are converted in place to 32 bits
                            // first, so there is room to store per-pixel alpha.
                            if (pBitmap->uBitsPerPixel < 32)
                            {
                                iResult = L_ColorResBitmap(pBitmap, pBitmap, 216, 32, 0, 0, 0, 0, 0, 0);

                                if (iResult != PegConstants.SUCCESS)
                                {
                                    L_FreeBitmapRgn(pBitmap);
                                    return (iResult);
                                }
                            }
                            // The alpha written is the top byte of clrTo; for example, 0x80xxxxxx
                            // gives 128.
                            iResult = L_SetBitmapAlphaValues(pBitmap, (byte)((clrTo & 0xFF000000) >> 24));
                        }
                        L_FreeBitmapRgn(pBitmap);
                    }
                }
            }
            return (iResult);
        }
        /// <summary>
        /// Applies the blip's effects in a fixed order: luminance, grayscale, bi-level, duotone,
        /// then color change. Each one is applied only if its element is present. A negative or
        /// failing result stops the chain and is returned. Otherwise the result of the last step
        /// that ran is returned.
        /// </summary>
        unsafe internal static int ApplyPictureEffects(DocumentFormat.OpenXml.Presentation.Picture Pict, _BITMAPHANDLE* pBitmap, PptxWindows.Pptx Pptx)
        {
            int iResult = PegConstants.SUCCESS;
            DocumentFormat.OpenXml.OpenXmlElement element;
            LuminanceEffect luminanceEffect;

            int bHasBrightness = 0, contrast, brightness;
            // Only the first child of each effect type is used. Repeated elements of the same kind
            // are ignored.
            luminanceEffect = Pict.BlipFill.Blip.GetFirstChild<LuminanceEffect>();
            Grayscale grayscale = Pict.BlipFill.Blip.GetFirstChild<Grayscale>();
            BiLevel biLevel = Pict.BlipFill.Blip.GetFirstChild<BiLevel>();
            Duotone duotone = Pict.BlipFill.Blip.GetFirstChild<Duotone>();
            ColorChange colorChange = Pict.BlipFill.Blip.GetFirstChild<ColorChange>();

            contrast = 0;
            brightness = 0;
            if (luminanceEffect != null)
            {
                if (null != luminanceEffect.Brightness)
                {
                    // Maps DrawingML brightness, in thousandths of a percent from -100000 to
                    // 100000, onto -1000 to 1000. For example, 50000 gives 150000 * 2000 / 200000
                    // - 1000 = 500, and integer division truncates any remainder.
                    brightness = ((Int32Value.ToInt32(luminanceEffect.Brightness) + 100000) * 2000 / 200000) - 1000;
                    bHasBrightness = 1;
                }
                if (null != luminanceEffect.Contrast)
                {
                    contrast = (Int32Value.ToInt32(luminanceEffect.Contrast) + 100000) * 2000 / 200000 - 1000;
                }
                // Either attribute alone triggers the adjustment. A missing contrast or brightness
                // is passed as 0.
                if (null != luminanceEffect.Contrast || bHasBrightness != 0)
                {
                    iResult = L_ContBrightIntBitmap(pBitmap, contrast, brightness, 0, 0);
                    if (iResult < 0)
                        return (iResult);
                }
            }
            if (grayscale != null)
            {
                iResult = L_GrayScaleBitmap(pBitmap, 8);
                if (iResult < 0)
                    return (iResult);
            }
            // Bi-level conversion runs only when L_IntFlushStartupBuffers(0) returns 0. The call
            // is made only if a biLevel element exists.
            if (biLevel != null && L_IntFlushStartupBuffers(0) == 0)
            {
                iResult = L_AutoBinaryBitmap(pBitmap, 0);
                if (iResult < 0)
                    return (iResult);
            }
            if (duotone != null)
            {
                uint color1, color2;
                int colorCount;

                color1 = color2 = 0;
                colorCount = 0;
                // Scans every child of the duotone. The first color child becomes color1, and each
                // later color child overwrites color2, so with three colors color2 is the third.
                element = duotone.FirstChild;
                if (element != null)
                {
                    do
                    {
                        if (IsColorElement(element) != 0)
                        {
                            if (colorCount == 0)
                                color1 = GetElementColor(Pptx, element);
                            else
                                color2 = GetElementColor(Pptx, element);
                            colorCount++;
                        }
                        element = element.NextSibling();
                    } while (element != null);
                    // With fewer than two color children, the duotone is skipped without error.
                    if (colorCount >= 2)
                    {
                        iResult = ApplyDuotone(pBitmap, color1, color2);
                        if (iResult != PegConstants.SUCCESS)
                            return (iResult);
                    }
                }
            }
            if (colorChange != null)
            {
                // The color-change result becomes the method's return value.
                iResult = ApplyColorChange(Pptx, pBitmap, colorChange);
            }
            return (iResult);
        }
        /// <summary>
        /// Returns the layout shape (or, when bUseMaster is 1, the master shape) that
        /// currentShape's placeholder refers to. It returns null when the current shape is not a
        /// placeholder, when SmartArt is being drawn, or when no match is found.
        /// </summary>
        unsafe internal static DocumentFormat.OpenXml.Presentation.Shape GetPlaceholderLayoutShape(PptxWindows.Pptx Pptx, DocumentFormat.OpenXml.Presentation.Shape currentShape, int bUseMaster)
        {
            DocumentFormat.OpenXml.Presentation.Shape layoutShape = null;
            PptxWindows.MyPlaceholders myPlaceholders;
            PlaceholderShape placeholderShape = null;
            int bSearchOthers = 1;

            ApplicationNonVisualDrawingProperties ApplicationNonVisualDrawingProperties = null;

            if (Pptx.bIsPlaceholder != 0)
            {
                if (bUseMaster == 1)
                    myPlaceholders = Pptx.MyPptxSlide.MasterPlaceholders;
                else
                    myPlaceholders = Pptx.MyPptxSlide.Placeholders;
                // While drawing SmartArt, placeholderShape stays null, so neither the type switch
                // nor the index search runs.
                if (Pptx.bDrawingSmartArt == 0 && currentShape != null && currentShape.NonVisualShapeProperties != null)
                {
                    ApplicationNonVisualDrawingProperties = currentShape.NonVisualShapeProperties.GetFirstChild<ApplicationNonVisualDrawingProperties>();
                    if (ApplicationNonVisualDrawingProperties != null && ApplicationNonVisualDrawingProperties.PlaceholderShape != null)
                    {
                        placeholderShape = ApplicationNonVisualDrawingProperties.PlaceholderShape;
                    }
                }
                // A typed placeholder is resolved by its type, and the index search is turned off.
                // Only the Body case can turn it back on.
                if (myPlaceholders != null && placeholderShape != null && placeholderShape.Type != null)
                {
                    bSearchOthers = 0;
                    switch ((PlaceholderValues)placeholderShape.Type)
                    {
                        case PlaceholderValues.Title:
                            layoutShape = myPlaceholders.PhTitle.LayoutShape;
                            break;
                        case PlaceholderValues.Body:
                            if (myPlaceholders.PhBody.LayoutShape != null)
                            {
                                // For Body, a shape found by index comes before the generic PhBody
                                // shape, so one of several body placeholders maps to its own
                                // layout shape.
                                layoutShape = FindPlaceholderByShapeIndex(Pptx, currentShape, bUseMaster);
                                if (layoutShape != null)
                                {
                                    return layoutShape;
                                }
                                layoutShape =  myPlaceholders.PhBody.LayoutShape;
                            }
                            else
                            {
                                // If no body shape is stored at all, the placeholder is looked up
                                // by index instead.
                                bSearchOthers = 1;
                            }
                            break;
                        case PlaceholderValues.CenteredTitle:
                            layoutShape = myPlaceholders.PhCenterTitle.LayoutShape;
                            break;
                        case PlaceholderValues.SubTitle:
                            layoutShape = myPlaceholders.PhSubTitle.LayoutShape;
                            break;
                        case PlaceholderValues.DateAndTime:
                            layoutShape = myPlaceholders.PhDateTime.LayoutShape;
                            break;
                        case PlaceholderValues.SlideNumber:
                            layoutShape = myPlaceholders.PhSlideNumber.LayoutShape;
                            break;
                        case PlaceholderValues.Footer:
                            layoutShape = myPlaceholders.PhFooter.LayoutShape;
                            break;
                        case PlaceholderValues.Header:
                            layoutShape = myPlaceholders.phHeader.LayoutShape;
                            break;
                        // Types without a slot here return null, because the index search stays
                        // off.
                        default:
                            break;
                    }
                }
                if (bSearchOthers == 1 && placeholderShape != null)
                {
                    MyPlaceholder myPlaceholder = null;
                    // Stops at the first entry whose index matches, unlike the index loop in
                    // GetPlaceholderDimensions, which keeps the last one.
                    for (int iPos = 0; iPos < myPlaceholders.phOthers.Count; iPos++)
                    {
                        if (myPlaceholders.phOthers[iPos].Placeholder.Index != null && placeholderShape.Index != null &&
                            ((uint)myPlaceholders.phOthers[iPos].Placeholder.Index == (uint)placeholderShape.Index))
                        {
                            myPlaceholder = myPlaceholders.phOthers[iPos];
                            break;
                        }
                    }
                    if (myPlaceholder != null)
                    {
                        if (myPlaceholder.LayoutShape != null)
                            layoutShape = myPlaceholder.LayoutShape;
                    }
                    else if (placeholderShape.Type == null && placeholderShape.Index != null)
                    {
                        // An untyped placeholder with no indexed entry falls back to a direct
                        // lookup by shape index.
                        layoutShape = FindPlaceholderByShapeIndex(Pptx, currentShape, bUseMaster);
                        if (layoutShape != null)
                        {
                            // If that lookup lands on a shape typed as anything other than Body,
                            // it is treated as no match and null is returned.
                            if (layoutShape.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties != null && layoutShape.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape != null &&
                                layoutShape.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape.Type != null &&
                                layoutShape.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape.Type != PlaceholderValues.Body)
                            {
                                return null; //Found not very conclusive but not finding any other options and its the only way to exit undefine placeholders
                            }
                        }
                    }
                }
            }

            return (layoutShape);
        }
        /// <summary>
        /// Handles only formulas of the form "val N", returning N. Any other first word gives -1.
        /// The parts must be separated by single spaces, and a non-integer N makes Convert.ToInt32
        /// throw.
        /// </summary>
        unsafe internal static int GetFormulaValue(PptxWindows.Pptx Pptx, _MYSHAPE* pMyShape, string FormulaString)
        {
            string[] words = FormulaString.Split(' ');
            if (words[0] == "val")
                return (Convert.ToInt32(words[1]));
            return (-1);
        }
        /// <summary>
        /// Chooses the group's fill in priority order: no fill, solid, pattern, gradient, then the
        /// style's fill reference. The last case, opaque white with status 0, applies when nothing
        /// else matches.
        /// </summary>
        unsafe internal static void GetGroupFillBrush(PptxWindows.Pptx Pptx, DocumentFormat.OpenXml.Presentation.GroupShapeProperties grpSpPr, _MYPPTXBRUSH* pMyPptxBrush)
        {
            DocumentFormat.OpenXml.Presentation.ShapeStyle ShapeStyle;
            DocumentFormat.OpenXml.Drawing.PresetGeometry PresetGeometry;
            DocumentFormat.OpenXml.Drawing.PatternFill patternFill;

            DocumentFormat.OpenXml.Drawing.GradientFill gradientFill;
            DocumentFormat.OpenXml.Drawing.SolidFill solidFill;
            DocumentFormat.OpenXml.Drawing.NoFill noFill;
            

            solidFill = grpSpPr.GetFirstChild<SolidFill>();
            gradientFill = grpSpPr.GetFirstChild<GradientFill>();
            patternFill = grpSpPr.GetFirstChild<PatternFill>();
            noFill = grpSpPr.GetFirstChild<NoFill>();
            ShapeStyle = grpSpPr.GetFirstChild<DocumentFormat.OpenXml.Presentation.ShapeStyle>();
            PresetGeometry = grpSpPr.GetFirstChild<PresetGeometry>();

            if (noFill != null)
            {
                // For no fill, only the status is set; the brush's color field keeps whatever it
                // held before.
                pMyPptxBrush->status = 1;
            }
            else if (solidFill != null)
            {
                GetSolidFillBrush(Pptx, solidFill, null, pMyPptxBrush);
            }
            else if (patternFill != null)
            {
                GetPatternBrush(Pptx, patternFill, pMyPptxBrush);
            }
            else if (gradientFill != null)
            {
                GetGradientBrush(Pptx, gradientFill, null, pMyPptxBrush);
            }
            else if (ShapeStyle != null && ShapeStyle.FillReference != null && PresetGeometry != null && PresetGeometry.Preset != ShapeTypeValues.Arc)
            {
                // The style fill reference applies only when a preset geometry exists and is not
                // an arc, so arcs never inherit a theme fill here.
                GetFillReferenceBrush(Pptx, ShapeStyle.FillReference, pMyPptxBrush);
            }
            else
            {
                // 0xFFFFFFFF is white with every byte set, paired with status 0.
                pMyPptxBrush->color = 0xFFFFFFFF;
                pMyPptxBrush->status = 0;
            }
        }
        /// <summary>
        /// Same fill priority as the overload above, for the Office.Drawing group properties type
        /// and its own ShapeStyle element.
        /// </summary>
        unsafe internal static void GetGroupFillBrush(PptxWindows.Pptx Pptx, DocumentFormat.OpenXml.Office.Drawing.GroupShapeProperties grpSpPr, _MYPPTXBRUSH* pMyPptxBrush)
        {
            DocumentFormat.OpenXml.Office.Drawing.ShapeStyle ShapeStyle;
            DocumentFormat.OpenXml.Drawing.PresetGeometry PresetGeometry;
            DocumentFormat.OpenXml.Drawing.PatternFill patternFill;

            DocumentFormat.OpenXml.Drawing.GradientFill gradientFill;
            DocumentFormat.OpenXml.Drawing.SolidFill solidFill;
            DocumentFormat.OpenXml.Drawing.NoFill noFill;


            solidFill = grpSpPr.GetFirstChild<SolidFill>();
            gradientFill = grpSpPr.GetFirstChild<GradientFill>();
            patternFill = grpSpPr.GetFirstChild<PatternFill>();
            noFill = grpSpPr.GetFirstChild<NoFill>();
            ShapeStyle = grpSpPr.GetFirstChild<DocumentFormat.OpenXml.Office.Drawing.ShapeStyle>();
            PresetGeometry = grpSpPr.GetFirstChild<PresetGeometry>();

            if (noFill != null)
            {
                pMyPptxBrush->status = 1;
            }
            else if (solidFill != null)
            {
                GetSolidFillBrush(Pptx, solidFill, null, pMyPptxBrush);
            }
            else if (patternFill != null)
            {
                GetPatternBrush(Pptx, patternFill, pMyPptxBrush);
            }
            else if (gradientFill != null)
            {
                GetGradientBrush(Pptx, gradientFill, null, pMyPptxBrush);
            }
            else if (ShapeStyle != null && ShapeStyle.FillReference != null && PresetGeometry != null && PresetGeometry.Preset != ShapeTypeValues.Arc)
            {
                GetFillReferenceBrush(Pptx, ShapeStyle.FillReference, pMyPptxBrush);
            }
            else
            {
                pMyPptxBrush->color = 0xFFFFFFFF;
                pMyPptxBrush->status = 0;
            }
        }
    }
