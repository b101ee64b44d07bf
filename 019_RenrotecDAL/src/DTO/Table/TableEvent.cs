/*
 * Table lifecycle events; TableOpened, TablePaid and TableDirty are aliases equal to TableSeated
 * (0), TableCheckPaid (1) and TableDirtied (2).
 */
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Table
{
    [DataContract]
    public enum TableEvent
    {
        [EnumMember]
        TableSeated = 0,
        [EnumMember]
        TableCheckPaid = 1,
        [EnumMember]
        TableDirtied = 2,
        [EnumMember]
        TableCleared = 3,
        [EnumMember]
        TableDirty = TableDirtied,
        [EnumMember]
        TableOpened = TableSeated,
        [EnumMember]
        TablePaid = TableCheckPaid
    }
}
