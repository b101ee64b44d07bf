using System;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an Scale entity.
	/// </summary>
	public class Scale : BaseComPortDevice
	{
		/// <summary>
		/// An alias of ObjectId through objectId.
		/// </summary>
		public Guid ScaleId { 
			get { return this.objectId; } 
			set { this.objectId = value; } 
		}
	}
} 
