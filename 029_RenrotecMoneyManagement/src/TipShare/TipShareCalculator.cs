#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Payments;
using Renrotec.Reporting.Application.Interface;
using CyvoFen.Core.DTO.Reporting.MoneyManagement;
#endregion

namespace Renrotec.MoneyManagement.TipShare
{
	/// <summary>
	/// Provides the base implementation required to calculate the tip share
	/// </summary>
	public class TipShareCalculator : ITipShareCalculator
	{
		private readonly IReportHandlerService _reportService;
		private readonly IJobDal _jobDal;

		public TipShareCalculator(IReportHandlerService reportService, IJobDal jobDal)
		{
			if (reportService == null)
			{
				throw new ArgumentNullException("reportService");
			}

			if (jobDal == null)
			{
				throw new ArgumentNullException("jobDal");
			}

			_reportService = reportService;
			_jobDal = jobDal;
		}
		
		/// <summary>
		/// Calculates the tips share.
		/// </summary>
		/// <param name="businessDate">The businessDate</param>
		/// <param name="jobId">The job</param>
		/// <param name="checks">Checks for given user and businessDate</param>
		/// <returns>
		/// an instance of <see cref="TipShare"/> 
		/// </returns>
		public TipShare CalculateTipShare(DateTime businessDate, Guid jobId, IEnumerable<Check> checks, Guid userId)
		{
			TipShareSales tipShareSales = new TipShareSales();

			// With no checks the report service is not called, and every sales figure stays at the
			// value of a new TipShareSales.
			if (checks.Any())
			{
                // The business date is passed as both the start and the end of the range, so only
                // that one day is queried.
                tipShareSales = _reportService.GetTipShareQualifyingSales(businessDate, businessDate, checks.Select(c => c.CheckId).ToList(), userId);
			}
			
			var tipsPaidOut = new TipShare
								  {
									  GrossSales = tipShareSales.GrossSales,
									  NetSales = tipShareSales.NetSales,
									  QualifyingSales = tipShareSales.QualifyingSales,
									  TipsPaidout = tipShareSales.TipsPaidout,
									  TipShareAmount = CalculateTipShareAmount(jobId, tipShareSales.QualifyingSales)
								  };
			return tipsPaidOut;
		}

		/// <summary>
		/// Calculates the tip share amount by the percentage multiplied by the qualifying sales
		/// </summary>
		/// <param name="jobId">Job Id of the user</param>
		/// <param name="qualifyingSales">Tip share qualifying sales</param>
		/// <returns>Tip share amount</returns>
		public decimal CalculateTipShareAmount(Guid jobId, decimal qualifyingSales)
		{
			var job = _jobDal.SelectRecordById(jobId);
			return
				Math.Round((job == null ? Decimal.Zero : job.TipSharePct)*qualifyingSales,
				                  2);
		}

	}
}
