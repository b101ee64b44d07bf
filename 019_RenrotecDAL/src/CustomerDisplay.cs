using System;
using System.Collections.Generic;

namespace Renrotec.DAL
{
	public class CustomerDisplay
	{
		#region constructor

		/// <summary>
		/// An empty constructor or use a field.
		/// </summary>
		public CustomerDisplay()
		{
		}
		#endregion

		#region columns

		public System.Guid CustomerDisplayId { get; set; } // CustomerDisplayID (Primary key)		 
		public string Name { get; set; } // Name    
		/// <summary>
		/// ComPort may be null, and nothing here requires either ComPort or IpAddress to be set.
		/// </summary>
		public int? ComPort { get; set; } // ComPort
		public string IpAddress { get; set; } // IpAddress
		public bool Disabled { get; set; } // Disabled
		public System.Guid? DeviceId { get; set; }
		/// <summary>
		/// DisplayType is the enum form. DeviceType is a separate plain int, and nothing here keeps
		/// the two in step.
		/// </summary>
		public CustomerDisplayType DisplayType { get; set; } // CustomerDisplayType (enum)
		public int DeviceType { get; set; } // CuustomerDisplayType

		#endregion

		#region associations

		public virtual System.Collections.Generic.ICollection<Device> Devices { get; set; } // FK_Device_CustomerDisplay1

		#endregion
	}
}
