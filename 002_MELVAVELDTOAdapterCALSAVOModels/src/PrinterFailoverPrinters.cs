/*
 * Pairs a printer Guid with a failover printer Guid and an integer FailoverOrder, keyed by its own
 * Guid.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class PrinterFailoverPrinters
	{
		[DataMember()]
		public System.Guid PrinterFailoverPrinterId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid PrinterId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid FailoverPrinterId
		{
			
			get;
			set;
		}
				/// <summary>
				/// Defaults to 0 when absent.
				/// </summary>
				[DataMember()]
		public System.Int32 FailoverOrder
		{
			
			get;
			set;
		}
	}
}
