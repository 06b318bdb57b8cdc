using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Data_Archiver.Helpers
{
    /// <summary>
    /// Calls into Windows.
    /// </summary>
    internal static class NativeMethods
    {
        [Flags]
        private enum EXECUTION_STATE : uint
        {
            ES_SYSTEM_REQUIRED = 0x00000001,
            ES_CONTINUOUS = 0x80000000
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);

        /// <summary>
        /// Keeps the machine from sleeping while the application runs. Throws when Windows refuses,
        /// or when kernel32 cannot be loaded.
        /// </summary>
        public static void PreventSleep()
        {
            if (SetThreadExecutionState(EXECUTION_STATE.ES_CONTINUOUS | EXECUTION_STATE.ES_SYSTEM_REQUIRED) == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }
    }
}
