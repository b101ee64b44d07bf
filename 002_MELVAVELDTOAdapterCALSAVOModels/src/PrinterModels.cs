/*
 * Describes a printer model by name, description and manufacturer, with two escape sequence
 * strings kept as text.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class PrinterModels
	{
		[DataMember()]
		public System.Guid PrinterModelId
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
		public System.String Manufacturer
		{
			
			get;
			set;
		}
				/// <summary>
				/// Stored as a plain string; this class does no encoding or validation of its
				/// contents.
				/// </summary>
				[DataMember()]
		public System.String EscapeSequence
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String EscapeSequence2
		{
			
			get;
			set;
		}
	}
}
