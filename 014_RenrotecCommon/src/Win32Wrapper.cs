namespace Renrotec.Common
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A static-only holder for native calls. The private constructor blocks instantiation.
    /// </summary>
    public sealed class Win32Wrapper
    {
        private const int RPC_S_OK = 0;
        private const int RPC_S_UUID_NO_ADDRESS = 1739;
        private const int RPC_S_UUID_LOCAL_ONLY = 1824;

        [DllImport("rpcrt4.dll", SetLastError = true)]
        private static extern int UuidCreateSequential(out Guid guid);

        public static Guid CreateSequentialIdentifier()
        {
            Guid guid;
            // The Windows-only rpcrt4 import makes this fail on other platforms.
            // RPC_S_UUID_LOCAL_ONLY is treated as failure here, so a machine without a network
            // address gets an exception, not a locally unique id.
            if (UuidCreateSequential(out guid) != RPC_S_OK)
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            return guid;
        }

        private Win32Wrapper() { }
    }
}
