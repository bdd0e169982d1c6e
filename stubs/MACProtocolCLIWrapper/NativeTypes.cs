/*
 * Stands in for the native C++ types the firmware update wrapper names: the native firmware update
 * helper (FirmwareUpdateGUIHelper, only held and deleted by the wrapper) and std::string
 * (std.@string, as laid out by the 32-bit native build, 24 bytes).
 */
using System.Runtime.InteropServices;

public struct FirmwareUpdateGUIHelper
{
}

namespace std
{
#pragma warning disable CS8981
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal unsafe struct @string
    {
        internal sbyte* data;
    }
}
