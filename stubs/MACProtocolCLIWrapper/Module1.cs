/*
 * Stands in for the native helpers of the firmware update wrapper image's module class: the
 * helper's deleting destructor (DeleteFirmwareUpdateGUIHelper) and the std::string to
 * System.String conversion (StdStringToString).
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static void DeleteFirmwareUpdateGUIHelper(FirmwareUpdateGUIHelper* p, uint flags)
    {
        if ((flags & 1u) != 0)
        {
            NativeMemory.Free(p);
        }
    }

    internal static string StdStringToString(std.@string* s)
    {
        return Marshal.PtrToStringAnsi((IntPtr)s->data);
    }
}
