/*
 * Reads inherited text-box layout and paragraph formatting from a PowerPoint package through the
 * Open XML SDK and writes it into the program's own structures. Anchor and inset values go
 * straight into a native _MYSHAPE through a pointer. Placeholder shapes take these values from two
 * looked-up placeholder shapes, and any other shape takes them from the theme's shape defaults.
 * Paragraph formatting is gathered by handing the level-matched entry of several style sources,
 * from general to specific, to CopyParagraphProperties. The current paragraph level, the
 * placeholder flag, the current placeholder and the slide's placeholder tables are all read from
 * shared state on the Pptx object, so the caller must set that state for the shape and paragraph
 * before calling. A separate helper scans a UTF-16 buffer for wide-script characters.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Presentation;
using DocumentFormat.OpenXml.Drawing;
using Drawing = DocumentFormat.OpenXml.Drawing;
using System.Linq.Expressions;
using PptxWindows;


partial class Module1
{
    //一 获取文本框位置以及内边距
    unsafe internal static int GetTextBoxInsets(PptxWindows.Pptx Pptx, DocumentFormat.OpenXml.Presentation.Shape PptxShape, PptxWindows._MYSHAPE* pMyShape)
    {
        // Fills the anchor and inset fields of *pMyShape only where a source element sets them;
        // any field not set keeps whatever the caller stored before the call, and every path
        // returns 1. This flag gates each placeholder source: it drops to 0 when a shape found by
        // index carries a placeholder type other than Body.
        int bisPlaceholderInheritFromLayout = 1;

        // Only a shape with a PlaceholderShape element takes the inheritance path; any other
        // shape, including one with no non-visual properties, falls through to the theme's object
        // defaults.
        if (PptxShape.NonVisualShapeProperties != null && PptxShape.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties != null
            && PptxShape.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape != null)
        {
            DocumentFormat.OpenXml.Presentation.Shape MasterBodySp = null;

            // A placeholder that has an index but no type is resolved by index through
            // FindPlaceholderByShapeIndex. A typed placeholder, or one with no index, goes through
            // GetPlaceholderLayoutShape instead. The same choice is made again for the second
            // source, with argument 0.
            if (PptxShape.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape.Type == null
                && PptxShape.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape.Index != null)
            {
                MasterBodySp = FindPlaceholderByShapeIndex(Pptx, PptxShape, 1);
                if (null != MasterBodySp)
                {
                    // Example: if the shape found by index is a Title placeholder, its body
                    // properties are not inherited. An untyped placeholder or a Body placeholder
                    // passes this check and stays eligible.
                    if (MasterBodySp.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties != null &&
                        MasterBodySp.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape != null &&
                        MasterBodySp.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape.Type != null &&
                        MasterBodySp.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape.Type != PlaceholderValues.Body)
                    {
                        bisPlaceholderInheritFromLayout = 0;
                    }
                }
            }
            else
            {
                // The result here is not type-checked, so the flag stays 1 and the shape is used
                // if it passes the checks below.
                MasterBodySp = GetPlaceholderLayoutShape(Pptx, PptxShape, 1);
            }

            // The source must have a Transform2D even though only its body properties are read; a
            // source without one contributes nothing, not even its anchor.
            if (MasterBodySp != null && MasterBodySp.ShapeProperties != null && MasterBodySp.ShapeProperties.Transform2D != null
                    && bisPlaceholderInheritFromLayout==1 && null!= MasterBodySp.TextBody && null != MasterBodySp.TextBody.BodyProperties)
            {
                DocumentFormat.OpenXml.Drawing.BodyProperties bodyPr = MasterBodySp.TextBody.BodyProperties;

                // Only Top, Center and Bottom are mapped, to 0, 1 and 2 in that order; any other
                // anchor value leaves nShapeAnchorPoint as it was.
                if (null != bodyPr.Anchor)
                {
                    if (bodyPr.Anchor == TextAnchoringTypeValues.Top)
                    {
                        pMyShape->nShapeAnchorPoint = 0;
                    }
                    if (bodyPr.Anchor == TextAnchoringTypeValues.Bottom)
                    {
                        pMyShape->nShapeAnchorPoint = 2;
                    }
                    if (bodyPr.Anchor == TextAnchoringTypeValues.Center)
                    {
                        pMyShape->nShapeAnchorPoint = 1;
                    }
                }

                // Insets are copied as the stored integers, which DrawingML expresses in EMUs,
                // with no unit conversion; an absent attribute leaves the field untouched.
                if (null != bodyPr.LeftInset)
                {
                    pMyShape->nLeftInset = (int)(bodyPr.LeftInset);
                }

                if (null != bodyPr.TopInset)
                {
                    pMyShape->nTopInset = (int)(bodyPr.TopInset);
                }

                if (null != bodyPr.BottomInset)
                {
                    pMyShape->nBottomInset = (int)(bodyPr.BottomInset);
                }

                if (null != bodyPr.RightInset)
                {
                    pMyShape->nRightInset = (int)(bodyPr.RightInset);
                }
            }

            // This reset is required. If the first lookup cleared the flag and the second lookup
            // goes through GetPlaceholderLayoutShape, which never touches the flag, the second
            // source would wrongly be skipped.
            bisPlaceholderInheritFromLayout = 1;

            DocumentFormat.OpenXml.Presentation.Shape LayoutBodySp = null;

            if (PptxShape.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape.Type == null
               && PptxShape.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape.Index != null)
            {
                // This source is read after the one looked up with argument 1, so any attribute it
                // sets overwrites the value taken from the first; attributes it lacks keep the
                // first source's value.
                LayoutBodySp = FindPlaceholderByShapeIndex(Pptx, PptxShape, 0);
                if (null != LayoutBodySp)
                {
                    if (LayoutBodySp.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties != null &&
                        LayoutBodySp.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape != null &&
                        LayoutBodySp.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape.Type != null &&
                        LayoutBodySp.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape.Type != PlaceholderValues.Body)
                    {
                        bisPlaceholderInheritFromLayout = 0;
                    }
                }
            }
            else
            {
                LayoutBodySp =    GetPlaceholderLayoutShape(Pptx, PptxShape, 0);
            }

            // The same eligibility checks and the same anchor and inset mapping as for the first
            // source apply here.
            if (LayoutBodySp != null && LayoutBodySp.ShapeProperties != null && LayoutBodySp.ShapeProperties.Transform2D != null
                    && bisPlaceholderInheritFromLayout==1 && null!= LayoutBodySp.TextBody && null != LayoutBodySp.TextBody.BodyProperties)
            {
                DocumentFormat.OpenXml.Drawing.BodyProperties bodyPr = LayoutBodySp.TextBody.BodyProperties;

                if (null != bodyPr.Anchor)
                {
                    if (bodyPr.Anchor == TextAnchoringTypeValues.Top)
                    {
                        pMyShape->nShapeAnchorPoint = 0;
                    }
                    if (bodyPr.Anchor == TextAnchoringTypeValues.Bottom)
                    {
                        pMyShape->nShapeAnchorPoint = 2;
                    }
                    if (bodyPr.Anchor == TextAnchoringTypeValues.Center)
                    {
                        pMyShape->nShapeAnchorPoint = 1;
                    }
                }

                if (null != bodyPr.LeftInset)
                {
                    pMyShape->nLeftInset = (int)(bodyPr.LeftInset);
                }

                if (null != bodyPr.TopInset)
                {
                    pMyShape->nTopInset = (int)(bodyPr.TopInset);
                }

                if (null != bodyPr.BottomInset)
                {
                    pMyShape->nBottomInset = (int)(bodyPr.BottomInset);
                }

                if (null != bodyPr.RightInset)
                {
                    pMyShape->nRightInset = (int)(bodyPr.RightInset);
                }
            }

        }
        else
        {
            // Starts from the presentation-level theme and switches to the slide master's theme
            // when the master has one, so the master's theme takes precedence.
            ThemePart MyThemePart = Pptx.PptxDoc.PresentationPart.ThemePart;

            if (Pptx.MyPptxSlide.PptxSlideMasterPart != null)
            {
                if (Pptx.MyPptxSlide.PptxSlideMasterPart.ThemePart != null)
                {
                    MyThemePart = Pptx.MyPptxSlide.PptxSlideMasterPart.ThemePart;
                }
            }

            // Only the four insets come from the theme's shape defaults; the anchor point is never
            // set for a non-placeholder shape.
            ObjectDefaults objDef = MyThemePart.Theme.ObjectDefaults;
            if (objDef != null)
            {
                ShapeDefault _shapeDef = objDef.ShapeDefault;

                if (null != _shapeDef)
                {
                    DocumentFormat.OpenXml.Drawing.BodyProperties bodyPr = _shapeDef.BodyProperties;

                    if (null != bodyPr.LeftInset)
                    {
                        pMyShape->nLeftInset = (int)(bodyPr.LeftInset);
                    }

                    if (null != bodyPr.TopInset)
                    {
                        pMyShape->nTopInset = (int)(bodyPr.TopInset);
                    }

                    if (null != bodyPr.BottomInset)
                    {
                        pMyShape->nBottomInset = (int)(bodyPr.BottomInset);
                    }

                    if (null != bodyPr.RightInset)
                    {
                        pMyShape->nRightInset = (int)(bodyPr.RightInset);
                    }
                }
            }
        }

        return 1;
    }
    //二 判断字符宽度是半角还是全角,半角返回0,全角返回1

    unsafe static internal int IsFullWidthText(char* pwszText, int textLen)
    {
        // A null buffer returns 0. textLen gives the number of chars read from the buffer, so zero
        // or a negative length reads nothing and returns 0.
        if (null == pwszText)
            return 0;

        int rData = 0;
        UInt16 wch;

        // The scan stops at the first char inside any listed range, so a single such char makes
        // the whole text count as 1. Example: "Ab" (0x41, 0x62) lies below every range and returns
        // 0, while a buffer whose second char is 0x4E00 returns 1 after two iterations.
        for (int i = 0; i < textLen; ++i)
        {
            wch = *(pwszText + i);

            // Chars are compared as UTF-16 code units, not code points. 0xD800 to 0xDFFF is the
            // surrogate range, so any character outside the Basic Multilingual Plane counts as 1
            // through its surrogate halves.
            if ((wch >= 0x1100 && wch <= 0x11ff)
            || (wch >= 0x2f00 && wch <= 0x2fdf)
            || (wch >= 0x2ff0 && wch <= 0x4dbf)
            || (wch >= 0x4e00 && wch <= 0x9faf)
            || (wch >= 0xa000 && wch <= 0xa4cf)
            || (wch >= 0xac00 && wch <= 0xd7af)
            || (wch >= 0xd800 && wch <= 0xdfff)
            || (wch >= 0xf900 && wch <= 0xfaff)
            || (wch >= 0xfe30 && wch <= 0xfe6f)
            || (wch >= 0xff00 && wch <= 0xffef)
            )
            {
                rData = 1;
                break;
            }
        }

        return rData;
    }

    /// <summary>
    /// Resolves formatting for the paragraph at Pptx.nCurrentParagraphLevel, which is 1-based (1 to
    /// 9), by passing each applicable source's entry for that level to CopyParagraphProperties in
    /// turn. Non-placeholders use only the presentation default text style. Placeholders use the
    /// master title or body style, then the MasterPlaceholders list style, then the Placeholders
    /// list style. PptxShape is used only for the Body list-style lookups.
    /// </summary>
    static internal void GetParagraphProperties(PptxWindows.Pptx Pptx, DocumentFormat.OpenXml.Presentation.Shape PptxShape, MyParagraphProperties MyParagProp)
    {
        // Both placeholder passes share lStyle, and it is never cleared between them.
        ListStyle lStyle = null;

        // Every stage reuses textParaProp. None of the switches has a default branch, so a level
        // outside 1 to 9 leaves it at the previous stage's value (null before the first stage),
        // and that value is passed on again.
        TextParagraphPropertiesType textParaProp = null;		// 段落属性
        DocumentFormat.OpenXml.Presentation.Presentation pptPresentationPart = Pptx.PptxDoc.PresentationPart.Presentation;

        // Non-placeholder shapes (bIsPlaceholder 0) start from the presentation's default text
        // style; placeholders skip this stage.
        if (Pptx.bIsPlaceholder == 0) //文本框的其他是缺省
        {
            if (null != pptPresentationPart.DefaultTextStyle)
            {
                // The level is 1-based: nCurrentParagraphLevel 3 gives case 2 and selects
                // Level3ParagraphProperties.
                switch ((Pptx.nCurrentParagraphLevel - 1))
                {
                    case 0:
                        textParaProp = pptPresentationPart.DefaultTextStyle.Level1ParagraphProperties;
                        break;
                    case 1:
                        textParaProp = pptPresentationPart.DefaultTextStyle.Level2ParagraphProperties;
                        break;
                    case 2:
                        textParaProp = pptPresentationPart.DefaultTextStyle.Level3ParagraphProperties;
                        break;
                    case 3:
                        textParaProp = pptPresentationPart.DefaultTextStyle.Level4ParagraphProperties;
                        break;
                    case 4:
                        textParaProp = pptPresentationPart.DefaultTextStyle.Level5ParagraphProperties;
                        break;
                    case 5:
                        textParaProp = pptPresentationPart.DefaultTextStyle.Level6ParagraphProperties;
                        break;
                    case 6:
                        textParaProp = pptPresentationPart.DefaultTextStyle.Level7ParagraphProperties;
                        break;
                    case 7:
                        textParaProp = pptPresentationPart.DefaultTextStyle.Level8ParagraphProperties;
                        break;
                    case 8:
                        textParaProp = pptPresentationPart.DefaultTextStyle.Level9ParagraphProperties;
                        break;
                }

                // This call is made even when the selected level entry is null.
                CopyParagraphProperties(MyParagProp, textParaProp);
            }
        }

        // The title and body conditions below test disjoint placeholder types, so a single call
        // applies at most one master text style.
        if (null != Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.TextStyles)
        {
            if (Pptx.bIsPlaceholder != 0
                && Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.TextStyles.TitleStyle != null)
            {
                // Title and CenteredTitle placeholders use the master's title style. A typed
                // placeholder of another kind, such as Footer, gets neither master style.
                if (Pptx.CurrentPlaceholder != null
                    && Pptx.CurrentPlaceholder.Type != null
                    && (Pptx.CurrentPlaceholder.Type == PlaceholderValues.Title
                        || Pptx.CurrentPlaceholder.Type == PlaceholderValues.CenteredTitle))
                {
                    DocumentFormat.OpenXml.Presentation.TextListStyleType txtStyle = Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.TextStyles.TitleStyle;

                    switch ((Pptx.nCurrentParagraphLevel - 1))
                    {
                        case 0:
                            textParaProp = txtStyle.Level1ParagraphProperties;
                            break;
                        case 1:
                            textParaProp = txtStyle.Level2ParagraphProperties;
                            break;
                        case 2:
                            textParaProp = txtStyle.Level3ParagraphProperties;
                            break;
                        case 3:
                            textParaProp = txtStyle.Level4ParagraphProperties;
                            break;
                        case 4:
                            textParaProp = txtStyle.Level5ParagraphProperties;
                            break;
                        case 5:
                            textParaProp = txtStyle.Level6ParagraphProperties;
                            break;
                        case 6:
                            textParaProp = txtStyle.Level7ParagraphProperties;
                            break;
                        case 7:
                            textParaProp = txtStyle.Level8ParagraphProperties;
                            break;
                        case 8:
                            textParaProp = txtStyle.Level9ParagraphProperties;
                            break;
                    }

                    CopyParagraphProperties(MyParagProp, textParaProp);

                    // The level's DefaultRunProperties element is assigned by reference to
                    // MyParagProp.DefRunProp, replacing any earlier value. If the level has none,
                    // DefRunProp keeps its earlier value.
                    if (null != textParaProp)
                    {
                        DefaultRunProperties defRunPropType = textParaProp.GetFirstChild<DefaultRunProperties>();

                        if (null != defRunPropType)
                        {
                            MyParagProp.DefRunProp = defRunPropType;
                        }
                    }
                }
            }

            // An untyped placeholder is grouped with Body and SubTitle and takes the master body
            // style. This condition checks CurrentPlaceholder for null itself, because the title
            // check above is a separate block.
            if (Pptx.bIsPlaceholder != 0 && Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.TextStyles.BodyStyle != null && Pptx.CurrentPlaceholder != null
                && (Pptx.CurrentPlaceholder.Type == null
                || Pptx.CurrentPlaceholder.Type == PlaceholderValues.Body
                || Pptx.CurrentPlaceholder.Type == PlaceholderValues.SubTitle))
            {
                DocumentFormat.OpenXml.Presentation.TextListStyleType txtStyle = Pptx.MyPptxSlide.PptxSlideMasterPart.SlideMaster.TextStyles.BodyStyle;

                switch ((Pptx.nCurrentParagraphLevel - 1))
                {
                    case 0:
                        textParaProp = txtStyle.Level1ParagraphProperties;
                        break;
                    case 1:
                        textParaProp = txtStyle.Level2ParagraphProperties;
                        break;
                    case 2:
                        textParaProp = txtStyle.Level3ParagraphProperties;
                        break;
                    case 3:
                        textParaProp = txtStyle.Level4ParagraphProperties;
                        break;
                    case 4:
                        textParaProp = txtStyle.Level5ParagraphProperties;
                        break;
                    case 5:
                        textParaProp = txtStyle.Level6ParagraphProperties;
                        break;
                    case 6:
                        textParaProp = txtStyle.Level7ParagraphProperties;
                        break;
                    case 7:
                        textParaProp = txtStyle.Level8ParagraphProperties;
                        break;
                    case 8:
                        textParaProp = txtStyle.Level9ParagraphProperties;
                        break;
                }

                CopyParagraphProperties(MyParagProp, textParaProp);

                // Same DefRunProp capture as for the title style.
                if (null != textParaProp)
                {
                    DefaultRunProperties defRunPropType = textParaProp.GetFirstChild<DefaultRunProperties>();

                    if (null != defRunPropType)
                    {
                        MyParagProp.DefRunProp = defRunPropType;
                    }
                }
            }
        }

        // 各种什么型，占位符
        if (Pptx.bIsPlaceholder != 0)
        {
            // The first placeholder pass reads MyPptxSlide.MasterPlaceholders. A typed placeholder
            // takes the list style of the matching slot's LayoutShape. A type with no case here,
            // or a slot without a list style, leaves lStyle null.
            if (Pptx.CurrentPlaceholder != null && Pptx.CurrentPlaceholder.Type != null)
            {
                switch ((PlaceholderValues)Pptx.CurrentPlaceholder.Type)
                {
                    case PlaceholderValues.Title:
                        if (null != Pptx.MyPptxSlide.MasterPlaceholders.PhTitle.LayoutShape
                         && null != Pptx.MyPptxSlide.MasterPlaceholders.PhTitle.LayoutShape.TextBody
                        && null != Pptx.MyPptxSlide.MasterPlaceholders.PhTitle.LayoutShape.TextBody.ListStyle)
                        {
                            lStyle = Pptx.MyPptxSlide.MasterPlaceholders.PhTitle.LayoutShape.TextBody.ListStyle;
                        }
                        break;
                    case PlaceholderValues.Body:
                        if (null != Pptx.MyPptxSlide.MasterPlaceholders.PhBody.LayoutShape
                            && null != Pptx.MyPptxSlide.MasterPlaceholders.PhBody.LayoutShape.TextBody
                            && null != Pptx.MyPptxSlide.MasterPlaceholders.PhBody.LayoutShape.TextBody.ListStyle)
                        {
                            // For Body, a list style returned by GetPlaceholderListStyle with
                            // argument 1 takes precedence, and the slot's own list style is used
                            // only when that call returns null. Neither is tried unless the slot's
                            // LayoutShape already has a list style.
                            lStyle = GetPlaceholderListStyle(Pptx, PptxShape, 1);

                            if (null == lStyle)
                            {
                                lStyle = Pptx.MyPptxSlide.MasterPlaceholders.PhBody.LayoutShape.TextBody.ListStyle;
                            }
                        }
                        break;
                    case PlaceholderValues.CenteredTitle:
                        if (null != Pptx.MyPptxSlide.MasterPlaceholders.PhCenterTitle.LayoutShape
                            && null != Pptx.MyPptxSlide.MasterPlaceholders.PhCenterTitle.LayoutShape.TextBody
                            && null != Pptx.MyPptxSlide.MasterPlaceholders.PhCenterTitle.LayoutShape.TextBody.ListStyle)
                        {
                            lStyle = Pptx.MyPptxSlide.MasterPlaceholders.PhCenterTitle.LayoutShape.TextBody.ListStyle;
                        }
                        break;
                    case PlaceholderValues.SubTitle:
                        if (null != Pptx.MyPptxSlide.MasterPlaceholders.PhSubTitle.LayoutShape
                            && null != Pptx.MyPptxSlide.MasterPlaceholders.PhSubTitle.LayoutShape.TextBody
                            && null != Pptx.MyPptxSlide.MasterPlaceholders.PhSubTitle.LayoutShape.TextBody.ListStyle)
                        {
                            lStyle = Pptx.MyPptxSlide.MasterPlaceholders.PhSubTitle.LayoutShape.TextBody.ListStyle;
                        }
                        break;
                    case PlaceholderValues.DateAndTime:
                        if (null != Pptx.MyPptxSlide.MasterPlaceholders.PhDateTime.LayoutShape
                            && null != Pptx.MyPptxSlide.MasterPlaceholders.PhDateTime.LayoutShape.TextBody
                            && null != Pptx.MyPptxSlide.MasterPlaceholders.PhDateTime.LayoutShape.TextBody.ListStyle)
                        {
                            lStyle = Pptx.MyPptxSlide.MasterPlaceholders.PhDateTime.LayoutShape.TextBody.ListStyle;
                        }
                        break;
                    case PlaceholderValues.SlideNumber:
                        if (null != Pptx.MyPptxSlide.MasterPlaceholders.PhSlideNumber.LayoutShape
                            && null != Pptx.MyPptxSlide.MasterPlaceholders.PhSlideNumber.LayoutShape.TextBody
                            && null != Pptx.MyPptxSlide.MasterPlaceholders.PhSlideNumber.LayoutShape.TextBody.ListStyle)
                        {
                            lStyle = Pptx.MyPptxSlide.MasterPlaceholders.PhSlideNumber.LayoutShape.TextBody.ListStyle;
                        }
                        break;
                    case PlaceholderValues.Footer:
                        if (null != Pptx.MyPptxSlide.MasterPlaceholders.PhFooter.LayoutShape
                            && null != Pptx.MyPptxSlide.MasterPlaceholders.PhFooter.LayoutShape.TextBody
                            && null != Pptx.MyPptxSlide.MasterPlaceholders.PhFooter.LayoutShape.TextBody.ListStyle)
                        {
                            lStyle = Pptx.MyPptxSlide.MasterPlaceholders.PhFooter.LayoutShape.TextBody.ListStyle;
                        }
                        break;
                    case PlaceholderValues.Header:
                        if (null != Pptx.MyPptxSlide.MasterPlaceholders.phHeader.LayoutShape
                            && null != Pptx.MyPptxSlide.MasterPlaceholders.phHeader.LayoutShape.TextBody
                            && null != Pptx.MyPptxSlide.MasterPlaceholders.phHeader.LayoutShape.TextBody.ListStyle)
                        {
                            lStyle = Pptx.MyPptxSlide.MasterPlaceholders.phHeader.LayoutShape.TextBody.ListStyle;
                        }
                        break;
                }
            }
            else
            {
                // This branch runs when CurrentPlaceholder or its Type is null. Entries in
                // phOthers are matched by Index compared as uint, and the first equal index wins.
                // An entry without an index never matches.
                MyPlaceholder otherPlaceholder = null;
                for (int i = 0; i < Pptx.MyPptxSlide.MasterPlaceholders.phOthers.Count; ++i)
                {
                    if (Pptx.MyPptxSlide.MasterPlaceholders.phOthers[i].Placeholder.Index != null
                        && Pptx.CurrentPlaceholder.Index != null
                        && ((uint)(Pptx.MyPptxSlide.MasterPlaceholders.phOthers[i].Placeholder.Index)
                        == (uint)(Pptx.CurrentPlaceholder.Index)))
                    {
                        otherPlaceholder = Pptx.MyPptxSlide.MasterPlaceholders.phOthers[i];
                        break;
                    }
                }

                // A matching entry whose text body has no list style contributes nothing, so
                // lStyle stays null.
                if (otherPlaceholder != null
                    && otherPlaceholder.LayoutShape.TextBody != null
                    && otherPlaceholder.LayoutShape.TextBody.ListStyle != null)
                {
                    lStyle = otherPlaceholder.LayoutShape.TextBody.ListStyle;
                }
            }

            // The list style is applied after the master text style for the same level. When no
            // list style was found, nothing is copied here.
            if (lStyle != null)
            {
                switch ((Pptx.nCurrentParagraphLevel - 1))
                {
                    case 0:
                        textParaProp = lStyle.Level1ParagraphProperties;
                        break;
                    case 1:
                        textParaProp = lStyle.Level2ParagraphProperties;
                        break;
                    case 2:
                        textParaProp = lStyle.Level3ParagraphProperties;
                        break;
                    case 3:
                        textParaProp = lStyle.Level4ParagraphProperties;
                        break;
                    case 4:
                        textParaProp = lStyle.Level5ParagraphProperties;
                        break;
                    case 5:
                        textParaProp = lStyle.Level6ParagraphProperties;
                        break;
                    case 6:
                        textParaProp = lStyle.Level7ParagraphProperties;
                        break;
                    case 7:
                        textParaProp = lStyle.Level8ParagraphProperties;
                        break;
                    case 8:
                        textParaProp = lStyle.Level9ParagraphProperties;
                        break;
                }

                CopyParagraphProperties(MyParagProp, textParaProp);
            }
        }

        // The second pass repeats the lookup against MyPptxSlide.Placeholders. If it finds
        // nothing, lStyle still holds the first pass's list style, and that style is applied a
        // second time.
        if (Pptx.bIsPlaceholder != 0)
        {
            // This flag is set only in the Body case, to send a typed Body placeholder on to the
            // index search below.
            bool bFindInOthers = false;

            if (Pptx.CurrentPlaceholder != null && Pptx.CurrentPlaceholder.Type != null)
            {
                switch ((PlaceholderValues)Pptx.CurrentPlaceholder.Type)
                {
                    case PlaceholderValues.Title:
                        if (null != Pptx.MyPptxSlide.Placeholders.PhTitle.LayoutShape
                            && null != Pptx.MyPptxSlide.Placeholders.PhTitle.LayoutShape.TextBody
                            && null != Pptx.MyPptxSlide.Placeholders.PhTitle.LayoutShape.TextBody.ListStyle)
                        {
                            lStyle = Pptx.MyPptxSlide.Placeholders.PhTitle.LayoutShape.TextBody.ListStyle;
                        }
                        break;
                    case PlaceholderValues.Body:
                        if (null != Pptx.MyPptxSlide.Placeholders.PhBody.LayoutShape
                            && null != Pptx.MyPptxSlide.Placeholders.PhBody.LayoutShape.TextBody
                            && null != Pptx.MyPptxSlide.Placeholders.PhBody.LayoutShape.TextBody.ListStyle)
                        {
                            // Body keeps the same precedence as in the first pass, but
                            // GetPlaceholderListStyle is called here with argument 0.
                            lStyle = GetPlaceholderListStyle(Pptx, PptxShape, 0);

                            if (null == lStyle)
                            {
                                lStyle = Pptx.MyPptxSlide.Placeholders.PhBody.LayoutShape.TextBody.ListStyle;
                            }
                        }
                        else if (null == Pptx.MyPptxSlide.Placeholders.PhBody.LayoutShape)
                        {
                            // Only a missing Body LayoutShape triggers the index search. A
                            // LayoutShape that is present but has no list style leaves lStyle as
                            // it is.
                            bFindInOthers = true;
                        }
                        break;
                    case PlaceholderValues.CenteredTitle:
                        if (null != Pptx.MyPptxSlide.Placeholders.PhCenterTitle.LayoutShape
                            && null != Pptx.MyPptxSlide.Placeholders.PhCenterTitle.LayoutShape.TextBody
                            && null != Pptx.MyPptxSlide.Placeholders.PhCenterTitle.LayoutShape.TextBody.ListStyle)
                        {
                            lStyle = Pptx.MyPptxSlide.Placeholders.PhCenterTitle.LayoutShape.TextBody.ListStyle;
                        }
                        break;
                    case PlaceholderValues.SubTitle:
                        if (null != Pptx.MyPptxSlide.Placeholders.PhSubTitle.LayoutShape
                            && null != Pptx.MyPptxSlide.Placeholders.PhSubTitle.LayoutShape.TextBody
                            && null != Pptx.MyPptxSlide.Placeholders.PhSubTitle.LayoutShape.TextBody.ListStyle)
                        {
                            lStyle = Pptx.MyPptxSlide.Placeholders.PhSubTitle.LayoutShape.TextBody.ListStyle;
                        }
                        break;
                    case PlaceholderValues.DateAndTime:
                        if (null != Pptx.MyPptxSlide.Placeholders.PhDateTime.LayoutShape
                            && null != Pptx.MyPptxSlide.Placeholders.PhDateTime.LayoutShape.TextBody
                            && null != Pptx.MyPptxSlide.Placeholders.PhDateTime.LayoutShape.TextBody.ListStyle)
                        {
                            lStyle = Pptx.MyPptxSlide.Placeholders.PhDateTime.LayoutShape.TextBody.ListStyle;
                        }
                        break;
                    case PlaceholderValues.SlideNumber:
                        if (null != Pptx.MyPptxSlide.Placeholders.PhSlideNumber.LayoutShape
                            && null != Pptx.MyPptxSlide.Placeholders.PhSlideNumber.LayoutShape.TextBody
                            && null != Pptx.MyPptxSlide.Placeholders.PhSlideNumber.LayoutShape.TextBody.ListStyle)
                        {
                            lStyle = Pptx.MyPptxSlide.Placeholders.PhSlideNumber.LayoutShape.TextBody.ListStyle;
                        }
                        break;
                    case PlaceholderValues.Footer:
                        if (null != Pptx.MyPptxSlide.Placeholders.PhFooter.LayoutShape
                            && null != Pptx.MyPptxSlide.Placeholders.PhFooter.LayoutShape.TextBody
                            && null != Pptx.MyPptxSlide.Placeholders.PhFooter.LayoutShape.TextBody.ListStyle)
                        {
                            lStyle = Pptx.MyPptxSlide.Placeholders.PhFooter.LayoutShape.TextBody.ListStyle;
                        }
                        break;
                    case PlaceholderValues.Header:
                        if (null != Pptx.MyPptxSlide.Placeholders.phHeader.LayoutShape
                            && null != Pptx.MyPptxSlide.Placeholders.phHeader.LayoutShape.TextBody
                            && null != Pptx.MyPptxSlide.Placeholders.phHeader.LayoutShape.TextBody.ListStyle)
                        {
                            lStyle = Pptx.MyPptxSlide.Placeholders.phHeader.LayoutShape.TextBody.ListStyle;
                        }
                        break;
                }
            }

            // Unlike the first pass, this search also runs for a Body placeholder with no Body
            // slot. The match test checks CurrentPlaceholder for null before reading its Index, so
            // a null placeholder simply finds no entry.
            if (Pptx.CurrentPlaceholder == null || Pptx.CurrentPlaceholder.Type == null || bFindInOthers)
            {
                MyPlaceholder otherPlaceholder = null;
                for (int i = 0; i < Pptx.MyPptxSlide.Placeholders.phOthers.Count; ++i)
                {
                    if (Pptx.MyPptxSlide.Placeholders.phOthers[i].Placeholder.Index != null
                        && Pptx.CurrentPlaceholder != null
                        && Pptx.CurrentPlaceholder.Index != null
                        && ((uint)(Pptx.MyPptxSlide.Placeholders.phOthers[i].Placeholder.Index)
                        == (uint)(Pptx.CurrentPlaceholder.Index)))
                    {
                        otherPlaceholder = Pptx.MyPptxSlide.Placeholders.phOthers[i];
                        break;
                    }
                }

                // A matching entry without a list style leaves lStyle at its earlier value, which
                // may be the first pass's list style.
                if (otherPlaceholder != null
                    && otherPlaceholder.LayoutShape.TextBody != null
                    && otherPlaceholder.LayoutShape.TextBody.ListStyle != null)
                {
                    lStyle = otherPlaceholder.LayoutShape.TextBody.ListStyle;
                }
            }

            // This is the last stage for placeholders, so it runs after every other source has
            // been passed to CopyParagraphProperties.
            if (lStyle != null)
            {
                switch ((Pptx.nCurrentParagraphLevel - 1))
                {
                    case 0:
                        textParaProp = lStyle.Level1ParagraphProperties;
                        break;
                    case 1:
                        textParaProp = lStyle.Level2ParagraphProperties;
                        break;
                    case 2:
                        textParaProp = lStyle.Level3ParagraphProperties;
                        break;
                    case 3:
                        textParaProp = lStyle.Level4ParagraphProperties;
                        break;
                    case 4:
                        textParaProp = lStyle.Level5ParagraphProperties;
                        break;
                    case 5:
                        textParaProp = lStyle.Level6ParagraphProperties;
                        break;
                    case 6:
                        textParaProp = lStyle.Level7ParagraphProperties;
                        break;
                    case 7:
                        textParaProp = lStyle.Level8ParagraphProperties;
                        break;
                    case 8:
                        textParaProp = lStyle.Level9ParagraphProperties;
                        break;
                }

                CopyParagraphProperties(MyParagProp, textParaProp);
            }
        }
    }
}
