using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Presentation;
using PptxWindows;
using System.Linq;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;

// Fills to brushes, on ColorTests' deck (colours 0xAABBGGRR; accent1 4F81BD, accent2 C0504D).
public unsafe class FillTests
{
    /// <summary>
    /// Builds a line connector. Each fill is appended to spPr after the preset geometry. A shape
    /// style is added only when a fill reference is given, so null means the connector has no
    /// style.
    /// </summary>
    static ConnectionShape Cxn(A.FillReference fillRef, params OpenXmlElement[] fill)
    {
        var cxn = new ConnectionShape(new NonVisualConnectionShapeProperties(new NonVisualDrawingProperties { Id = 2U, Name = "" },
            new NonVisualConnectorShapeDrawingProperties(), new ApplicationNonVisualDrawingProperties()),
            new ShapeProperties(new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Line }));
        foreach (var f in fill) cxn.ShapeProperties.AppendChild(f);
        if (fillRef != null) cxn.AppendChild(new ShapeStyle(fillRef));
        return cxn;
    }

    /// <summary>
    /// Opens the deck and reads each connector's brush in document order. grpSpPr is the group
    /// whose fill a grpFill takes; null means there is no enclosing group.
    /// </summary>
    static _MYPPTXBRUSH[] Brushes(GroupShapeProperties grpSpPr, params ConnectionShape[] shapes)
    {
        var pptx = ColorTests.Open(shapes);
        return pptx.MyPptxSlide.PptxSlidePart.Slide.Descendants<ConnectionShape>().Select(s =>
        {
            var brush = new _MYPPTXBRUSH();
            Module1.GetConnectionShapeBrush(pptx, s, &brush, grpSpPr);
            return brush;
        }).ToArray();
    }

    // Red (alpha 50%) at 0, lime at 30%, accent1 at 100%; 45°.
    static A.GradientFill Gradient() => new A.GradientFill(new A.GradientStopList(
        new A.GradientStop(new A.RgbColorModelHex(new A.Alpha { Val = 50000 }) { Val = "FF0000" }) { Position = 0 },
        new A.GradientStop(new A.PresetColor { Val = A.PresetColorValues.Lime }) { Position = 30000 },
        new A.GradientStop(ColorTests.Scheme(A.SchemeColorValues.Accent1)) { Position = 100000 }),
        new A.LinearGradientFill { Angle = 2700000 });

    /// <summary>
    /// accent2 C0504D comes back as 0xFF4D50C0.
    /// </summary>
    static A.SolidFill Accent2() => new A.SolidFill(ColorTests.Scheme(A.SchemeColorValues.Accent2));

    /// <summary>
    /// Flattens count palette entries followed by count positions into one array, in the layout of
    /// Gradient3.
    /// </summary>
    static object[] Stops(uint* palette, double* position, int count) =>
        Enumerable.Range(0, count).Select(i => (object)palette[i]).Concat(Enumerable.Range(0, count).Select(i => (object)position[i])).ToArray();

    /// <summary>
    /// Expected stops of Gradient(). Palette entries are 0xAABBGGRR, so accent1 4F81BD becomes
    /// 0xFFBD814F. The first stop's 50% alpha does not appear here; it is in dwAlpha.
    /// </summary>
    static object[] Gradient3 = { 0xFF0000FFu, 0xFF00FF00u, 0xFFBD814Fu, 0.0, 0.3, 1.0 };

    [Fact]
    public void FillsBecomeBrushes()
    {
        var b = Brushes(new GroupShapeProperties(Accent2()),
            Cxn(null, new A.SolidFill(new A.RgbColorModelHex { Val = "00B050" })),
            Cxn(null, Gradient()),
            Cxn(null, new A.PatternFill(new A.ForegroundColor(new A.PresetColor { Val = A.PresetColorValues.Lime }),
                new A.BackgroundColor(new A.SystemColor { Val = A.SystemColorValues.Highlight })) { Preset = A.PresetPatternValues.DarkVertical }),
            Cxn(null, new A.GroupFill()),
            Cxn(new A.FillReference(new A.RgbColorModelHex { Val = "C0504D" }) { Index = 1 }),
            Cxn(new A.FillReference(new A.RgbColorModelHex { Val = "C0504D" }) { Index = 1 }, new A.NoFill()));
        // Solid 00B050: status 0 and colour 0xFF50B000.
        Assert.Equal(new object[] { 0, 0xFF50B000 }, new object[] { b[0].status, b[0].color });
        // Pinned so the fixed-size palette and position arrays can be read through a pointer.
        fixed (_MYPPTXBRUSH* g = &b[1])
        {
            // Angle 2700000 / 60000 = 45°. color is the first stop. The 50% alpha is stored as 127
            // in dwAlpha[0].
            Assert.Equal(new object[] { 0, 1, 3, 45, 0xFF0000FFu, 127u }, new object[] { g->status, g->dwTextureReady, g->colorCount, g->linAng, g->color, g->dwAlpha[0] });
            Assert.Equal(Gradient3, Stops(g->dwPalette, g->dPosition, 3));
        }
        // back colour: GetSysColor(13) = RGB(0, 120, 215), opaque like the other colours
        Assert.Equal(new object[] { 2, 1, 0xFF00FF00, 0xFFD77800u }, new object[] { b[2].status, b[2].patternValue, b[2].color, b[2].backColor });
        // grpFill takes its colour from the group properties passed to Brushes, here accent2.
        Assert.Equal(0xFF4D50C0, b[3].color);
        // A fill reference with index 1 and no own fill gives a solid brush (not a texture) in the
        // reference's colour.
        Assert.Equal(new object[] { 0, 0, 0xFF4D50C0 }, new object[] { b[4].status, b[4].dwTextureReady, b[4].color });
        // An explicit noFill wins over the style's fill reference.
        Assert.Equal(1, b[5].status);
    }

    [Fact]
    public void NoFillVersusNoneGiven()
    {
        // grpFill with no group, no fill at all, and a fill reference with index 0 all give status
        // 1.
        var b = Brushes(null, Cxn(null), Cxn(null, new A.GroupFill()), Cxn(new A.FillReference(ColorTests.Scheme(A.SchemeColorValues.Accent2)) { Index = 0 }));
        Assert.Equal(new[] { 1, 1, 1 }, b.Select(x => x.status));
        var pptx = ColorTests.Open();
        _MYPPTXBRUSH none, noFill, dspNoFill;
        // Group properties without any fill give status 0 with opaque white. noFill gives status 1
        // in both the Presentation and the Office.Drawing namespaces.
        Module1.GetGroupFillBrush(pptx, new GroupShapeProperties(), &none);
        Module1.GetGroupFillBrush(pptx, new GroupShapeProperties(new A.NoFill()), &noFill);
        Module1.GetGroupFillBrush(pptx, new DocumentFormat.OpenXml.Office.Drawing.GroupShapeProperties(new A.NoFill()), &dspNoFill);
        Assert.Equal(new object[] { 0xFFFFFFFFu, 0, 1, 1 }, new object[] { none.color, none.status, noFill.status, dspNoFill.status });
    }

    [Fact]
    public void PatternFamiliesGiveTheHatchStyle()
    {
        var pptx = ColorTests.Open();
        // Each hatch family maps to one style regardless of weight. Patterns with no family, such
        // as pct50, give 0, the same as horizontal.
        Assert.Equal(new[] { 0, 1, 1, 2, 2, 3, 3, 4, 5, 0 }, new[] { A.PresetPatternValues.LightHorizontal, A.PresetPatternValues.DashedVertical,
                A.PresetPatternValues.NarrowVertical, A.PresetPatternValues.DarkUpwardDiagonal, A.PresetPatternValues.WideUpwardDiagonal,
                A.PresetPatternValues.LightDownwardDiagonal, A.PresetPatternValues.DownwardDiagonal, A.PresetPatternValues.SmallGrid,
                A.PresetPatternValues.DiagonalCross, A.PresetPatternValues.Percent50 }
            .Select(p =>
            {
                var brush = new _MYPPTXBRUSH();
                Module1.GetPatternBrush(pptx, new A.PatternFill(new A.ForegroundColor(new A.PresetColor { Val = A.PresetColorValues.Black }),
                    new A.BackgroundColor(new A.PresetColor { Val = A.PresetColorValues.White })) { Preset = p }, &brush);
                return brush.patternValue;
            }));
        // fgClr and bgClr may be left out: a missing one takes the slide's back colour, as a colour element without a colour does
        var partial = new _MYPPTXBRUSH();
        // Set before the call, because the missing bgClr takes this colour.
        pptx.MyPptxSlide.clBackColor = 0xFF123456;
        Module1.GetPatternBrush(pptx, new A.PatternFill(new A.ForegroundColor(new A.PresetColor { Val = A.PresetColorValues.Lime })) { Preset = A.PresetPatternValues.Cross }, &partial);
        Assert.Equal(new[] { 0xFF00FF00u, 0xFF123456u }, new[] { partial.color, partial.backColor });
    }

    [Fact]
    public void ThemeGradientTakesTheFillReferenceColourForPhClr()
    {
        // fill style 2 with tx1 (-> lt1 FFFFFF) at alpha 25% (0x3F): phClr lumMod 50% is grey 7F, then white.
        var b = Brushes(null, Cxn(new A.FillReference(ColorTests.Scheme(A.SchemeColorValues.Text1, new A.Alpha { Val = 25000 })) { Index = 2 }))[0];
        // Index 2 selects the theme's gradient fill style: two stops at 90°.
        Assert.Equal(new object[] { 1, 2, 90 }, new object[] { b.dwTextureReady, b.colorCount, b.linAng });
        Assert.Equal(new object[] { 0x3F7F7F7Fu, 0x3FFFFFFFu, 0.0, 1.0 }, Stops(b.dwPalette, b.dPosition, 2));
    }

    // bg2 -> lt2 EEECE1; index 2 names the theme's gradient fill style, 0 no fill.
    [Fact]
    public void BackgroundReference()
    {
        var pptx = ColorTests.Open();
        var slide = pptx.MyPptxSlide.PptxSlidePart.Slide;
        // Background style indices from 1001 upward name the background fill styles. Here bg2
        // EEECE1 gives 0xFFE1ECEE.
        slide.CommonSlideData.PrependChild(new Background(new BackgroundStyleReference(ColorTests.Scheme(A.SchemeColorValues.Background2)) { Index = 1001 }));
        var brushes = new[] { slide.CommonSlideData.Background.BackgroundStyleReference,
                new BackgroundStyleReference(new A.RgbColorModelHex { Val = "C0504D" }) { Index = 2 },
                new BackgroundStyleReference(new A.PresetColor { Val = A.PresetColorValues.Red }) { Index = 0 } }
            .Select(r => { var brush = new _MYPPTXBRUSH(); Module1.GetBackgroundStyleBrush(pptx, r, &brush); return brush; }).ToArray();
        // Index 2 gives a gradient brush whose colour is C0504D. Index 0 gives status 1 but still
        // keeps the red colour.
        Assert.Equal(new object[] { 0, 0, 0xFFE1ECEE, 0, 1, 0xFF4D50C0, 1, 0xFF0000FF },
            new object[] { brushes[0].status, brushes[0].dwTextureReady, brushes[0].color, brushes[1].status,
                brushes[1].dwTextureReady, brushes[1].color, brushes[2].status, brushes[2].color });
    }

    [Fact]
    public void ShapeGradientsFillTheShape()
    {
        // This box has no fill of its own, so its gradient comes from the style's fill reference
        // with index 2.
        var styled = Deck.Box(3, 0, 0, 1, 1);
        styled.AppendChild(new ShapeStyle(new A.FillReference(ColorTests.Scheme(A.SchemeColorValues.Accent2)) { Index = 2 }));
        var noAngle = Gradient();
        // Removing the angle must not stop the gradient from converting; the result is still 1.
        noAngle.GetFirstChild<A.LinearGradientFill>().Angle = null;
        var pptx = ColorTests.Open(Deck.Box(2, 0, 0, 1, 1, Gradient()), styled, Deck.Box(4, 0, 0, 1, 1, Accent2()), Deck.Box(5, 0, 0, 1, 1, noAngle));
        var shapes = pptx.MyPptxSlide.PptxSlidePart.Slide.Descendants<Shape>().ToArray();
        var s = new _MYSHAPE[4];
        // status is preset to 1 for every shape, and shapes are taken in document order. Pinning
        // is needed to pass each array element by pointer.
        var results = Enumerable.Range(0, 4).Select(i => { s[i].status = 1; fixed (_MYSHAPE* p = &s[i]) return Module1.ConvertShapeGradient(pptx, null, shapes[i], p); }).ToArray();
        // The solid-filled box gives 0: it has no gradient to convert.
        Assert.Equal(new[] { 1, 1, 0, 1 }, results);
        fixed (_MYSHAPE* p = s)
        {
            // Angle 2700000 comes back as 45.0 degrees.
            Assert.Equal(new object[] { 3, 45.0 }, new object[] { p[0].colorCount, p[0].objAngle });
            Assert.Equal(Gradient3, Stops(p[0].dwPalette, p[0].dPosition, 3));
            // accent2 C0504D (H .0043 S .4772 L .5275) at lumMod 50%: L .2637 -> 63 24 23, then accent2 itself.
            Assert.Equal(new object[] { 2, 90.0, 0xFF232463u, 0xFF4D50C0u, 0.0, 1.0 },
                new object[] { p[1].colorCount, p[1].objAngle }.Concat(Stops(p[1].dwPalette, p[1].dPosition, 2)));
        }
    }
}
