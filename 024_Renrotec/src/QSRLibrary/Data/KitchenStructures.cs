/*
 * Defines the check and course headers with sequential, 8-byte packed, Unicode layout, so they
 * marshal as fixed-size native structures.
 */
using System.Runtime.InteropServices;

namespace Renrotec.QSRLibrary.Data
{
    //Check/Check item structure definitions
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential, Pack=8, CharSet=CharSet.Unicode)]
    public struct Check
    {
        public int CheckNumber;
        public int Terminal;
        public int DestinationId;
        public int TableNumber;
        public int ServerId;
        public int TentNumber;
        public byte Training;
        public int CourseNumber;

        /// <summary>
        /// 31 characters leaves room for SERVER_NAME_LENGTH of 30 plus the terminating null, and
        /// the marshaler truncates longer names.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string ServerName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string CustomerName;

        /// <summary>
        /// This field is fixed at 21 characters, so at most 20 are kept when it is marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)]
        public string TableName;
    }

    [System.Serializable]
    [StructLayout(LayoutKind.Sequential, Pack=8, CharSet=CharSet.Unicode)]
    public struct Course
    {
        public int CourseNumber;
        public int Terminal;
        public int DestinationId;
    }
}
