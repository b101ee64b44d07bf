/*
 * Pairs a qualifier Guid with a menu item Guid under an Id key; it has the same shape as
 * QualifierMenuItems without that class's flags.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class QualifierMenuItemExclusions
	{
		[DataMember()]
		public System.Guid Id
		{
			
			get;
			set;
		}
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
	}
}
