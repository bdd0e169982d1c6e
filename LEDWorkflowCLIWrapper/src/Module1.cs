/*
 * Declares the native functions this module calls and keeps a few small helpers beside them. The
 * declarations cover Win32 heap, resource, string, variant and error functions, C runtime
 * routines, and entry points that hand out and release the LED workflow object and the event
 * manager. The pinned static fields hold state that native code reaches by address. The helpers do
 * not call one another: they turn a Win32 code into an HRESULT, copy memory after checking
 * pointers and sizes, multiply two 32-bit values with overflow detection, and pass back or fill in
 * pointers to objects the caller owns.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;


internal unsafe partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps each of these statics at one address for the life of the app
    /// domain, so native code can keep a pointer to it. If the attribute is removed or a field is
    /// moved into a managed object, a pointer held on the native side could end up pointing at
    /// stale memory.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress progress1;
    [FixedAddressValueType]
    internal static int value1;
    [FixedAddressValueType]
    internal static b.Progress progress2;
    [FixedAddressValueType]
    internal static int value2;
    [FixedAddressValueType]
    internal static b.Progress progress3;
    [FixedAddressValueType]
    internal static bool flag;
    [FixedAddressValueType]
    internal static b.Progress progress4;
    /// <summary>
    /// Holds the address of a slot that contains a parameterless unmanaged function pointer. As a
    /// raw pointer it is invisible to the garbage collector, so the memory it refers to must be
    /// kept alive by whoever owns it.
    /// </summary>
    [FixedAddressValueType]
    internal static delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// An untyped pointer that carries no size or ownership with it, so every reader must already
    /// know what it points to and who frees it.
    /// </summary>
    [FixedAddressValueType]
    internal static void* storedPointer;
    [FixedAddressValueType]
    internal static int storedValue;
    /// <summary>
    /// Unsigned, so a count read from here is never negative; subtracting from it past zero wraps
    /// to a large value instead.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    [FixedAddressValueType]
    internal static delegate*<void>* __onexitbegin_app_domain;
    /// <summary>
    /// DecodePointer reverses EncodePointer. A value is only meaningful when it is decoded in the
    /// same process that encoded it, so encoded pointers must not be saved across processes.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer"), SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static extern void* DecodePointer(void* _Ptr);

    /// <summary>
    /// The ReliabilityContract states that these calls leave state intact and succeed, which is
    /// what lets them be called inside constrained execution regions.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer"), SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    public static extern void* EncodePointer(void* _Ptr);

    /// <summary>
    /// Unmanaged with PreserveSig means the body is native code in this same image and its return
    /// value comes back unchanged rather than being turned into an exception.
    /// SuppressUnmanagedCodeSecurity skips the permission stack walk on every call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int InitCriticalSection(_RTL_CRITICAL_SECTION* p0, uint p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern ATL.CAtlComModule* ConstructComModule(ATL.CAtlComModule* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void TermComModule(ATL.CAtlComModule* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyComModule(ATL.CAtlComModule* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* AllocateBlock(uint p0);

    /// <summary>
    /// With SetLastError set, the runtime saves the thread's last Win32 error right after the call,
    /// so Marshal.GetLastWin32Error reports it even if managed code runs in between. Cdecl means
    /// the caller pops the arguments.
    /// </summary>
    [DllImport("LEDWorkflow.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ReportMessage", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ReportMessage(sbyte* p0);

    [DllImport("ucrtbase.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "_invoke_watson", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _invoke_watson(char* p0, char* p1, char* p2, uint p3, uint p4);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* @new(uint p0);

    [DllImport("MSVCP140.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "__ExceptionPtrCopy", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __ExceptionPtrCopy(void* p0, void* p1);

    [DllImport("MSVCP140.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "__ExceptionPtrDestroy", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __ExceptionPtrDestroy(void* p0);

    [DllImport("VCRUNTIME140.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "__std_exception_destroy", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __std_exception_destroy(__std_exception_data* p0);

    [DllImport("VCRUNTIME140.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "__std_exception_copy", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    /// <summary>
    /// StdCall is the Win32 API convention: the callee pops its own arguments, so the declared
    /// parameter list must match the native one exactly or the stack is left unbalanced.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetProcessHeap", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* GetProcessHeap();

    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "HeapSize", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint HeapSize(void* p0, uint p1, void* p2);

    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "HeapReAlloc", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* HeapReAlloc(void* p0, uint p1, void* p2, uint p3);

    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "HeapFree", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int HeapFree(void* p0, uint p1, void* p2);

    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "HeapAlloc", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* HeapAlloc(void* p0, uint p1, uint p2);

    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "HeapDestroy", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int HeapDestroy(void* p0);

    [DllImport("USER32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "UnregisterClassW", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int UnregisterClassW(char* p0, HINSTANCE__* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void FreeBlock(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void FreeBlock(void* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void delete(void* p0, uint p1);

    [DllImport("OLEAUT32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "VariantCopy", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);

    /// <summary>
    /// The returned string is sized in bytes, not characters, which is why SysStringByteLen is its
    /// counterpart rather than a character count.
    /// </summary>
    [DllImport("OLEAUT32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "SysAllocStringByteLen", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern char* SysAllocStringByteLen(sbyte* p0, uint p1);

    [DllImport("OLEAUT32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "SysStringByteLen", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint SysStringByteLen(char* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern HINSTANCE__* GetModuleInstance(ATL.CAtlBaseModule* p0, int p1);

    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "FindResourceExW", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern HRSRC__* FindResourceExW(HINSTANCE__* p0, char* p1, char* p2, ushort p3);

    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "FindResourceW", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern HRSRC__* FindResourceW(HINSTANCE__* p0, char* p1, char* p2);

    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "SizeofResource", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint SizeofResource(HINSTANCE__* p0, HRSRC__* p1);

    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "LockResource", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* LockResource(void* p0);

    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "LoadResource", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* LoadResource(HINSTANCE__* p0, HRSRC__* p1);

    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "DeleteCriticalSection", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

    /// <summary>
    /// The sizes here count wide characters, not bytes, unlike the byte sizes CopyMemorySafe takes.
    /// </summary>
    [DllImport("ucrtbase.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "wmemcpy_s", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int wmemcpy_s(
        char* p0,
        uint p1,
        char* p2,
        uint p3
    );

    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetLastError", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint GetLastError();

    [DllImport("VCRUNTIME140.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "_CxxThrowException", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    /// <summary>
    /// Returns the number of bytes written, or 0 on failure, in which case GetLastError gives the
    /// reason. Passing -1 as p3 makes it read up to and including the terminating null.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "WideCharToMultiByte", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int WideCharToMultiByte(
        uint p0,
        uint p1,
        char* p2,
        int p3,
        sbyte* p4,
        int p5,
        sbyte* p6,
        int* p7
    );

    [DllImport("ucrtbase.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "free", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void free(void* p0);

    /// <summary>
    /// memmove copies correctly even when the two ranges overlap, which is why CopyMemorySafe
    /// relies on it.
    /// </summary>
    [DllImport("VCRUNTIME140.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "memmove", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* memmove(
        void* p0,
        void* p1,
        uint p2
    );

    [DllImport("ucrtbase.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "_invalid_parameter_noinfo", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo();

    [DllImport("ucrtbase.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "_errno", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int* _errno();

    [DllImport("LEDWorkflow.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "DeleteLEDWorkflow", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void DeleteLEDWorkflow();

    /// <summary>
    /// Hands back a raw interface pointer with no managed lifetime tracking, so the caller has to
    /// keep it paired with a release on the native side.
    /// </summary>
    [DllImport("LEDWorkflow.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetLEDWorkflow", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern ILEDWorkflow* GetLEDWorkflow();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _com_issue_error(int p0);

    [DllImport("OLEAUT32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "VariantInit", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void VariantInit(tagVARIANT* p0);

    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "LocalFree", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* LocalFree(void* p0);

    [DllImport("LEDWorkflow.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ReleaseText", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ReleaseText(sbyte* p0);

    [DllImport("LEDWorkflow.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ReleaseEventManager", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ReleaseEventManager();

    /// <summary>
    /// Also returns a raw interface pointer; ReleaseEventManager takes no argument, so the pointer
    /// obtained here is not what a caller hands to it.
    /// </summary>
    [DllImport("LEDWorkflow.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetEventManager", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern IDMSEventManager* GetEventManager();

    /// <summary>
    /// The nothrow forms of delete and new. The nothrow new returns null when allocation fails
    /// instead of throwing, so its result must be checked before use.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void delete(
        void* p0,
        std.nothrow_t* p1
    );

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* @new(
        uint p0,
        std.nothrow_t* p1
    );

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* _getFiberPtrId();

    [DllImport("ucrtbase.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "_cexit", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall, EntryPoint = "Sleep", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);

    [DllImport("ucrtbase.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "abort", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    [DllImport("VCRUNTIME140.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "__FrameUnwindFilter", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_wait_v2();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_notify();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_unlock();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_lock();

    [DllImport("VCRUNTIME140.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "__current_exception_context", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void** __current_exception_context();

    [DllImport("ucrtbase.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "terminate", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    [DllImport("VCRUNTIME140.dll", ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "__current_exception", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void** __current_exception();

    /// <summary>
    /// Builds an HRESULT from a Win32 error code by keeping the low 16 bits and setting the failure
    /// and Win32 facility bits. Zero and values that are already negative as an int pass through
    /// unchanged.
    /// </summary>
    internal static int HRESULT_FROM_WIN32(uint x)
    {
        uint    h;

        // The signed cast sends 0 (success) and anything with the top bit set, which is already a
        // failure HRESULT such as 0x80004005, through untouched.
        if ((int)x <= 0)
        {
            h = x;
        }
        else
        {
            // Bits above the low 16 are dropped, so 0x10005 maps the same as 5. For example, 5
            // becomes 5 | 2147942400 = 2147942405, which is -2147024891 as an int.
            h = (uint)((int)(x & (ushort)65535) | 2147942400);
        }
        return (int)h;
    }

    /// <summary>
    /// Copies _SourceSize bytes from _Source to _Destination and returns 0 on success, or the errno
    /// value it also stores. Null pointers give 22 and a destination that is too small gives 34.
    /// The checks run in order, so the first failing one decides the code.
    /// </summary>
    internal static int CopyMemorySafe(void* _Destination, uint _DestinationSize, void* _Source, uint _SourceSize)
    {
        // Checked first, so a zero-length copy succeeds even when either pointer is null.
        if (_SourceSize == 0)
        {
            return 0;
        }
        // On every failure the invalid-parameter handler runs before the return, so callers see
        // both errno and the returned code, and the process-wide handler may act before control
        // comes back.
        if (_Destination == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_Source == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        // Sizes are in bytes. With a destination of 8 and a source of 10, nothing is copied and 34
        // is returned; with equal sizes the copy goes ahead.
        if (_DestinationSize < _SourceSize)
        {
            *_errno() = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        // Because memmove is used, the source and destination may overlap.
        memmove(_Destination, _Source, (uint)_SourceSize);
        return 0;
    }

    /// <summary>
    /// Placement form: it allocates nothing and ignores _Size, returning _Where as given. The
    /// caller owns that memory, and it must already be large enough for the object built there.
    /// </summary>
    internal static void* @new(uint _Size, void* _Where)
    {
        void*   h;

        h = _Where;
        return h;
    }

    /// <summary>
    /// Multiplies in 64 bits so the product cannot wrap, then writes it only if it fits in 32 bits.
    /// On overflow it returns a negative failure code and leaves *piResult untouched, so the caller
    /// must check the result before reading it.
    /// </summary>
    internal static int MultiplyChecked(uint* piResult, uint iLeft, uint iRight)
    {
        ulong   h;

        // For example, 1000 * 4 = 4000 fits and is stored with 0 returned, while 65536 * 65536 =
        // 4294967296 exceeds 0xFFFFFFFF and is rejected.
        h = (ulong)iLeft * (ulong)iRight;
        if (h > 0xFFFFFFFF)
        {
            return -2147024362;
        }
        *piResult = (uint)h;
        return 0;
    }

    /// <summary>
    /// Same arithmetic and results as MultiplyChecked, including leaving *piResult unchanged on
    /// overflow.
    /// </summary>
    internal static int MultiplySizeChecked(uint* piResult, uint iLeft, uint iRight)
    {
        ulong h;

        h = (ulong)iLeft * (ulong)iRight;
        if (h > 0xFFFFFFFF)
        {
            return -2147024362;
        }
        *piResult = (uint)h;
        return 0;
    }
    /// <summary>
    /// Like each InitConverter method below, this returns the pointer it was given and never reads
    /// A_0, so the pointed-to object keeps whatever contents it already had.
    /// </summary>
    internal static ATL.cc* InitConverterCc(ATL.cc* h, char* A_0)
    {
        return h;
    }

    internal static ATL.ce* InitConverterCe(ATL.ce* h, char* A_0)
    {
        return h;
    }

    internal static ATL.cg* InitConverterCg(ATL.cg* h, char* A_0)
    {
        return h;
    }

    internal static ATL.ci* InitConverterCi(ATL.ci* h, char* A_0)
    {
        return h;
    }

    internal static ATL.ck* InitConverterCk(ATL.ck* h, char* A_0)
    {
        return h;
    }

    internal static ATL.cm* InitConverterCm(ATL.cm* h, char* A_0)
    {
        return h;
    }

    internal static ATL.co* InitConverterCo(ATL.co* h, char* A_0)
    {
        return h;
    }

    internal static ATL.cq* InitConverterCq(ATL.cq* h, char* A_0)
    {
        return h;
    }

    internal static ATL.cs* InitConverterCs(ATL.cs* h, char* A_0)
    {
        return h;
    }

    internal static ATL.cu* InitConverterCu(ATL.cu* h, char* A_0)
    {
        return h;
    }

    internal static ATL.cw* InitConverterCw(ATL.cw* h, char* A_0)
    {
        return h;
    }
    /// <summary>
    /// Another pass-through: the return value is only h itself, so callers can chain on it, but
    /// nothing is initialised.
    /// </summary>
    internal static ATL.cy* InitConverterCy(ATL.cy* h, char* A_0)
    {
        return h;
    }

    internal static ATL.da* InitConverterDa(ATL.da* h, char* A_0)
    {
        return h;
    }

    internal static ATL.dc* InitConverterDc(ATL.dc* h, char* A_0)
    {
        return h;
    }

    internal static ATL.de* InitConverterDe(ATL.de* h, char* A_0)
    {
        return h;
    }

    internal static ATL.dg* InitConverterDg(ATL.dg* h, char* A_0)
    {
        return h;
    }

    internal static ATL.di* InitConverterDi(ATL.di* h, char* A_0)
    {
        return h;
    }

    internal static ATL.dk* InitConverterDk(ATL.dk* h, char* A_0)
    {
        return h;
    }

    internal static ATL.dm* InitConverterDm(ATL.dm* h, char* A_0)
    {
        return h;
    }

    internal static ATL.dp* InitConverterDp(ATL.dp* h, char* A_0)
    {
        return h;
    }

    internal static ATL.dr* InitConverterDr(ATL.dr* h, char* A_0)
    {
        return h;
    }

    internal static ATL.dt* InitConverterDt(ATL.dt* h, char* A_0)
    {
        return h;
    }

    internal static ATL.dv* InitConverterDv(ATL.dv* h, char* A_0)
    {
        return h;
    }

    /// <summary>
    /// Stores hr in the first int of the object and returns the same pointer. No other part of the
    /// object is written, so any remaining fields must be set elsewhere.
    /// </summary>
    internal static ATL.CAtlException* InitAtlException(ATL.CAtlException* h, int hr)
    {
        *(int*)h = hr;
        return h;
    }
}
