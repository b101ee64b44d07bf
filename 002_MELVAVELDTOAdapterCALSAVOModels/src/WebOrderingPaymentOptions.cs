/*
 * A serializable record that ties a payment option to a site by Guid, with its own key and a
 * default flag.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [DataContract]
    [Serializable]
    public class WebOrderingPaymentOptions
    {
		[DataMember]
		public System.Guid WebOrderingPaymentOptionId { get; set; }

		[DataMember]
		public System.Guid SiteId { get; set; }

		[DataMember]
		public System.Guid PaymentOptionId { get; set; }

		[DataMember]
		public bool IsDefault { get; set; }

		
    }
}
