/*
 * Declares the static state and native entry points through which managed code reaches unmanaged
 * drawing, bitmap, matrix, memory, string and C++ runtime routines. There are no managed method
 * bodies here, so all behavior lives in native code. The pinned static fields give native code
 * stable addresses for progress values, counters, a flag and a block of exit-time function
 * pointers. The drawing calls pass one Engine pointer through creation, pen, brush, font, path and
 * text calls. Pens, brushes, fonts, paths and string paths each have a matching free or delete
 * declaration, and the C++ allocation routines come in new/delete and array/array pairs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;
using ltdrw;

internal partial class Module1 {
    /// <summary>
    /// Each static here carries FixedAddressValueType, so the runtime keeps the field at one
    /// address for the life of the application domain. Native code may hold a pointer to it.
    /// Without the attribute, the field's address is not guaranteed to stay the same between calls.
    /// </summary>
    [FixedAddressValueType]
    internal static e.Progress progressA;
    [FixedAddressValueType]
    internal static int valueA;
    [FixedAddressValueType]
    internal static e.Progress progressB;
    [FixedAddressValueType]
    internal static int valueB;
    [FixedAddressValueType]
    internal static e.Progress progressC;
    [FixedAddressValueType]
    internal static bool flag;
    [FixedAddressValueType]
    internal static e.Progress progressD;
    /// <summary>
    /// Points into a block of parameterless native function pointers. Together with
    /// __onexitbegin_app_domain, it bounds that block.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// nativePointer is untyped, so any reader must cast it to the element type it actually holds
    /// before dereferencing.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* nativePointer;
    [FixedAddressValueType]
    internal static int nativeCount;
    /// <summary>
    /// An unsigned count kept alongside the begin and end pointers of the exit block; it is a
    /// separate field, not computed from them.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Reverses EncodePointer: a value that EncodePointer produced in the same process decodes back
    /// to the original pointer. Decoding a pointer that was never encoded yields an unrelated
    /// value. The reliability contract lets the call run inside constrained execution regions with
    /// the promise not to corrupt state.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint="DecodePointer")]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* DecodePointer(void* _Ptr);
    /// <summary>
    /// Mixes a pointer with a per-process secret, so the stored value can't be used as an address
    /// directly. An encoded value must go through DecodePointer before anything calls through it.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint="EncodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* EncodePointer(void* _Ptr);
    /// <summary>
    /// Returns a raw wide-string pointer rather than a managed string, so the caller reads it in
    /// place up to its terminating null.
    /// </summary>
    [DllImport("wshom.ocx", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* L_IntGetResourceDirectory(L_LEADResourceDirectory p0);
    /// <summary>
    /// The L_Matrix getters each read one double through a pointer to L_MATRIX. If that struct
    /// lives in managed memory, it must be pinned with fixed for the duration of the call.
    /// </summary>
    [DllImport("awt.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double L_Matrix_GetM21(L_MATRIX* p0);
    /// <summary>
    /// Takes an int and a wide-string pointer as its trailing arguments, the same types that end
    /// L_LocalAlloc, L_LocalAllocInit and L_LocalRealloc.
    /// </summary>
    [DllImport("windeployqtHelper.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void L_LocalFree(void* p0, int p1, char* p2);
    /// <summary>
    /// Like every declaration here without DllImport, this names no library and requests no
    /// SetLastError capture. Marshal.GetLastWin32Error therefore says nothing about this call, and
    /// the int result is the only thing it returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int AddDrawLine(Engine* p0, Pen* p1, double p2, double p3, double p4, double p5);
    /// <summary>
    /// Secure copy: p1 is the destination size in characters, counting the terminating null, and p3
    /// is the most characters to take from p2. It returns zero on success and an error code
    /// otherwise. With a 5-character buffer, copying "abcdef" with count 4 writes "abcd" plus the
    /// null.
    /// </summary>
    [DllImport("system.data.common.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int wcsncpy_s(char* p0, uint p1, char* p2, uint p3);
    /// <summary>
    /// AddDrawRectangle and AddDrawEllipse have identical parameter lists: engine, pen, brush and
    /// four doubles.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int AddDrawRectangle(Engine* p0, Pen* p1, Brush* p2, double p3, double p4, double p5, double p6);
    [DllImport("icmp.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double L_Matrix_GetOffsetY(L_MATRIX* p0);
    /// <summary>
    /// Formats the _SYSTEMTIME at p2 into the buffer p4, which is p5 characters long, using the
    /// picture string p3 or the locale's default when p3 is null. It returns the number of
    /// characters written, including the null, or 0 on failure. Passing p5 as 0 returns the size
    /// needed without writing anything.
    /// </summary>
    [DllImport("oleaut32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetDateFormatW(uint p0, uint p1, _SYSTEMTIME* p2, char* p3, char* p4, int p5);
    /// <summary>
    /// p3 points to L_POINTD values that the native side reads during the call. That memory must
    /// stay at a fixed address until the call returns, for example through fixed or stackalloc.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int AddDrawPolygon(Engine* p0, Pen* p1, Brush* p2, L_POINTD* p3, int p4, int p5);
    /// <summary>
    /// Returns a Brush pointer and also takes a Brush** slot. FreeDrawBrush takes exactly this pair
    /// of types, a Brush* and a Brush**.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Brush* SetDrawBrush(Engine* p0, uint p1, uint p2, uint p3, Brush** p4);
    /// <summary>
    /// Same return-plus-slot shape as SetDrawBrush, with a double as the third value. FreeDrawPen
    /// takes the matching Pen* and Pen**.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Pen* SetDrawPen(Engine* p0, uint p1, uint p2, double p3, Pen** p4, ay* p5);
    /// <summary>
    /// The matrix mutators return void, so they have no way to report failure through a result.
    /// </summary>
    [DllImport("comadmin.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void L_Matrix_RotateAt(L_MATRIX* p0, double p1, double p2, double p3);
    [DllImport("python310.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();
    [DllImport("connect.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void L_Matrix_Translate(L_MATRIX* p0, double p1, double p2);
    /// <summary>
    /// Returns an int and writes a 64-bit value through p2. p2 must therefore point to writable
    /// 64-bit storage.
    /// </summary>
    [DllImport("credwiz.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_ManageMemory(L_MEMORY_COMMAND p0, ulong p1, ulong* p2);
    /// <summary>
    /// Returns a pointer into p0 at the first occurrence of p1, or null when p1 is absent; an empty
    /// p1 returns p0 itself. Searching "a.b.c" for ".b" returns the address of p0's second
    /// character.
    /// </summary>
    [DllImport("shell32.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* wcsstr(char* p0, char* p1);
    [DllImport("ucrtbase.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* p0);
    [DllImport("mfset.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);
    /// <summary>
    /// The search character is marshaled as U2, a 16-bit unsigned value that matches Windows
    /// wchar_t. The result points at the first match in p0 or is null. Searching for the null
    /// character returns the terminator's own address.
    /// </summary>
    [DllImport("lcms46.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* wcschr(char* p0, [MarshalAs(UnmanagedType.U2)] char p1);
    [DllImport("user32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double L_Matrix_GetM12(L_MATRIX* p0);
    [DllImport("ucm.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double L_Matrix_GetM11(L_MATRIX* p0);
    [DllImport("ldifde.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
    /// <summary>
    /// The text is passed as a pointer plus an int, followed by a _DOC_LOGFONT, four doubles, two
    /// uints and two Alignment values. AddDrawTextToCell takes this same tail after its
    /// GraphicsCell pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int AddDrawText(Engine* p0, char* p1, int p2, _DOC_LOGFONT* p3, double p4, double p5, double p6, double p7, uint p8, uint p9, Alignment p10, Alignment p11);
    [DllImport("msvcm80.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* L_LocalRealloc(void* p0, uint p1, int p2, char* p3);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeDrawBrush(Engine* p0, Brush* p1, Brush** p2);
    /// <summary>
    /// p2 holds the tokenizer's position between calls. The first call passes the string in p0, and
    /// each later call passes null in p0 with the same p2 to get the next token. It overwrites
    /// delimiters with nulls, so p0 must be writable. Splitting "a,b" on "," yields "a", then "b",
    /// then null.
    /// </summary>
    [DllImport("msvcr71.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* wcstok_s(char* p0, char* p1, char** p2);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, uint p1);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* L_LocalAllocInit(uint p0, uint p1, int p2, char* p3);
    /// <summary>
    /// Appends p2 to the string already in p0. p1 is the whole buffer size in characters, so the
    /// existing text, the appended text and the null must all fit, or the call returns nonzero. A
    /// 6-character buffer holding "ab" can take "cd" (5 characters with the null) but not "cdef".
    /// </summary>
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int wcscat_s(char* p0, uint p1, char* p2);
    /// <summary>
    /// Copies exception message data from p0, the source, into p1, the destination. Each copy made
    /// this way is later released on its own with __std_exception_destroy.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);
    /// <summary>
    /// Copies all of p2, with its null, into p0, whose size in characters is p1. A source of p1
    /// characters or more fails with a nonzero result instead of being truncated.
    /// </summary>
    [DllImport("locale_Impl", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int wcscpy_s(char* p0, uint p1, char* p2);
    /// <summary>
    /// Parses optional whitespace and a leading number from p0 and stops at the first character
    /// that can't be part of it. "2.5cm" gives 2.5, while "cm" gives 0.0, which can't be told apart
    /// from a real zero.
    /// </summary>
    [DllImport("ALTAGSVR.DLL", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double _wtof(char* p0);
    /// <summary>
    /// Appends at most p3 characters of p2 to p0, whose full size is p1 characters. The combined
    /// text plus its null must still fit.
    /// </summary>
    [DllImport("aepic.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int wcsncat_s(char* p0, uint p1, char* p2, uint p3);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int AddDrawEllipse(Engine* p0, Pen* p1, Brush* p2, double p3, double p4, double p5, double p6);
    /// <summary>
    /// Takes six doubles, the same count as the six getters M11, M12, M21, M22, OffsetX and
    /// OffsetY.
    /// </summary>
    [DllImport("wintypes.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void L_Matrix_Set(L_MATRIX* p0, double p1, double p2, double p3, double p4, double p5, double p6);
    [DllImport("pdhui.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double L_Matrix_GetOffsetX(L_MATRIX* p0);
    /// <summary>
    /// Compares ignoring case and returns a negative, zero or positive int. Only the sign carries
    /// meaning, so test against zero rather than against -1 or 1. "ABC" against "abd" is negative.
    /// </summary>
    [DllImport("sceproxigan.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _wcsicmp(char* p0, char* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeDrawPen(Engine* p0, Pen* p1, Pen** p2);
    [DllImport("IndexedDB.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);
    [DllImport("msctfmonitor.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double L_Matrix_GetM22(L_MATRIX* p0);
    /// <summary>
    /// Returns nothing, so any transformed coordinates come back through the L_POINTD at p1. Copy
    /// the point first if the original values are still needed.
    /// </summary>
    [DllImport("msctfmonitor.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void L_Matrix_TransformPoint(L_MATRIX* p0, L_POINTD* p1);
    /// <summary>
    /// Writes its L_POINTD output through p4, so p4 must point to writable storage for the call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetDrawTextExtent(Engine* p0, char* p1, int p2, _DOC_LOGFONT* p3, L_POINTD* p4);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DeleteArray(void* p0, uint p1);
    [DllImport("atl.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_destroy(__std_exception_data* p0);
    /// <summary>
    /// L_ResourceRemove and L_ResourceAdd have identical parameter lists.
    /// </summary>
    [DllImport("atl90.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void L_ResourceRemove(RESOURCE_TYPE p0, void* p1, int p2, char* p3);
    [DllImport("atlthunk.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void L_ResourceAdd(RESOURCE_TYPE p0, void* p1, int p2, char* p3);
    /// <summary>
    /// The nothrow allocation overloads return null when allocation fails instead of raising a C++
    /// exception, so each result must be checked before use.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* NewArray(uint p0, std.nothrow_t* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, std.nothrow_t* p1);
    /// <summary>
    /// Returns the color of display element p0 packed into a uint, with red in the low byte, then
    /// green, then blue. Pure red is 0x000000FF.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint GetSysColor(int p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(uint p0, std.nothrow_t* p1);
    /// <summary>
    /// Returns nonzero for NaN and zero otherwise. Use it instead of an equality test, because NaN
    /// compared with itself is false.
    /// </summary>
    [DllImport("dnsapi.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int _isnan(double p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DeleteArray(void* p0, std.nothrow_t* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DeleteArray(void* p0);
    /// <summary>
    /// Throwing form of allocation: unlike the nothrow overloads, it reports failure with a C++
    /// exception rather than null.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(uint p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern Color MakeColor(byte p0, byte p1, byte p2, byte p3);
    [DllImport("ocalendr.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_DeleteTempFile(char* p0);
    /// <summary>
    /// Raises a native C++ exception whose object is at p0, described by the throw info at p1.
    /// Control does not come back to the caller by a normal return.
    /// </summary>
    [DllImport("dbutil.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* L_LocalAlloc(uint p0, uint p1, int p2, char* p3);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetDrawOutlineTextMetrics(Engine* p0, _DOC_LOGFONT* p1, FontMetrics* p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void InitEngine(Engine* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int AddDrawBezierToPath(Engine* p0, GraphicsPath* p1, L_POINTD* p2, int p3);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StrokeAndFillDrawPath(Engine* p0, GraphicsPath* p1, Pen* p2, Brush* p3);
    /// <summary>
    /// The bitmap routines here take a pointer to _BITMAPHANDLE. A handle in managed memory must
    /// stay pinned for each call.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_GrayScaleBitmap(_BITMAPHANDLE* p0, int p1);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_PutPixelColor(_BITMAPHANDLE* p0, int p1, int p2, uint p3);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_FlipBitmap(_BITMAPHANDLE* p0);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_ReverseBitmap(_BITMAPHANDLE* p0);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_ContBrightIntBitmap(_BITMAPHANDLE* p0, int p1, int p2, int p3, uint p4);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_SetBitmapAlphaValues(_BITMAPHANDLE* p0, ushort p1);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void L_FreeBitmap(_BITMAPHANDLE* p0);
    /// <summary>
    /// Writes the new Engine pointer into p1, so the caller passes the address of its own Engine*
    /// variable. L_Drw_Create uses the same out-parameter, and L_Drw_Destroy takes an Engine*.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_Drw_FromBitmap(EngineType p0, Engine** p1, _BITMAPHANDLE* p2);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_RotateBitmap(_BITMAPHANDLE* p0, int p1, uint p2, uint p3);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_SetBitmapRgnColor(_BITMAPHANDLE* p0, uint p1, uint p2);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_GetBitmapColorCount(_BITMAPHANDLE* p0, uint* p1, uint p2);
    /// <summary>
    /// The two DrawMLShape overloads differ only by a trailing _BITMAPHANDLE*. L_RECTD is passed by
    /// value, so the native side receives a copy of the rectangle.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int DrawMLShape(char* p0, L_RECTD p1, Engine* p2, Brush* p3, Pen* p4, int* p5, int p6, int p7, float p8, _BITMAPHANDLE* p9);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int DrawMLShape(char* p0, L_RECTD p1, Engine* p2, Brush* p3, Pen* p4, int* p5, int p6, int p7, float p8);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FillDrawPath(Engine* p0, GraphicsPath* p1, Brush* p2);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_AutoBinaryBitmap(_BITMAPHANDLE* p0, uint p1);
    /// <summary>
    /// The nint parameters are pointer-sized: four bytes in a 32-bit process and eight in a 64-bit
    /// one.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_ColorResBitmap(_BITMAPHANDLE* p0, _BITMAPHANDLE* p1, uint p2, int p3, uint p4, nint p5, nint p6, uint p7, nint p8, nint p9);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int L_GetScreenDpiX();
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_IntAccessBitmap(_BITMAPHANDLE* p0, int* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeDrawClipRgn(Engine* p0, int p1);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_FreeBitmapRgn(_BITMAPHANDLE* p0);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int L_IntFlushStartupBuffers(uint p0);
    /// <summary>
    /// p7 points to tagRGBQUAD entries, each four bytes laid out as blue, green, red and a reserved
    /// byte.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_CreateBitmap(_BITMAPHANDLE* p0, uint p1, uint p2, uint p3, uint p4, uint p5, uint p6, tagRGBQUAD* p7, uint p8, byte* p9, uint p10);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_Drw_Create(EngineType p0, Engine** p1);
    /// <summary>
    /// Fills the _DRAWSTRINGPATH at p9. AddDrawStringPath and FreeDrawStringPath take a pointer to
    /// that same structure type.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetDrawStringPath(Engine* p0, _DOC_LOGFONT* p1, char* p2, int p3, int p4, int p5, DRAWTEXTALIGN p6, DRAWTEXTALIGN p7, int p8, _DRAWSTRINGPATH* p9);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int AddDrawTextToCell(Engine* p0, GraphicsCell* p1, char* p2, int p3, _DOC_LOGFONT* p4, double p5, double p6, double p7, double p8, uint p9, uint p10, Alignment p11, Alignment p12);
    [DllImport("wshext.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int L_GetScreenDpiY();
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int AddDrawImage(Engine* p0, _BITMAPHANDLE* p1, double p2, double p3, double p4, double p5, double p6, double p7, double p8, double p9);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StrokeDrawPath(Engine* p0, GraphicsPath* p1, Pen* p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SetDrawClipRgn(Engine* p0, double p1, double p2, double p3, double p4);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeDrawFont(Engine* p0, int p1, int* p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void EndEngine(Engine* p0);
    [DllImport("dloadcorexmlprov.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_Drw_Destroy(Engine* p0);
    [DllImport("dispex.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern EngineType L_Drw_GetDefaultEngine();
    /// <summary>
    /// Writes an int through p2. FreeDrawFont takes an int and an int*, the same types this call
    /// produces.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SetDrawFont(Engine* p0, tagLOGFONTW* p1, int* p2);
    [DllImport("comrepl.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_FillBitmap(_BITMAPHANDLE* p0, uint p1);
    /// <summary>
    /// Returns the GraphicsPath* type that the path-building, EndDrawPath, stroke, fill and
    /// DeleteDrawPath calls take, each alongside an Engine*.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe GraphicsPath* CreateDrawPath(Engine* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeDrawStringPath(Engine* p0, _DRAWSTRINGPATH* p1);
    [DllImport("elementals.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_CopyBitmapRect(_BITMAPHANDLE* p0, _BITMAPHANDLE* p1, uint p2, int p3, int p4, uint p5, uint p6);
    [DllImport("enslvpci.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_FillBitmap2(_BITMAPHANDLE* p0, uint p1, byte p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DeleteDrawPath(Engine* p0, GraphicsPath* p1);
    /// <summary>
    /// Path coordinates here are ints, while the direct drawing calls use doubles. A caller
    /// converting a double with a cast loses the fraction: 2.7 becomes 2 and -2.7 becomes -2.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int AddDrawLineToPath(Engine* p0, GraphicsPath* p1, int p2, int p3, int p4, int p5, int p6);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void EndDrawPath(Engine* p0, GraphicsPath* p1, int p2);
    [DllImport("jp2kfd.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_CopyBitmap(_BITMAPHANDLE* p0, _BITMAPHANDLE* p1, uint p2);
    [DllImport("jpg.f95.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint L_GetPixelColor(_BITMAPHANDLE* p0, int p1, int p2);
    [DllImport("kernel.appcore.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_IntReleaseBitmap(_BITMAPHANDLE* p0, int p1, int p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseGraphicsTable(GraphicsTable* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int AddDrawMovetoToPath(Engine* p0, GraphicsPath* p1, int p2, int p3);
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int L_SizeBitmap(_BITMAPHANDLE* p0, int p1, int p2, uint p3);
    /// <summary>
    /// Splits p0 into a fractional part, which it returns, and a whole part, which it writes
    /// through p1; both keep p0's sign. modf(3.75) returns 0.75 and stores 3.0, while modf(-3.75)
    /// returns -0.75 and stores -3.0.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double modf(double p0, double* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int AddDrawStringPath(Engine* p0, _DRAWSTRINGPATH* p1, uint p2, int p3, uint p4, uint p5, uint p6, uint p7);
    /// <summary>
    /// Returns the same Brush* type and takes the same Brush** slot type that FreeDrawBrush
    /// accepts.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Brush* SetGradientDrawBrush(Engine* p0, uint p1, uint p2, L_RECTD p3, double p4, Brush** p5);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();
    /// <summary>
    /// Runs the C runtime's exit-time cleanup, such as registered exit functions and stream
    /// flushing, then returns to the caller instead of ending the process.
    /// </summary>
    [DllImport("python310.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();
    /// <summary>
    /// Suspends the calling thread for p0 milliseconds. Sleep(0) gives up the rest of the time
    /// slice to other ready threads.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);
    /// <summary>
    /// Ends the process abnormally and does not return.
    /// </summary>
    [DllImport("python310.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abort();
    /// <summary>
    /// Sets the value that native stack-buffer checks compare against. It must run before any
    /// checked function is entered, because a function entered earlier would compare against a
    /// different value when it returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();
    [DllImport("python310.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
    /// <summary>
    /// Ends the program through the C++ terminate handler and does not return.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();
}
