#region Using Directives
using System;
using System.Collections.Generic;

using Renrotec.DAL.DTO.Payments;
#endregion

namespace Renrotec.MoneyManagement.TipShare
{
	/// <summary>
	/// Provides an interface for the tip share calculator
	/// </summary>
	public interface ITipShareCalculator
	{
		/// <summary>
		/// Calculates the tips share.
		/// </summary>
		/// <param name="businessDate"></param>
		/// <param name="jobId">The job.</param>
		/// <param name="checks">The total credit card.</param>
		/// <returns>The tips share</returns>
		TipShare CalculateTipShare(DateTime businessDate, Guid jobId, IEnumerable<Check> checks, Guid userId); 

		/// <summary>
		/// Calculates the tip share amount by the percentage multiplied by the qualifying sales
		/// </summary>
		/// <param name="jobId">Job Id of the user</param>
		/// <param name="qualifyingSales">Tip share qualifying sales</param>
		/// <returns>Tip share amount</returns>
		decimal CalculateTipShareAmount(Guid jobId, decimal qualifyingSales);
	}
}
