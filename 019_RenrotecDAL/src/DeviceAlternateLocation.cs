using System;

namespace Renrotec.DAL
{	
	/// <summary>
	/// Object representation of the `Device_AlternateLocation` table.	
	/// </summary>	
	public class DeviceAlternateLocation
	{	
		/// <summary>
		/// An empty constructor to build a DeviceAlternateLocation.
		/// </summary>
		public DeviceAlternateLocation()
		{
			// Set explicitly to false, which is also the bool default, so a new alternate location
			// is never the default until marked.
			IsDefault = false;
		}
		
		public System.Guid DeviceAlternateLocationId { get; set; } // DeviceAlternateLocationID (Primary key)
		
		public System.Guid DeviceId { get; set; } // DeviceID
		
		public System.Guid LocationId { get; set; } // LocationID
		
		public System.Guid AreaId { get; set; } // AreaID
		
		public bool IsDefault { get; set; } // IsDefault
		
		public int DisplayOrder { get; set; } // DisplayOrder
		
		
		public virtual Device Device {get; set; } // FK_Device_AlternateLocation_Device
}
}
