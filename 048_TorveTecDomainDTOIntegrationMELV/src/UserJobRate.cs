/*
 * Holds a decimal rate for one user on one job from an activation date, plus a Jobs reference to a
 * single Job object.
 */
using System;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an UserJobRate entity.
	/// </summary>
	public class UserJobRate
	{
		public Guid  UserJobRateId {get; set;} 
		
		public Guid UserId {get; set;} 
		
		public Guid JobId {get; set;} 
		
		public decimal Rate {get; set;} 
		
		public DateTime ActivationDate {get; set;}
        
		public virtual Job Jobs { get; set; }

	}
} 
