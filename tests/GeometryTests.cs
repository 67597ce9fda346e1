/*
 * Builds one-slide decks through the Deck helpers, opens each as a Pptx at a chosen resolution and
 * checks how Module1 turns shape, group and placeholder geometry into pixel boxes. Open sets the
 * slide part, the master part and the slide's pixel size before LoadPlaceholders. Place hands a
 * shape over through CurrentPlaceholder before GetPlaceholderDimensions, so in both helpers the
 * order of steps matters. The placeholder tests check where a box and insets come from: the slide
 * shape, then its layout match, then its master match, then fixed fractions of the slide, with
 * group rectangles mapping the result. Shorter tests cover element typing, guide formulas, point
 * rotation and the identity matrix.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using PptxWindows;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;
using Dsp = DocumentFormat.OpenXml.Office.Drawing;

// Shape geometry and placeholder layout, run the way the host places a slide's shapes.
public unsafe class GeometryTests
{
    /// <summary>
    /// 914400 EMU make an inch, so at these values 457200 EMU is 72 px across and 60 px down; Px
    /// uses the same pair so expected boxes agree with Open's slide size.
    /// </summary>
    const uint Dx = 144, Dy = 120; // the placeholder tests' dpi; a 10in x 7.5in slide is 1440 x 900 pixels

    /// <summary>
    /// Returns a Pptx in placeholder mode on the deck's first slide; the slide's pixel size is its
    /// EMU size times dpi over 914400, e.g. 10in at 144 dpi gives 1440.
    /// </summary>
    static Pptx Open(uint dpiX, uint dpiY, SlideMaster master, SlideLayout layout, Slide slide, A.Theme theme = null)
    {
        var p = new Pptx { PptxDoc = Deck.Create(theme, master, layout, slide), bIsPlaceholder = 1 };
        p.Options.uXResolution = dpiX; p.Options.uYResolution = dpiY;
        p.MyPptxSlide.PptxSlidePart = p.PptxDoc.PresentationPart.SlideParts.First();
        // The master part is reached through the slide's layout, so the slide part has to be set
        // on the line before.
        p.MyPptxSlide.PptxSlideMasterPart = p.MyPptxSlide.PptxSlidePart.SlideLayoutPart.SlideMasterPart;
        p.MyPptxSlide.nWidth = (int)(Deck.SlideCx * dpiX / 914400);
        p.MyPptxSlide.nHeight = (int)(Deck.SlideCy * dpiY / 914400);
        // Runs last, once the parts and pixel size it reads from MyPptxSlide are in place.
        Module1.LoadPlaceholders(p, p.MyPptxSlide);
        return p;
    }

    // 2in x 1in at (1in, 0.5in), holding a 4in x 4in child space.
    static A.TransformGroup GroupXfrm() => new A.TransformGroup(new A.Offset { X = 914400, Y = 457200 }, new A.Extents { Cx = 1828800, Cy = 914400 },
        new A.ChildOffset { X = 0, Y = 0 }, new A.ChildExtents { Cx = 3657600, Cy = 3657600 });

    /// <summary>
    /// Wraps the children in a group shape with id 90 and the given transform; they are appended
    /// after the group properties, so they become its member shapes.
    /// </summary>
    static GroupShape Group(A.TransformGroup xfrm, params OpenXmlElement[] children)
    {
        var g = new GroupShape(new NonVisualGroupShapeProperties(new NonVisualDrawingProperties { Id = 90U, Name = "G" },
            new NonVisualGroupShapeDrawingProperties(), new ApplicationNonVisualDrawingProperties()), new GroupShapeProperties(xfrm));
        g.Append(children);
        return g;
    }

    /// <summary>
    /// b is x, y, cx, cy in EMU; a null type or idx leaves that attribute out, so a placeholder can
    /// be matched by idx alone.
    /// </summary>
    static Shape Ph(uint id, PlaceholderValues? type, uint? idx, long[] b = null, A.BodyProperties bodyPr = null)
    {
        var s = b == null ? Deck.Box(id, 0, 0, 0, 0) : Deck.Box(id, b[0], b[1], b[2], b[3]);
        // Without a box the transform is dropped, so the placeholder has no position of its own
        // and its box must come from the layout, the master or the defaults.
        if (b == null) s.ShapeProperties.Transform2D = null;
        var ph = new PlaceholderShape();
        if (type != null) ph.Type = type.Value;
        if (idx != null) ph.Index = idx.Value;
        s.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape = ph;
        s.TextBody = new TextBody(bodyPr ?? new A.BodyProperties(), new A.ListStyle(), new A.Paragraph());
        return s;
    }

    static double[] Place(Pptx p, Shape s, int grouped = 0, PptxManagedRect g = null, PptxManagedRect c = null)
    {
        // GetPlaceholderDimensions is given no shape, only the Pptx, so the placeholder travels
        // through CurrentPlaceholder and must be set first.
        p.CurrentPlaceholder = s.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape;
        var m = new _MYSHAPE();
        // grouped 0 with null g and c gives slide pixels; grouped 1 maps the box through group
        // rectangle g and child space c.
        Module1.GetPlaceholderDimensions(p, &m, g, c, grouped);
        return new[] { m.dLeft, m.dTop, m.dWidth, m.dHeight };
    }

    // a group whose child space is the whole slide, drawn at half size from (100, 50)
    static readonly PptxManagedRect HalfGroup = new PptxManagedRect { Left = 100, Top = 50, Width = 720, Height = 450 }, SlideSpace = new PptxManagedRect { Width = 1440, Height = 900 };

    /// <summary>
    /// Maps a slide pixel box through HalfGroup and SlideSpace: a left of 72 becomes 72 / 2 + 100 =
    /// 136, a width of 1296 becomes 648.
    /// </summary>
    static double[] Half(double[] b) => new[] { b[0] / 2 + 100, b[1] / 2 + 50, b[2] / 2, b[3] / 2 };

    /// <summary>
    /// Converts an EMU box with Dx across and Dy down: 457200 and 274320 give 72 and 36.
    /// </summary>
    static double[] Px(long[] b) => new[] { b[0] * Dx / 914400.0, b[1] * Dy / 914400.0, b[2] * Dx / 914400.0, b[3] * Dy / 914400.0 };

    static double[] Box(_PPTXRECT2 r) => new[] { r.dLeft, r.dTop, r.dWidth, r.dHeight };

    [Fact]
    public void ShapesAndGroupedShapesBecomePixelBoxes()
    {
        var grp = Group(GroupXfrm(), Deck.Box(4, 914400, 1828800, 1828800, 914400));
        // At 96 dpi the first box, at (0.5in, 1in) sized 3in x 1.5in, should come out as 48, 96,
        // 288, 144 px.
        var p = Open(96, 96, null, null, Deck.Slide(Deck.Box(2, 457200, 914400, 2743200, 1371600), grp, new ConnectionShape()));
        var tree = p.MyPptxSlide.PptxSlidePart.Slide.CommonSlideData.ShapeTree;
        // Each entry is GetElementType's return times 10 plus the type it writes; t starts at 9,
        // so 9 is a return of 0 with t still 9, 10 is the plain shape (1, type 0) and 11 the
        // connection shape (1, type 1), while the group gives 9.
        Assert.Equal(new[] { 9, 9, 10, 9, 11 }, tree.ChildElements.Select(e => { var t = (_PPTX_ELEMENT_TYPE)9; return Module1.GetElementType(e, &t) * 10 + (int)t; }));

        _PPTXRECT2 rc;
        Module1.GetShapeDimensions(p, &rc, tree.GetFirstChild<Shape>().ShapeProperties);
        Assert.Equal(new[] { 48.0, 96, 288, 144 }, Box(rc));
        PptxManagedRect g = new PptxManagedRect(), c = new PptxManagedRect();
        Assert.Equal(0, Module1.GetGroupDimensions(p, grp, g, c, 1)); // a layout's group only while the layout is drawn
        // With CurrentPart left unset, GetCurrentPart answers the slide part.
        Assert.Same(p.MyPptxSlide.PptxSlidePart, Module1.GetCurrentPart(p));
        p.CurrentPart = _PPTXCURRENTPART.PPTX_PART_LAYOUT;
        Assert.Same(p.MyPptxSlide.PptxSlidePart.SlideLayoutPart, Module1.GetCurrentPart(p));
        // Once the layout is current the same call returns 1 and fills g and c, which the mapping
        // below uses.
        Assert.Equal(1, Module1.GetGroupDimensions(p, grp, g, c, 1));
        // Before mapping, the child comes out in child-space pixels: 96, 192, 192, 96 at 96 dpi.
        Module1.GetShapeDimensions(p, &rc, grp.GetFirstChild<Shape>().ShapeProperties);
        Module1.MapToGroupCoordinates(&rc, g, c);
        // child at (1in, 2in) sized 2in x 1in of the 4in child space: (1 + 2/4*1in ...) → (1.5in, 1in) sized 1in x 0.25in
        Assert.Equal(new[] { 144.0, 96, 96, 24 }, Box(rc));
        p.CurrentPart = _PPTXCURRENTPART.PPTX_PART_MASTER;
        Assert.Same(p.MyPptxSlide.PptxSlideMasterPart, Module1.GetCurrentPart(p));
    }

    [Fact]
    public void SmartArtDrawingShapesMapAtOtherDpi()
    {
        // A drawing-part shape at (1in, 2in) sized 2in x 1in in the same 4in x 4in child space as
        // GroupXfrm.
        var child = new Dsp.Shape(new Dsp.ShapeProperties(new A.Transform2D(new A.Offset { X = 914400, Y = 1828800 }, new A.Extents { Cx = 1828800, Cy = 914400 })));
        var grp = new Dsp.GroupShape(new Dsp.GroupShapeProperties(GroupXfrm()), child);
        // Unequal dpi across and down, 120 and 150, show that each axis scales on its own.
        var p = Open(120, 150, null, null, Deck.Slide());
        p.CurrentPart = _PPTXCURRENTPART.PPTX_PART_SMARTART;
        p.SmartArtPart = p.MyPptxSlide.PptxSlidePart.AddNewPart<DiagramPersistLayoutPart>("rIdD");
        Assert.Same(p.SmartArtPart, Module1.GetCurrentPart(p));
        var t = (_PPTX_ELEMENT_TYPE)9;
        // A drawing-part shape is typed like a slide shape: return 1 with type 0.
        Assert.Equal(new[] { 1, 0 }, new[] { Module1.GetElementType(child, &t), (int)t });

        PptxManagedRect g = new PptxManagedRect(), c = new PptxManagedRect();
        // Here the flag works the other way from the layout case: 1 gives 0, and 0 gives 1 with g
        // and c filled.
        Assert.Equal(0, Module1.GetGroupDimensions(p, grp, g, c, 1));
        Assert.Equal(1, Module1.GetGroupDimensions(p, grp, g, c, 0));
        _PPTXRECT2 rc;
        Module1.GetShapeDimensions(p, &rc, child.ShapeProperties);
        Module1.MapToGroupCoordinates(&rc, g, c);
        // The same mapped box as in the slide test, (1.5in, 1in) sized 1in x 0.25in, scaled per
        // axis: 180, 150, 120 and 37.5.
        Assert.Equal(new[] { 1.5 * 120, 1.0 * 150, 1.0 * 120, 0.25 * 150 }, Box(rc));
    }

    [Fact]
    public void GuideValueRotationAndIdentityMatrix()
    {
        // A literal val guide returns its number; a guide that needs the shape width w, asked with
        // no shape, returns -1.
        Assert.Equal(new[] { 25000, -1 }, new[] { Module1.GetFormulaValue(null, null, "val 25000"), Module1.GetFormulaValue(null, null, "*/ w 1 2") });
        var pt = new L_POINTD { x = 20, y = 10 };
        Module1.RotatePoint(10, 10, (float)(Math.PI / 2), &pt); // a quarter turn about (10, 10)
        // (20, 10) lies 10 right of the centre; a quarter turn takes it to 10 below, (10, 20),
        // checked to 5 decimals since the angle passes as a float.
        Assert.Equal(10, pt.x, 5);
        Assert.Equal(20, pt.y, 5);
        // Every entry starts at 7, so the check proves all nine are written; fixed pins the array
        // for the pointer call.
        var m = Enumerable.Repeat(7.0, 9).ToArray();
        fixed (double* pm = m) Module1.InitIdentityMatrix(pm);
        Assert.Equal(new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, m);
    }

    [Fact]
    public void TitleWithoutBoxTakesLayoutBoxAndInsetsFromMasterThenLayout()
    {
        long[] L = { 457200, 274320, 8229600, 1143000 };
        // The master title has its own box, a bottom anchor and left and top insets of 91440 EMU.
        var masterTitle = Ph(2, PlaceholderValues.Title, null, new long[] { 0, 0, 9144000, 1371600 },
            new A.BodyProperties { Anchor = A.TextAnchoringTypeValues.Bottom, LeftInset = 91440, TopInset = 91440 });
        // The layout overrides only the box, the anchor (to center) and the top inset.
        var layoutTitle = Ph(2, PlaceholderValues.Title, null, L, new A.BodyProperties { Anchor = A.TextAnchoringTypeValues.Center, TopInset = 45720 });
        var title = Ph(2, PlaceholderValues.Title, null);
        var p = Open(Dx, Dy, Deck.Master(masterTitle), new SlideLayout(Deck.Tree(layoutTitle)), Deck.Slide(title));

        Assert.Equal(Px(L), Place(p, title));
        // Flag 0 asks for the layout match and 1 for the master match.
        Assert.Same(layoutTitle, Module1.GetPlaceholderLayoutShape(p, title, 0));
        Assert.Same(masterTitle, Module1.GetPlaceholderLayoutShape(p, title, 1));
        var m = new _MYSHAPE();
        Module1.GetTextBoxInsets(p, title, &m);
        // Insets merge per side: left 91440 from the master, top 45720 from the layout over the
        // master's 91440, right and bottom 0 as no level sets them; anchor 1 is the layout's
        // center, where bottom gives 2 in a later test.
        Assert.Equal(new[] { 91440, 45720, 0, 0, 1 }, new[] { m.nLeftInset, m.nTopInset, m.nRightInset, m.nBottomInset, m.nShapeAnchorPoint });
    }

    [Fact]
    public void LayoutBoxBeforeMasterBoxBeforeDefaultFractions()
    {
        long[] M1 = { 0, 0, 9144000, 914400 }, M2 = { 914400, 1828800, 7315200, 3657600 }, L1 = { 457200, 457200, 8229600, 1143000 };
        var master = Deck.Master(Ph(2, PlaceholderValues.Title, null, M1), Ph(3, PlaceholderValues.Body, 1, M2));
        var layout = new SlideLayout(Deck.Tree(Ph(2, PlaceholderValues.Title, null, L1), Ph(3, PlaceholderValues.Body, 1)));
        // None of these slide shapes has a box; the subtitle has no match in the layout or the
        // master.
        Shape title = Ph(2, PlaceholderValues.Title, null), body = Ph(3, PlaceholderValues.Body, 1), sub = Ph(4, PlaceholderValues.SubTitle, null);
        var p = Open(Dx, Dy, master, layout, Deck.Slide(title, body, sub));

        Assert.Equal(Px(L1), Place(p, title));
        Assert.Equal(Half(Px(L1)), Place(p, title, 1, HalfGroup, SlideSpace));
        // The layout body has no box, so the body falls back to the master's M2.
        Assert.Equal(Px(M2), Place(p, body));
        Assert.Equal(Half(Px(M2)), Place(p, body, 1, HalfGroup, SlideSpace));
        // The unmatched subtitle takes fixed fractions of the 1440 x 900 slide: 216, 504, 1008 and
        // 234.
        Assert.Equal(new[] { 1440 * .150, 900 * .56, 1440 * .7, 900 * .26 }, Place(p, sub));
    }

    [Fact]
    public void PlaceholdersAreFoundByTypeAndIdxOrByIdxAlone()
    {
        long[] B1 = { 457200, 1600200, 4038600, 4525963 }, B2 = { 4648200, 1600200, 4038600, 4525963 }, O = { 914400, 914400, 1828800, 457200 };
        var body2 = Ph(4, PlaceholderValues.Body, 2, B2);
        // A list style with content, so the lookup can be seen to return this very element.
        body2.TextBody.ListStyle.Append(new A.Level1ParagraphProperties { LeftMargin = 12 });
        // No type, only idx 13, with a zero left inset and a bottom anchor.
        var other = Ph(5, null, 13, O, new A.BodyProperties { LeftInset = 0, Anchor = A.TextAnchoringTypeValues.Bottom });
        // Child space equals extents at offset 0, so shapes in this group keep their coordinates.
        var identity = new A.TransformGroup(new A.Offset(), new A.Extents { Cx = 100, Cy = 100 }, new A.ChildOffset(), new A.ChildExtents { Cx = 100, Cy = 100 });
        var layout = new SlideLayout(Deck.Tree(Ph(3, PlaceholderValues.Body, 1, B1), body2, Group(identity, other)));
        var master = Deck.Master(Ph(3, PlaceholderValues.Body, 1, B1));
        // The slide body must match the layout's idx 2 body, not the idx 1 body that also sits on
        // the master; slideOther has only an idx.
        Shape slideBody = Ph(4, PlaceholderValues.Body, 2), slideOther = Ph(5, null, 13);
        var p = Open(Dx, Dy, master, layout, Deck.Slide(slideBody, slideOther));

        // B2, not B1: type and idx together decide the match.
        Assert.Equal(Px(B2), Place(p, slideBody));
        Assert.Equal(Half(Px(B2)), Place(p, slideBody, 1, HalfGroup, SlideSpace));
        Assert.Same(body2, Module1.GetPlaceholderLayoutShape(p, slideBody, 0));
        Assert.Same(body2.TextBody.ListStyle, Module1.GetPlaceholderListStyle(p, slideBody, 0));
        // At the master level, which holds only an idx 1 body, no list style is found.
        Assert.Null(Module1.GetPlaceholderListStyle(p, slideBody, 1));

        // The idx-only placeholder is found inside the layout's group, and the identity group
        // leaves O as it is.
        Assert.Equal(Px(O), Place(p, slideOther));
        Assert.Equal(Half(Px(O)), Place(p, slideOther, 1, HalfGroup, SlideSpace));
        Assert.Same(other, Module1.GetPlaceholderLayoutShape(p, slideOther, 0));
        Assert.Null(Module1.GetPlaceholderLayoutShape(p, Deck.Box(6, 0, 0, 1, 1), 0)); // a shape without placeholder properties
        // The left inset starts at 7, so the layout's explicit 0 has to overwrite it; bottom
        // anchoring gives 2.
        var m = new _MYSHAPE { nLeftInset = 7 };
        Module1.GetTextBoxInsets(p, slideOther, &m);
        Assert.Equal(new[] { 0, 2 }, new[] { m.nLeftInset, m.nShapeAnchorPoint });
    }

    [Fact]
    public void PlainTextBoxTakesThemeInsets()
    {
        var theme = Deck.Theme();
        theme.Append(new A.ObjectDefaults(new A.ShapeDefault(new A.ShapeProperties(),
            new A.BodyProperties { LeftInset = 36000, TopInset = 18000, RightInset = 72000, BottomInset = 9000 }, new A.ListStyle())));
        // A plain box, not a placeholder, so only the theme's shape defaults can supply insets.
        var box = Deck.Box(2, 0, 0, 914400, 914400);
        var p = Open(Dx, Dy, null, null, Deck.Slide(box), theme);
        var m = new _MYSHAPE();
        // Returns 1 and copies the four theme insets as they stand.
        Assert.Equal(1, Module1.GetTextBoxInsets(p, box, &m));
        Assert.Equal(new[] { 36000, 18000, 72000, 9000 }, new[] { m.nLeftInset, m.nTopInset, m.nRightInset, m.nBottomInset });
    }
}
