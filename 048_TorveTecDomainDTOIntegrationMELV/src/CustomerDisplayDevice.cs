/*
 * A COM-port device whose identifier property reads and writes the base class's shared objectId
 * field.
 */
using System;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an CustomerDisplayDevice entity.
	/// </summary>
	public class CustomerDisplayDevice : BaseComPortDevice
	{
		public Guid CustomerDisplayDeviceId { 
			get { return this.objectId; } 
			set { this.objectId = value; } 
		}
	}
} 
