/*
 * Configures one payment device: a name, an integer device type, an optional ComPort or a Host
 * with an optional PortNumber, and several boolean flags, all serialized as a data contract.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class PaymentDevices
	{
		[DataMember()]
		public System.Guid PaymentDeviceId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String Name
		{
			
			get;
			set;
		}
				[DataMember()]
		public Nullable<System.Int32> ComPort
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean Disabled
		{
			
			get;
			set;
		}
				/// <summary>
				/// A plain Int32 rather than an enum type, so any integer round-trips without range
				/// checks.
				/// </summary>
				[DataMember()]
		public System.Int32 PaymentDeviceType
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String Host
		{
			
			get;
			set;
		}
				[DataMember()]
		public Nullable<System.Int32> PortNumber
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean ApplyAsMenuItemDiscounts
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean GCTipOnDevice
		{
			
			get;
			set;
		}
	}
}
