/*
 * Stands in for the native helpers of the firmware update wrapper image's module class: the
 * helper's deleting destructor (aim) and the std::string to System.String conversion (aik).
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static void aim(FirmwareUpdateGUIHelper* p, uint flags)
    {
        if ((flags & 1u) != 0)
        {
            NativeMemory.Free(p);
        }
    }

    internal static string aik(std.cb* s)
    {
        return Marshal.PtrToStringAnsi((IntPtr)s->data);
    }
}
