using System;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an BaseComPortDevice entity.
	/// This class supplies the properties common to other com port devices.
	/// </summary>
	public class BaseComPortDevice
	{
		/// <summary>
		/// Backing store shared by every com port device subclass; each subclass exposes it again
		/// under its own id name.
		/// </summary>
		protected Guid objectId { get; set;}
		/// <summary>
		/// Read-only here, so the id is only set through a subclass property such as ScaleId.
		/// </summary>
		public Guid ObjectId { get { return this.objectId; } }
		
		public Guid SiteId {get; set;}
		
		public string Name {get; set;}
		
		/// <summary>
		/// Stored as a plain number with no range check in this class.
		/// </summary>
		public int ComPort {get; set;}
		
		public bool Disabled {get; set;}
		
	}
} 
