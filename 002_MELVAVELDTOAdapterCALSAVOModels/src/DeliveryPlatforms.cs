/*
 * A serializable data record for one delivery platform: a Guid key, display text, a
 * name-and-number pair and an active flag.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [DataContract]
    [Serializable]
    public class DeliveryPlatforms
    {
		[DataMember]
		public System.Guid DeliveryPlatformId { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public string EnumName { get; set; }

		[DataMember]
		public int EnumValue { get; set; }

		[DataMember]
		public bool IsActive { get; set; }

		
    }
}
