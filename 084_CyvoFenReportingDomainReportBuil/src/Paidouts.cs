/*
 * Turns a list of paid-out records into report rows, with lookups for reason names, user names and
 * key codes supplied at construction. GetPaidoutData builds one row per input, in input order,
 * through CreatePaidout. A reason id missing from its lookup shows as Resource.UNKNOWN, and
 * Shared.PopulateUserInfo fills the user fields. Any exception is logged and rethrown with its
 * stack intact.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;

namespace CyvoFen.Reporting.Domain.ReportBuilder
{
	public class Paidouts
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// The empty-dictionary initializers are always replaced by the constructor arguments, so a
		/// null argument ends up stored as null.
		/// </summary>
		private readonly IReadOnlyDictionary<Guid, string> _paidoutReasonNamesById = new Dictionary<Guid, string>();
		private readonly IReadOnlyDictionary<Guid, string> _userNamesById = new Dictionary<Guid, string>();
		private readonly IReadOnlyDictionary<Guid, string> _keyCodesByUserId = new Dictionary<Guid, string>();

		public Paidouts(
			IReadOnlyDictionary<Guid, string> paidoutReasonNamesById,
			IReadOnlyDictionary<Guid, string> userNamesById,
			IReadOnlyDictionary<Guid, string> keyCodesByUserId
		)
		{
			_paidoutReasonNamesById = paidoutReasonNamesById;
			_userNamesById = userNamesById;
			_keyCodesByUserId = keyCodesByUserId;
		}

		public PaidoutData GetPaidoutData(List<PaidOut> paidOuts)
		{
			Log.DebugFormat("method called");
			try
			{
				PaidoutData retVal = new PaidoutData();

				foreach (PaidOut po in paidOuts)
				{
					// A failure on any record stops the loop, and no partial result is returned.
					retVal.Paidouts.Add(CreatePaidout(po));
				}

				return retVal;
			}
			catch (Exception fileEx)
			{
				Log.Error(fileEx);
				throw;
			}
		}

		private Paidout CreatePaidout(PaidOut paidOut)
		{
			try
			{
				Paidout po = new Paidout()
				{
					DateTimeStamp = paidOut.TransactionTimestamp,
					Memo = paidOut.Notes,
					PaymentAmount = paidOut.Amount,
					Reason = _paidoutReasonNamesById.ContainsKey(paidOut.PaidOutReasonId) ? _paidoutReasonNamesById[paidOut.PaidOutReasonId] : Resource.UNKNOWN,
				};

				Shared.PopulateUserInfo(paidOut, po, _userNamesById, _keyCodesByUserId);

				return po;
			}
			catch (Exception fileEx)
			{
				Log.Error(fileEx);
				// An exception raised here is logged here and then again by GetPaidoutData's catch
				// before it reaches the caller.
				throw;
			}
		}
	}
}
