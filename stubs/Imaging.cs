// Stand-in for the records of the native imaging library and of Win32/the C runtime that the
// project's externs name. Only the fields the project reads are spelled out; the rest are opaque.
// _BITMAPHANDLE shares its layout with stubs/native/pptxnative.c.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal unsafe struct _BITMAPHANDLE
{
    public int Width;
    public int Height;
    public uint uBitsPerPixel;
    public int BytesPerLine;
    public byte* Data;
    public byte* Region;
}

[StructLayout(LayoutKind.Sequential)]
internal struct L_RECTD { public double x; public double y; public double width; public double height; }

[StructLayout(LayoutKind.Sequential)]
internal struct L_POINTD { public double x; public double y; }

[StructLayout(LayoutKind.Sequential)]
internal struct L_MATRIX { public double m11, m12, m21, m22, offsetX, offsetY; }

internal enum L_LEADResourceDirectory { LEAD_RESOURCE_DIRECTORY_DEFAULT = 0 }

internal enum L_MEMORY_COMMAND { MEMORY_COMMAND_DEFAULT = 0 }

internal enum RESOURCE_TYPE { RESOURCE_CLASS = 0 }

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal unsafe struct tagLOGFONTW
{
    public int lfHeight, lfWidth, lfEscapement, lfOrientation, lfWeight;
    public byte lfItalic, lfUnderline, lfStrikeOut, lfCharSet, lfOutPrecision, lfClipPrecision, lfQuality, lfPitchAndFamily;
    public fixed char lfFaceName[32];
}

[StructLayout(LayoutKind.Sequential)]
internal struct tagLOGPEN { public uint lopnStyle; public int lopnWidthX; public int lopnWidthY; public uint lopnColor; }

[StructLayout(LayoutKind.Sequential)]
internal struct tagLOGBRUSH { public uint lbStyle; public uint lbColor; public ulong lbHatch; }

[StructLayout(LayoutKind.Sequential)]
internal struct _SYSTEMTIME { public ushort wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds; }

[StructLayout(LayoutKind.Sequential)]
internal struct tagRGBQUAD { public byte rgbBlue, rgbGreen, rgbRed, rgbReserved; }

/// <summary>
/// Empty in this stub, unlike Win32's EXCEPTION_POINTERS, which holds pointers to an exception
/// record and a context record.
/// </summary>
internal struct _EXCEPTION_POINTERS { }
internal struct __std_exception_data { }
internal struct _s__ThrowInfo { }

namespace std { internal struct nothrow_t { } }

namespace e { internal struct Progress { } }
