/*
 * A serializable record that ties a delivery platform to a site by Guid and has its own Guid key.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [DataContract]
    [Serializable]
    public class WebOrderingChowlyDeliveryPlatforms
    {
		[DataMember]
		public System.Guid WebOrderingChowlyDeliveryPlatformId { get; set; }

		[DataMember]
		public System.Guid SiteId { get; set; }

		[DataMember]
		public System.Guid DeliveryPlatformId { get; set; }

		/// <summary>
		/// The area and the payment option are optional, and a missing one serializes as nil.
		/// </summary>
		[DataMember]
		public Nullable<System.Guid> AreaId { get; set; }

		[DataMember]
		public Nullable<System.Guid> PaymentOptionId { get; set; }

		
    }
}
