using System.Linq;
using DocumentFormat.OpenXml.Drawing;
using PptxWindows;
using Xunit;
using P = DocumentFormat.OpenXml.Presentation;

// Pixels are 0x00BBGGRR; Read puts a 32-bpp pixel's alpha in the top byte.
// Bitmap: black, white, C = R200 G100 B50; grey = (299R + 587G + 114B + 500) / 1000: 0, 255, 124.
public unsafe class PictureTests
{
    const string Ns = " xmlns:a='http://schemas.openxmlformats.org/drawingml/2006/main'";
    /// <summary>
    /// R200 G100 B50 written as 0x00BBGGRR.
    /// </summary>
    const uint C = 0x3264C8;

    static _BITMAPHANDLE Bitmap()
    {
        _BITMAPHANDLE b;
        // A 3 × 1, 24-bpp bitmap. Pixel 0 is not written and reads back as black.
        Assert.Equal(1, Module1.L_CreateBitmap(&b, (uint)sizeof(_BITMAPHANDLE), 0, 3, 1, 24, 0, null, 0, null, 0));
        Module1.L_PutPixelColor(&b, 0, 1, 0xFFFFFF);
        Module1.L_PutPixelColor(&b, 0, 2, C);
        return b;
    }

    /// <summary>
    /// Reads row 0 left to right. Alpha is taken from the fourth byte only at 32 bpp; otherwise the
    /// top byte stays 0.
    /// </summary>
    static uint[] Read(_BITMAPHANDLE* b) => Enumerable.Range(0, b->Width).Select(col => Module1.L_GetPixelColor(b, 0, col)
        | (b->uBitsPerPixel == 32 ? (uint)b->Data[col * 4 + 3] << 24 : 0)).ToArray();

    // The host's part: a slide picture whose blip carries the effects, read back from the deck.
    static (Pptx, P.Picture) Picture(string effects)
    {
        // Built from XML so that the effects sit inside the blip exactly as given.
        var pic = new P.Picture("<p:pic xmlns:p='http://schemas.openxmlformats.org/presentationml/2006/main'" + Ns
            + "><p:nvPicPr><p:cNvPr id='2' name='P'/><p:cNvPicPr/><p:nvPr/></p:nvPicPr><p:blipFill><a:blip>" + effects
            + "</a:blip></p:blipFill><p:spPr/></p:pic>");
        var doc = Deck.Create(Deck.Slide(pic));
        return (new Pptx { PptxDoc = doc }, doc.PresentationPart.SlideParts.First().Slide.Descendants<P.Picture>().First());
    }

    static Blip Blip(string effects) => new Blip("<a:blip" + Ns + ">" + effects + "</a:blip>");

    // Dark end navy (B 128), light end yellow (R, G 255): C's grey 124 gives R, G (255*124+127)/255 = 124, B (128*131+127)/255 = 66.
    const string Duotone = "<a:duotone><a:srgbClr val='000080'/><a:srgbClr val='FFFF00'/></a:duotone>";

    [Fact]
    public void BlipEffectsChangeThePixelsAndReversalFlipsThem()
    {
        var (pptx, pic) = Picture("<a:grayscl/>" + Duotone);
        var brush = new _MYPPTXBRUSH { dwFlags = 1, bHnd = Bitmap() };
        Assert.Equal(1, Module1.ApplyPictureEffects(pic, &brush.bHnd, pptx));
        Assert.Equal(new uint[] { 0x800000, 0x00FFFF, 0x427C7C }, Read(&brush.bHnd));

        // alphaModFix 50%: the bitmap goes to 32 bpp with alpha (1 - 0.5) * 255 = 127.
        Assert.Equal(1, Module1.ApplyBlipEffects(pptx, Blip("<a:alphaModFix amt='50000'/>"), &brush));
        // Reversal mirrors the row, so the first and last pixels swap and the size stays 3 × 1.
        Assert.Equal(1, Module1.ReverseBitmap(&brush.bHnd));
        Assert.Equal(new uint[] { 0x7F427C7C, 0x7F00FFFF, 0x7F800000 }, Read(&brush.bHnd));
        Assert.Equal(new[] { 3, 1 }, new[] { brush.bHnd.Width, brush.bHnd.Height });
    }

    // lum: bright 20% -> (120000 * 2000 / 200000) - 1000 = 200, contrast -40% -> -400;
    // v = (v - 128) * 600 / 1000 + 128 + 200 * 255 / 1000 (51): 0 -> 103, 255 -> 255, C -> R 222 G 163 B 133.
    // biLevel: white where grey * 3 >= 0 + 255 + 124.
    [Theory]
    [InlineData("<a:lum bright='20000' contrast='-40000'/>", 0x676767, 0xFFFFFF, 0x85A3DE)]
    [InlineData("<a:lum contrast='-40000'/>", 0x343434, 0xCCCCCC, 0x5270AB)] // no brightness: 0 -> 52, 255 -> 204, C -> R 171 G 112 B 82
    [InlineData("<a:grayscl/>", 0, 0xFFFFFF, 0x7C7C7C)]
    [InlineData("<a:biLevel thresh='50000'/>", 0, 0xFFFFFF, 0)]
    [InlineData("<a:clrChange useA='0'><a:clrFrom><a:srgbClr val='FFFFFF'/></a:clrFrom><a:clrTo><a:srgbClr val='00FF00'/></a:clrTo></a:clrChange>", 0, 0x00FF00, C)]
    // With alpha (useA defaults to true): to 32 bpp, the changed pixel takes clrTo's alpha 0.4 * 255 = 102.
    [InlineData("<a:clrChange><a:clrFrom><a:srgbClr val='FFFFFF'/></a:clrFrom><a:clrTo><a:srgbClr val='00FF00'><a:alpha val='40000'/></a:srgbClr></a:clrTo></a:clrChange>", 0xFF000000, 0x6600FF00, 0xFF000000 | C)]
    // alpha 80% raised by an alphaOff of 30% stops at 100% (255), not wrapping past it.
    [InlineData("<a:clrChange><a:clrFrom><a:srgbClr val='FFFFFF'/></a:clrFrom><a:clrTo><a:srgbClr val='00FF00'><a:alpha val='80000'/><a:alphaOff val='30000'/></a:srgbClr></a:clrTo></a:clrChange>", 0xFF000000, 0xFF00FF00, 0xFF000000 | C)]
    [InlineData("<a:clrChange><a:clrFrom><a:srgbClr val='FFFFFF'/></a:clrFrom><a:clrTo><a:sysClr val='highlight'/></a:clrTo></a:clrChange>", 0xFF000000, 0xFFD77800, 0xFF000000 | C)]
    // A colour the bitmap lacks changes no pixel; alpha still comes from clrTo (255).
    [InlineData("<a:clrChange><a:clrFrom><a:srgbClr val='123456'/></a:clrFrom><a:clrTo><a:srgbClr val='00FF00'/></a:clrTo></a:clrChange>", 0xFF000000, 0xFFFFFFFF, 0xFF000000 | C)]
    // Left out: lum without values, duotone of one colour.
    [InlineData("<a:lum/>", 0, 0xFFFFFF, C)]
    [InlineData("<a:duotone><a:srgbClr val='000080'/></a:duotone>", 0, 0xFFFFFF, C)]
    public void PictureEffect(string effects, uint p0, uint p1, uint p2)
    {
        var (pptx, pic) = Picture(effects);
        var b = Bitmap();
        // Each effect string is applied to a fresh bitmap, and success is 1.
        Assert.Equal(1, Module1.ApplyPictureEffects(pic, &b, pptx));
        Assert.Equal(new[] { p0, p1, p2 }, Read(&b));
    }

    [Fact]
    public void BrushEffectsNeedTheFlagAndTwoDuotoneColours()
    {
        var brush = new _MYPPTXBRUSH { bHnd = Bitmap() };
        // Without flag 1 the blip effects leave the pixels alone, yet the call still returns 1.
        Assert.Equal(1, Module1.ApplyBlipEffects(new Pptx(), Blip(Duotone + "<a:alphaModFix amt='50000'/>"), &brush));
        Assert.Equal(new uint[] { 0, 0xFFFFFF, C }, Read(&brush.bHnd));

        brush.dwFlags = 1;
        // With the flag set, a duotone of one colour still changes nothing.
        Assert.Equal(1, Module1.ApplyBlipEffects(new Pptx(), Blip("<a:duotone><a:srgbClr val='000080'/></a:duotone>"), &brush));
        Assert.Equal(new uint[] { 0, 0xFFFFFF, C }, Read(&brush.bHnd));
    }

    [Fact]
    public void LibraryErrorsArePassedBack()
    {
        // A handle without pixel data: the library answers -13.
        var brush = new _MYPPTXBRUSH { dwFlags = 1, bHnd = new _BITMAPHANDLE { Width = 1, Height = 1, uBitsPerPixel = 24 } };
        var (pptx, pic) = Picture("<a:grayscl/>");
        Assert.Equal(-13, Module1.ApplyPictureEffects(pic, &brush.bHnd, pptx));
        Assert.Equal(-13, Module1.ApplyBlipEffects(pptx, Blip(Duotone), &brush));
        Assert.Equal(-13, Module1.ReverseBitmap(&brush.bHnd));
    }
}
