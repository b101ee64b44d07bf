using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Table
{
    /// <summary>
    /// Values follow the order of a table's cycle, from seated to cleared.
    /// </summary>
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
        TableDirty = 4,
        [EnumMember]
        TableOpened = 5,
        [EnumMember]
        TablePaid = 6
    }
}
