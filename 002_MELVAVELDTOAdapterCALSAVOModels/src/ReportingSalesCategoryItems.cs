/*
 * Links two Guid identifiers in a serializable record; nothing here checks SalesCategoryId against
 * SalesCategories.SalesCategoryId.
 */
using System;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public class ReportingSalesCategoryItems
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public Guid ReportingCategoryItemId
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public Guid SalesCategoryId
		{ get; set; }
	}
}
