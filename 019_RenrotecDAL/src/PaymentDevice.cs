using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL
{
	public class PaymentDevice
	{
		#region constructor

		/// <summary>
		/// An empty constructor or use a field.
		/// </summary>
		public PaymentDevice()
		{
		}
		#endregion

		#region columns

		public System.Guid PaymentDeviceId { get; set; } // PaymentDeviceID (Primary key)
		[StringLength(50)]
		public string Name { get; set; } // Name
		/// <summary>
		/// Unlike CustomerDisplay, ComPort here is a non-nullable int, so it reads as 0 when unset.
		/// </summary>
		public int ComPort { get; set; } // ComPort
		public string Host { get; set; } // Host
		public int? PortNumber { get; set; } // PortNumber
		public bool Disabled { get; set; } // Disabled
		public bool GCTipOnDevice { get; set; } // GCTipOnDevice
		/// <summary>
		/// PaymentDeviceType is a plain int with no enum mapped to it here.
		/// </summary>
		public int PaymentDeviceType { get; set; } // PaymentDeviceType

		#endregion

		#region associations

		public virtual System.Collections.Generic.ICollection<Device> Devices { get; set; } // FK_Device_PaymentDevice1

		#endregion
	}
}
