/*
 * Wraps the list of Paidout entries for transfer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Payments
{
	[Serializable]
	[DataContract]
	public class PaidoutData
	{
		/// <summary>
		/// A public field, not a property; [DataMember] applies to fields as well, so it is
		/// serialized like the other members.
		/// </summary>
		[DataMember]
		public List<Paidout> Paidouts = new List<Paidout>();

		public PaidoutData()
		{
			Paidouts = new List<Paidout>();
		}
	}
}
