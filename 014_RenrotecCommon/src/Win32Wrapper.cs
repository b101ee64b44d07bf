/*
 * Creates sequential, time-based (version 1) GUIDs. It calls the Windows RPC function
 * UuidCreateSequential and, once that DLL or entry point turns out to be missing, uses a managed
 * builder with the same field layout for the rest of the process. The managed path keeps a last
 * timestamp and a network address in static fields behind one lock.
 */
namespace Renrotec.Common
{
    using System;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Runtime.InteropServices;

    public sealed class Win32Wrapper
    {
        private const int RPC_S_OK = 0;
        /// <summary>
        /// Status codes from UuidCreateSequential; RPC_S_UUID_LOCAL_ONLY is also reused by the
        /// managed path when no network address is found.
        /// </summary>
        private const int RPC_S_UUID_NO_ADDRESS = 1739;
        private const int RPC_S_UUID_LOCAL_ONLY = 1824;

        [DllImport("rpcrt4.dll", SetLastError = true)]
        private static extern int UuidCreateSequential(out Guid guid);

        public static Guid CreateSequentialIdentifier()
        {
            Guid guid;
            if (!_nativeMissing)
            {
                try
                {
                    // Any status other than RPC_S_OK, including RPC_S_UUID_LOCAL_ONLY, throws a
                    // Win32Exception that is not caught below, so such failures propagate instead
                    // of falling back to the managed builder.
                    if (UuidCreateSequential(out guid) != RPC_S_OK)
                        throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                    return guid;
                }
                catch (DllNotFoundException)
                {
                    // Only a missing DLL or entry point sets _nativeMissing; later calls then skip
                    // the native call.
                    _nativeMissing = true;
                }
                catch (EntryPointNotFoundException)
                {
                    _nativeMissing = true;
                }
            }
            return CreateSequentialIdentifierManaged();
        }

        // Where rpcrt4 is not available (Mono on Linux) the same version 1 UUID is built here:
        // 100 ns ticks since 1582-10-15 (kept increasing), a clock sequence and the MAC address.
        private static readonly object SequenceLock = new object();
        private static readonly DateTime GregorianStart = new DateTime(1582, 10, 15, 0, 0, 0, DateTimeKind.Utc);
        private static bool _nativeMissing;
        private static long _lastTimestamp;
        private static byte[] _node;
        /// <summary>
        /// A random 14-bit clock sequence (0 to 0x3FFF), picked once per process, so restarts
        /// produce different GUIDs even when timestamps repeat.
        /// </summary>
        private static int _clockSequence = new Random().Next(0x4000);

        private static Guid CreateSequentialIdentifierManaged()
        {
            long timestamp;
            lock (SequenceLock)
            {
                if (_node == null)
                {
                    // The first non-loopback interface with a 6-byte, not all-zero physical
                    // address becomes the node; it is looked up once and cached.
                    _node = NetworkInterface.GetAllNetworkInterfaces()
                        .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                        .Select(n => n.GetPhysicalAddress().GetAddressBytes())
                        .FirstOrDefault(a => a.Length == 6 && a.Any(b => b != 0));
                    // _node stays null on this path, so each later call repeats the lookup and
                    // throws again until an address appears.
                    if (_node == null)
                        throw new System.ComponentModel.Win32Exception(RPC_S_UUID_LOCAL_ONLY);
                }
                timestamp = DateTime.UtcNow.Ticks - GregorianStart.Ticks;
                // Keeps timestamps strictly increasing within the process when the clock has not
                // advanced or has moved back: two calls in the same tick T get T and T + 1.
                if (timestamp <= _lastTimestamp)
                    timestamp = _lastTimestamp + 1;
                _lastTimestamp = timestamp;
            }

            var data4 = new byte[8];
            // The top two bits of this byte are set to 10 for the RFC 4122 variant, leaving the 6
            // high bits of the clock sequence; the next byte holds its low 8 bits.
            data4[0] = (byte)(((_clockSequence >> 8) & 0x3F) | 0x80);
            data4[1] = (byte)_clockSequence;
            Array.Copy(_node, 0, data4, 2, 6);
            // The 60-bit timestamp is split across the first three fields, with version 1 in the
            // top nibble of the third. Example: timestamp 0x01EDCBA987654321 gives 0x87654321,
            // 0xCBA9 and 0x11ED.
            return new Guid((int)timestamp, (short)(timestamp >> 32), (short)(((timestamp >> 48) & 0x0FFF) | 0x1000), data4);
        }

        /// <summary>
        /// The private constructor prevents instances; all members are static.
        /// </summary>
        private Win32Wrapper() { }
    }
}
