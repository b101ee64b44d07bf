/*
 * Pairs a qualifier id with the id of a menu item listed as excluded for that qualifier.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [Serializable]
    [DataContract]
    public class QualifierMenuItemExclusion
    {
        [DataMember]
        public Guid QualifierId { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }
    }
}
