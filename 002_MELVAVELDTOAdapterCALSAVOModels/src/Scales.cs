/*
 * Stores a named entry with a COM port number, a unit label and a Disabled flag as a serializable
 * record.
 */
using System;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public class Scales
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public Guid ScaleId
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Name
		{ get; set; }
		/// <summary>
		/// Plain int with no range check; an unset value stays 0.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int ComPort
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string UnitOfMeasureLabel
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool Disabled
		{ get; set; }
	}
}
