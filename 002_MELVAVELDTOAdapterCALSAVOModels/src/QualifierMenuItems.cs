/*
 * Pairs a qualifier with a menu item under an Id key and adds four boolean flags: upcharge
 * component, upcharge serving option, combo and default.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class QualifierMenuItems
	{
		/// <summary>
		/// Declared before Id, but with no Order set DataContractSerializer writes members
		/// alphabetically, so declaration order does not change the output.
		/// </summary>
		[DataMember()]
		public System.Guid QualifierId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid MenuItemId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid Id
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean IsUpchargeComponent
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean IsUpchargeServingOption
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean IsCombo
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean IsDefault
		{
			
			get;
			set;
		}
	}
}
