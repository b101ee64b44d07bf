using System;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an PaymentDevice entity.
	/// </summary>
	public class PaymentDevice : BaseComPortDevice
	{
		/// <summary>
		/// Another name for ObjectId; setting it changes ObjectId too.
		/// </summary>
		public Guid PaymentDeviceId { 
			get { return this.objectId; } 
			set { this.objectId = value; } 
		}
	}
} 
