/*
 * Declares two tax engine contracts: one looks up site-scoped combos, menu items, gratuities and
 * taxes, plus a menu's enabled taxes; the other recalculates check tax and applies eligible taxes
 * to order items and check gratuities.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.TaxEngine.Management
{
	public interface ITaxEngineLookup
	{
		#region Sites

		Combo GetBySiteMenuItem(Guid menuItemId, Guid siteId);
		Gratuity GetGratuityById(Guid id);
		MenuItem GetSiteMenuItem(Guid menuItemId, Guid siteId);
		Tax GetTaxBySiteId(Guid taxId, Guid siteId);

		#endregion

		#region Menus

		List<Tax> GetTaxesEnabledForMenu(Guid menuId);

		#endregion
	}

	public interface ITaxEngineManager
	{
		#region Checks

		void RecalculateTaxAmount(Check check, Guid siteId);
		/// <summary>
		/// Overload that also takes device and session ids and a flag for broadcasting a message.
		/// </summary>
		void RecalculateTaxAmount(Check check, Guid deviceId, Guid siteId, Guid sessionId, bool broadcastMessage);

		#endregion

		#region OrderItems

		/// <summary>
		/// These overloads differ only in whether the order item is given with a check or an order.
		/// </summary>
		void ApplyEligibleTaxes(Renrotec.DAL.Configuration.OrderEntryConfiguration configuration, OrderItem orderItem, Check check, Guid siteId);

		void ApplyEligibleTaxes(Renrotec.DAL.Configuration.OrderEntryConfiguration configuration, OrderItem orderItem, Order order, Guid siteId);

		#endregion

		#region Gratuities

		void ApplyEligibleTaxes(CheckGratuity checkGratuity, Check check, Guid siteId);

		#endregion
	}
}
