using PptxWindows;

internal partial class Module1
{
    // a:duotone on a bitmap: each pixel's grey level blends color1 (dark end) to color2 (light end).
    // Colours come as 0xAABBGGRR; the pixels are 0x00BBGGRR.
    internal static unsafe int ApplyDuotone(_BITMAPHANDLE* pBitmap, uint color1, uint color2)
    {
        int iResult = PegConstants.SUCCESS;
        uint pixel, grey, color;
        int row, col, shift;

        for (row = 0; row < pBitmap->Height; row++)
        {
            for (col = 0; col < pBitmap->Width; col++)
            {
                pixel = L_GetPixelColor(pBitmap, row, col);
                // Rec. 601 weights in thousandths on R (low byte), G and B; the +500 rounds. Black
                // gives 0 and white 255.
                grey = ((pixel & 0xFF) * 299 + ((pixel >> 8) & 0xFF) * 587 + ((pixel >> 16) & 0xFF) * 114 + 500) / 1000;
                color = 0;
                // Only the three colour bytes blend, so the colours' alpha is dropped. The +127
                // rounds. Grey 0 gives color1 and grey 255 gives color2.
                for (shift = 0; shift < 24; shift += 8)
                    color |= ((((color1 >> shift) & 0xFF) * (255 - grey) + ((color2 >> shift) & 0xFF) * grey + 127) / 255) << shift;
                iResult = L_PutPixelColor(pBitmap, row, col, color);
                if (iResult != PegConstants.SUCCESS)
                    return (iResult);
            }
        }
        return (iResult);
    }
}
