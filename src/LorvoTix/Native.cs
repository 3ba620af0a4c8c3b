using System;
using System.Runtime.InteropServices;

namespace LorvoTix
{
    /// <summary>
    /// Calls into the device's OS library; Program uses a named event to keep to one instance.
    /// </summary>
    internal static class Native
    {
        public const int ERROR_ALREADY_EXISTS = 183;

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);
    }
}
