using System;
using Renrotec.DAL.Commons.Enumerators;

namespace Renrotec.DAL
{
	/// <summary>
	/// Object representantion of the `CardProcessor` table.	
	/// </summary>	
	public class CardProcessor
	{
		/// <summary>
		/// An empty constructor to build a CardProcessor.
		/// </summary>
		public CardProcessor()
		{
		}

		#region Columns
		public System.Guid CardProcessorId { get; set; } // CardProcessorID (Primary key)
		public System.Guid SiteId { get; set; } // SiteID
		/// <summary>
		/// Processor and SupportedCardTypes are plain ints. No enum mapping is applied to them
		/// here.
		/// </summary>
		public int Processor { get; set; } // Processor
		public int SupportedCardTypes { get; set; } // SupportedCardTypes
		public string BINRangeRegEx { get; set; } // BINRangeRegEx
		public string Parameters { get; set; } // Parameters

		/// <summary>
		/// Unlike the int columns above, this one is typed as an enum.
		/// </summary>
		public LoyaltyRegistrationRequirementType LoyaltyRegistrationRequirementType { get; set; }

		// LoyaltyRegistrationRequirement
		#endregion
	}
}
