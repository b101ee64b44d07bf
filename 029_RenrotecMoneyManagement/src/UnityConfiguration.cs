/*
 * Registers this namespace's managers and tip share calculator in a Unity container after first
 * running the DAL, session and transaction registrations.
 */
#region Using Directives
using Renrotec.MoneyManagement.TipShare;

using Unity;
#endregion

namespace Renrotec.MoneyManagement
{
	/// <summary>
	/// Manages all DI mappings for this namespace
	/// </summary>
	public static class UnityConfiguration
	{
		public static void Configure(IUnityContainer container)
		{
			global::Renrotec.DAL.UnityConfiguration.Configure(container);
			global::Renrotec.SessionManagement.UnityConfiguration.Configure(container);
			global::Renrotec.TransactionManagement.UnityConfiguration.Configure(container);

			// Each mapping uses Unity's default transient lifetime, so every resolve builds a new
			// instance.
			container.RegisterType<IMoneyManager, MoneyManager>();
			container.RegisterType<ICashoutManager, CashoutManager>();
			container.RegisterType<ITipShareCalculator, TipShareCalculator>();
		}
	}
}
