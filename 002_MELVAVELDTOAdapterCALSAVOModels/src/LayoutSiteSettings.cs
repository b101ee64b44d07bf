/*
 * Serializable data contract holding one site's layout setting: a SiteId and a
 * DefaultToLocationKeypad flag that reads false when it is never set.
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
    public partial class LayoutSiteSettings
    {
        [DataMember]
        public System.Guid SiteId { get; set; }
        [DataMember]
        public bool DefaultToLocationKeypad { get; set; }
    }
}
