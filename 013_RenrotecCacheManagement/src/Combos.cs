/*
 * Turns the combo rows in the CALSAVO JSON cache into combo DTOs and publishes them on config.Menu
 * under two keys. For each combo it looks up its adjustment reason and menu item, takes the menu
 * category and menu from the first category link, and builds its qualifiers. Each qualifier gets
 * its menu items, upcharges and upcharge items by filtering three lists fetched once before the
 * loop. The finished list goes into one dictionary keyed by combo id and another keyed by the
 * combo's menu item id. Ready status and the timestamp are set only after both dictionaries are
 * built.
 */
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.Models.Upcharges;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Combo = Renrotec.DAL.DTO.Combo;
using ComboQualifier = Renrotec.DAL.ComboQualifier;
using Qualifier = Renrotec.DAL.DTO.Configuration.Qualifier;

namespace Renrotec.CacheManagement
{
	/// <summary>
	/// Builds combo DTOs from the CALSAVO JSON cache and publishes them on config.Menu keyed by combo
	/// id and by the combo's own menu item id.
	/// </summary>
	internal class Combos : BaseCacheData, ICacheData
	{
		private IList<DAL.DTO.Combo> _comboList = new List<DAL.DTO.Combo>();
		/// <summary>
		/// The shared CacheManager singleton; its CALSAVOJson cache data is the only source this
		/// class reads.
		/// </summary>
		private static readonly CacheManager _cacheManager = CacheManager.Instance;

		/// <summary>
		/// The setter can swap in another list; InitializeCache then clears and fills whatever list
		/// is current.
		/// </summary>
		internal IList<DAL.DTO.Combo> ComboList
		{
			get
			{
				return _comboList;
			}
			set
			{
				_comboList = value;
			}
		}

		public override void InitializeCache(OrderEntryConfiguration config)
		{
			// This runs before the try, so a failure in the base initialization reaches the caller
			// instead of being logged here.
			base.InitializeCache(config);
			try
			{
				// Clearing first means a repeated load replaces the combos instead of appending
				// them. Appended duplicates would make the combo-id ToDictionary below throw.
				_comboList.Clear();

				// The three lookup lists are read once and then filtered in memory for every
				// qualifier of every combo.
				List<Renrotec.DAL.QualifierMenuItem> qualifierMenuItems = _cacheManager.CALSAVOJson.CacheData.QualifierMenuItems.GetAllItems();
				List<Renrotec.DAL.Models.Upcharges.ComboQualifierUpcharge> comboQualifierUpcharges = _cacheManager.CALSAVOJson.CacheData.ComboQualifierUpcharges.GetAllItems();
				List<Renrotec.DAL.Models.Upcharges.ComboQualifierUpchargeItem> comboQualifierUpchargeItems = _cacheManager.CALSAVOJson.CacheData.ComboQualifierUpchargeItems.GetAllItems();

				foreach (Renrotec.DAL.Combo itemCombo in _cacheManager.CALSAVOJson.CacheData.Combos.GetAllItems())
				{
					DAL.DTO.Combo currentCombo = new DAL.DTO.Combo
													{
														ComboId = itemCombo.ComboId,
														AdjustmentReason = _cacheManager.CALSAVOJson.CacheData.AdjustmentReasons.GetItemByAdjustmentReasonId(itemCombo.AdjustmentReasonId),
														ComboType = (ComboType)itemCombo.ComboTypeId,
														MenuItem = _cacheManager.CALSAVOJson.CacheData.MenuItems.GetItemByMenuItemId(itemCombo.MenuItemId),
														ApplyAsMenuItemDiscounts = itemCombo.ApplyAsMenuItemDiscounts,
														BypassComboLast = itemCombo.BypassComboLast,
														QualifierPriceEnforcement = itemCombo.QualifierPriceEnforcement,
														IsAutoComboEnabled = itemCombo.IsAutoComboEnabled,
														IsAutoComboInStaffUI = itemCombo.IsAutoComboInStaffUI,
													};
					
					// Sets the flag on this combo's own copy (the lookup builds a new reason on each
					// call); a null lookup throws here and aborts the whole cache load.
					currentCombo.AdjustmentReason.IsTaxable = true;

					// This reads the JSON entity's MenuItem, not the looked-up DTO. When the item
					// has no category link, MenuItemCategoryId and MenuId keep their defaults.
					var menuCategoryId = itemCombo.MenuItem.MenuItemCategoryItems.FirstOrDefault()?.MenuItemCategoryId;

					if (menuCategoryId != null)
					{
						currentCombo.MenuItemCategoryId = menuCategoryId.Value;

						// Only the first category link and that category's first menu link are
						// used, so an item on several menus reports one MenuId.
						var menuId = itemCombo.MenuItem.MenuItemCategoryItems.FirstOrDefault()?.MenuItemCategory?.MenuMenuCategories?.
							FirstOrDefault()?.MenuId;

						if (menuId != null)
						{
							currentCombo.MenuId = menuId.Value;
						}
					}

					currentCombo.ComboQualifiers = new List<DAL.DTO.ComboQualifier>();

					foreach (ComboQualifier comboQualifier in itemCombo.ComboQualifiers)
					{
						Renrotec.DAL.DTO.ComboQualifier currentComboQualifier = new Renrotec.DAL.DTO.ComboQualifier
																				{
																					ComboId = itemCombo.ComboId,
																					Name = comboQualifier.Name
																				};

						// MenuItemIds holds every menu item id whose QualifierMenuItem row has
						// this QualifierId; it is empty when none match.
						currentComboQualifier.MenuItemIds =
							qualifierMenuItems.Where(x => x.QualifierId == comboQualifier.QualifierId).Select(x => x.MenuItemId).ToList();

						currentComboQualifier.OrderItemQuantityRequired = comboQualifier.OrderItemQuantityRequired;
						currentComboQualifier.IsForQualificationOnly = comboQualifier.IsForQualificationOnly;
						// A missing priority becomes 0.
						currentComboQualifier.Priority = comboQualifier.Priority ?? 0;
						currentComboQualifier.QualifierId = comboQualifier.QualifierId;

						currentComboQualifier.QualifierMenuItems =
							qualifierMenuItems.Where(qm => qm.QualifierId == comboQualifier.QualifierId)
								.Select(
									qm =>
										new DAL.DTO.Configuration.QualifierMenuItem
										{
											Id = qm.Id,
											QualifierId = qm.QualifierId,
											MenuItemId = qm.MenuItemId,
											IsUpchargeComponent = qm.IsUpchargeComponent,
											IsUpchargeServingOption = qm.IsUpchargeServingOption
										}).ToList();


						// Upcharges are matched to the qualifier by QualifierId alone.
						currentComboQualifier.ComboQualifierUpcharges =
							comboQualifierUpcharges.Where(cq => cq.QualifierId == comboQualifier.QualifierId)
								.Select(
									cq =>
										new DAL.DTO.Configuration.ComboQualifierUpcharge
										{
											ComboQualifierUpchargeId = cq.ComboQualifierUpchargeId,
											MenuItemId = cq.MenuItemId,
											Name = cq.Name,
											QualifierId = cq.QualifierId
										}).ToList();

						currentComboQualifier.OrderItemDollarAmountRequired = comboQualifier.OrderItemDollarAmountRequired;


						// Each upcharge gets the upcharge items with its own id. For example, with
						// upcharges U1 and U2 on a qualifier, an item whose
						// ComboQualifierUpchargeId is U1 lands only under U1.
						foreach (DAL.DTO.Configuration.ComboQualifierUpcharge item in currentComboQualifier.ComboQualifierUpcharges)
						{
							item.ComboQualifierUpchargeItems =
								comboQualifierUpchargeItems.Where(cqi => cqi.ComboQualifierUpchargeId == item.ComboQualifierUpchargeId)
									.Select(cqi =>
												new DAL.DTO.Configuration.ComboQualifierUpchargeItem
												{
													ComboQualifierUpchargeId = cqi.ComboQualifierUpchargeId,
													MenuItemId = cqi.MenuItemId,
													ComboQualifierUpchargeItemId = cqi.ComboQualifierUpchargeItemId
												}).ToList();
						}

						currentCombo.ComboQualifiers.Add(currentComboQualifier);
					}

					// add to master list of combos
					if (_comboList == null)
					{
						_comboList = new List<DAL.DTO.Combo>();
					}
					_comboList.Add(currentCombo);
				}




				// Add IReadOnlyDictionary<Guid, Combo> Combos to OrderEntryConfiguration
				config.Menu.Combos = ComboList.ToDictionary(c => c.ComboId, c => c);

				// Add IReadOnlyDictionary<Guid, Combo> CombosByMenuItemId to OrderEntryConfiguration
				config.Menu.CombosByMenuItemId = ComboList
													.Where(c => c.MenuItem != null)
													.ToDictionary(c => c.MenuItem.MenuItemId, c => c);

				// If two combos share a combo id, or two share a menu item id, ToDictionary throws
				// before this line. The catch then runs, so the status is not set Ready.
				this.Timestamp = DateTime.Now;
				this.status = CacheStatus.Ready;
			}
			catch (Exception ex)
			{
				BaseCacheData.Log.Error(ex);
				ErrorsInitializingCache = true;
				// This pauses only when a debugger is attached; otherwise the error is just logged
				// and flagged.
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}
			}
		}

		/// <summary>
		/// This hashes the list reference. It changes when the setter assigns a new list, not when
		/// the contents change.
		/// </summary>
		public override int GetHashCode()
		{
			return ComboList.GetHashCode();
		}

		public override bool IsValidCache
		{
			get { return ComboList != null; }
		}
	}
}
