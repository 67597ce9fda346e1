/*
 * Builds a deck whose master, layout and slide each carry list styles, adds presentation and
 * master text styles, opens it through the options path the host uses, and checks how paragraph
 * and run properties merge across those levels. Paragraph points the Pptx at a shape's
 * placeholder, sets the one-based paragraph level and calls GetParagraphProperties. Props then
 * feeds the merged default run properties and the run's own properties into one struct, so the run
 * overrides the defaults. The static field p carries the chosen paragraph from Paragraph to Props.
 * Short tests cover run-text collection, full-width detection and UTF-16 buffer helpers.
 */
using System.Linq;
using PptxWindows;
using Xunit;
using static Module1;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;
using Align = DocumentFormat.OpenXml.Drawing.TextAlignmentTypeValues;

public unsafe class TextTests
{
    /// <summary>
    /// Used for both axes; a point size s becomes s * 120 / 72 pixels, so 18pt is 30.
    /// </summary>
    const int Dpi = 120;

    /// <summary>
    /// A 1in text box; a null ph gives a plain text box and a null list style an empty one.
    /// </summary>
    static P.Shape Sp(uint id, P.PlaceholderShape ph, A.ListStyle lst, params A.Paragraph[] paras)
    {
        var sp = Deck.Box(id, 0, 0, 914400, 914400);
        sp.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape = ph;
        // AppendChild returns the new text body, so the paragraphs go inside it.
        sp.AppendChild(new P.TextBody(new A.BodyProperties(), lst ?? new A.ListStyle())).Append(paras);
        return sp;
    }

    static A.Paragraph Para(int lvl, params A.Run[] runs)
    {
        // Level is zero-based here; Paragraph turns it into the one-based level the host reads.
        var p = new A.Paragraph(new A.ParagraphProperties { Level = lvl });
        p.Append(runs);
        return p;
    }

    static A.Run Run(string text, A.RunProperties rPr) => new A.Run(rPr, new A.Text(text));

    static A.SolidFill Solid(string hex) => new A.SolidFill(new A.RgbColorModelHex { Val = hex });

    /// <summary>
    /// Properties, so each use yields a new element; one OpenXml element cannot sit under two
    /// parents.
    /// </summary>
    static P.PlaceholderShape Title => new P.PlaceholderShape { Type = P.PlaceholderValues.Title };
    static P.PlaceholderShape Body => new P.PlaceholderShape { Type = P.PlaceholderValues.Body, Index = 1U };

    // Presentation default, master title/body styles, master and layout placeholder list styles (the layout's body
    // slot holds idx 2; the slide's body is idx 1), then the slide.
    static Pptx Open()
    {
        var master = Deck.Master(
            Sp(2, Title, new A.ListStyle(new A.Level1ParagraphProperties { Alignment = Align.Left, RightMargin = 22 })),
            Sp(3, Body, new A.ListStyle(new A.Level2ParagraphProperties(new A.NoBullet()) { Indent = 55 })));
        // The layout's idx 2 body holds the x bullet that the slide's idx 1 body must not pick up;
        // its idx 1 body has ».
        var layout = new P.SlideLayout(Deck.Tree(
            Sp(2, Title, new A.ListStyle(new A.Level1ParagraphProperties { Alignment = Align.Justified })),
            Sp(4, new P.PlaceholderShape { Type = P.PlaceholderValues.Body, Index = 2U }, new A.ListStyle(new A.Level2ParagraphProperties(new A.CharacterBullet { Char = "x" }))),
            Sp(3, Body, new A.ListStyle(new A.Level2ParagraphProperties(new A.CharacterBullet { Char = "»" })))));
        // A title, a two-paragraph body, and a shape without placeholder properties that Paragraph
        // treats as a plain text box.
        var slide = Deck.Slide(
            Sp(2, Title, null, Para(0, Run("Title", new A.RunProperties { FontSize = 2000, Bold = true }))),
            Sp(3, Body, null,
                Para(0, Run("One", new A.RunProperties(new A.Outline(Solid("00FF00"), new A.PresetDash { Val = A.PresetLineDashValues.SystemDot }) { Width = 12700 },
                    Solid("FF0000"), new A.Highlight(new A.RgbColorModelHex { Val = "FFFF00" }), new A.LatinFont { Typeface = "Georgia" },
                    new A.SymbolFont { Typeface = "Wingdings" }) { FontSize = 1800, Bold = true, Italic = true, Underline = A.TextUnderlineValues.Single,
                    Strike = A.TextStrikeValues.SingleStrike, Capital = A.TextCapsValues.All, Spacing = 300 })),
                Para(1, Run("Two", new A.RunProperties(new A.GradientFill(new A.GradientStopList(
                        new A.GradientStop(new A.RgbColorModelHex { Val = "FF0000" }) { Position = 0 },
                        new A.GradientStop(new A.RgbColorModelHex { Val = "0000FF" }) { Position = 100000 }), new A.LinearGradientFill { Angle = 5400000 }))),
                    Run("Link", new A.RunProperties(new A.HyperlinkOnClick { Id = "" }) { Capital = A.TextCapsValues.Small }))),
            Sp(4, null, null, Para(0, Run("中文", new A.RunProperties(new A.Outline(new A.NoFill()) { Width = 100 })),
                Run("abc", new A.RunProperties(new A.Outline(new A.PresetDash { Val = A.PresetLineDashValues.LargeDashDotDot }))))));

        var doc = Deck.Create(null, master, layout, slide);
        // Right alignment at level 1 is what a plain text box should fall back to.
        doc.PresentationPart.Presentation.DefaultTextStyle = new P.DefaultTextStyle(new A.Level1ParagraphProperties { Alignment = Align.Right });
        // Title centered with indent 11 and 44pt; body levels 1 and 2 with margins 33 and 44,
        // their own bullets and sizes.
        doc.PresentationPart.SlideMasterParts.First().SlideMaster.TextStyles = new P.TextStyles(
            new P.TitleStyle(new A.Level1ParagraphProperties(new A.NoBullet(),
                new A.DefaultRunProperties(new A.LatinFont { Typeface = "+mj-lt" }) { FontSize = 4400 }) { Alignment = Align.Center, Indent = 11 }),
            new P.BodyStyle(
                new A.Level1ParagraphProperties(new A.BulletFont { Typeface = "Arial" }, new A.CharacterBullet { Char = "•" }, new A.DefaultRunProperties { FontSize = 2800 }) { LeftMargin = 33 },
                new A.Level2ParagraphProperties(new A.CharacterBullet { Char = "–" },
                    new A.DefaultRunProperties(new A.LatinFont { Typeface = "+mn-lt" }) { FontSize = 2400 }) { LeftMargin = 44 }),
            new P.OtherStyle());
        doc.Save();

        var pptx = new Pptx { PptxDoc = doc };
        var options = new _PPTXOPTIONS { bEnabled = 1, nPageNumber = 1, nXResolution = Dpi, nYResolution = Dpi };
        CopyPptxOptions(pptx.Options, &options);
        // The slide comes from the page number in the options, copied into pptx.Options first.
        pptx.MyPptxSlide.PptxSlidePart = GetVisibleSlidePart(pptx, &options);
        pptx.MyPptxSlide.PptxSlideMasterPart = pptx.MyPptxSlide.PptxSlidePart.SlideLayoutPart.SlideMasterPart;
        LoadPlaceholders(pptx, pptx.MyPptxSlide);
        return pptx;
    }

    /// <summary>
    /// Set by Paragraph and read by Props, so Props calls Paragraph before touching it.
    /// </summary>
    static A.Paragraph p;

    // The host's loop: GetParagraphProperties for a paragraph, then GetRunProperties with its default run properties and the run's own.
    static MyParagraphProperties Paragraph(Pptx pptx, int shape, int para)
    {
        // Counts only P.Shape elements of the tree, so index 2 is the plain text box.
        var sp = pptx.MyPptxSlide.PptxSlidePart.Slide.CommonSlideData.ShapeTree.Elements<P.Shape>().ElementAt(shape);
        pptx.CurrentPlaceholder = sp.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.PlaceholderShape;
        pptx.bIsPlaceholder = pptx.CurrentPlaceholder != null ? 1 : 0;
        p = sp.TextBody.Elements<A.Paragraph>().ElementAt(para);
        // Level 0 selects the level 1 styles.
        pptx.nCurrentParagraphLevel = p.ParagraphProperties.Level + 1;
        var my = new MyParagraphProperties();
        GetParagraphProperties(pptx, sp, my);
        return my;
    }

    static _MYRUNPROPERTIES Props(Pptx pptx, int shape, int para, int run)
    {
        var my = Paragraph(pptx, shape, para);
        _MYRUNPROPERTIES props = default;
        // Defaults go in first and the run's own properties over them; a plain text box has no
        // defaults.
        if (my.DefRunProp != null) GetRunProperties(pptx, my.DefRunProp, &props);
        GetRunProperties(pptx, p.Elements<A.Run>().ElementAt(run).RunProperties, &props);
        return props;
    }

    [Fact]
    public void ParagraphsInheritMasterStylesThenMasterAndLayoutListStyles()
    {
        var pptx = Open();
        var title = Paragraph(pptx, 0, 0);
        // Justified comes from the layout over the master's left and the title style's center;
        // indent 11 and 44pt from the title style, right margin 22 from the master list style;
        // NoBullet gives 0.
        Assert.Equal(new object[] { Align.Justified, 11, 22, 4400, 0 }, new object[] { title.ParagProp.Alignment.Value,
            title.ParagProp.Indent.Value, title.ParagProp.RightMargin.Value, title.DefRunProp.FontSize.Value, HasBullet(title) });
        var one = Paragraph(pptx, 1, 0);
        Assert.Equal(new object[] { 33, "•", "Arial", 2800, 1 }, new object[] { one.ParagProp.LeftMargin.Value, one.CharacterBullet.Char.Value,
            one.BulletFont.Typeface.Value, one.DefRunProp.FontSize.Value, HasBullet(one) });
        var two = Paragraph(pptx, 1, 1);
        // Level 2: margin 44 from the body style, indent 55 from the master list style, » from the
        // layout's idx 1 body, whose bullet clears the master's NoBullet; this level has no bullet
        // font.
        Assert.Equal(new object[] { 44, 55, "»", true, null, 1 }, new object[] { two.ParagProp.LeftMargin.Value, two.ParagProp.Indent.Value,
            two.CharacterBullet.Char.Value, two.NoBullet == null, two.BulletFont, HasBullet(two) });
    }

    [Fact]
    public void MasterNoBulletHoldsWithoutLayoutBulletTextBoxTakesPresentationDefault()
    {
        var pptx = Open();
        // The last character bullet in the layout is the » on its idx 1 body.
        pptx.MyPptxSlide.PptxSlidePart.SlideLayoutPart.SlideLayout.Descendants<A.CharacterBullet>().Last().Remove();
        var two = Paragraph(pptx, 1, 1);
        // With it gone the master's NoBullet holds; the body style's dash is still read, but
        // HasBullet gives 0.
        Assert.Equal(new object[] { false, "–", 0 }, new object[] { two.NoBullet == null, two.CharacterBullet.Char.Value, HasBullet(two) });
        var box = Paragraph(pptx, 2, 0);
        // The plain box takes only the presentation default's alignment: no margin, bullet or
        // default run properties.
        Assert.Equal(new object[] { Align.Right, null, null, null }, new object[] { box.ParagProp.Alignment.Value,
            box.ParagProp.LeftMargin, box.CharacterBullet, box.DefRunProp });
    }

    [Fact]
    public void RunPropertiesLandAtTheirOffsets()
    {
        var r = Props(Open(), 1, 0, 0);
        // 18pt at 120 dpi is 30 px; the font height is its rounded negative, -30.
        double size = Dpi * 18.0 / 72;
        Assert.Equal(new object[] { size, -(int)(size + 0.5), 700, (byte)1, (byte)1, (byte)1, (byte)1, 1, 300, "Georgia", "Wingdings" },
            new object[] { r.dSize, r.lf.lfHeight, r.lf.lfWeight, r.lf.lfItalic, r.lf.lfUnderline, r.lf.lfStrikeOut, r.lf.lfCharSet,
                r.nCaps, r.nSpacing, new string(r.lf.lfFaceName), new string(r.symbolFace) });
        // Colours come out as 0xAABBGGRR with full alpha: red FF0000 is 0xFF0000FF, yellow
        // 0xFF00FFFF; the system-dot outline gives style 2, and 12700 EMU at 120 dpi, about 1.67
        // px, rounds to 2.
        Assert.Equal(new object[] { 0xFF0000FFu, 0xFF00FFFFu, 1, 2u, (int)(Dpi * 12700 / 914400.0 + 0.5), 0xFF00FF00u },
            new object[] { r.brush.color, r.highlightColor, r.bHighlight, r.pen.lopnStyle, r.pen.lopnWidthX, r.pen.lopnColor });
    }

    [Fact]
    public void RunOverridesStyleThemeFontsResolveHyperlinkTakesThemeColour()
    {
        var pptx = Open();
        var title = Props(pptx, 0, 0, 0);
        // 20pt and bold come from the run; the title style's +mj-lt resolves to Calibri Light.
        Assert.Equal(new object[] { Dpi * 20.0 / 72, 700, "Calibri Light" }, new object[] { title.dSize, title.lf.lfWeight, new string(title.lf.lfFaceName) });
        var two = Props(pptx, 1, 1, 0);
        // 24pt and +mn-lt come from body level 2; the gradient's stops become palette entries red
        // and blue, and 5400000 sixty-thousandths of a degree give 90.
        Assert.Equal(new object[] { Dpi * 24.0 / 72, "Calibri", 2, 0xFF0000FFu, 0xFFFF0000u, 90 }, new object[] { two.dSize,
            new string(two.lf.lfFaceName), two.brush.colorCount, two.brush.dwPalette[0], two.brush.dwPalette[1], two.brush.linAng });
        var link = Props(pptx, 1, 1, 1);
        // Small caps give 2; the hyperlink run gets colour 0xFFFF0000 and an underline though its
        // properties set neither.
        Assert.Equal(new object[] { 2, 0xFFFF0000u, (byte)1 }, new object[] { link.nCaps, link.brush.color, link.lf.lfUnderline });
    }

    [Fact]
    public void OutlineWithoutFillIsANullPenAndWidthIsAtLeastOnePixel()
    {
        var pptx = Open();
        var none = Props(pptx, 2, 0, 0);
        var dashes = Props(pptx, 2, 0, 1);
        // A no-fill outline gives pen style 5; its 100 EMU width, far under a pixel, is raised to
        // 1; large dash-dot-dot gives style 4.
        Assert.Equal(new object[] { 5u, 1, 4u }, new object[] { none.pen.lopnStyle, none.pen.lopnWidthX, dashes.pen.lopnStyle });
    }

    [Fact]
    public void AllRunTextsOfTheSlideAreCollected()
    {
        var pptx = Open();
        CollectRunTexts(pptx, pptx.MyPptxSlide.PptxSlidePart);
        // Texts come in document order, shape by shape and run by run.
        Assert.Equal(new[] { "Title", "One", "Two", "Link", "中文", "abc" }, pptx.AllRunTexts);
    }

    [Fact]
    public void FullWidthTextIsToldFromHalfWidth()
    {
        fixed (char* s = "a中")
        {
            // The length argument decides: 'a' alone is half width, with 中 included it is full
            // width, and null gives 0.
            Assert.Equal(new[] { 0, 1, 0 }, new[] { IsFullWidthText(s, 1), IsFullWidthText(s, 2), IsFullWidthText(null, 2) });
        }
    }

    [Fact]
    public void Utf16BuffersAreCopiedAndSearched()
    {
        char* buf = stackalloc char[6];
        // Filled with x so any character left unwritten shows.
        for (int i = 0; i < 6; i++) buf[i] = 'x';
        // With room for 4, only three characters are copied and the fourth slot is overwritten.
        Assert.Equal(1, CopyTextToBuffer(buf, 4, "abcdef"));
        Assert.Equal("abc", new string(buf, 0, 3));
        Assert.NotEqual('d', buf[3]);
        CopyToBuffer(buf, 6, "de");
        // new string(char*) reads to the first NUL, so this shows a terminator written after de.
        Assert.Equal("de", new string(buf));
        fixed (char* s = "a,b,c", empty = "")
        {
            // FindChar gives the first comma at or after the start, -1 past the end; FindLastChar
            // searching back from 4 or 2 finds 3 or 1, and from 5, the length, gives -1.
            Assert.Equal(new[] { 1, 3, -1, 3, 1, -1 }, new[] { FindChar(s, ',', 0), FindChar(s, ',', 2), FindChar(s, ',', 5),
                FindLastChar(s, ',', 0, 4), FindLastChar(s, ',', 0, 2), FindLastChar(s, ',', 0, 5) });
            // Null and empty both count as empty.
            Assert.Equal(new[] { 1, 1, 0 }, new[] { IsEmptyString(null), IsEmptyString(empty), IsEmptyString(s) });
        }
    }
}
