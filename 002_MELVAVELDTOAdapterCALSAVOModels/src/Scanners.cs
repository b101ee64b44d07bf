/*
 * Has the shape of Scales without the unit label: a named entry with a COM port and a Disabled
 * flag, serialized as-is.
 */
using System;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public class Scanners
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public Guid ScannerId
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Name
		{ get; set; }
		/// <summary>
		/// Not checked against Scales.ComPort, so two entries can share a port.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int ComPort
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool Disabled
		{ get; set; }
	}
}
