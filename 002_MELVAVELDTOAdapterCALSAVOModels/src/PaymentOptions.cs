/*
 * Configures one payment option: its Guid key and texts, the Guid of its option type, two integer
 * codes, boolean flags such as IsActive and IsMemberRequired, and a default card number string.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class PaymentOptions
	{
		[DataMember()]
		public System.Guid PaymentOptionId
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
				/// Same Guid type as PaymentOptionTypes.PaymentOptionTypeId; it is not nullable, so
				/// when unset it holds Guid.Empty.
				/// </summary>
				[DataMember()]
		public System.Guid PaymentOptionTypeId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Int32 ExternalCode
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Int32 Interface
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean IsActive
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean RequireCaptureOfPmsCardNumber
		{
			
			get;
			set;
		}
				/// <summary>
				/// A string, so it can be null when no default is supplied.
				/// </summary>
				[DataMember()]
		public System.String DefaultPmsCardNumber
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean IsMemberRequired
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean IsCyvoFenPay
		{
			
			get;
			set;
		}
	}
}
