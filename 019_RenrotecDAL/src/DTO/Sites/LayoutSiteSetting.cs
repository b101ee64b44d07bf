/*
 * Stores one layout flag per site, keyed by SiteId; both members are serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Sites
{
    [Serializable]
    [DataContract]
    public class LayoutSiteSetting
    {
        [DataMember]
        public Guid SiteId { get; set; }
        [DataMember]
        public bool DefaultToLocationKeypad { get; set; }
    }
}
