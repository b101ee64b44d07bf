/*
 * Serializable data contract pairing a job identifier with a site identifier. Both Guid members
 * cross DataContractSerializer under their own property names.
 */
using System;
using System.Data.Objects;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [Serializable]
    [DataContract]
    public partial class JobToTakeBreakSiteSettings
    {
        [DataMember]
        public System.Guid JobId { get; set; }
        [DataMember]
        public System.Guid SiteId { get; set; }
    }
}
