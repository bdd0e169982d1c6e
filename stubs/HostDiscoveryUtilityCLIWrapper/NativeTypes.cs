/*
 * Stands in for the native C++ types the host finder wrapper reads: std::wstring (as laid out by
 * the 32-bit native build, 24 bytes, so the wrapper's offsets hold) and CHostInformation, the
 * native record of one discovered host (IP address, friendly name, model name).
 */
using System;
using System.Runtime.InteropServices;

namespace std
{
#pragma warning disable CS8981
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal unsafe struct wstring
    {
        internal char* data;

        internal static wstring Create(string value)
        {
            return new wstring { data = (char*)Marshal.StringToHGlobalUni(value) };
        }

        internal void Free()
        {
            Marshal.FreeHGlobal((IntPtr)this.data);
        }
    }
}

[StructLayout(LayoutKind.Sequential)]
public struct CHostInformation
{
    internal std.wstring hostIP;
    internal std.wstring friendlyName;
    internal std.wstring modelName;
}
