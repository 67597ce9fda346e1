using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Presentation;
using PptxWindows;
using System.Linq;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;

// Colours and fills to brushes. Colours are 0xAABBGGRR. Deck.Theme: dk1 000000, lt1 FFFFFF,
// dk2 1F497D, lt2 EEECE1, accent1 4F81BD, accent2 C0504D; fill style 1 solid phClr, 2 a gradient of phClr
// (lumMod 50% at 0, plain at 100%). This deck's master maps bg1 -> dk1 and tx1 -> lt1.
public unsafe class ColorTests
{
    internal static Pptx Open(params OpenXmlElement[] shapes)
    {
        var master = Deck.Master();
        master.ColorMap.Background1 = A.ColorSchemeIndexValues.Dark1;
        master.ColorMap.Text1 = A.ColorSchemeIndexValues.Light1;
        var doc = Deck.Create(Deck.Theme(), master, null, Deck.Slide(shapes));
        var pptx = new Pptx { PptxDoc = doc };
        pptx.MyPptxSlide.PptxSlidePart = doc.PresentationPart.SlideParts.First();
        pptx.MyPptxSlide.PptxSlideMasterPart = pptx.MyPptxSlide.PptxSlidePart.SlideLayoutPart.SlideMasterPart;
        Module1.CopyPptxOptions(pptx.Options, null);
        return pptx;
    }

    internal static A.SchemeColor Scheme(A.SchemeColorValues val, params OpenXmlElement[] mods) => new A.SchemeColor(mods) { Val = val };

    // Each shape filled solid with one colour; GetSolidFillBrush gives each one its colour.
    static uint[] SolidColours(params OpenXmlElement[] colours)
    {
        var pptx = Open(colours.Select((c, i) => Deck.Box((uint)i + 2, 0, 0, 1, 1, new A.SolidFill(c))).ToArray());
        return pptx.MyPptxSlide.PptxSlidePart.Slide.Descendants<A.SolidFill>().Select(f => Solid(pptx, f)).ToArray();
    }

    static uint Solid(Pptx pptx, A.SolidFill fill)
    {
        var brush = new _MYPPTXBRUSH();
        Module1.GetSolidFillBrush(pptx, fill, null, &brush);
        return brush.color;
    }

    [Fact]
    public void SolidFillsComeOutAsAabbggrr()
    {
        Assert.Equal(new uint[] {
                0x7F0080FF, // FF8000 at alpha 50%: 0.5*255 = 127
                0xFFFF6600, // scRGB 0/40/100%: 40000*255/100000 = 102
                0xFF007FFF, // hsl(30°, 100%, 50%): R 255, G 0.5*255 = 127, B 0
                0xFF0B86B8, // dkGoldenrod B8860B
                0xFFD7B395, // accent1 lumMod 60% lumOff 40%: L .5255*.6+.4 = .7153 (S .4545, H .5909) -> 95B3D7
                0xFFD77800, // system highlight: GetSysColor(13) = RGB(0, 120, 215)
            },
            SolidColours(new A.RgbColorModelHex(new A.Alpha { Val = 50000 }) { Val = "FF8000" },
                new A.RgbColorModelPercentage { RedPortion = 0, GreenPortion = 40000, BluePortion = 100000 },
                new A.HslColor { HueValue = 1800000, SatValue = 100000, LumValue = 50000 },
                new A.PresetColor { Val = A.PresetColorValues.DarkGoldenrod },
                Scheme(A.SchemeColorValues.Accent1, new A.LuminanceModulation { Val = 60000 }, new A.LuminanceOffset { Val = 40000 }),
                new A.SystemColor { Val = A.SystemColorValues.Highlight, LastColor = "3399FF" }));
        Assert.Equal(0xFFD77800u, Module1.GetOuterShadowColor(null, new A.OuterShadow(new A.SystemColor { Val = A.SystemColorValues.Highlight })));
    }

    [Fact]
    public void ThemeColoursComeOutAsAabbggrr()
    {
        // the theme form (Color2Type): hsl(30°, 100%, 50%) and hex as in the solid fills
        Assert.Equal(new uint[] { 0xFF007FFF, 0xFF4D50C0 }, new A.Color2Type[] { new A.Dark1Color(new A.HslColor { HueValue = 1800000, SatValue = 100000, LumValue = 50000 }),
            new A.Accent2Color(new A.RgbColorModelHex { Val = "C0504D" }) }.Select(Module1.GetColor2TypeRgb));
    }

    [Fact]
    public void SchemeColoursGoThroughTheMastersColourMap()
    {
        Assert.Equal(new uint[] { 0xFF000000, 0xFFFFFFFF, 0xFFE1ECEE, 0xFF7D491F },
            SolidColours(Scheme(A.SchemeColorValues.Background1), Scheme(A.SchemeColorValues.Text1),
                Scheme(A.SchemeColorValues.Background2), Scheme(A.SchemeColorValues.Dark2)));
    }

    [Fact]
    public void SchemeColourModifiersAndAlpha()
    {
        var pptx = Open();
        pptx.MyPptxSlide.PptxSlideMasterPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent3Color.RgbColorModelHex.Val = "FF0000";
        Assert.Equal(new uint[] {
                0xFFDEC0A7, // tint 50%: c + (255-c)/2 = A7 C0 DE
                0xFF5E4027, // shade 50%: c/2 = 27 40 5E
                0x3FBD814F, // alpha 25%: 0.25*255 = 63
                0xFF00007F, // pure red at lumMod 50%: hue 0 (not 1), L .25 -> R .5*255
            },
            new[] { Scheme(A.SchemeColorValues.Accent1, new A.Tint { Val = 50000 }), Scheme(A.SchemeColorValues.Accent1, new A.Shade { Val = 50000 }),
                Scheme(A.SchemeColorValues.Accent1, new A.Alpha { Val = 25000 }), Scheme(A.SchemeColorValues.Accent3, new A.LuminanceModulation { Val = 50000 }) }
            .Select(c => Module1.GetSchemeColor(pptx, c, c)));
    }

    [Fact]
    public void AnUnknownOrMissingPresetIsOpaqueBlack()
    {
        var unknown = new A.PresetColor();
        unknown.SetAttribute(new OpenXmlAttribute("val", "", "notAColour"));
        Assert.Equal(new uint[] { 0xFF000000, 0xFF000000, 0xFF00FF00 },
            new[] { unknown, new A.PresetColor(), new A.PresetColor { Val = A.PresetColorValues.Lime } }.Select(Module1.GetPresetColor));
    }
}
