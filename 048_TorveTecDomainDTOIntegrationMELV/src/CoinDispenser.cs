using System;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an CoinDispenser entity.
	/// </summary>
	public class CoinDispenser : BaseComPortDevice
	{
		/// <summary>
		/// Writes the shared objectId, so ObjectId returns the same value.
		/// </summary>
		public Guid CoinDispenserId { 
			get { return this.objectId; } 
			set { this.objectId = value; } 
		}
	}
} 
