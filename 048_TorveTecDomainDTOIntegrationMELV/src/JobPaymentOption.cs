using System;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an JobPaymentOption entity.
	/// </summary>
	public class JobPaymentOption
	{
		/// <summary>
		/// Links a job to a payment option it may take.
		/// </summary>
		public Guid  JobId {get; set;} 
		
		public Guid  PaymentOptionId {get; set;} 
		
	}
} 
