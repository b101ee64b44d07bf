/*
 * Carries the table number and, per event, the guest count or check number as the body of each
 * table message that QsrQueue writes to the kitchen queue.
 */
using System;

namespace Renrotec.QSRLibrary.Data
{

    [Serializable]
    public struct TableOpenParam
    {
        public int TableNumber;
        public int GuestCount;
    }

    [Serializable]
    public struct TableSeatParam
    {
        public int TableNumber;
        public int GuestCount;
    }

    public struct TableCheckPaidParam
    {
        public int TableNumber;
        public int CheckNumber;
    }

    public struct TableDirtyParam
    {
        public int TableNumber;
    }

    [Serializable]
    public struct TableClearParam
    {
        public int TableNumber;
    }
}
