using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Table
{
    /// <summary>
    /// 
    /// </summary>
    [DataContract]
    public class TableManagementSystemMessage
    {
        /// <summary>
        /// 
        /// </summary>
        [DataMember]
        public Guid EventSource { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [DataMember]
        public TableEvent Event { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [DataMember]
        public int? CheckNumber { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [DataMember]
        public int? GuestCount { get; set; }
    }
}
