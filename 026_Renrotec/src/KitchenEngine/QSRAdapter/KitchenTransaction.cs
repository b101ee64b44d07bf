/*
 * Turns order items into a flat, numbered list of kitchen lines and sends them to the kitchen
 * system grouped by course. AddItem looks each order item up in the menu configuration and builds
 * a top-level food line. It then appends child lines that point back to it through
 * ParentItemNumber: takeout tag, serving options, components or placement groups, guest name and
 * memo chunks. Every line takes its number from the shared itemIndex counter, so numbers follow
 * the order lines were added. PrepareForSend groups the collected lines by course and must run
 * before Send, which sends them and removes the sent lines; Open, OpenCheck and Close hand the
 * transaction to the kitchen system, logging and rethrowing any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.KitchenEngine.Interfaces;
using Renrotec.QSRLibrary.Data;
using log4net;
using CyvoFen.Toolbox;
using OrderType = Renrotec.DAL.DTO.OrderType;
using PrepCategory = Renrotec.DAL.DTO.MenuItems.MenuItemPrepCategory;
using Component = Renrotec.DAL.DTO.MenuItems.Component;
using MenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;
using ServingOption = Renrotec.DAL.DTO.MenuItems.ServingOption;
using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
using System.Text.RegularExpressions;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.KitchenEngine.QSRAdapter
{
	/// <summary>
	/// Instance state such as kitchenItems and the two counters builds up across AddItem calls, so
	/// one instance serves one transaction on one check.
	/// </summary>
	public abstract class KitchenTransaction : IKitchenTransaction
	{
		private static readonly log4net.ILog Log =
			log4net.LogManager.GetLogger("QSR.Kitchen");
		/// <summary>
		/// Picks the description format for a serving option: lines under a menu item are wrapped
		/// as "* name *", while lines under a component are plain.
		/// </summary>
		protected enum ServingOptionLevel
		{
			MenuItemLevel,
			ComponentItemLevel
		}

		/// <summary>
		/// Supplies the menu lookups (MenuItems, Components, ServingOptions) that every Fill method
		/// reads, and the Site used by the cook-time calculation.
		/// </summary>
		protected readonly OrderEntryConfiguration ek;
		protected const ItemTypes FOOD_ITEM_TYPE = ItemTypes.FoodItem;
		protected const ItemTypes COMPONENT_ITEM_TYPE = ItemTypes.SideItem;
		protected const ItemTypes SERVINGOPTION_ITEM_TYPE = ItemTypes.SideItem;
		protected const ItemTypes CONDIMENT_ITEM_TYPE = ItemTypes.Condiment;
		/// <summary>
		/// GetQsrValueForPriorityLevel returns this for Normal, Rush and unknown levels; HighRush
		/// gets 1.
		/// </summary>
		protected const int NORMAL_PRIORITY = 10;
		protected const int CATEGORY = 1;

		/// <summary>
		/// Each memo chunk is formatted with this, e.g. "no onions" becomes "M: no onions".
		/// </summary>
		protected string MEMO_FORMAT = "M: {0}";
		public enum StatusType
		{
			Created,
			Open,
			Closed
		}

		/// <summary>
		/// The cook-time methods read cached serving options, menu item prep categories and
		/// component prep times through this.
		/// </summary>
		protected readonly CacheManager _cacheManagement = CacheManager.Instance;
		/// <summary>
		/// Collects every line built by this transaction; Send removes each line once its course
		/// group has been sent.
		/// </summary>
		protected readonly KitchenItemCollection kitchenItems = new KitchenItemCollection();
		protected readonly KitchenSystem kitchenSystem;
		protected readonly KitchenCheck check;
		/// <summary>
		/// Starts at 1 and is incremented once per course group in GroupByCourse, so a second
		/// PrepareForSend continues the numbering.
		/// </summary>
		protected int courseIndex = 1;
		/// <summary>
		/// Starts at 1 and every builder post-increments it, so the first food line gets number 1;
		/// ParentItemNumber 0 marks a top-level line, and child lines carry their parent's number.
		/// </summary>
		protected int itemIndex = 1;
		/// <summary>
		/// Null until PrepareForSend runs; Send reads it without a null check.
		/// </summary>
		private List<KitchenOrder> _kitchenOrdersGroupedByCourse;
		/// <summary>
		/// A new transaction starts in Created with a fresh random Key; Send uses the Created
		/// status to decide whether the check must be opened first.
		/// </summary>
		public KitchenTransaction(
			OrderEntryConfiguration configuration,
			OrderType orderType,
			KitchenCheck c,
			KitchenSystem ks)
		{
			ek = configuration;
			Status = StatusType.Created;
			Key = Guid.NewGuid();
			kitchenSystem = ks;
			check = c;
		    CheckOrderType = orderType;
		}

	    public OrderType CheckOrderType { get; set; }

		public KitchenCheck Check { get { return check; } }

		public int TransactionNumber
		{
			get;
			set;
		}

		public int KitchenCheckNumber
		{
			get
			{
				return check.CheckInfo.CheckNumber;
			}
		}

		public string GuestName
		{
			get
			{
				return check.CheckInfo.CustomerName;
			}
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					// Names longer than 20 characters are cut to the first 20; null or empty
					// stores an empty string rather than null.
					check.CheckInfo.CustomerName = value.Substring(0, Math.Min(20, value.Length));
				}
				else
				{
					check.CheckInfo.CustomerName = string.Empty;
				}
			}
		}

		public Guid Key { get; set; }
		public StatusType Status { get; set; }
		public string ServerNames
		{
			get
			{
				return check.CheckInfo.ServerName;
			}
		}
		public int NumberInParty
		{
			get
			{
				return 1;
			}
		}

		public string AreaName
		{
			get
			{
				return "UNDEFINED";
			}
		}

		public int CheckNumber
		{
			get
			{
				return check.CheckInfo.CheckNumber;
			}
		}

		public virtual void AddItem(List<OrderItem> list)
		{
			// Items are added in list order; if one throws, the loop stops and lines already added
			// for earlier items stay in kitchenItems.
			foreach (var oi in list)
			{
				AddItem(oi);
			}
		}

		public virtual void AddItem(OrderItem oi)
		{
			try
			{
				// Computed once and passed to every child line, so all lines of one order item
				// share the parent's priority.
				int priority = GetQsrValueForPriorityLevel(oi.KitchenPriorityLevel);


				MenuItem dbMenuItem;
				// An order item whose MenuItemId is not in the menu adds no lines and logs
				// nothing.
				if (ek.Menu.MenuItems.TryGetValue(oi.MenuItemId, out dbMenuItem))
				{
					// Adjustment reasons of type PointsOrGrats or ReTag mark an item that must not
					// reach the kitchen; the set is rebuilt from the cache on each call.
					var doNotSendAdjustmentReasonIds = Enumerable.Where(CacheManager.Instance.AdjustmentReasons, ar => ar.AdjustmentType == AdjustmentType.PointsOrGrats || ar.AdjustmentType == AdjustmentType.ReTag).Select(ar => ar.AdjustmentReasonId).ToHashSet();
					if (!Enumerable.Any(oi.OrderItemAdjustments, oia => doNotSendAdjustmentReasonIds.Contains(oia.AdjustmentReasonId)))
					{
						// ItemNumber is taken before any child is built, so all children can refer
						// to it; a null seat becomes 0.
						var menuItem = new Item
						{
							Type = ItemTypes.FoodItem,
							ItemNumber = itemIndex++,
							ParentItemNumber = 0,
							Quantity = (int)oi.Quantity,
							PriorityValue = priority,
							Seat = oi.SeatNumber ?? 0,
							Category = CATEGORY
						};
						if (dbMenuItem.PrepCategory != null)
						{
							// IdealCookTime is set only when the menu item has a prep category;
							// otherwise it keeps its default.
							menuItem.IdealCookTime = dbMenuItem.PrepCategory.PrepTimeInSeconds;
						}
						// The check's destination is only the starting department;
						// FillOrderItemInfo replaces it when the prep category has an external
						// code.
						menuItem.Department = Check.CheckInfo.DestinationId;

						FillOrderItemInfo(dbMenuItem, oi, ref menuItem);

					    var item = new KitchenItem(KitchenCheckNumber,menuItem) { CheckNumber = KitchenCheckNumber, ItemInfo = menuItem };
						kitchenItems.Add(item);

					    // A takeout tag is added when either the item itself or the whole check is
					    // takeout.
					    if (oi.OrderType == OrderType.Takeout || CheckOrderType == OrderType.Takeout)
					    {
							AddItemTakeoutTag(menuItem.Department, menuItem.ItemNumber, priority, "(Takeout)");
						}

						if (oi.ServingOptions != null)
						{
							foreach (var iso in oi.ServingOptions)
							{
								AddServingOption(ServingOptionLevel.MenuItemLevel,
									menuItem.Department, menuItem.ItemNumber, priority, iso, menuItem.Seat);
							}
						}
						bool? IsBYO = dbMenuItem.IsBYO;
						bool BYOValue = false;
						// This branch runs only when IsBYO is explicitly false; a null or true
						// IsBYO goes to the else branch. When such an item has non-standard
						// components it is handled exactly like the else branch.
						if (IsBYO.GetValueOrDefault() == BYOValue && IsBYO.HasValue)
						{
							if (new QSRItem(ek, oi, true).HasNonStandardComponents())
							{
								if (oi.NumberOfPlacements > 0)
								{
									ExtractByoComponents(oi, menuItem);
								}
								else
								{
									var basicComponentSorter = new OrderItemComponentSorter(ek, oi.Components);
									foreach (var ic in basicComponentSorter.GetListSortedByCategory())
									{
										AddItemComponent(menuItem.Department, menuItem.ItemNumber, priority, ic, menuItem.Seat);
									}
								}
							}
							else
							{
                                // Standard components come from the QSRItem view of the order
                                // item, not from oi.Components, and are sorted by category before
                                // being added.
                                var components = new QSRItem(ek, oi, true).GetKitchenComponents();
								var comboComponentSorter = new QSRItemComponentSorter(components);
								foreach (var ic in comboComponentSorter.GetListSortedByCategory())
								{
									AddItemComponent(menuItem.Department, menuItem.ItemNumber, priority, ic, menuItem.Seat);
								}
							}
						}
						else
						{
							// Items with placements get grouped header lines per placement;
							// otherwise each order component becomes one child line in category
							// order.
							if (oi.NumberOfPlacements > 0)
							{
								ExtractByoComponents(oi, menuItem);
							}
							else
							{
								var basicComponentSorter = new OrderItemComponentSorter(ek, oi.Components);
								foreach (var ic in basicComponentSorter.GetListSortedByCategory())
								{
									AddItemComponent(menuItem.Department, menuItem.ItemNumber, priority, ic, menuItem.Seat);
								}
							}
						}

						if (!String.IsNullOrEmpty(oi.GuestName))
						{
							// The guest name gets its own child line here in addition to the
							// modifier text set on the parent in FillOrderItemInfo.
							AddGuestName(menuItem.Department, menuItem.ItemNumber, priority, oi.GuestName, menuItem.Seat);
						}

						if (oi.Memos != null && oi.Memos.Count > 0)
						{
							foreach (var memo in oi.Memos)
							{
								AddMemo(menuItem.Department, menuItem.ItemNumber, priority, memo, menuItem.Seat);
							}
						}
					}
				}
			}
			catch (Exception LX)
			{
				Log.Error(LX);
				// A bare throw keeps the original stack trace after logging.
				throw;
			}
		}

		/// <summary>
		/// Emits up to three placement groups in a fixed order: whole item, first half, second
		/// half; each group that has components gets its own header line. Quarter locations are not
		/// queried here.
		/// </summary>
		protected void ExtractByoComponents(OrderItem oi, Item menuItem)
		{
			// The false flag differs from the true flag used in AddItem; the resulting component
			// lists depend on QSRItem.
			var qsrItem = new QSRItem(ek, oi, false);
			var priority = GetQsrValueForPriorityLevel(oi.KitchenPriorityLevel);
			var shuttleComponents = qsrItem.GetItemComponentsForLocation(PlacementLocationTag.WholeItem);
			if (shuttleComponents.Any())
			{
				AddSplittableItemComponents(
					menuItem.Department, menuItem.ItemNumber, priority,
					PlacementLocationTag.WholeItem, oi.NumberOfPlacements, shuttleComponents,
					menuItem.Seat);
			}
			var firstHalfComponents = qsrItem.GetItemComponentsForLocation(PlacementLocationTag.FirstHalf);
			if (firstHalfComponents.Any())
			{
				AddSplittableItemComponents(
					menuItem.Department, menuItem.ItemNumber, priority,
					PlacementLocationTag.FirstHalf, oi.NumberOfPlacements, firstHalfComponents,
					menuItem.Seat);
			}
			var secondHalfComponents = qsrItem.GetItemComponentsForLocation(PlacementLocationTag.SecondHalf);
			if (secondHalfComponents.Any())
			{
				AddSplittableItemComponents(
					menuItem.Department, menuItem.ItemNumber, priority,
					PlacementLocationTag.SecondHalf, oi.NumberOfPlacements, secondHalfComponents,
					menuItem.Seat);
			}
		}

		/// <summary>
		/// Builds placement groups from a given component list, reading only first-half and
		/// second-half entries; entries marked WholeItem in the list are ignored. A null list adds
		/// nothing. For example, cheese on both halves and pepperoni on the first half only gives
		/// cheese under the whole-item header and pepperoni under the first-half header.
		/// </summary>
		protected void ExtractByoComponents(OrderItem oi, Item menuItem, List<QSRItemComponent> printableComponents)
		{
			var priority = GetQsrValueForPriorityLevel(oi.KitchenPriorityLevel);
			if (printableComponents != null)
			{
				var firstHalfComponents = printableComponents.Where(c => c.Component.PlacementLocation == PlacementLocationTag.FirstHalf).ToList();
				var secondHalfComponents = printableComponents.Where(c => c.Component.PlacementLocation == PlacementLocationTag.SecondHalf).ToList();

				//merge first half and second half components
				//find common by id
				var commonList = firstHalfComponents.Join(secondHalfComponents,
						 l => l.Component?.OrderItemComponentId,
						 r => r.Component?.OrderItemComponentId,
						 (l, r) => new QSRItemComponent() { Action = l.Action, Component = l.Component, Count = l.Count }
							).ToList();


				// Components found on both halves are removed from both half lists, so they print
				// once under the whole-item header instead of twice.
				var commonIds = commonList.Select(c => c.Component.OrderItemComponentId).ToList();
				firstHalfComponents = firstHalfComponents.Where(l => !commonIds.Contains(l.Component.OrderItemComponentId)).ToList();
				secondHalfComponents = secondHalfComponents.Where(r => !commonIds.Contains(r.Component.OrderItemComponentId)).ToList();

				if (commonList.Any())
				{
					AddSplittableItemComponents(
							menuItem.Department, menuItem.ItemNumber, priority,
							PlacementLocationTag.WholeItem, oi.NumberOfPlacements, commonList,
							menuItem.Seat);
				}

				if (firstHalfComponents.Any())
				{
					AddSplittableItemComponents(
						menuItem.Department, menuItem.ItemNumber, priority,
						PlacementLocationTag.FirstHalf, oi.NumberOfPlacements, firstHalfComponents,
						menuItem.Seat);
				}

				if (secondHalfComponents.Any())
				{
					AddSplittableItemComponents(
						menuItem.Department, menuItem.ItemNumber, priority,
						PlacementLocationTag.SecondHalf, oi.NumberOfPlacements, secondHalfComponents,
						menuItem.Seat);
				}
			}
		}

		/// <summary>
		/// Creates the grouped by course list, must be call before Send()
		/// </summary>
		public void PrepareForSend()
		{
			// GroupByCourse reads the prep category and course tables on each call and assigns new
			// course numbers to the lines still in kitchenItems.
			_kitchenOrdersGroupedByCourse = GroupByCourse(kitchenItems.Content);

		}

		public void Send()
		{
			try
			{
				// Only the first Send on a new transaction can open the check; later calls skip
				// straight to sending each course group.
				if (Status == StatusType.Created)
				{
					Status = StatusType.Open;
					// The check is opened only when every grouped order has course number 0. Those
					// orders send their items without a course and are removed from kitchenItems;
					// the course loop below would send them a second time.
					if (_kitchenOrdersGroupedByCourse.All(c => c.CourseNumber == 0))
					{
						OpenCheck();
						var keptItems = from c in _kitchenOrdersGroupedByCourse where c.CourseNumber == 0 select c;
						foreach (var ko in keptItems)
						{
							ko.SendCheckItems();
							kitchenItems.Remove(ko.Items);
						}
						return;
					}
				}
				// Each group is sent in course sort order, and its lines are removed so a later
				// PrepareForSend and Send do not send them again.
				foreach (var ko in _kitchenOrdersGroupedByCourse)
				{
					ko.Send();
					kitchenItems.Remove(ko.Items);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex);
				throw;
			}
		}


		/// <summary>
		/// Open, OpenCheck and Close differ only in which kitchen system call receives this
		/// transaction; each logs and rethrows.
		/// </summary>
		public void Open()
		{
			try
			{
				kitchenSystem.OpenTransaction(this);
			}
			catch (Exception LX)
			{
				Log.Error(LX);
				throw;
			}
		}

		public void OpenCheck()
		{
			try
			{
				kitchenSystem.OpenTransactionViaCheck(this);
			}
			catch (Exception LX)
			{
				Log.Error(LX);
				throw;
			}
		}

		public void Close()
		{
			try
			{
				kitchenSystem.CloseTransaction(this);
			}
			catch (Exception LX)
			{
				Log.Error(LX);
				throw;
			}

		}

		/// <summary>
		/// Adds a header line such as "*1st Half*" with ItemId int.MaxValue, then the group's
		/// components. The components keep parentIndex (the menu item), not the header's number,
		/// and follow the header in numbering: with parent 1 and header 5, components become 6 and
		/// 7 with ParentItemNumber 1. Components with a Count of 0 or less are skipped.
		/// </summary>
		protected void AddSplittableItemComponents(
			int departmentId, int parentIndex, int priority,
			PlacementLocationTag location, int splitCount, IEnumerable<QSRItemComponent> components, int seatNo)
		{
			var placementType = new Item
			{
				ItemNumber = itemIndex++,
				ParentItemNumber = parentIndex,
				Department = departmentId,
				Type = ItemTypes.SideItem,
				Quantity = 1,
				PriorityValue = priority,
				Seat = seatNo,
				Category = CATEGORY,
				Description = string.Format("*{0}*", GetPlacementName(splitCount, location)),
			    ItemId = int.MaxValue
			};

			KitchenItem item1 = new KitchenItem(KitchenCheckNumber,placementType);
			kitchenItems.Add(item1);

			var sorter = new QSRItemComponentSorter(components);
			foreach (var ic in sorter.GetListSortedByCategory())
			{
				if (ic.Count >0)
					AddItemComponent(departmentId, parentIndex, priority, ic, seatNo);
			}
		}

		/// <summary>
		/// Names only halves when the split count is 2 and quarters when it is 4. Any other pair,
		/// including WholeItem, returns "*", so its header prints as "***".
		/// </summary>
		protected static string GetPlacementName(int splitCount, PlacementLocationTag tag)
		{
			if (splitCount == 2 && tag == PlacementLocationTag.FirstHalf)
				return "1st Half";
			if (splitCount == 2 && tag == PlacementLocationTag.SecondHalf)
				return "2nd Half";
			if (splitCount == 4 && tag == PlacementLocationTag.FirstQuarter)
				return "1st Quarter";
			if (splitCount == 4 && tag == PlacementLocationTag.SecondQuarter)
				return "2nd Quarter";
			if (splitCount == 4 && tag == PlacementLocationTag.ThirdQuarter)
				return "3rd Quarter";
			if (splitCount == 4 && tag == PlacementLocationTag.FourthQuarter)
				return "4th Quarter";

			return "*";
		}

		/// <summary>
		/// The component line's own number becomes the parent of its serving option lines, so
		/// options nest under the component rather than under the menu item.
		/// </summary>
		protected void AddItemComponent(int departmentId, int parentIndex, int priority, QSRItemComponent ic, int seatNo)
		{
			var item = new Item
			{
				ItemNumber = itemIndex++,
				ParentItemNumber = parentIndex,
				Department = departmentId,
				Type = ItemTypes.SideItem,
				Quantity = 1,
				PriorityValue = priority,
				Seat = seatNo,
				Category = CATEGORY,
			};
			FillComponentInfo(ic, ref item);
			KitchenItem kitchenItem = new KitchenItem(KitchenCheckNumber, item);
			kitchenItems.Add(kitchenItem);

			if (ic.Component.MenuItemComponentServingOptions != null)
			{
				foreach (var iso in ic.Component.MenuItemComponentServingOptions)
				{
					AddServingOption(ServingOptionLevel.ComponentItemLevel,
						item.Department, item.ItemNumber, priority, iso, seatNo);
				}
			}
		}

		protected void AddGuestName(int departmentId, int parentIndex, int priority, string guestName, int seatNo)
		{
			// Cut to the first 20 characters; a null guestName would throw here, and AddItem calls
			// this only for non-empty names.
			var item = new Item
			{
				Description = guestName.Substring(0, Math.Min(20, guestName.Length)),
				ItemNumber = itemIndex++,
				ParentItemNumber = parentIndex,
				Department = departmentId,
				Type = ItemTypes.SideItem,
				Quantity = 1,
				PriorityValue = priority,
				Seat = seatNo,
				Category = CATEGORY,
			};
			KitchenItem kitchenItem = new KitchenItem(KitchenCheckNumber, item);
			kitchenItems.Add(kitchenItem);
		}

		protected void AddMemo(int departmentId, int parentIndex, int priority, string memo, int seatNo)
		{
			// The pattern splits the memo into chunks of up to 14 characters, and since "." does
			// not match a line break, line breaks are dropped. "no onions please thanks" becomes
			// "no onions plea" and "se thanks"; an empty memo yields no lines.
			var lines = Regex.Matches(memo, ".{1,14}").Cast<Match>().Select(m => m.Value).ToList();

			foreach (var line in lines)
			{
				var item = new Item
				{
					Description = string.Format(MEMO_FORMAT, line),
					ItemNumber = itemIndex++,
					ParentItemNumber = parentIndex,
					Department = departmentId,
					Type = ItemTypes.Condiment,
					Quantity = 1,
					PriorityValue = priority,
					Seat = seatNo,
					Category = CATEGORY,
				};
				KitchenItem kitchenItem = new KitchenItem(KitchenCheckNumber, item);
				kitchenItems.Add(kitchenItem);
			}
		}

		/// <summary>
		/// Unlike the QSRItemComponent overload, this adds every component regardless of count, and
		/// its description never carries an action prefix.
		/// </summary>
		protected void AddItemComponent(int departmentId, int parentIndex, int priority, OrderItemComponent ic, int seatNo)
		{
			var item = new Item
			{
				ItemNumber = itemIndex++,
				ParentItemNumber = parentIndex,
				Department = departmentId,
				Type = ItemTypes.SideItem,
				Quantity = 1,
				PriorityValue = priority,
				Seat = seatNo,
				Category = CATEGORY,
			};
			FillComponentInfo(ic, ref item);
			KitchenItem kitchenItem = new KitchenItem(KitchenCheckNumber,item);
			kitchenItems.Add(kitchenItem);

			if (ic.MenuItemComponentServingOptions != null)
			{
				foreach (var iso in ic.MenuItemComponentServingOptions)
				{
					AddServingOption(ServingOptionLevel.ComponentItemLevel,
						item.Department, item.ItemNumber, priority, iso, seatNo);
				}
			}
		}

		protected void AddServingOption(ServingOptionLevel level,
			int departmentId, int parentIndex, int priority, OrderItemServingOption iso, int seatNo)
		{
			var item = new Item
			{
				ItemNumber = itemIndex++,
				ParentItemNumber = parentIndex,
				Department = departmentId,
				Type = ItemTypes.SideItem,
				Quantity = 1,
				PriorityValue = priority,
				Seat = seatNo,
				Category = CATEGORY,
			};
			// If the serving option id is not in the menu, the line keeps its defaults: SideItem
			// type and no description.
			FillServingOptionInfo(level, iso, ref item);
			KitchenItem kitchenItem = new KitchenItem(KitchenCheckNumber, item);
			kitchenItems.Add(kitchenItem);
		}

		/// <summary>
		/// The tag line always has seat 0 and ItemId int.MaxValue, and no Fill method runs, so its
		/// type stays SideItem.
		/// </summary>
		protected void AddItemTakeoutTag(int departmentId, int parentIndex, int priority, string desc)
		{
			var item = new Item
			{
				ItemNumber = itemIndex++,
				ParentItemNumber = parentIndex,
				Department = departmentId,
				Type = ItemTypes.SideItem,
				Quantity = 1,
				PriorityValue = priority,
				Seat = 0,
				Category = CATEGORY,
				Description = desc,
				ItemId = int.MaxValue
			};
			KitchenItem kitchenItem = new KitchenItem(KitchenCheckNumber, item);
			kitchenItems.Add(kitchenItem);
		}

		protected static void FillOrderItemInfo(MenuItem mi, OrderItem oi, ref Item item)
		{

			if (mi != null)
			{
				// Both PrepDescription branches produce the same text, the first 20 characters of
				// PrepDescription, so IsBYO does not change the result; Name is used only when
				// PrepDescription is empty.
				if (!String.IsNullOrEmpty(mi.PrepDescription) && (mi.IsBYO == null || mi.IsBYO == false))
				{
					item.Description = mi.PrepDescription.Substring(0, Math.Min(20, mi.PrepDescription.Length));
				}
				else if (!String.IsNullOrEmpty(mi.PrepDescription))
				{
					var desc = string.Format("{0}", mi.PrepDescription);
					item.Description = desc.Substring(0, Math.Min(20, desc.Length));
				}
				else if (!String.IsNullOrEmpty(mi.Name))
				{
					item.Description = mi.Name.Substring(0, Math.Min(20, mi.Name.Length));
				}

				// A missing external code becomes 0 and is logged as a warning, but the line is
				// still sent.
				item.ItemId = mi.ExternalCode ?? 0;
				if (item.ItemId == 0)
				{
					Log.WarnFormat("Menu Item does not have ExternalCode.  Name = {0}", mi.Name);
				}

				// The prep category's external code overrides the check destination set in
				// AddItem, and GroupByCourse later matches on this value.
				if (mi.PrepCategory?.ExternalCode != null)
				{
					item.Department = mi.PrepCategory?.ExternalCode ?? 0;
				}

				if (!String.IsNullOrEmpty(oi.GuestName))
				{
					string desc = string.Format("( Guest: {0} )", oi.GuestName);
					// The guest text is cut after formatting, so "( Guest: Alexandra Smith )"
					// keeps only its first 20 characters.
					item.setModifierDescription(0, desc.Substring(0, Math.Min(20, desc.Length)));
				}

				SetItemType(mi, ref item);

				Log.InfoFormat("Add OrderItem[{0}], OrderItemId = {1}, External Code = {2}, Department = {3}", item.Description,
					oi.OrderItemId, item.ItemId, item.Department);
			}
		}

		/// <summary>
		/// A PrepType that is a defined ItemTypes value is used as is; a null or undefined one
		/// falls back to FoodItem with a warning.
		/// </summary>
		protected static void SetItemType(MenuItem dbMenuItem, ref Item item)
		{
			if (dbMenuItem.PrepType != null)
			{
				if (Enum.IsDefined(typeof(ItemTypes), dbMenuItem.PrepType))
				{
					item.Type = (ItemTypes)dbMenuItem.PrepType;
				}
				else
				{
					Log.WarnFormat("MenuItem PrepType is not convertible to ItemType.  MenuItemId = {0}, PrepType =  {1}",
						dbMenuItem.MenuItemId, dbMenuItem.PrepType);
					item.Type = ItemTypes.FoodItem;
				}
			}
			else
			{
				Log.WarnFormat("MenuItem PrepType is null.  MenuItemId = {0}, External Code = {1}",
					dbMenuItem.MenuItemId, dbMenuItem.ExternalCode ?? -1);
				item.Type = ItemTypes.FoodItem;
			}
		}

		/// <summary>
		/// Builds "(action) name" from PrepDescription, or from Name when that is empty, then cuts
		/// to 20 characters: "(Extra) Mozzarella Cheese" becomes "(Extra) Mozzarella C". A blank or
		/// whitespace-only action gives no prefix; an unknown ComponentId leaves the line
		/// unchanged.
		/// </summary>
		protected void FillComponentInfo(QSRItemComponent ic, ref Item item)
		{
			Component component;
			if (ek.Menu.Components.TryGetValue(ic.Component.ComponentId, out component))
			{
				if (!String.IsNullOrEmpty(component.PrepDescription))
				{
					var action = ic.GetActionString();
					string desc;
					if (!string.IsNullOrEmpty(action) && action.Trim().Length > 0)
					{
						desc = string.Format("({0}) {1}", action, component.PrepDescription);
					}
					else
					{
						desc = string.Format("{0}", component.PrepDescription);
					}
					item.Description = desc.Substring(0, Math.Min(20, desc.Length));
				}
				else if (!String.IsNullOrEmpty(component.Name))
				{
					var action = ic.GetActionString();
					string desc;
					if (!string.IsNullOrEmpty(action) && action.Trim().Length > 0)
					{
						desc = string.Format("({0}) {1}", action, component.Name);
					}
					else
					{
						desc = string.Format("{0}", component.Name);
					}

					item.Description = desc.Substring(0, Math.Min(20, desc.Length));
				}
				else
				{
					item.Description = "Missing Component Name";
				}

				item.ItemId = component.ExternalCode ?? 0;
				if (item.ItemId == 0)
				{
					Log.WarnFormat("Component does not have ExternalCode.  Name = {0}", component.Name);
				}

				SetComponentItemType(component, ref item);
			}
		}

		protected void FillComponentInfo(OrderItemComponent ic, ref Item item)
		{
			Component component;
			if (ek.Menu.Components.TryGetValue(ic.ComponentId, out component))
			{
				if (!String.IsNullOrEmpty(component.PrepDescription))
				{
					item.Description = component.PrepDescription.Substring(0, Math.Min(20, component.PrepDescription.Length));
				}
				else
				{
					item.Description = component.Name.Substring(0, Math.Min(20, component.Name.Length));
				}

				item.ItemId = component.ExternalCode ?? 0;
				if (item.ItemId == 0)
				{
					Log.WarnFormat("Component does not have ExternalCode.  Name = {0}", component.Name);
				}

				SetComponentItemType(component, ref item);
			}
		}

		/// <summary>
		/// Same mapping as SetItemType, except that a null or undefined PrepType falls back to
		/// SideItem.
		/// </summary>
		protected static void SetComponentItemType(Component dbComponent, ref Item item)
		{
			if (dbComponent.PrepType != null)
			{
				if (Enum.IsDefined(typeof(ItemTypes), dbComponent.PrepType))
				{
					item.Type = (ItemTypes)dbComponent.PrepType;
				}
				else
				{
					Log.WarnFormat("Component PrepType is not convertible to ItemType.  ComponentId = {0}, PrepType =  {1}",
						dbComponent.ComponentId, dbComponent.PrepType);
					item.Type = ItemTypes.SideItem;
				}
			}
			else
			{
				Log.WarnFormat("Component PrepType is null.  ComponentId = {0}, External Code = {1}",
					dbComponent.ComponentId, dbComponent.ExternalCode ?? -1);
				item.Type = ItemTypes.SideItem;
			}

		}

		/// <summary>
		/// Truncation to 20 characters happens before the "* *" wrapping, so a menu-level
		/// description can reach 24 characters. If both PrepDescription and Name are empty,
		/// Description is left unset.
		/// </summary>
		protected void FillServingOptionInfo(ServingOptionLevel level, OrderItemServingOption so, ref Item item)
		{
			ServingOption dbServingOption;
			if (ek.Menu.ServingOptions.TryGetValue(so.ServingOptionId, out dbServingOption))
			{
				if (!String.IsNullOrEmpty(dbServingOption.PrepDescription))
				{
					switch (level)
					{
						case ServingOptionLevel.MenuItemLevel:
							item.Description = string.Format("* {0} *", dbServingOption.PrepDescription.Substring(0,
								Math.Min(20, dbServingOption.PrepDescription.Length)));
							break;
						case ServingOptionLevel.ComponentItemLevel:
							item.Description = dbServingOption.PrepDescription.Substring(0, Math.Min(20, dbServingOption.PrepDescription.Length));
							break;
					}
				}
				else if (!String.IsNullOrEmpty(dbServingOption.Name))
				{
					switch (level)
					{
						case ServingOptionLevel.MenuItemLevel:
							item.Description = string.Format("* {0} *", dbServingOption.Name.Substring(0, Math.Min(20, dbServingOption.Name.Length)));
							break;
						case ServingOptionLevel.ComponentItemLevel:
							item.Description = dbServingOption.Name.Substring(0, Math.Min(20, dbServingOption.Name.Length));
							break;
					}
				}

				item.ItemId = dbServingOption.ExternalCode ?? 0;
				if (item.ItemId == 0)
				{
					Log.WarnFormat("Serving Option does not have ExternalCode.  Name = {0}", dbServingOption.Name);
				}

				SetServingOptionItemType(dbServingOption, ref item);
			}

		}

		protected static void SetServingOptionItemType(ServingOption dbServingOption, ref Item item)
		{
			if (dbServingOption.PrepType != null)
			{
				if (Enum.IsDefined(typeof(ItemTypes), dbServingOption.PrepType))
				{
					item.Type = (ItemTypes)dbServingOption.PrepType;
				}
				else
				{
					Log.WarnFormat("ServingOption PrepType is not convertible to ItemType.  ComponentId = {0}, PrepType =  {1}",
						dbServingOption.ServingOptionId, dbServingOption.PrepType);
					item.Type = ItemTypes.SideItem;
				}
			}
			else
			{
				Log.WarnFormat("ServingOption PrepType is null.  ComponentId = {0}, External Code = {1}",
					dbServingOption.ServingOptionId, dbServingOption.ExternalCode ?? -1);
				item.Type = ItemTypes.SideItem;
			}

		}

		/// <summary>
		/// Joins each line's Department to a prep category's ExternalCode, groups by that
		/// category's CourseId, then joins to courses and orders by SortOrder. Lines whose
		/// department matches no prep category, or whose course is not in the course table, end up
		/// in no group, so Send never sends them and they stay in kitchenItems. A group gets its
		/// lines only if at least one of them has IsPrepCategorySet; otherwise its order is added
		/// empty.
		/// </summary>
		private List<KitchenOrder> GroupByCourse(IEnumerable<KitchenItem> list)
		{
			var prepCategoryDal = new PrepCategoryDal();
			var courseDAl = new CourseDal();
			var prepCategories = prepCategoryDal.SelectRecordAll();
			var courses = courseDAl.SelectRecordAll();

			var prepCatGroup = list.Join(prepCategories
				, i => i.ItemInfo.Department
				, pc => pc.ExternalCode
				, (i, pc) => new { i, pc })
				.GroupBy(a => a.pc.CourseId, a => a.i)
				.Select(g => new { CourseId = g.Key, KitchenItems = g });

			var courseGroup = courses.Join(prepCatGroup
				, course => course.CourseId
				, pcg => pcg.CourseId
				, (course, pcg) => new {course, pcg})
				.OrderBy(a => a.course.SortOrder)
				.Select(a => a.pcg);

			var chits = new List<KitchenOrder>();
			foreach (var courseItems in courseGroup)
			{
				var chit = new KitchenOrder(courseIndex++,Check.CheckInfo);
				if (courseItems.KitchenItems.Any(ki => ki.ItemInfo.IsPrepCategorySet))
				{
					foreach (var kitchenItem in courseItems.KitchenItems)
					{
						kitchenItem.CourseNumber = chit.CourseNumber;
						chit.Items.Add(kitchenItem);
					}
				}
				chits.Add(chit);

			}
			return chits;
		}

		/// <summary>
		/// Normal and Rush both map to 10 and HighRush to 1; any other value is logged and treated
		/// as 10.
		/// </summary>
		protected static int GetQsrValueForPriorityLevel(KitchenPriority priority)
		{
			var level = NORMAL_PRIORITY;
			switch (priority)
			{
				case KitchenPriority.Normal:
					level = NORMAL_PRIORITY;
					break;
				case KitchenPriority.Rush:
					level = NORMAL_PRIORITY;
					break;
				case KitchenPriority.HighRush:
					level = 1;
					break;
				default:
					Log.WarnFormat("Unknown Priority Level:  {0}, Using Default Value", priority.ToString());
					level = NORMAL_PRIORITY;
					break;
			}
			return level;
		}


		/// <summary>
		/// Sums four parts: the menu item's prep category time, the KitchenTiming of its serving
		/// options, the component prep times, and the KitchenTiming of the component serving
		/// options. For example, 300 + 30 + 60 + 15 gives 405. The menu item needs a prep category,
		/// and ServingOptions and Components must be non-null.
		/// </summary>
		protected int GetMenuItemIdealCookTime(OrderItem oi, MenuItem menuItem)
		{
		    var itemTime = menuItem.PrepCategory.PrepTimeInSeconds;

            var servingOptionIds = oi.ServingOptions.Select(o => o.ServingOptionId);
            // Cached options are filtered by id, so an option chosen twice on the item still adds
            // its timing once.
            var servingOptionTime = _cacheManagement.CALSAVOJson.CacheData.ServingOptions
                    .Where(o => servingOptionIds.Contains(o.ServingOptionId))
                    .Sum(o => o.KitchenTiming ?? 0);

            var componentIds = oi.Components.Select(c => c.ComponentId);

            var prepCategoryId = _cacheManagement.CALSAVOJson.CacheData.MenuItemPrepCategories.GetItemByMenuItemId(menuItem.MenuItemId).PrepCategoryId;
            var componentPrepTime = GetComponentPrepCategory(componentIds, prepCategoryId, this.ek.Site.SiteId);
            // When the site-specific component total is 0, it is recomputed with Guid.Empty passed
            // as the site id, and that result is used instead.
            var totalPrepTime = itemTime + servingOptionTime + (componentPrepTime > 0 ? componentPrepTime : GetComponentPrepCategory(componentIds, prepCategoryId, Guid.Empty));

            var componentServingOptionIds = oi.Components.SelectMany(o => o.MenuItemComponentServingOptions.Select(i => i.ServingOptionId));
            var componentServingOptionTime = _cacheManagement.CALSAVOJson.CacheData.ServingOptions
                .Where(o => componentServingOptionIds.Contains(o.ServingOptionId))
                .Sum(o => o.KitchenTiming ?? 0);

            return totalPrepTime + componentServingOptionTime;
        }

        /// <summary>
        /// Left-joins each component id to the prep time rows for the site and prep category. A
        /// component with no row adds 0, one with several rows adds each of them, and a repeated id
        /// in componentIds is counted once per occurrence.
        /// </summary>
        private int GetComponentPrepCategory(IEnumerable<Guid> componentIds, Guid prepCategoryId, Guid siteId)
        {
            var joined = from c in componentIds
                         join cp in ComponentSitePrepCategoryPrepTimeId
                         .GetItemsBySiteIdPrepCategoryIdAndComponentIds(
                         _cacheManagement.CALSAVOJson.CacheData.ComponentSitePrepCategoryPrepTimes,
                         siteId, prepCategoryId, componentIds) on c equals cp.ComponentId into result
                         select new { component = c, componentPrepTime = result };
            var pick = joined.SelectMany(a => a.componentPrepTime.DefaultIfEmpty(), (a, cspc) => new { a, cspc })
                                    .Select(t => new { KitchenPrepTime = t.cspc?.KitchenPrepTime ?? 0 });
            return pick.Sum(o => o.KitchenPrepTime);
        }

	}
}
