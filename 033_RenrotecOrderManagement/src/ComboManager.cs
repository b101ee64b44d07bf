/*
 * Turns order items already on a check into a combo. It filters which items may be combined, finds
 * the configured combos they qualify for, and enforces price and minimum-dollar rules. It then
 * links the items as children of a new combo parent item, prices that parent, and can undo the
 * grouping. Most operations have overloads taking a session and check id, or a check id alone;
 * these only resolve and null-check the check before delegating to the Check overload.
 * CreateComboFromOrderItems builds and prices the parent without placing it on the check, and
 * AddComboOrderItemToCheck then adds it, applies taxes, refreshes the subtotal, sends change
 * messages and queues an audit entry.
 */
using AutoMapper;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.CacheManagement;
using Renrotec.Common;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.DAL;
using Renrotec.DAL.Commons.Enumerators;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Audit;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.FileUpdateQueue;
using Renrotec.OrderManagement.Data;
using Renrotec.OrderManagement.Extensions;
using Renrotec.PricingEngine;
using Renrotec.SessionManagement;
using Renrotec.TaxEngine.Management;
using Renrotec.TransactionManagement;
using log4net;
using NodaTime;
using CyvoFen.OrderEntry.CalculationEngine;
using CyvoFen.Toolbox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using ComboQualifier = Renrotec.OrderManagement.Data.ComboQualifier;
using Combo = Renrotec.DAL.DTO.Combo;
using MenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;
using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
using MenuItemType = Renrotec.DAL.DTO.MenuItemType;
using AdjustmentReason = Renrotec.DAL.DTO.AdjustmentReason;

namespace Renrotec.OrderManagement
{
  public class ComboManager : IComboManager
  {
    /// <summary>
    /// Read-only source of every lookup here: the menu's combos (by combo id and by menu item id),
    /// menu items, and adjustment reasons by id and by type.
    /// </summary>
    private readonly OrderEntryConfiguration _configuration;
    /// <summary>
    /// Performs discount-style combo pricing, adjustment tag validation and redemption voiding.
    /// </summary>
    private readonly IAdjustmentManager _adjustmentManager;
    private readonly ISessionManager _sessionManager;
    private readonly ITaxEngineManager _taxEngine;
    /// <summary>
    /// Passed to check.UpdateSubtotal whenever the items of a check change.
    /// </summary>
    private readonly CheckCalculationHandler _checkCalculationHandler;
    /// <summary>
    /// Supplies menu item base prices and the prices of non-default components or serving options
    /// for upcharges.
    /// </summary>
    private readonly IPricingManager _pricingManager;
    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Stores the collaborators as given and validates none of them, so each must be non-null
    /// before a method that uses it is called.
    /// </summary>
    public ComboManager(OrderEntryConfiguration configuration, IAdjustmentManager adjustmentManager, ITaxEngineManager taxEngine, CheckCalculationHandler checkCalculationHandler, ISessionManager sessionManager, IPricingManager pricingManager)
    {
      _configuration = configuration;
      _adjustmentManager = adjustmentManager;
      _taxEngine = taxEngine;
      _checkCalculationHandler = checkCalculationHandler;
      _sessionManager = sessionManager;
      _pricingManager = pricingManager;
    }
    #region GetAvailableOrderItems
    /// <summary>
    /// Resolves the check from the caller's session; a null session or an id not found in it raises
    /// an invalid-check exception before any filtering.
    /// </summary>
    public List<OrderItem> GetAvailableOrderItems(UserSession session, Guid checkId, List<Guid> matchIds = null)
    {
      if (session == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.session_invalid_session));
      }

      var check = session.GetCheckById(checkId);
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }

      return GetAvailableOrderItems(check, matchIds);
    }

    /// <summary>
    /// Same as the session overload, except the session is located from the check id through the
    /// session manager.
    /// </summary>
    public List<OrderItem> GetAvailableOrderItems(Guid checkId, List<Guid> matchIds = null)
    {
      var session = _sessionManager.GetUserSessionIdFromCheckId(checkId);
      if (session == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.session_invalid_session));
      }
      var check = session.GetCheckById(checkId);
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }

      return GetAvailableOrderItems(check, matchIds);
    }

    /// <summary>
    /// Returns the check's items that may still join a combo. An item is dropped if it is the
    /// parent of a child with quantity 1 or more, or if it is itself a child (has a parent id). It
    /// is also dropped if it carries any adjustment reason configured as Combo or TaxExempt, or,
    /// when matchIds is non-null, if its id is absent from matchIds. A null matchIds means no id
    /// filter; an empty list yields an empty result.
    /// </summary>
    public List<OrderItem> GetAvailableOrderItems(Check check, List<Guid> matchIds = null)
    {
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }
      // Always filter out combo child items from a GET Request 
      var parentOrderItemIds = check.OrderItems
        .Where(oi => oi.ParentOrderItemId.HasValue
                     && oi.IsChildItem && oi.Quantity >= 1)
        .Select(oi => oi.ParentOrderItemId.Value)
        .Distinct();

      // Always filter out comboOrdrItem that are not sold off the menu
      var excludeAdjustmentIds = _configuration.Definitions.AdjustmentReasonsByType[AdjustmentType.Combo].Select(a => a.AdjustmentReasonId)
                                               .ToHashSet();
      // Tax-exempt items are excluded the same way as combo-adjusted ones: one matching adjustment
      // reason is enough.
      var excludeTaxExemptItems = _configuration.Definitions.AdjustmentReasonsByType[AdjustmentType.TaxExempt].Select(a => a.AdjustmentReasonId)
                                                .ToHashSet();

      // Example: a check holds A, combo parent C and its child B. With matchIds null, C is dropped
      // as a parent and B as a child, so only A remains; with matchIds [B] the result is empty.
      var allOrderItems = check.OrderItems
        .Where(oi => !parentOrderItemIds.Contains(oi.OrderItemId))
        .Where(oi => !oi.ParentOrderItemId.HasValue)
        .Where(oi => !oi.OrderItemAdjustments.Any(oia => excludeAdjustmentIds.Contains(oia.AdjustmentReasonId)))
        .Where(oi => !oi.OrderItemAdjustments.Any(oia => excludeTaxExemptItems.Contains(oia.AdjustmentReasonId)))
        .Where(oi => matchIds == null || matchIds.Contains(oi.OrderItemId))
        .ToList();

      return allOrderItems;
    }
    #endregion

    #region GetValidatedComboOrderItems
    /// <summary>
    /// Session-based entry; throws on a null session or an unknown check id, then applies the rules
    /// of the Check overload.
    /// </summary>
    public List<OrderItem> GetValidatedComboOrderItems(UserSession session, Guid checkId, List<Guid> orderItemIds)
    {
      if (session == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.session_invalid_session));
      }

      var check = session.GetCheckById(checkId);
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }

      return GetValidatedComboOrderItems(check, orderItemIds);
    }

    /// <summary>
    /// Check-id entry; the session is found through the session manager and must contain the check.
    /// </summary>
    public List<OrderItem> GetValidatedComboOrderItems(Guid checkId, List<Guid> orderItemIds)
    {
      var session = _sessionManager.GetUserSessionIdFromCheckId(checkId);
      if (session == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.session_invalid_session));
      }
      var check = session.GetCheckById(checkId);
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }

      return GetValidatedComboOrderItems(check, orderItemIds);
    }

    /// <summary>
    /// Succeeds only when every requested id is an available item, meaning the available list
    /// filtered by orderItemIds is exactly as long as orderItemIds. orderItemIds must not be null,
    /// since its Count is read. The items are returned in check order, not request order.
    /// </summary>
    public List<OrderItem> GetValidatedComboOrderItems(Check check, List<Guid> orderItemIds)
    {
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }

      var orderItems = GetAvailableOrderItems(check, orderItemIds);

      // The item named in the error is the first requested check item that was rejected.
      if (orderItemIds.Count != orderItems.Count)
      {
        // childItem is null when every requested id that is on the check was accepted, as when the
        // shortfall comes from an id not on the check or from a repeated id; a repeat makes the
        // counts differ although every item passed.
        var childItem = check.OrderItems.FirstOrDefault(oi => orderItemIds.Contains(oi.OrderItemId) && !orderItems.Contains(oi)); //find the child item from the list
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidComboOperationException>(new RenrotecInvalidComboOperationException(string.Format(CommonResource.combo_invalid_operation_item_unavailable, childItem?.DisplayName)));
      }

      // The counts already match here, so this fires only for an empty orderItemIds.
      if (orderItems.Count == 0)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidComboException>(new RenrotecInvalidComboException(CommonResource.combo_invalid_operation_no_items));
      }

      return orderItems;
    }

    /// <summary>
    /// Boolean form of GetValidatedComboOrderItems that turns any exception, including an invalid
    /// check or unavailable items, into false. Because that method throws rather than return an
    /// empty list, a normal return always yields true.
    /// </summary>
    public bool ValidComboOrderItems(Check check, List<Guid> orderItemIds)
    {
      try
      {
        var orderItems = GetValidatedComboOrderItems(check, orderItemIds);

        if (orderItems.Any())
        {
          return true;
        }

        return false;
      }
      catch (Exception)
      {
        return false;
      }
    }
    #endregion

    /// <summary>
    /// Picks, qualifier by qualifier, which of the combo's order items satisfy its price
    /// enforcement, and returns their ids. Candidates are check items of the qualifier's menu items
    /// that no check item names as its parent and that were not picked earlier; the qualifier's
    /// dollar minimum trims them. The N highest or lowest candidate prices (N is the required
    /// quantity, at least 1) select menu items, and up to N of the combo's own items of those menu
    /// items are taken in the same price order.
    /// </summary>
    public List<Guid> GetValidatedComboOrderItemsByPriceQualifier(AvailableCombo eligibleCombo, Check check)
    {
      // All the order item ids the qualifiers already hold; only these can end up in the result.
      var comboOrderItemIds = eligibleCombo.Qualifiers.SelectMany(q => q.OrderItemIds).ToList();
      var orderItemsValidForCombo = check.OrderItems.Where(oi => comboOrderItemIds.Contains(oi.OrderItemId)).ToList();
      var eligibleComboOrderItemIds = new List<Guid>();

      // Ascending Priority decides which qualifier claims a shared item first; later qualifiers
      // find it in eligibleComboOrderItemIds and skip it, so no id is returned twice.
      eligibleCombo.Qualifiers.OrderBy(q => q.Priority).ToList().ForEach(q =>
      {
        var qualifierOrderItems = new List<OrderItem>();

        q.MenuItemIds.ForEach(menuItemId =>
        {
          check.OrderItems.ForEach(orderItem =>
          {
            if (orderItem.MenuItemId == menuItemId &&
                // Order item should not be part of combo
                check.OrderItems.All(o => o.ParentOrderItemId != orderItem.OrderItemId) &&
                // It should be not part of combo
                !eligibleComboOrderItemIds.Contains(orderItem.OrderItemId))
            {
              qualifierOrderItems.Add(orderItem);
            }
          });
        });

        var comboItemsForQualifier = new List<OrderItem>();
        orderItemsValidForCombo.ForEach(comboItem =>
        {
          if (q.MenuItemIds.Contains(comboItem.MenuItemId) &&
              // Should not be part of combo already
              !eligibleComboOrderItemIds.Contains(comboItem.OrderItemId))
          {
            comboItemsForQualifier.Add(comboItem);
          }
        });
        // The dollar minimum trims only the candidate pool used for price ranking; the combo's own
        // items are not filtered by it.
        if (q.OrderItemDollarAmountRequired != null)
        {
          qualifierOrderItems = qualifierOrderItems.Where(qoi => qoi.Price >= q.OrderItemDollarAmountRequired).ToList();
        }

        // A required quantity of zero or less is treated as one.
        var qualifierQuantityRequired = q.OrderItemQuantityRequired > 0 ? q.OrderItemQuantityRequired : 1;
        // Only MostExpensive takes this branch; any other enforcement value uses least-expensive
        // selection.
        if (eligibleCombo.QualifierPriceEnforcement == (int)ComboQualifierPriceEnforcementEnum.MostExpensive)
        {
          // Ranking is by price value, so ties widen the result. Example: with N = 1 and
          // candidates M1 at 10, M2 at 10 and M3 at 8, the amounts are [10] and the menu items
          // [M1, M2]. The single combo item then taken is the dearest one whose menu item is M1 or
          // M2.
          var mostExpensiveAmounts = qualifierOrderItems.OrderByDescending(qm => qm.Price).Select(v => v.Price).Take(qualifierQuantityRequired).ToList();
          var mostExpensiveItems = qualifierOrderItems.Where(qm => mostExpensiveAmounts.Contains(qm.Price)).Select(qm => qm.MenuItemId).ToList();

          eligibleComboOrderItemIds.AddRange(comboItemsForQualifier.Where(comboItem => mostExpensiveItems.Contains(comboItem.MenuItemId))
                                                                    .OrderByDescending(comboItem => comboItem.Price).Select(comboItem => comboItem.OrderItemId).Take(qualifierQuantityRequired).ToList());
        }
        else
        {
          // Mirror of the branch above with ascending prices. Example: N = 2 with candidates at 3,
          // 4 and 6 gives amounts [3, 4], and up to two combo items of those menu items are taken,
          // cheapest first.
          var leastExpensiveAmounts = qualifierOrderItems.OrderBy(qm => qm.Price).Select(v => v.Price).Take(qualifierQuantityRequired).ToList();
          var leastExpensiveItems = qualifierOrderItems.Where(qm => leastExpensiveAmounts.Contains(qm.Price)).Select(qm => qm.MenuItemId).ToList();

          eligibleComboOrderItemIds.AddRange(comboItemsForQualifier.Where(comboItem => leastExpensiveItems.Contains(comboItem.MenuItemId))
                                                                    .OrderBy(comboItem => comboItem.Price).Select(comboItem => comboItem.OrderItemId).Take(qualifierQuantityRequired).ToList());
        }
      });

      return eligibleComboOrderItemIds;
    }

    /// <summary>
    /// Runs the same priority-ordered selection as GetValidatedComboOrderItemsByPriceQualifier but
    /// writes the outcome into the combo: each qualifier's OrderItemIds becomes its chosen ids, and
    /// its MenuItemIds the menu items of those ids. No dollar-minimum filter is applied here. The
    /// AvailableCombo is changed in place, and a qualifier with no match ends with empty lists.
    /// </summary>
    public void FilterComboQualifiersByPriceQualifier(AvailableCombo combo, Check check)
    {
      var comboOrderItemIds = combo.Qualifiers.SelectMany(q => q.OrderItemIds).ToList();
      var orderItemsValidForCombo = check.OrderItems.Where(oi => comboOrderItemIds.Contains(oi.OrderItemId)).ToList();
      var selectedComboOrderItemIds = new List<Guid>();

      // Each qualifier reads its own MenuItemIds before they are overwritten at the end of its
      // iteration, so the rewrite does not affect its own selection.
      combo.Qualifiers.OrderBy(q => q.Priority).ToList().ForEach(q =>
      {
        var qualifierOrderItems = new List<OrderItem>();

        q.MenuItemIds.ForEach(menuItemId =>
        {
          check.OrderItems.ForEach(orderItem =>
          {
            // Here an item is a candidate only if its parent id matches no item on the check, so
            // current combo children are excluded while combo parents may remain.
            if (orderItem.MenuItemId == menuItemId &&
                // Order item should not be part of combo
                check.OrderItems.All(o => o.OrderItemId != orderItem.ParentOrderItemId) &&
                // It should be not part of combo
                !selectedComboOrderItemIds.Contains(orderItem.OrderItemId))
            {
              qualifierOrderItems.Add(orderItem);
            }
          });
        });

        var comboItemsForQualifier = new List<OrderItem>();
        orderItemsValidForCombo.ForEach(comboItem =>
        {
          if (q.MenuItemIds.Contains(comboItem.MenuItemId) &&
              // Should not be part of combo already
              !selectedComboOrderItemIds.Contains(comboItem.OrderItemId))
          {
            comboItemsForQualifier.Add(comboItem);
          }
        });

        // As above, zero or a negative required quantity counts as one.
        var qualifierQuantityRequired = q.OrderItemQuantityRequired > 0 ? q.OrderItemQuantityRequired : 1;
        if (combo.QualifierPriceEnforcement == (int)ComboQualifierPriceEnforcementEnum.MostExpensive)
        {
          var mostExpensiveAmounts = qualifierOrderItems.OrderByDescending(qm => qm.Price).Select(v => v.Price).Take(qualifierQuantityRequired).ToList();
          var mostExpensiveItems = qualifierOrderItems.Where(qm => mostExpensiveAmounts.Contains(qm.Price)).Select(qm => qm.MenuItemId).ToList();

          var preselectedOrderItemIds = comboItemsForQualifier.Where(comboItem => mostExpensiveItems.Contains(comboItem.MenuItemId))
                                                              .OrderByDescending(comboItem => comboItem.Price)
                                                              .Select(comboItem => comboItem.OrderItemId).Take(qualifierQuantityRequired).ToList();

          // The overwrite leaves the qualifier holding at most N ids.
          q.OrderItemIds = preselectedOrderItemIds;
          // Derived from the check in check order, with one entry per chosen order item, so two
          // chosen items of one menu item give that id twice.
          q.MenuItemIds = check.OrderItems.Where(o => preselectedOrderItemIds.Contains(o.OrderItemId)).Select(o => o.MenuItemId).ToList();
          // Recorded so that lower-priority qualifiers cannot pick these items again.
          selectedComboOrderItemIds.AddRange(preselectedOrderItemIds);
        }
        else
        {
          var leastExpensiveAmounts = qualifierOrderItems.OrderBy(qm => qm.Price).Select(v => v.Price).Take(qualifierQuantityRequired).ToList();
          var leastExpensiveItems = qualifierOrderItems.Where(qm => leastExpensiveAmounts.Contains(qm.Price)).Select(qm => qm.MenuItemId).ToList();

          var preselectedOrderItemIds = comboItemsForQualifier.Where(comboItem => leastExpensiveItems.Contains(comboItem.MenuItemId))
                                                              .OrderBy(comboItem => comboItem.Price)
                                                              .Select(comboItem => comboItem.OrderItemId).Take(qualifierQuantityRequired).ToList();

          // Same write-back as the most-expensive branch, with the cheapest matching items chosen.
          q.OrderItemIds = preselectedOrderItemIds;
          q.MenuItemIds = check.OrderItems.Where(o => preselectedOrderItemIds.Contains(o.OrderItemId)).Select(o => o.MenuItemId).ToList();
          selectedComboOrderItemIds.AddRange(preselectedOrderItemIds);
        }
      });
    }

    /// <summary>
    /// Unlike the other entry points, this one finds the session by its own id; the check must
    /// belong to that session.
    /// </summary>
    public void AddComboOrderItemToCheck(Guid sessionId, Guid deviceId, Guid checkId, Guid siteId, List<OrderItem> comboOrderItems, Guid? userId = null)
    {
      var session = _sessionManager.GetUserSession(sessionId);
      if (session == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.session_invalid_session));
      }

      var check = session.GetCheckById(checkId);
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }

      AddComboOrderItemToCheck(deviceId, check, siteId, comboOrderItems, userId);
    }

    /// <summary>
    /// Check-id entry; resolves the session from the check before delegating.
    /// </summary>
    public void AddComboOrderItemToCheck(Guid deviceId, Guid checkId, Guid siteId, List<OrderItem> comboOrderItems, Guid? userId = null)
    {
      var session = _sessionManager.GetUserSessionIdFromCheckId(checkId);
      if (session == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.session_invalid_session));
      }
      var check = session.GetCheckById(checkId);
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }

      AddComboOrderItemToCheck(deviceId, check, siteId, comboOrderItems, userId);
    }

    /// <summary>
    /// Places a combo built by CreateComboFromOrderItems on the check. comboOrderItems must hold at
    /// least one item of type Combo, the first of which becomes the parent, and at least one other
    /// item; every other item is treated as a child. Only the parent is added to the check, while
    /// the children are carried in the messages and the audit entry. The steps run in a fixed
    /// order: add, tax, subtotal, messages, audit.
    /// </summary>
    public void AddComboOrderItemToCheck(Guid deviceId, Check check, Guid siteId, List<OrderItem> comboOrderItems, Guid? userId = null)
    {
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }
      // The session is needed for its SessionId and as the subject of the change messages, even
      // though the check is already in hand.
      var session = _sessionManager.GetUserSessionIdFromCheckId(check.CheckId);
      if (session == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.session_invalid_session));
      }

      var comboItem = comboOrderItems.FirstOrDefault(c => c.MenuItemType == MenuItemType.Combo);

      if (comboItem == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidComboOperationException>(new RenrotecInvalidComboOperationException(CommonResource.combo_invalid_operation_invalid_collection));
      }

      // Every non-combo item counts as a child; combo-typed items after the first are neither
      // added nor reported.
      var childItems = comboOrderItems.Where(c => c.MenuItemType != MenuItemType.Combo).ToList();
      if (!childItems.Any())
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidComboOperationException>(new RenrotecInvalidComboOperationException(CommonResource.combo_invalid_operation_no_items));
      }

      // Add ComboOrderItem
      _sessionManager.AddItemsToCheck(session.SessionId, deviceId, check.CheckId, new List<OrderItem>() { comboItem });
      // Taxes are applied to the parent alone; the children are not passed to the tax engine here.
      Log.DebugFormat("Added Combo Item {0} for sessionId {1}", comboItem.DisplayName, session.SessionId);

      // Apply any eligible Taxes for Combo
      _taxEngine.ApplyEligibleTaxes(_configuration, comboItem, check, siteId);


      // Update the check subtotal
      check.UpdateSubtotal(_checkCalculationHandler);

      // Send OrderChanged & CheckChanged Messages
      Log.DebugFormat("Sending SendOnCheckChangedMessage for combo @ sessionId = {0}", session.SessionId);

      // Both messages list the children only, not the parent item.
      _sessionManager.SendOrderOrderItemChangedMessages(new OrderItemEventDetail<OrderChangedEventType>(session, deviceId, OrderChangedEventType.Added, childItems, check.CheckId));

      _sessionManager.SendCheckOrderItemChangedMessages(new OrderItemEventDetail<CheckChangedEventType>(session, deviceId, CheckChangedEventType.ComboAdded, childItems, check.CheckId));

      // The audit entry is queued last, after the check and its messages reflect the new combo.
      ComboCreateAuditLog(session, check, userId, comboItem, childItems);
    }

    #region CreateComboFromOrderItems
    /// <summary>
    /// Adds one step to the Check overload: the new parent's OrderItemSequenceNumber becomes one
    /// past the highest sequence number among all the session's items, or 1 when the session has
    /// none. Example: a highest value of 7 gives 8.
    /// </summary>
    public List<OrderItem> CreateComboFromOrderItems(UserSession session, Guid checkId, Guid dayPartId, Guid deviceId, Guid? userId, Guid comboId, List<Guid> orderItemIds, int seatNumber = 0, bool doNotValidate = false)
    {
      if (session == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.session_invalid_session));
      }

      var check = session.GetCheckById(checkId);
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }

      var comboOrderItems = CreateComboFromOrderItems(check, dayPartId, deviceId, userId, comboId, orderItemIds, seatNumber, doNotValidate);
      // The parent built above has not been added anywhere, so only existing items count toward
      // the maximum.
      var orderItemCount = session.GetAllOrderItems().Any() ? session.GetAllOrderItems().Max(oi => oi.OrderItemSequenceNumber) : 0;

      var comboItem = comboOrderItems.FirstOrDefault(oi => oi.MenuItemType == MenuItemType.Combo);
      if (comboItem != null)
      {
        comboItem.OrderItemSequenceNumber = orderItemCount + 1;
      }

      return comboOrderItems;
    }

    /// <summary>
    /// Check-id entry that resolves the session and check; unlike the session entry it sets no
    /// sequence number.
    /// </summary>
    public List<OrderItem> CreateComboFromOrderItems(Guid checkId, Guid dayPartId, Guid deviceId, Guid? userId, Guid comboId, List<Guid> orderItemIds, int seatNumber = 0, bool doNotValidate = false)
    {
      var session = _sessionManager.GetUserSessionIdFromCheckId(checkId);
      if (session == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.session_invalid_session));
      }
      var check = session.GetCheckById(checkId);
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }

      return CreateComboFromOrderItems(check, dayPartId, deviceId, userId, comboId, orderItemIds, seatNumber, doNotValidate);
    }

    /// <summary>
    /// Builds a fresh parent order item from the combo's menu item, then hands it to the overload
    /// that links and prices the children. The requested items must pass
    /// ValidateRequestedComboItems first, so an unknown combo or non-qualifying items fail before
    /// anything is built.
    /// </summary>
    public List<OrderItem> CreateComboFromOrderItems(Check check, Guid dayPartId, Guid deviceId, Guid? userId, Guid comboId, List<Guid> orderItemIds, int seatNumber = 0, bool doNotValidate = false)
    {
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }
      Log.DebugFormat("CreateComboFromOrderItems called. SessionId {0}, checkId {1}, comboId {2}", check.ParentUserSessionId, check.CheckId, comboId);

      // Ensure that the OrderItems can make the combo
      var orderItems = ValidateRequestedComboItems(check, comboId, orderItemIds);
      Combo combo;
      // Checked after validation, which already requires comboId to be among the combos the items
      // qualify for, so this lookup normally succeeds.
      if (!_configuration.Menu.Combos.TryGetValue(comboId, out combo))
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidComboException>(new RenrotecInvalidComboException(CommonResource.combo_invalid_combo));
      }
      Log.DebugFormat("Creating Combo {0} for sessionId {1}", combo.MenuItem.Name, check.ParentUserSessionId);
      // On a return check the combo item is marked as a return, and later its adjustment and
      // upcharge change sign (a percentage of a discounted-price combo keeps its sign).
      var transactionType = OrderTransactionType.Sale;
      if (check.TransactionType == CheckTransactionType.Return)
        transactionType = OrderTransactionType.Return;
      // Create the combo item from MenuItem (common values)
      var comboOrderItem = new OrderItem()
      {
        OrderItemId = Guid.NewGuid(),
        DisplayName = combo.MenuItem.Name,
        MenuItemId = combo.MenuItem.MenuItemId,
        OriginalMenuItemId = combo.MenuItem.MenuItemId, //support Recalled orders with combos
        MenuId = combo.MenuId,
        MenuItemCategoryId = combo.MenuItemCategoryId,
        Quantity = 1,
        MenuItemType = MenuItemType.Combo,
        OrderType = orderItems.First().OrderType,
        OrderedBy = userId,
        NumberOfPlacements = 0,
        ParentOrderItemId = null,
        SentForPrepOn = orderItems.OrderByDescending(oi => oi.SentForPrepOn).First().SentForPrepOn,
        SubmittedBy = userId,
        TransactionType = transactionType,
        DayPartId = dayPartId,
        ExternalCode = combo.MenuItem.ExternalCode ?? 0,
        ButtonLabel = combo.MenuItem.ButtonLabel,
        Barcode = combo.MenuItem.Barcode,
        CoverCount = combo.MenuItem.CoverCount
      };
      // The parent takes its OrderType from the first validated item and its SentForPrepOn from
      // the latest child, and always starts at quantity 1. A seat number of 0 means none and
      // leaves SeatNumber unset. Validation runs again in the overload called next.
      if (seatNumber != 0) comboOrderItem.SeatNumber = seatNumber;

      // Now fill in combo specific values
      return CreateComboFromOrderItems(check, dayPartId, deviceId, userId, comboId, comboOrderItem, orderItemIds, doNotValidate);
    }

    /// <summary>
    /// Session entry for an already built parent; resolves the check from the session before
    /// delegating.
    /// </summary>
    public List<OrderItem> CreateComboFromOrderItems(UserSession session, Guid checkId, Guid dayPartId, Guid deviceId, Guid? userId, Guid comboId, OrderItem comboOrderItem, List<Guid> orderItemIds, bool doNotValidate)
    {
      if (session == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.session_invalid_session));
      }

      var check = session.GetCheckById(checkId);
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }
      return CreateComboFromOrderItems(check, dayPartId, deviceId, userId, comboId, comboOrderItem, orderItemIds, doNotValidate);
    }

    /// <summary>
    /// Check-id entry for an already built parent.
    /// </summary>
    public List<OrderItem> CreateComboFromOrderItems(Guid checkId, Guid dayPartId, Guid deviceId, Guid? userId, Guid comboId, OrderItem comboOrderItem, List<Guid> orderItemIds, bool doNotValidate)
    {
      var session = _sessionManager.GetUserSessionIdFromCheckId(checkId);
      if (session == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.session_invalid_session));
      }
      var check = session.GetCheckById(checkId);
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }
      return CreateComboFromOrderItems(check, dayPartId, deviceId, userId, comboId, comboOrderItem, orderItemIds, doNotValidate);
    }

    /// <summary>
    /// Links the validated items as children of comboOrderItem, validates the combo's adjustment,
    /// computes upcharges and sets the price. It returns the parent followed by the children, and
    /// the parent is not added to the check. On a validation failure the children are unlinked and
    /// the exception rethrown. On a pricing failure the grouping is unwound and the exception
    /// rethrown, so callers get the items back ungrouped.
    /// </summary>
    public List<OrderItem> CreateComboFromOrderItems(Check check, Guid dayPartId, Guid deviceId, Guid? userId, Guid comboId, OrderItem comboOrderItem, List<Guid> orderItemIds, bool doNotValidate)
    {
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }
      var orderItems = new List<OrderItem>();

      Combo combo;
      if (!_configuration.Menu.Combos.TryGetValue(comboId, out combo))
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidComboException>(new RenrotecInvalidComboException(CommonResource.combo_invalid_combo));
      }

      // Items are validated against this combo before any of them is changed.
      var validatedOrderItems = ValidateRequestedComboItems(check, combo.ComboId, orderItemIds);

      // Linking comes first because the enforcement check treats items flagged as children as
      // taken, comparing the chosen ones only with the remaining unlinked items. The upcharge
      // routines also count only items flagged as children.
      foreach (var childItem in validatedOrderItems)
      {
        childItem.ParentOrderItemId = comboOrderItem.OrderItemId;
        childItem.IsChildItem = true;
      }
      try
      {
        // Combo adjustment is subtracted from child order items extended price
        ValidateComboAdjustment(combo, validatedOrderItems, check, doNotValidate);
      }
      catch (Exception e)
      {
        // Undoes the linking so a rejected combo leaves the items as they were; the original
        // exception is rethrown unchanged.
        Log.Error("Invalid combo adjustment.", e);
        foreach (var childItem in validatedOrderItems)
        {
          childItem.ParentOrderItemId = null;
          childItem.IsChildItem = false;
        }
        throw;
      }

      // The parent goes first, followed by the children; a newly built parent is not flagged as a
      // child, so it adds nothing to the upcharge sums.
      orderItems.Add(comboOrderItem);
      orderItems.AddRange(validatedOrderItems);
      decimal upCharge = new decimal();
      // Zero for DiscountedPrice combos; otherwise the sum of the qualifier upcharge rules and the
      // non-default component or serving-option prices over the children.
      upCharge = GetUpcharges(combo, orderItems);
      Log.DebugFormat("upCharge amount from GetUpcharges = {0}", upCharge);

      // Apply product of combo adjustment amount and quantity to combo price
      // Set any combo child items--with no combo upcharge--to 0
      try
      {
        //combo does not properly Include upcharge when Combo Discount
        if (combo.ApplyAsMenuItemDiscounts)
        {
          //combo does not properly Include upcharge when Combo Discount
          ApplyComboAdjustmentAsDiscounts(check, deviceId, combo, userId, comboOrderItem, validatedOrderItems, upCharge);
        }
        else
        {
          // Set any upcharge items to 0, this will be handled below
          // When creating the combo Order Item and applying child adjustments
          validatedOrderItems.ForEach(oi =>
          {
            // The original price is kept in OrderedPrice so ungrouping can restore it; the child
            // then contributes nothing, and the combo parent carries the whole price.
            oi.OrderedPrice = oi.Price;
            oi.Price = 0;
          });

          var adjustmentAmount = 0M;

          // A percentage amount is passed through as the percent itself, for example 20 for 20
          // percent off.
          if (combo.AdjustmentReason.IsPercentage)
          {
            adjustmentAmount = combo.AdjustmentReason.DefaultAmount;
          }
          else
          {
            // A fixed amount is scaled by the parent quantity only for DiscountedPrice combos; a
            // parent built at quantity 1 gives the same number either way.
            adjustmentAmount = combo.ComboType == ComboType.DiscountedPrice ? combo.AdjustmentReason.DefaultAmount * comboOrderItem.Quantity : combo.AdjustmentReason.DefaultAmount;
          }

          // Example: a PrevailingPrice combo at 9.00 with an upcharge of 1.50 on a return yields
          // -9.00 and -1.50, so the parent is priced at -10.50.
          if (comboOrderItem.TransactionType == OrderTransactionType.Return)
          {
            if (!combo.AdjustmentReason.IsPercentage || combo.ComboType != ComboType.DiscountedPrice)
              adjustmentAmount *= -1;
            upCharge *= -1;
          }

          // A combo type that is neither DiscountedPrice nor PrevailingPrice leaves the parent's
          // price as it was passed in, while the children are still zeroed.
          if (combo.ComboType == ComboType.DiscountedPrice)
          {
            ApplyComboDiscountedPrice(comboOrderItem, combo, adjustmentAmount, upCharge, validatedOrderItems);
          }

          if (combo.ComboType == ComboType.PrevailingPrice)
          {
            // Here the adjustment amount is the combo's full price, not a discount off the
            // children.
            ApplyComboPrevailingPrice(comboOrderItem, adjustmentAmount, upCharge);
          }
        }
      }
      catch (Exception e)
      {
        Log.Error("Failed to create combo -- unwinding.", e);
        // If the parent already made it onto the check, a full UngroupCombo undoes the grouping;
        // otherwise the children are reverted by hand below.
        if (check.GetOrderItemList().Any(oi => oi.OrderItemId == comboOrderItem.OrderItemId))
        {
          UngroupCombo(deviceId, check, comboOrderItem.OrderItemId);
        }
        else
        {
          foreach (var childItem in validatedOrderItems)
          {
            childItem.ParentOrderItemId = null;
            childItem.IsChildItem = false;
            // Only adjustments with the combo's own reason are stripped; other adjustments on the
            // child stay.
            childItem.OrderItemAdjustments = childItem.OrderItemAdjustments.Where(oia => oia.AdjustmentReasonId != combo.AdjustmentReason.AdjustmentReasonId).ToList();
            // Restores a price zeroed above, but only when pricing was not discount-based and a
            // non-zero original was saved.
            if (!combo.ApplyAsMenuItemDiscounts && childItem.Price == 0 && childItem.OrderedPrice != 0)
              childItem.Price = childItem.OrderedPrice;
          }
        }
        throw;
      }

      return orderItems;
    }

    /// <summary>
    /// The adjustment manager spreads the combo discount over the children; the parent's BasePrice
    /// is then set to the sum of the ExtendedPrice of the items it returns.
    /// </summary>
    public void ApplyComboAdjustmentAsDiscounts(Check check, Guid deviceId, Combo combo, Guid? userId, OrderItem comboOrderItem, List<OrderItem> childItems, decimal upCharge)
    {
      var orderItems = _adjustmentManager.ApplyComboAdjustmentAsDiscounts(check, deviceId, combo, userId, comboOrderItem, childItems, upCharge);
      comboOrderItem.BasePrice = orderItems.Sum(oi => oi.ExtendedPrice);
    }

    /// <summary>
    /// Prices a DiscountedPrice parent from its children. The children's prices have already been
    /// zeroed, so BasePrice times Quantity is used as their value. A fixed amount is capped, by
    /// magnitude, at that total, while a percentage reduces the total by that percent, rounded to
    /// two places. The result is per parent unit, so Quantity must be non-zero, and the upcharge is
    /// added last.
    /// </summary>
    public void ApplyComboDiscountedPrice(OrderItem comboOrderItem, Combo combo, decimal price, decimal upCharge, List<OrderItem> childItems)
    {
      var totalChildExtendedPrice = childItems.Sum(oi => oi.BasePrice * oi.Quantity);
      // Example: children at 6.00 and 4.00 give a total of 10.00. An amount of 3.00 gives 7.00,
      // and an amount of 12.00 is capped to 10.00, giving 0.
      var calculatedPrice = Math.Abs(price) < Math.Abs(totalChildExtendedPrice) ? price : totalChildExtendedPrice;
      // Example: a 20 percent reason on a 10.00 total gives Math.Round(10.00 × 0.80, 2) = 8.00;
      // the cap above is not used on this path.
      comboOrderItem.Price = combo.AdjustmentReason.IsPercentage ? Math.Round(totalChildExtendedPrice * (1 - price / 100), 2) : totalChildExtendedPrice - calculatedPrice;
      // Example: with a parent Quantity of 2, a computed 16.00 becomes 8.00 per unit.
      comboOrderItem.Price /= comboOrderItem.Quantity;
      comboOrderItem.Price += upCharge;
    }

    /// <summary>
    /// The parent price is the configured amount plus the upcharge, so 9.99 and 1.50 give 11.49;
    /// the children's own prices play no part.
    /// </summary>
    public void ApplyComboPrevailingPrice(OrderItem comboOrderItem, decimal price, decimal upCharge)
    {
      comboOrderItem.Price = price + upCharge;
    }

    /// <summary>
    /// Runs the adjustment checks in a fixed order. The reason must exist in the configured
    /// definitions, then the exclusive-tag and minimum-spend checks run. Price enforcement follows
    /// unless doNotValidate is set, and the per-qualifier minimum dollar check always runs last.
    /// Any failing check throws and rejects the combo.
    /// </summary>
    private void ValidateComboAdjustment(Combo combo, List<OrderItem> comboItems, Check check, bool doNotValidate)
    {
      AdjustmentReason adjustmentReason;
      if (!_configuration.Definitions.AdjustmentReasons.TryGetValue(combo.AdjustmentReason.AdjustmentReasonId, out adjustmentReason))
      {
        // The message includes the reason id that was not found.
        throw new NullReferenceException(string.Format("AdjustmentReason not found for adjustmentReasonId: {0}", combo.AdjustmentReason.AdjustmentReasonId));
      }

      _adjustmentManager.ValidateAdjustmentForIsExclusiveTag(adjustmentReason, check);
      _adjustmentManager.ValidateAdjustmentForMinSpendTag(adjustmentReason, check);

      // doNotValidate skips only price enforcement; the tag and minimum-dollar checks still apply.
      if (!doNotValidate)
      {
        ValidateForQualifierPriceEnforcement(combo, comboItems, check);
      }

      ValidateForQualifierLevelMinDollarAmount(combo, comboItems, check);
    }
    #endregion

    #region GetUpcharges
    /// <summary>
    /// Returns 0 for DiscountedPrice combos, whose upcharge is not computed here. For other types
    /// it adds two sums over the child-flagged items. The first is what qualifier upcharge rules
    /// charge above their base price; the second is what the pricing manager charges for
    /// non-default components and serving options.
    /// </summary>
    public decimal GetUpcharges(Combo combo, List<OrderItem> orderItems)
    {
      if (combo.ComboType == ComboType.DiscountedPrice)
        return 0;

      var upcharges = GetComboUpcharges(combo, orderItems);
      Log.DebugFormat("Upcharge Criteria upchages = {0}", upcharges);
      decimal upChargesForNonDefault = new decimal();
      upChargesForNonDefault = GetUpchargesForNonDefaultComponentsAndServingOptions(combo, orderItems);
      Log.DebugFormat("Upcharge for nonDefaults = {0}", upChargesForNonDefault);
      return upcharges + upChargesForNonDefault;
    }

    /// <summary>
    /// Walks, per qualifier, the child items not already counted. A child qualifies when a
    /// qualifier menu item entry for its menu item is flagged as an upcharge component or serving
    /// option. The pricing manager then prices it, and only positive amounts are added. Each
    /// qualifying child is counted once across all qualifiers, and a qualifier stops after its
    /// required quantity.
    /// </summary>
    private decimal GetUpchargesForNonDefaultComponentsAndServingOptions(Combo combo, List<OrderItem> orderItems)
    {
      if (combo.ComboQualifiers == null || !combo.ComboQualifiers.Any())
      {
        return 0;
      }
      var processedOrderItems = new List<Guid>();
      var totalUpcharge = new decimal();
      // Get a list of all the price qualified OrderItems for this combo.
      foreach (var comboQualifier in combo.ComboQualifiers)
      {
        var qualifiedCount = 0;
        // Snapshot of the still-unprocessed children for this qualifier; items processed under an
        // earlier qualifier are skipped.
        foreach (var orderItem in orderItems.Where(o => o.IsChildItem && !processedOrderItems.Contains(o.OrderItemId)).ToList())
        {
          var isComponent = false;
          var isServingOption = false;
          if (comboQualifier.QualifierMenuItems.Any(o => o.MenuItemId == orderItem.MenuItemId && o.IsUpchargeComponent))
          {
            isComponent = true;
          }

          if (comboQualifier.QualifierMenuItems.Any(o => o.MenuItemId == orderItem.MenuItemId && o.IsUpchargeServingOption))
          {
            isServingOption = true;
          }

          if (isComponent || isServingOption)
          {
            var orderItemUpcharge = _pricingManager.PriceForNonDefaults(orderItem, isComponent, isServingOption);
            Log.DebugFormat("Possible upcharge = {0}", orderItemUpcharge);
            if (orderItemUpcharge > 0)
            {
              totalUpcharge += orderItemUpcharge;
              Log.DebugFormat("upcharge {0} was increased we added {1}", totalUpcharge, orderItemUpcharge);
            }

            // Counted even when the upcharge was zero or negative, so the item still uses up one
            // of the qualifier's required slots.
            processedOrderItems.Add(orderItem.OrderItemId);
            qualifiedCount++;
            Log.DebugFormat("qualifiedCount = {0}", qualifiedCount);

          }
          // Checked after every item, including items that did not qualify.
          if (qualifiedCount == comboQualifier.OrderItemQuantityRequired)
          {
            break;
          }
        }
      }
      Log.Debug("finished");
      return totalUpcharge;
    }

    /// <summary>
    /// Tries each upcharge rule of a qualifier in turn. If any unprocessed child's menu item is
    /// listed by the rule, the base price of the rule's menu item on the combo's menu is fetched
    /// once. Each matching child then adds its price minus that base when positive. Matched
    /// children are marked processed, and one count is shared across the qualifier's rules, ending
    /// at its required quantity.
    /// </summary>
    private decimal GetComboUpcharges(Combo combo, List<OrderItem> orderItems)
    {
      if (combo.ComboQualifiers == null || !combo.ComboQualifiers.Any())
      {
        return 0;
      }
      var totalUpcharge = new decimal();

      // Get a list of all the price qualified OrderItems for this combo.
      var processedOrderItem = new List<Guid>();
      foreach (var comboQualifier in combo.ComboQualifiers)
      {
        var qualifiedCount = 0;
        foreach (var qualifierUpchage in comboQualifier.ComboQualifierUpcharges)
        {
          bool upchargePossible = false;
          // This first pass only tests whether the rule applies, so the base price is fetched only
          // for rules that match.
          foreach (var orderItem in orderItems.Where(o => o.IsChildItem && !processedOrderItem.Contains(o.OrderItemId)).ToList())
          {
            if (qualifierUpchage.ComboQualifierUpchargeItems.Any(o => o.MenuItemId == orderItem.MenuItemId))
            {
              upchargePossible = true;
              break;
            }
          }
          if (upchargePossible)
          {
            decimal basePrice = _pricingManager.TotalPriceByMenuItemId(combo.MenuId, qualifierUpchage.MenuItemId);
            Log.DebugFormat("Upchage Possible, Base Price = {0} for menuItemId = {1}", basePrice, qualifierUpchage.MenuItemId);
            foreach (var orderItem in orderItems.Where(o => o.IsChildItem && !processedOrderItem.Contains(o.OrderItemId)).ToList())
            {
              if (qualifierUpchage.ComboQualifierUpchargeItems.Any(o => o.MenuItemId == orderItem.MenuItemId))
              {
                // Example: a base of 2.00 and a child priced 2.75 add 0.75; a child at 1.50 adds
                // nothing but is still counted and marked processed.
                var orderItemUpcharge = orderItem.Price - basePrice;
                Log.DebugFormat("Possible upcharge found for {0} OrderItem.Price = {1} basePrice = {2}", orderItemUpcharge, orderItem.Price, basePrice);
                if (orderItemUpcharge > 0)
                {
                  totalUpcharge += orderItemUpcharge;
                  Log.DebugFormat("upcharge was increased to {0}, we added {1}", totalUpcharge, orderItemUpcharge);
                }

                processedOrderItem.Add(orderItem.OrderItemId);
                qualifiedCount++;
                Log.DebugFormat("qualifiedCount = {0}", qualifiedCount);
              }
              if (qualifiedCount == comboQualifier.OrderItemQuantityRequired)
              {
                break;
              }
            }
            // Also leaves the rule loop, so once the qualifier is satisfied no further rules are
            // tried for it.
            if (qualifiedCount == comboQualifier.OrderItemQuantityRequired)
            {
              break;
            }
          }
        }
      }
      Log.DebugFormat("finished");
      return totalUpcharge;
    }

    #endregion


    /// <summary>
    /// Lists the configured combos the given items can form. Quantities are floored and summed per
    /// menu item, so 1.5 counts as 1. A combo is considered only if its menu item is active, it has
    /// qualifiers, and the current local time falls inside its start and end dates. Each qualifier
    /// keeps the ordered menu items it accepts, and their summed quantity must reach its
    /// requirement. Combinations of those per-qualifier sets are then tested against the quantities
    /// on hand.
    /// </summary>
    public List<AvailableCombo> AvailableCombosFromOrderItems(List<OrderItem> orderItems, bool groupBySeat = false)
    {
      List<AvailableCombo> availableCombos = new List<AvailableCombo>();

      // Group orderItems by quantity
      var allOrderItemsQuantities = orderItems
        .GroupBy(oi => oi.MenuItemId)
        .Select(g => new { MenuItemId = g.Key, TotalQuantity = g.Sum(oi => Math.Floor(oi.Quantity)) })
        .ToList();

      #region Non-Seat Combos
      // Combos missing a menu item, inactive, or without qualifiers are skipped; the null checks
      // make a missing MenuItem or qualifier list count as inactive or empty.
      foreach (var combo in _configuration.Menu.Combos.Values.Where(c => ((c.MenuItem?.IsActive ?? false) && (c.ComboQualifiers?.Count ?? 0) > 0)))
      {
        // A null StartDate or EndDate is not a DateTime, so that bound is not applied.
        if (combo.MenuItem.StartDate is DateTime && DateTime.Now
         < (DateTime)combo.MenuItem.StartDate)
          continue;
        if (combo.MenuItem.EndDate is DateTime && DateTime.Now
         > (DateTime)combo.MenuItem.EndDate)
          continue;
        // A fresh AvailableCombo per combo and call carries the combo settings that the later
        // price-enforcement and adjustment checks read.
        var availableCombo = new AvailableCombo()
        {
          ComboId = combo.ComboId,
          Name = combo.MenuItem.Name,
          BarCode = combo.MenuItem.Barcode,
          Qualifiers = new List<ComboQualifier>(),
          MenuItemId = combo.MenuItem.MenuItemId,
          BypassComboLast = combo.BypassComboLast,
          QualifierPriceEnforcement = combo.QualifierPriceEnforcement,
          AdjustmentReason = combo.AdjustmentReason,
          IsAutoComboEnabled = combo.IsAutoComboEnabled,
          IsAutoComboInStaffUI = combo.IsAutoComboInStaffUI
        };

        // Pre QualifierPriceEnforcement validation needed for Combos
        bool isComboValid = true;
        // A qualifier short of its quantity marks the combo invalid and stops checking the rest.
        foreach (var cq in combo.ComboQualifiers)
        {
          var qualifier = new ComboQualifier()
          {
            QualifierId = cq.QualifierId,
            Name = cq.Name,
            OrderItemQuantityRequired = cq.OrderItemQuantityRequired,
            MenuItemIds = allOrderItemsQuantities
              .Where(oi => cq.MenuItemIds.Contains(oi.MenuItemId))
              .Select(miq => miq.MenuItemId).ToList(),
            Priority = cq.Priority,
            OrderItemDollarAmountRequired = cq.OrderItemDollarAmountRequired,
          };
          // Every order item whose menu item the qualifier accepts, in the given order;
          // FilterComboQualifiersByPriceQualifier later narrows these lists.
          qualifier.OrderItemIds = orderItems.Where(oi => qualifier.MenuItemIds.Contains(oi.MenuItemId))
            .Select(oi => oi.OrderItemId).ToList();

          // order item quantity required is sum of all unique (MemberItemId) menu item quantities
          if (allOrderItemsQuantities.Where(miq => qualifier.MenuItemIds.Contains(miq.MenuItemId)).Sum(miq => miq.TotalQuantity) >= cq.OrderItemQuantityRequired)
            availableCombo.Qualifiers.Add(qualifier);
          else
          {
            // Example: a Side qualifier needing 2, with fries at quantity 1 and rings at 1.5, sums
            // to 1 + 1 = 2 and is kept; with rings at 0.5 the sum is 1 and the combo is rejected
            // here.
            isComboValid = false;
            break;
          }
        }

        // Check the combination of validComboQualifierMenuItems for valid quantity (zeros are allowed)
        if (isComboValid)
        {
          List<IEnumerable<Guid>> validComboQualifierMenuItems = new List<IEnumerable<Guid>>();
          foreach (var q in availableCombo.Qualifiers)
          {
            // Qualifier ids come from this same combo, so a match is always found.
            var comboQualifier = combo.ComboQualifiers.First(cq => cq.QualifierId == q.QualifierId);
            if (comboQualifier != null)
            {
              // Restricts the configured menu items to those actually ordered, keeping the
              // configured order.
              var menuItemIds = comboQualifier.MenuItemIds.Intersect(q.MenuItemIds);
              validComboQualifierMenuItems.Add(menuItemIds);
            }
          }

          // Using the each validComboQualifierMenuItem Array in validComboQualifierMenuItems
          // all combination strings can be generated
          var combinationSequences = new Combinatorics().Combinations(validComboQualifierMenuItems.ToArray());
          // Debug text listing the size of each per-qualifier set and the number of generated
          // combinations.
          var comboCombinationCount = $"Matching sequence arrays of {{[{string.Join("}},{{", validComboQualifierMenuItems.Select(g => g.Count()))}]}} generate {combinationSequences.Count()} unique combinations.";
          Log.Debug(comboCombinationCount);
          var comboCombinations = combinationSequences.ToList();
          var isComboValidWithQuantity = false;
          foreach (var validComboCombo in comboCombinations)
          {
            // Counts how often each menu item id occurs in this combination.
            var validComboMenuItemIdsGrouped = validComboCombo.GroupBy(x => x).Select(a => new { menuItemId = a.Key, count = a.Count() })
                                                              .ToDictionary(key => key.menuItemId, value => value.count);
            var weHaveRequiredQuantities = true;
            foreach (var validComboMenuItemQuantity in validComboMenuItemIdsGrouped)
            {
              // The total compared is the floored quantity summed over all given order items of
              // that menu item.
              var allOrderItemMenuItemsQuantity = allOrderItemsQuantities.First(miq => miq.MenuItemId == validComboMenuItemQuantity.Key);
              // A combination fails if it needs more of a menu item than the floored total
              // ordered, so one that lists a menu item twice with only 1 ordered fails. The first
              // combination that fits makes the combo available.
              if (allOrderItemMenuItemsQuantity == null || allOrderItemMenuItemsQuantity.TotalQuantity < validComboMenuItemQuantity.Value)
              {
                weHaveRequiredQuantities = false;
                break;
              }
            }

            // If sufficient OrderItems, add the combo to the list of available combos
            if (weHaveRequiredQuantities)
            {
              isComboValidWithQuantity = true;
              break;
            }
          }
          if (isComboValidWithQuantity)
            availableCombos.Add(availableCombo);
        }
      }
      #endregion

      // Seat grouping adds combos formed within a single seat. The seatless list above is kept, so
      // a combo may appear both without a seat and for one or more seats.
      if (groupBySeat)
      {
        // Group orderItems by seat
        var allOrderItemSeats = orderItems.GroupBy(oi => new { seatNumber = oi.SeatNumber })
          .Select(g => g.Key.seatNumber ?? 0).ToList();

        // Group orderItems by seat and quantity
        var allOrderItemSeatsQuantities = orderItems
          .GroupBy(oi => new { menuItemId = oi.MenuItemId, seatNumber = oi.SeatNumber })
          .Select(g => new { seatNumber = g.Key.seatNumber ?? 0, MenuItemId = g.Key.menuItemId, TotalQuantity = g.Sum(oi => Math.Floor(oi.Quantity)) })
          .ToList();

        using (var seatG = allOrderItemSeats.GetEnumerator())
        {
          while (seatG.MoveNext())
          {
            var seat = seatG.Current;
            // Items without a seat are considered only in the seatless pass.
            if (groupBySeat && seat == 0) continue; //skip over anything below 1

            #region Seat Combos
            foreach (var combo in _configuration.Menu.Combos.Values.Where(c => ((c.MenuItem?.IsActive ?? false) && (c.ComboQualifiers?.Count ?? 0) > 0)))
            {
              if (combo.MenuItem.StartDate is DateTime && DateTime.Now
               < (DateTime)combo.MenuItem.StartDate)
                continue;
              if (combo.MenuItem.EndDate is DateTime && DateTime.Now
               > (DateTime)combo.MenuItem.EndDate)
                continue;

              // Same construction as the seatless pass, tagged with the seat being evaluated.
              var availableCombo = new AvailableCombo()
              {
                ComboId = combo.ComboId,
                Name = combo.MenuItem.Name,
                BarCode = combo.MenuItem.Barcode,
                Qualifiers = new List<ComboQualifier>(),
                SeatNumber = seat,
                MenuItemId = combo.MenuItem.MenuItemId,
                BypassComboLast = combo.BypassComboLast,
                QualifierPriceEnforcement = combo.QualifierPriceEnforcement,
                AdjustmentReason = combo.AdjustmentReason,
                IsAutoComboEnabled = combo.IsAutoComboEnabled,
                IsAutoComboInStaffUI = combo.IsAutoComboInStaffUI
              };

              // Pre QualifierPriceEnforcement validation needed for Combos
              bool isComboValid = true;
              foreach (var cq in combo.ComboQualifiers)
              {
                // Only menu items ordered on this seat are accepted for the qualifier.
                var qualifier = new ComboQualifier()
                {
                  QualifierId = cq.QualifierId,
                  Name = cq.Name,
                  OrderItemQuantityRequired = cq.OrderItemQuantityRequired,
                  MenuItemIds = allOrderItemSeatsQuantities.Where(oi => cq.MenuItemIds.Contains(oi.MenuItemId) && oi.seatNumber == seat)
                    .Select(miq => miq.MenuItemId).ToList(),
                  OrderItemDollarAmountRequired = cq.OrderItemDollarAmountRequired,
                };
                // Inside this block groupBySeat is true, so only items on the current seat are
                // collected.
                qualifier.OrderItemIds = orderItems.Where(oi =>
                {
                  if (qualifier.MenuItemIds.Contains(oi.MenuItemId))
                  {
                    if (groupBySeat)
                      return oi.SeatNumber == seat;
                    else
                      return true;
                  }
                  return false;
                })
                  .Select(oi => oi.OrderItemId).ToList();

                // order item quantity required is sum of all unique (MemberItemId) menu item quantities
                if (allOrderItemSeatsQuantities.Where(miq => qualifier.MenuItemIds.Contains(miq.MenuItemId) && miq.seatNumber == seat).Sum(miq => miq.TotalQuantity) >= cq.OrderItemQuantityRequired)
                  availableCombo.Qualifiers.Add(qualifier);
                else
                {
                  // Same rule as the seatless pass, but summed only over this seat.
                  isComboValid = false;
                  break;
                }
              }

              // Check the combination of validComboQualifierMenuItems for valid quantity (zeros are allowed)
              if (isComboValid)
              {
                List<IEnumerable<Guid>> validComboQualifierMenuItems = new List<IEnumerable<Guid>>();
                foreach (var q in availableCombo.Qualifiers)
                {
                  var comboQualifier = combo.ComboQualifiers.First(cq => cq.QualifierId == q.QualifierId);
                  if (comboQualifier != null)
                  {
                    var menuItemIds = comboQualifier.MenuItemIds.Intersect(q.MenuItemIds);
                    validComboQualifierMenuItems.Add(menuItemIds);
                  }
                }

                // Using the each validComboQualifierMenuItem Array in validComboQualifierMenuItems
                // all combination strings can be generated
                var combinationSequences = new Combinatorics().Combinations(validComboQualifierMenuItems.ToArray());
                var comboCombinationCount = $"Matching sequence arrays of {{[{string.Join("}},{{", validComboQualifierMenuItems.Select(g => g.Count()))}]}} generate {combinationSequences.Count()} unique combinations.";
                Log.Debug(comboCombinationCount);
                var comboCombinations = combinationSequences.ToList();
                var isComboValidWithQuantity = false;
                foreach (var validComboCombo in comboCombinations)
                {
                  var validComboMenuItemIdsGrouped = validComboCombo.GroupBy(x => x).Select(a => new { menuItemId = a.Key, count = a.Count() })
                                                                    .ToDictionary(key => key.menuItemId, value => value.count);
                  var weHaveRequiredQuantities = true;
                  foreach (var validComboMenuItemQuantity in validComboMenuItemIdsGrouped)
                  {
                    // Looks up the total for this seat only; an item ordered on another seat does
                    // not help.
                    var allOrderItemMenuItemsQuantity = allOrderItemSeatsQuantities.First(miq => miq.MenuItemId == validComboMenuItemQuantity.Key && miq.seatNumber == seat);
                    if (allOrderItemMenuItemsQuantity == null || allOrderItemMenuItemsQuantity.TotalQuantity < validComboMenuItemQuantity.Value)
                    {
                      weHaveRequiredQuantities = false;
                      break;
                    }
                  }

                  // If sufficient OrderItems, add the combo to the list of available combos
                  if (weHaveRequiredQuantities)
                  {
                    isComboValidWithQuantity = true;
                    break;
                  }
                }
                // A combo that fits on two seats is added once for each seat.
                if (isComboValidWithQuantity)
                  availableCombos.Add(availableCombo);
              }
            }
            #endregion
          }
        }
      }

      return availableCombos;
    }

    /// <summary>
    /// Searches only the seatless combos the items can form, and returns the first whose barcode
    /// equals comboBarcode by ordinal string comparison, or null when none does.
    /// </summary>
    public AvailableCombo AvailableComboFromBarCode(List<OrderItem> orderItems, string comboBarcode)
    {
      var availableCombos = AvailableCombosFromOrderItems(orderItems);
      return availableCombos.FirstOrDefault(c => c.BarCode == comboBarcode);
    }

    /// <summary>
    /// Session entry; resolves the check from the session before delegating.
    /// </summary>
    public List<OrderItem> ValidateRequestedComboItems(UserSession session, Guid checkId, Guid comboId, List<Guid> orderItemIds)
    {
      if (session == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.session_invalid_session));
      }

      var check = session.GetCheckById(checkId);
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }

      return ValidateRequestedComboItems(check, comboId, orderItemIds);
    }

    /// <summary>
    /// Check-id entry; the session is found through the session manager.
    /// </summary>
    public List<OrderItem> ValidateRequestedComboItems(Guid checkId, Guid comboId, List<Guid> orderItemIds)
    {
      var session = _sessionManager.GetUserSessionIdFromCheckId(checkId);
      if (session == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.session_invalid_session));
      }
      var check = session.GetCheckById(checkId);
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }

      return ValidateRequestedComboItems(check, comboId, orderItemIds);
    }

    /// <summary>
    /// Checks both that every requested item is available and that comboId is among the seatless
    /// combos those items can form. It returns the items in check order, and any failure throws.
    /// </summary>
    public List<OrderItem> ValidateRequestedComboItems(Check check, Guid comboId, List<Guid> orderItemIds)
    {
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
      }
      var orderItems = GetValidatedComboOrderItems(check, orderItemIds);

      // Reached only if validation returned an empty list.
      if (orderItems.Count == 0)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidComboException>(new RenrotecInvalidComboException(CommonResource.combo_invalid_operation_no_items));
      }

      // Only the requested items are evaluated, so items elsewhere on the check cannot help meet
      // the combo's quantities.
      var combos = AvailableCombosFromOrderItems(orderItems);
      if (!combos.Exists(c => c.ComboId == comboId))
      {
        Log.DebugFormat("orderItems {0} do not meet comboId {1}'s qualifications",
          string.Join(", ", orderItems.Select(oi => oi.OrderItemId)), comboId);

        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidComboOperationException>(new RenrotecInvalidComboOperationException(CommonResource.combo_invalid_operation_invalid_collection));
      }

      return orderItems;
    }

    /// <summary>
    /// Answers whether the combo's adjustment reason passes the exclusive-tag and minimum-spend
    /// checks for this check, with the session found from the check id. An invalid-adjustment fault
    /// becomes false and is logged at info level; any other exception is logged as an error and
    /// rethrown.
    /// </summary>
    public bool ValidateAvailableCombo(Guid sessionId, Guid deviceId, Guid checkId, AvailableCombo availableCombo)
    {
      var session = _sessionManager.GetUserSessionIdFromCheckId(checkId);
      if (session == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.session_invalid_session));
      }
      var check = session.GetCheckById(checkId);
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidComboOperationException>(new RenrotecInvalidComboOperationException(CommonResource.check_invalid_check));
      }

      try
      {
        // Uses the reason carried on availableCombo, as copied from the combo configuration when
        // the list was built.
        _adjustmentManager.ValidateAdjustmentForIsExclusiveTag(availableCombo.AdjustmentReason, check);
        _adjustmentManager.ValidateAdjustmentForMinSpendTag(availableCombo.AdjustmentReason, check);
      }
      catch (FaultException<RenrotecInvalidAdjustmentException> renrotecFaultException)
      {
        Log.Info(renrotecFaultException);
        return false;
      }
      catch (Exception ex)
      {
        Log.Error(ex);
        throw;
      }

      return true;
    }

    /// <summary>
    /// Session entry; a missing check raises the combo-operation exception rather than the
    /// invalid-check one.
    /// </summary>
    public void UngroupCombo(UserSession session, Guid deviceId, Guid checkId, Guid orderItemId)
    {
      if (session == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.session_invalid_session));
      }

      var check = session.GetCheckById(checkId);
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidComboOperationException>(new RenrotecInvalidComboOperationException(CommonResource.check_invalid_check));
      }

      UngroupCombo(deviceId, check, orderItemId);
    }

    /// <summary>
    /// Check-id entry with the same exceptions as the session entry.
    /// </summary>
    public void UngroupCombo(Guid deviceId, Guid checkId, Guid orderItemId)
    {
      var session = _sessionManager.GetUserSessionIdFromCheckId(checkId);
      if (session == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.session_invalid_session));
      }
      var check = session.GetCheckById(checkId);
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidComboOperationException>(new RenrotecInvalidComboOperationException(CommonResource.check_invalid_check));
      }

      UngroupCombo(deviceId, check, orderItemId);
    }

    /// <summary>
    /// Ungroups on the check. If the check's session is found, it also removes the parent from the
    /// session's master check and sends a check-changed message. Without a session the check is
    /// still changed but nothing is sent.
    /// </summary>
    public void UngroupCombo(Guid deviceId, Check check, Guid orderItemId)
    {
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidComboOperationException>(new RenrotecInvalidComboOperationException(CommonResource.check_invalid_check));
      }

      var orderItemsTuple = UngroupCombo(check, orderItemId);
      var session = _sessionManager.GetUserSessionIdFromCheckId(check.CheckId);
      if (session != null)
      {
        session.MasterCheck.RemoveOrderItem(orderItemsTuple.Item1);
        // The message carries the released children, not the removed parent.
        _sessionManager.SendCheckOrderItemChangedMessages(new OrderItemEventDetail<CheckChangedEventType>(session, deviceId, CheckChangedEventType.ComboAdded, orderItemsTuple.Item2, check.CheckId));
      }
    }

    /// <summary>
    /// Accepts the id of a combo parent or of any of its children, replacing a child id with its
    /// parent's; First throws if either id is missing from the check. Anything changes only when
    /// the parent's OriginalMenuItemId maps to a configured combo. Otherwise the check is left
    /// alone, and a new blank item with an empty list is returned.
    /// </summary>
    public Tuple<OrderItem, List<OrderItem>> UngroupCombo(Check check, Guid orderItemId)
    {
      if (check == null)
      {
        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidComboOperationException>(new RenrotecInvalidComboOperationException(CommonResource.check_invalid_check));
      }

      // Find the original combo MenuItems
      var orderItem = check.GetOrderItemList().First(oi => oi.OrderItemId == orderItemId);
      // Both a parent id and the child flag are needed to treat the item as a child.
      if (orderItem.ParentOrderItemId != null && orderItem.IsChildItem)
      {
        orderItem = check.GetOrderItemList().First(oi => oi.OrderItemId == orderItem.ParentOrderItemId.Value);
      }

      Combo selectedCombo;
      if (orderItem.OriginalMenuItemId != null && _configuration.Menu.CombosByMenuItemId.TryGetValue(orderItem.OriginalMenuItemId.Value, out selectedCombo))
      {
        var childItems = check.GetOrderItemList().GetChildrenOfComboItem(orderItem);
        //Unwind Child Item relation for each Combo order items
        foreach (OrderItem oi in childItems)
        {
          oi.ParentOrderItemId = null;
          //Undwind the child adjustments in case not all adjustments are combo adjustments (i.e. Member discount)
          var childOrderItemAdjustments = new List<OrderAdjustment>();
          // Only adjustments with the combo's own reason are removed; the rest stay but lose their
          // link to a parent adjustment.
          childOrderItemAdjustments = oi.OrderItemAdjustments.Where(oia => oia.AdjustmentReasonId != selectedCombo.AdjustmentReason.AdjustmentReasonId).ToList();
          foreach (var childOrderItemAdjustment in childOrderItemAdjustments)
          {
            childOrderItemAdjustment.ParentAdjustmentId = null;
          }
          oi.OrderItemAdjustments = childOrderItemAdjustments;

          oi.IsChildItem = false;
          // Set to the OriginalPrice so the tax engine can use it
          if (!selectedCombo.ApplyAsMenuItemDiscounts && oi.Price == 0 && oi.OrderedPrice != 0)
            oi.Price = oi.OrderedPrice;
        }

        // Unwind the combo adjustment off of the combo OrderItem
        foreach (var orderAdjustment in orderItem.OrderItemAdjustments)
        {
          // Unwind any adjustment redemptions 
          // If any of the adjustments have a loyalty redemption attached to the order item, we have to void that as well
          _adjustmentManager.VoidRedemptions(orderAdjustment);
        }

        // The parent is removed after its redemptions are voided, and the subtotal is then
        // recomputed without it.
        check.RemoveOrderItem(orderItem);
        check.UpdateSubtotal(_checkCalculationHandler);

        // Returns the removed parent and its former children for the caller's messages.
        return new Tuple<OrderItem, List<OrderItem>>(orderItem, childItems.ToList());
      }

      return new Tuple<OrderItem, List<OrderItem>>(new OrderItem(), new List<OrderItem>());
    }

    /// <summary>
    /// Session-wide variant that searches every order item of the session and removes the parent
    /// from session.Order. Unlike the check variant it voids no redemptions, recomputes no subtotal
    /// and sends no message. session must not be null.
    /// </summary>
    public void UngroupCombo(UserSession session, Guid deviceId, Guid orderItemId)
    {
      // Find the original combo MenuItems
      var orderItem = session.GetAllOrderItems().First(oi => oi.OrderItemId == orderItemId);
      if (orderItem.ParentOrderItemId != null && orderItem.IsChildItem)
      {
        orderItem = session.GetAllOrderItems().First(oi => oi.OrderItemId == orderItem.ParentOrderItemId.Value);
      }

      Combo selectedCombo;
      if (orderItem.OriginalMenuItemId != null && _configuration.Menu.CombosByMenuItemId.TryGetValue(orderItem.OriginalMenuItemId.Value, out selectedCombo))
      {

        foreach (OrderItem oi in session.GetAllOrderItems().GetChildrenOfComboItem(orderItem))
        {
          oi.ParentOrderItemId = null;
          var childOrderItemAdjustments = new List<OrderAdjustment>();
          // Only the combo's own adjustments are dropped; the others stay but lose their link to a
          // parent adjustment.
          childOrderItemAdjustments = oi.OrderItemAdjustments.Where(oia => oia.AdjustmentReasonId != selectedCombo.AdjustmentReason.AdjustmentReasonId).ToList();
          foreach (var childOrderItemAdjustment in childOrderItemAdjustments)
          {
            childOrderItemAdjustment.ParentAdjustmentId = null;
          }
          oi.OrderItemAdjustments = childOrderItemAdjustments;

          oi.IsChildItem = false;
          // Set to the OriginalPrice so the tax engine can use it
          if (!selectedCombo.ApplyAsMenuItemDiscounts && oi.Price == 0 && oi.OrderedPrice != 0)
            oi.Price = oi.OrderedPrice;
        }


        session.Order.RemoveOrderItem(orderItem);
      }
    }

    /// <summary>
    /// True when the combo's menu item is not taxable or the combo does not apply as menu item
    /// discounts.
    /// </summary>
    private bool ParentComboSetsChildTaxabilityFalse(Combo combo)
    {
      return !combo.MenuItem.IsTaxable || !combo.ApplyAsMenuItemDiscounts;
    }

    /// <summary>
    /// Returns null when no combo uses the menu item.
    /// </summary>
    public Combo GetComboByMenuItemId(Guid menuItemId)
    {
      Combo combo;
      if (_configuration.Menu.CombosByMenuItemId.TryGetValue(menuItemId, out combo))
      {
        return combo;
      }

      return null;
    }

    /// <summary>
    /// Returns the first combo whose adjustment reason has the id, in dictionary enumeration order,
    /// or null when none does.
    /// </summary>
    public Combo GetComboByAdjustmentReasonId(Guid adjustmentReasonId)
    {
      return _configuration.Menu.Combos.Values.FirstOrDefault(c => c.AdjustmentReason.AdjustmentReasonId == adjustmentReasonId);
    }

    /// <summary>
    /// A new list, though the combo objects in it are the configuration's own.
    /// </summary>
    public List<Combo> GetAllCombos()
    {
      return _configuration.Menu.Combos.Values.ToList();
    }

    /// <summary>
    /// Returns null when the menu item is not configured.
    /// </summary>
    public MenuItem GetMenuItemByMenuItemId(Guid menuItemId)
    {
      MenuItem menuItem;
      if (_configuration.Menu.MenuItems.TryGetValue(menuItemId, out menuItem))
      {
        return menuItem;
      }
      return null;
    }

    /// <summary>
    /// Checks, in qualifier Priority order, that the items chosen for each qualifier match the
    /// cheapest or dearest unused items on the check, according to the combo's enforcement rule. It
    /// throws a RenrotecInvalidAdjustmentException when they do not, and otherwise returns true.
    /// When no enforcement value is set, it defaults to 0 and matches whichever enum value equals
    /// 0, if any.
    /// </summary>
    public bool ValidateForQualifierPriceEnforcement(Combo combo, List<OrderItem> comboItems, Check check)
    {
      // Check items flagged as children; evaluated lazily and re-read each time it is used below.
      var childItems = check.OrderItems.Where(ci => ci.IsChildItem);
      // Each child is expected to carry a parent id, since Value is read.
      var parentItemIds = childItems.Select(ci => ci.ParentOrderItemId.Value).Distinct();
      // Items that are neither combo children nor combo parents. When called from
      // ValidateComboAdjustment, the items being combined are already flagged as children, so they
      // fall outside this list.
      var unusedOrderItems = check.OrderItems.Where(oi => !childItems.Contains(oi) && !parentItemIds.Contains(oi.OrderItemId)).ToList();
      var usedComboItems = new List<OrderItem>();
      combo.ComboQualifiers?.OrderBy(q => q.Priority).ToList().ForEach(q =>
      {
        #region Generate possible qualifier menu item combination
        // Keyed by menu item id, so each menu item holds one price: that of the first matching
        // unused item found. Example: two unused burgers of one menu item at 8.00 and 9.00 record
        // only 8.00 if that one comes first.
        var qualifierItems = new Dictionary<Guid, decimal>();
        q.MenuItemIds.ForEach(menuItemId =>
        {
          unusedOrderItems.ForEach(orderItem =>
          {
            if (orderItem.MenuItemId == menuItemId &&
                // It should only be added if the qualifier menu item qty is relevant to the current combo
                !qualifierItems.ContainsKey(menuItemId) &&
                // Order item should not be part of combo
                check.OrderItems.All(o => o.ParentOrderItemId != orderItem.OrderItemId) &&
                // It should be not part of combo
                usedComboItems.All(o => o.OrderItemId != orderItem.OrderItemId))
            {
              qualifierItems.Add(menuItemId, orderItem.Price);
            }
          });
        });

        var comboItemsForQualifier = new List<OrderItem>();
        // The chosen items join the comparison, but a menu item already priced from an unused item
        // keeps that price.
        comboItems.ForEach(comboItem =>
        {
          if (q.MenuItemIds.Contains(comboItem.MenuItemId) &&
              // Should not be part of combo already
              usedComboItems.All(o => o.OrderItemId != comboItem.OrderItemId))
          {
            comboItemsForQualifier.Add(comboItem);

            if (!qualifierItems.ContainsKey(comboItem.MenuItemId))
            {
              qualifierItems.Add(comboItem.MenuItemId, comboItem.Price);
            }
          }
        });

        var qualifierQuantityRequired = q.OrderItemQuantityRequired > 0 ? q.OrderItemQuantityRequired : 1;
        var orderItemDollarAmountRequired = 0M;
        if (q.OrderItemDollarAmountRequired != null)
        {
          // Menu items below the qualifier's dollar minimum are dropped from the comparison.
          qualifierItems = qualifierItems.Where(qi => qi.Value >= q.OrderItemDollarAmountRequired).ToDictionary(qi => qi.Key, qi => qi.Value);
          orderItemDollarAmountRequired = q.OrderItemDollarAmountRequired.Value;
        }
        #endregion

        // Enforcement values other than these two cases perform no check and mark nothing as used.
        switch ((ComboQualifierPriceEnforcementEnum)combo.QualifierPriceEnforcement.GetValueOrDefault())
        {
          case ComboQualifierPriceEnforcementEnum.LeastExpensive:
            // Example: a qualifier needing 1, with unused small fries at 2.00 and chosen large
            // fries at 3.00, gives amounts [2.00] and menu items [small]. The chosen large fries
            // are not among them, so the exception below is thrown.
            var leastExpensiveAmounts = qualifierItems.OrderBy(qm => qm.Value).Select(v => v.Value).Take(qualifierQuantityRequired)
                                                      .ToList();
            var leastExpensiveItems = qualifierItems.Where(qm => leastExpensiveAmounts.Contains(qm.Value))
                                                    .Select(qm => qm.Key).ToList();

            // Chosen items are ranked by ExtendedPrice, while candidates were ranked by Price.
            comboItemsForQualifier = comboItemsForQualifier.OrderBy(cqi => cqi.ExtendedPrice)
              .Take(qualifierQuantityRequired).ToList();

            // No exception is thrown when no candidate menu item exists, or when any chosen item
            // is below the dollar minimum; that case is left to the minimum-dollar check.
            if (leastExpensiveItems.Any() && !comboItemsForQualifier.All(comboItem => leastExpensiveItems.Contains(comboItem.MenuItemId)) &&
                comboItemsForQualifier.All(comboItem => comboItem.Price >= orderItemDollarAmountRequired))
            {
              throw RenrotecExceptionWrapper.Throw<RenrotecInvalidAdjustmentException>(new RenrotecInvalidAdjustmentException(
                String.Format("Combo must have the least expensive item for {0} qualifier.", q.Name)));
            }

            // Marks the chosen items so lower-priority qualifiers ignore them.
            usedComboItems.AddRange(comboItemsForQualifier);
            break;

          case ComboQualifierPriceEnforcementEnum.MostExpensive:
            // Mirror of the least-expensive case: all chosen items must be of menu items at the
            // top N prices.
            var mostExpensiveAmounts = qualifierItems.OrderByDescending(qm => qm.Value).Select(v => v.Value).Take(qualifierQuantityRequired)
                                                     .ToList();
            var mostExpensiveItems = qualifierItems.Where(qm => mostExpensiveAmounts.Contains(qm.Value))
                                                   .Select(qm => qm.Key).ToList();

            comboItemsForQualifier = comboItemsForQualifier.OrderByDescending(cqi => cqi.ExtendedPrice)
              .Take(qualifierQuantityRequired).ToList();

            if (mostExpensiveItems.Any() && !comboItemsForQualifier.All(comboItem => mostExpensiveItems.Contains(comboItem.MenuItemId)) &&
                comboItemsForQualifier.All(comboItem => comboItem.Price >= orderItemDollarAmountRequired))
            {

              throw RenrotecExceptionWrapper.Throw<RenrotecInvalidAdjustmentException>(new RenrotecInvalidAdjustmentException(
                 String.Format("Combo must have the most expensive item for {0} qualifier.", q.Name)));
            }

            usedComboItems.AddRange(comboItemsForQualifier);
            break;
        }
      });

      return true;
    }

    /// <summary>
    /// Assigns the items to qualifiers in configured order, each taking up to its required quantity
    /// of accepted items, first come first served. Items taken by one qualifier are unavailable to
    /// the next. Any assigned item priced below its qualifier's OrderItemDollarAmountRequired
    /// throws; otherwise true is returned.
    /// </summary>
    public bool ValidateForQualifierLevelMinDollarAmount(Combo combo, List<OrderItem> comboItems, Check check)
    {
      var comboItemsByQualifier = new Dictionary<Guid, List<OrderItem>>();
      // The work is done on clones, so removing assigned items never touches the caller's list.
      var allComboItems = comboItems.Select(ci => (OrderItem) ci.Clone()).ToList();

      foreach (var comboQualifier in combo.ComboQualifiers)
      {
        if (!comboItemsByQualifier.ContainsKey(comboQualifier.QualifierId))
        {
          comboItemsByQualifier.Add(comboQualifier.QualifierId, new List<OrderItem>());
        }

        // Example: a Side qualifier needing 1 takes the first accepted item, and a second accepted
        // item stays for later qualifiers.
        comboItemsByQualifier[comboQualifier.QualifierId] = allComboItems
          .Where(ci => comboQualifier.MenuItemIds.Contains(ci.MenuItemId)).Take(comboQualifier.OrderItemQuantityRequired).ToList();

        allComboItems.RemoveAll(ci => comboItemsByQualifier[comboQualifier.QualifierId].Contains(ci));
      }

      foreach (var comboQualifier in combo.ComboQualifiers)
      {
        comboItemsByQualifier[comboQualifier.QualifierId].ForEach(oi =>
        {
          // Example: a minimum of 5.00 rejects an assigned item at 4.50. A qualifier without a
          // minimum never fails, since a comparison with null is false.
          if (oi.Price < comboQualifier.OrderItemDollarAmountRequired)
          {
            throw RenrotecExceptionWrapper.Throw<RenrotecInvalidComboOperationException>(new RenrotecInvalidComboOperationException(string.Format("Combo must meet the minimum dollar amount of {0} " + "for {1}.",
              comboQualifier.OrderItemDollarAmountRequired, comboQualifier.Name)));
          }
        });
      }

      return true;
    }

    /// <summary>
    /// Builds one audit header for the session and check, holding one detail for the combo parent
    /// and one for each child, and queues it under a new event id.
    /// </summary>
    private void ComboCreateAuditLog(UserSession session, Check check, Guid? userId, OrderItem comboOrderItem, List<OrderItem> childItems)
    {
      List<AuditLogSessionHeader> auditLogSessionHeaders = new List<AuditLogSessionHeader>();

      AuditLogSessionHeader alsh = new AuditLogSessionHeader();
      alsh.AuditLogSessionDetails = new List<AuditLogSessionDetail>();

      Guid eventId = Guid.NewGuid();

      alsh.SiteId = session.SiteId;
      alsh.SessionId = session.SessionId;
      alsh.CheckId = check.CheckId;
      // Keeps the check number, or null when the check has none.
      alsh.CheckNumber = check.CheckNumber == null ? (long?)null : check.CheckNumber.GetValueOrDefault();
      // The business date comes from the session's master check when it has one, parsed from its
      // string form; otherwise application settings supply the current business date.
      if (session.MasterCheck.BusinessDate == null)
      {
        alsh.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
      }
      else
      {
        DateTime tryDate = DateTime.Now;
        DateTime.TryParse(session.MasterCheck.BusinessDate + "", out tryDate);
        alsh.BusinessDate = tryDate;
      }

      // Names are looked up in the cached configuration data and stay null when the cache data or
      // the matching entry is missing.
      var deviceName = CacheManager.Instance.CALSAVOJson.CacheData?.Devices.FirstOrDefault(d => d.DeviceId == session.DeviceId)?.Name;
      var locationDescription = CacheManager.Instance.CALSAVOJson.CacheData?.Locations?.FirstOrDefault(l => l.LocationId == session.LocationId)?.Description;
      // With no user id, the lookup uses Guid.Empty.
      var userName = CacheManager.Instance.CALSAVOJson.CacheData?.Users?.FirstOrDefault(u => u.UserId == (userId ?? Guid.Empty))?.UserName;

      // Example of the parent text: quantity 1, name Lunch and seat 2 give "1 - Lunch (S2)", and
      // without a seat the suffix is empty. Amount is the parent's ExtendedPrice.
      alsh.AuditLogSessionDetails.Add(
        new AuditLogSessionDetail()
        {
          UserId = userId,
          UserName = userName,
          DeviceName = deviceName,
          LocationDescription = locationDescription,

          Action = "Combo Added to Check",
          DateTimeStamp = DateTime.Now.ToString("o"),
          Information = string.Format("{0} - {1} {2}", comboOrderItem.Quantity.ToString("0.##"), comboOrderItem.DisplayName, comboOrderItem.SeatNumber != null ? "(S" + comboOrderItem.SeatNumber + ")" : ""),
          Amount = comboOrderItem.ExtendedPrice
        });

      foreach (var childItem in childItems)
      {
        // Child details are read back from the session manager's stored items rather than from the
        // passed objects; a child not found there leaves the fields null and the tax amount 0.
        var oi = GetOrderItem(alsh.SessionId, childItem.OrderItemId);

        alsh.AuditLogSessionDetails.Add(
          new AuditLogSessionDetail()
          {
            UserId = userId,
            UserName = userName,
            DeviceName = deviceName,
            LocationDescription = locationDescription,

            Action = "Combo Added to Check",
            DateTimeStamp = DateTime.Now.ToString("o"),
            Information = string.Format("{0} - {1}{2}", oi?.Quantity.ToString("0.##"), oi?.DisplayName, oi?.SeatNumber != null ? " (S" + oi?.SeatNumber + ")" : ""),
            Amount = oi?.ExtendedPrice,
            Amount2 = oi?.Tax ?? 0
          });
      }

      auditLogSessionHeaders.Add(alsh);
      // The session is queued under the same event id it carries.
      AuditLogSessionQueue.Instance.AddItem(eventId, new AuditLogSession() { EventId = eventId, AuditLogSessionHeaders = auditLogSessionHeaders });
    }

    /// <summary>
    /// Returns the first stored item of the session with that id, or null.
    /// </summary>
    private OrderItem GetOrderItem(Guid sessionId, Guid orderItemId)
    {
      return _sessionManager
        .RetrieveOrderItems(sessionId)
        .Where(x => x.OrderItemId == orderItemId)
        .FirstOrDefault();
    }
  }
}
