/*
 * A serializable link that pairs a location Guid with a device Guid and carries no key of its own.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [DataContract]
    [Serializable]
    public class LocationToFreshKDSDevice
    {
		[DataMember]
		public System.Guid LocationId { get; set; }

		[DataMember]
		public System.Guid FreshKDSDeviceId { get; set; }

		
    }
}
