/*
 * Links a menu Guid to a tax Guid; the class has no key of its own.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class MenuTaxes
	{
		[DataMember()]
		public System.Guid MenuId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid TaxId
		{
			
			get;
			set;
		}
	}
}
