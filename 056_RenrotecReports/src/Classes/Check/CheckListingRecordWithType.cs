using System;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes.Check
{
	/// <summary>
	/// Used in the search results display.
	/// </summary>
	[Serializable]
	public class CheckListingRecordWithType : CheckListingRecord
	{
		/// <summary>
		/// Order 17 places TransType after the elements the base record serializes, so the base
		/// ordering must stay below 17.
		/// </summary>
		[XmlElement(Order=17)]
		public string TransType;

		/// <summary>
		/// Default constructor for the class.
		/// </summary>
		public CheckListingRecordWithType()
		{
		}

		/// <summary>
		/// This overload skips any setup in the default constructor body; only the business date is
		/// set.
		/// </summary>
		public CheckListingRecordWithType(DateTime businessdate)
		{
			BusinessDate = businessdate;
		}
	}
}
