/*
 * Configures one printer: a Guid key, texts, a Disabled flag, an optional model reference, cash
 * drawer and seat-grouping flags, and an optional second printer for duplicate receipts.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class Printers
	{
		[DataMember()]
		public System.Guid PrinterId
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
				[DataMember()]
		public System.Boolean Disabled
		{
			
			get;
			set;
		}
				/// <summary>
				/// Nullable, so a printer can be serialized with no model; it has the same Guid
				/// type as PrinterModels.PrinterModelId.
				/// </summary>
				[DataMember()]
		public Nullable<System.Guid> PrinterModelId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean HasCashRegister
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean GroupBySeatNumber
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean DualCashDrawer
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean CompulsoryCashDrawer
		{
			
			get;
			set;
		}
				[DataMember()]
		public Nullable<System.Guid> DuplicateReceiptPrinterId
		{
			
			get;
			set;
		}
	}
}
