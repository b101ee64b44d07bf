/*
 * A serializable record holding a device's Guid key and its display name.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [DataContract]
    [Serializable]
    public class FreshKDSDevice
    {
		[DataMember]
		public System.Guid FreshKDSDeviceId { get; set; }

		[DataMember]
		public string FreshKDSDeviceName { get; set; }

		
    }
}
