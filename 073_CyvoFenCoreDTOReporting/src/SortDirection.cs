using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting
{
    /// <summary>
    /// Order of a SortOption.
    /// </summary>
    [DataContract]
    public enum SortDirection
    {
        [EnumMember]
        Ascending,
        [EnumMember]
        Descending,
    }
}
