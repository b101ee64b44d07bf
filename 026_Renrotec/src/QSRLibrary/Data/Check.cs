using System;
using System.Runtime.InteropServices;

namespace Renrotec.QSRLibrary.Data
{
    /// <summary>
    /// Refer to UniKds.h in PKds.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    [Serializable]
    public struct Check
    {
        /// <summary>
        /// Indicate the check number of the check.
        /// </summary>
        public int CheckNumber;

        /// <summary>
        /// Indicate the terminal.
        /// </summary>
        public int Terminal;  

        /// <summary>
        /// Indicate the destination kitchen id. It defines by 
        /// the partner system.
        /// </summary>
        public int DestinationId;

        /// <summary>
        /// Indicate the table number of the check.
        /// </summary>
        public int TableNumber;

        /// <summary>
        /// Indicate the current server id.
        /// </summary>
        public int ServerId;

        /// <summary>
        /// Indicate the tent number of the target table.
        /// </summary>
        public int TentNumber;

        /// <summary>
        /// Whether it is a train check.
        /// </summary>
        public byte Training;

        /// <summary>
        /// Indicate the course number of the check.
        /// </summary>
        public int CourseNumber;

        /// <summary>
        /// Indicate the name of the server.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string ServerName;

        /// <summary>
        /// Indicate the customer name of the check. 
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string CustomerName;

        /// <summary>
        /// Indicate the name of the table.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string TableName;
    }
}
