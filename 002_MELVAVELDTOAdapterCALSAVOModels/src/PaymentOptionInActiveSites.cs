/*
 * Serializable data contract pairing a payment option with a site. Unlike the Guid-keyed contracts
 * here, its own identifier, PaymentOptionInActiveSiteId, is an int.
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
    public partial class PaymentOptionInActiveSites
    {
        [DataMember]
        public int PaymentOptionInActiveSiteId { get; set; }
        [DataMember]
        public System.Guid PaymentOptionId { get; set; }
        [DataMember]
        public System.Guid SiteId { get; set; }
    }
}
