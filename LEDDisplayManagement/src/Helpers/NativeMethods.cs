/*
 * Declares Win32 imports that bring a window to the foreground, show it, and set the calling
 * thread's execution state flags.
 */
using System;
using System.Runtime.InteropServices;

namespace LEDDisplayManagement.Helpers
{
    static class NativeMethods
    {
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, Int32 nCmdShow);

        /// <summary>
        /// Flags combine with bitwise OR; EsContinuous keeps the requested state in force until a
        /// later call changes it.
        /// </summary>
        public enum ExecutionState : uint
        {
            EsAwaymodeRequired = 0x00000040,
            EsContinuous = 0x80000000,
            EsDisplayRequired = 0x00000002,
            EsSystemRequired = 0x00000001
        }
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the failure code.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern ExecutionState SetThreadExecutionState(ExecutionState esFlags);
    }
}
