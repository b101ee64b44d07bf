/*
 * Data contract for a printer that serializes all three properties: its Guid id, name and
 * description.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    #region Printer
    [DataContract]
    public class Printer 
    {
        [DataMember]
        public System.Guid PrinterId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
    #endregion //printer
}
