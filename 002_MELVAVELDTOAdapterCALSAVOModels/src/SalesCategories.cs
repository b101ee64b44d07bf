/*
 * Describes a named sales category as a data-contract record with an optional external code and a
 * flag, and has no behavior.
 */
using System;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public class SalesCategories
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public Guid SalesCategoryId
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Name
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Description
		{ get; set; }
		/// <summary>
		/// Nullable, so an absent code stays null rather than becoming 0.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int? ExternalCode
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool TipShareCalcExcluded
		{ get; set; }
	}
}
