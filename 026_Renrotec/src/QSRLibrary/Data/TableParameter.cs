using System;

/// <summary>
/// Refer to UniKds.h.
/// </summary>
namespace Renrotec.QSRLibrary.Data
{
    /// <summary>
    /// Open/Activate the table...
    /// </summary>
    [Serializable]
    public struct TableOpenParam
    {
        /// <summary>
        /// the guest is occupied the table.
        /// </summary>
        public int TableNumber;
        /// <summary>
        /// Number of guests seated when the table opens.
        /// </summary>
        public int GuestCount;
    }

    /// <summary>
    /// Check Paid param.
    /// </summary>
    public struct TableCheckPaidParam
    {
        /// <summary>
        /// Identifies which table and which check was paid.
        /// </summary>
        public int TableNumber;
        public int CheckNumber;
    }

    /// <summary>
    /// Set the taible dirty.
    /// </summary>
    public struct  TableDirtyParam
    {
        /// <summary>
        /// Marks the table as dirty after the guests leave.
        /// </summary>
        public int TableNumber;
    }

    /// <summary>
    /// Clear the table.
    /// </summary>
    [Serializable]
    public struct TableClearParam
    {
        /// <summary>
        /// Clears the table so it can take new guests.
        /// </summary>
        public int TableNumber;
    }
}
