using System;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an Scanner entity.
	/// </summary>
	public class Scanner : BaseComPortDevice
	{
		/// <summary>
		/// The same value as ObjectId; both read objectId.
		/// </summary>
		public Guid ScannerId { 
			get { return this.objectId; } 
			set { this.objectId = value; } 
		}
	}
} 
