/*
 * Holds a menu's Guid key, its display texts, an optional numeric code and a receipt prefix for
 * data-contract serialization.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class Menus
	{
		[DataMember()]
		public System.Guid MenuId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String Name
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String Description
		{
			
			get;
			set;
		}
				/// <summary>
				/// Nullable, so null means no code was given, which stays distinct from 0.
				/// </summary>
				[DataMember()]
		public Nullable<System.Int32> ExternalCode
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String ReceiptPrefix
		{
			
			get;
			set;
		}
	}
}
