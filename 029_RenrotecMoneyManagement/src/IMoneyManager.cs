/*
 * Declares the money manager contract, whose single method captures a paid-out for a device and
 * location.
 */
#region Using Directives
using System;
using DAL = Renrotec.DAL.DTO.MoneyManagement;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.TimeClock;
#endregion

namespace Renrotec.MoneyManagement
{
	/// <summary>
	/// Interface for money manager
	/// </summary>
	public interface IMoneyManager
	{
		PaidOut CapturePaidOut(Guid deviceId, Guid locationId, PaidOut paidOut);
	}
}
