internal partial class Module1
{
    internal static unsafe int wv(_BITMAPHANDLE* pBitmap, uint color1, uint color2) { throw new System.NotImplementedException(); }
}
