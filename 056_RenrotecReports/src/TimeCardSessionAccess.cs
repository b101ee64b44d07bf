namespace Renrotec.Reports
{
	using Renrotec.Reports.DataAccessor;
	using CyvoFen.Reporting.BI.DTO.TimeClock;
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	public static class TimeCardSessionAccess
    {
		/// <summary>
		/// This internal method calls the TimeCardSessions RPC and returns a nullable
		/// dictionary collection of payroll-related time data.
		/// </summary>
		/// <param name="payPeriodEndDate">The week ending date to view.</param>
		/// <returns>A list of payroll-related time data.</returns>
		internal static Dictionary<Guid, TimeCard> GetTimeCardsByPayPeriodEndDate(DateTime payPeriodEndDate, bool suppressMessageBox = false)
		{
			// Starts empty so a null RPC result falls through to the count check below.
			Dictionary<Guid, TimeCard> timeSessionCollection = new Dictionary<Guid, TimeCard>();

			Dictionary<Guid, TimeCard> timeCardSessions = TimeCardSessions.GetTimeCardsByPayPeriodEndDate(payPeriodEndDate);

			if (timeCardSessions != null)
				timeSessionCollection = timeCardSessions;

			if (timeSessionCollection.Count == 0)
			{
				// The message box is only skipped when suppressMessageBox is true.
				if (!suppressMessageBox)
					MessageBox.Show(Properties.Messages.No_timecard_data_was_found_for_this_pay_period_end_date);

				// Returns null, not the empty dictionary, when no time cards are found, so callers
				// must check for null; a null result from TimeCardSessions is treated the same
				// way.
				return null;
			}
			else
				return timeSessionCollection;
		}
	}
}
