/*
 * Checks that slide lookup skips hidden slides and numbers pages by visible slides only, and that
 * options copied from a null pointer fall back to page 1 at 96 DPI. Open builds three slides whose
 * first box X offsets are 1, 0 and 3, so each returned slide can be told apart.
 */
using DocumentFormat.OpenXml;
using PptxWindows;
using System.Linq;
using Xunit;

public unsafe class VisibleSlidesTests
{
    static Pptx Open(int hiddenSecond)
    {
        var hidden = Deck.Slide(Deck.Box(2, 0, 0, 10, 10));
        // The middle slide is hidden only for a nonzero argument.
        if (hiddenSecond != 0) hidden.Show = false;
        return new Pptx { PptxDoc = Deck.Create(Deck.Slide(Deck.Box(2, 1, 0, 10, 10)), hidden, Deck.Slide(Deck.Box(2, 3, 0, 10, 10))) };
    }

    [Fact]
    public void HiddenSlidesAreSkippedAndPagesCountVisibleSlides()
    {
        var pptx = Open(1);
        var options = new _PPTXOPTIONS { bEnabled = 1, dPageWidth = 960, dPageHeight = 720, nPageNumber = 2, nXResolution = 150, nYResolution = 120 };
        Module1.CopyPptxOptions(pptx.Options, &options);
        Assert.Equal(new object[] { 1, 960.0, 720.0, 2u, 150u, 120u },
            new object[] { pptx.Options.bEnabled, pptx.Options.dPageWidth, pptx.Options.dPageHeight, pptx.Options.uPageNumber, pptx.Options.uXResolution, pptx.Options.uYResolution });

        Assert.Equal(2, Module1.CountVisibleSlides(pptx));
        // With the middle slide hidden, visible page 2 is the third slide, offset 3.
        var page2 = Module1.GetVisibleSlidePart(pptx, &options);
        Assert.Equal(3L, page2.Slide.Descendants<DocumentFormat.OpenXml.Drawing.Offset>().First().X.Value);
        options.nPageNumber = 3;
        // Page 3 is past the two visible slides.
        Assert.Null(Module1.GetVisibleSlidePart(pptx, &options));
    }

    [Fact]
    public void MissingOptionsGivePageOneAt96Dpi()
    {
        var pptx = Open(0);
        Module1.CopyPptxOptions(pptx.Options, null);
        Assert.Equal(new object[] { 0, 1u, 96u, 96u }, new object[] { pptx.Options.bEnabled, pptx.Options.uPageNumber, pptx.Options.uXResolution, pptx.Options.uYResolution });
        Assert.Equal(3, Module1.CountVisibleSlides(pptx));
        var options = new _PPTXOPTIONS { nPageNumber = (int)pptx.Options.uPageNumber };
        // Page 1 resolves to the first slide, offset 1.
        Assert.Equal(1L, Module1.GetVisibleSlidePart(pptx, &options).Slide.Descendants<DocumentFormat.OpenXml.Drawing.Offset>().First().X.Value);
    }
}
