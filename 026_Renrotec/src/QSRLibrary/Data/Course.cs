using System;
using System.Runtime.InteropServices;

/// <summary>
/// Refer to UniKds.h in PKds.
/// </summary>
namespace Renrotec.QSRLibrary.Data
{
    /// <summary>
    /// Refer to UniKds.h in PKds.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack=8), Serializable]
    public struct Course
    {
        /// <summary>
        /// Indicate the course number.
        /// </summary>
        public int CourseNumber;

        /// <summary>
        /// Indicate the terminal.
        /// </summary>
        public int Terminal;

        /// <summary>
        /// Indicate the kicthen id.
        /// </summary>
        public int DestinationId;
    }
}
