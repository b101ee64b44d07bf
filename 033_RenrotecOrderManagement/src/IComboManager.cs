/*
 * Defines combo handling: finding which combos a set of order items or a barcode can form, and
 * validating a requested selection. It builds a combo order item from items, prices it with
 * discounted or prevailing price plus upcharges, adds it to a check and ungroups it again. Most
 * operations have three overloads that find the check from a UserSession and check id, from a
 * check id alone, or from a Check object. Combos can also be looked up by menu item, by adjustment
 * reason or all at once.
 */
using Renrotec.Common.Session;
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data;
using Renrotec.PricingEngine;
using Renrotec.TaxEngine.Management;
using System;
using System.Collections.Generic;

namespace Renrotec.OrderManagement
{
    /// <summary>
    /// This interface is responsible for combo related operations
    /// </summary>
    public interface IComboManager
    {
        /// <summary>
        /// These return the validated items, while ValidComboOrderItems gives only a yes-or-no
        /// answer for the same check and ids.
        /// </summary>
        List<OrderItem> GetValidatedComboOrderItems(UserSession session, Guid checkId, List<Guid> orderItemIds);
        List<OrderItem> GetValidatedComboOrderItems(Guid checkId, List<Guid> orderItemIds);
        List<OrderItem> GetValidatedComboOrderItems(Check check, List<Guid> orderItemIds);
        bool ValidComboOrderItems(Check check, List<Guid> orderItemIds);
        /// <summary>
        /// Price-qualifier handling comes in two forms: one returns qualifying order item ids, the
        /// other returns nothing and works on the combo and check it is given.
        /// </summary>
        List<Guid> GetValidatedComboOrderItemsByPriceQualifier(AvailableCombo eligibleCombo, Check sessionCheck);
        void FilterComboQualifiersByPriceQualifier(AvailableCombo combo, Check check);

        /// <summary>
        /// seatNumber defaults to 0 and doNotValidate to false, and calls made through this
        /// interface use these defaults.
        /// </summary>
        List<OrderItem> CreateComboFromOrderItems(UserSession session, Guid checkId, Guid dayPartId, Guid deviceId, Guid? userId, Guid comboId, List<Guid> orderItemIds, int seatNumber = 0, bool doNotValidate = false);
        List<OrderItem> CreateComboFromOrderItems(Guid checkId, Guid dayPartId, Guid deviceId, Guid? userId, Guid comboId, List<Guid> orderItemIds, int seatNumber = 0, bool doNotValidate = false);
        List<OrderItem> CreateComboFromOrderItems(Check check, Guid dayPartId, Guid deviceId, Guid? userId, Guid comboId, List<Guid> orderItemIds, int seatNumber = 0, bool doNotValidate = false);

        /// <summary>
        /// These overloads also take an existing combo order item and require doNotValidate, with
        /// no seat number. A call without that OrderItem binds to the earlier set.
        /// </summary>
        List<OrderItem> CreateComboFromOrderItems(UserSession session, Guid checkId, Guid dayPartId, Guid deviceId, Guid? userId, Guid comboId, OrderItem combOrderItem, List<Guid> orderItemIds, bool doNotValidate);
        List<OrderItem> CreateComboFromOrderItems(Guid checkId, Guid dayPartId, Guid deviceId, Guid? userId, Guid comboId, OrderItem combOrderItem, List<Guid> orderItemIds, bool doNotValidate);
        List<OrderItem> CreateComboFromOrderItems(Check check, Guid dayPartId, Guid deviceId, Guid? userId, Guid comboId, OrderItem combOrderItem, List<Guid> orderItemIds, bool doNotValidate);

        /// <summary>
        /// Unlike the IAdjustmentManager method of the same name, this one returns nothing.
        /// </summary>
        void ApplyComboAdjustmentAsDiscounts(Check check, Guid deviceId, Combo combo, Guid? userId, OrderItem comboOrderItem, List<OrderItem> childItems, decimal upCharge);
        /// <summary>
        /// The discounted form needs the combo and its child items. The prevailing form works from
        /// the combo order item, price and upcharge alone.
        /// </summary>
        void ApplyComboDiscountedPrice(OrderItem comboOrderItem, Combo combo, decimal price, decimal upCharge, List<OrderItem> childItems);
        void ApplyComboPrevailingPrice(OrderItem comboOrderItem, decimal price, decimal upCharge);

        //Get the list of combos that can be made with the order items supplied
        List<AvailableCombo> AvailableCombosFromOrderItems(List<OrderItem> orderItems, bool groupBySeat = false);
        AvailableCombo AvailableComboFromBarCode(List<OrderItem> orderItems, string comboBarcode);

        void UngroupCombo(UserSession session, Guid deviceId, Guid checkId, Guid orderItemId);
        void UngroupCombo(Guid deviceId, Guid checkId, Guid orderItemId);
        void UngroupCombo(Guid deviceId, Check check, Guid orderItemId);
        /// <summary>
        /// Only this overload returns a value: an OrderItem paired with a list of OrderItem. It
        /// also needs no device id.
        /// </summary>
        Tuple<OrderItem, List<OrderItem>> UngroupCombo(Check check, Guid orderItemId);
        void UngroupCombo(UserSession session, Guid deviceId, Guid orderItemId);

        List<OrderItem> GetAvailableOrderItems(UserSession session, Guid checkId, List<Guid> matchIds = null);
        List<OrderItem> GetAvailableOrderItems(Guid checkId, List<Guid> matchIds = null);
        List<OrderItem> GetAvailableOrderItems(Check check, List<Guid> matchIds = null);
        List<OrderItem> ValidateRequestedComboItems(UserSession session, Guid checkId, Guid comboId, List<Guid> orderItemIds);
        List<OrderItem> ValidateRequestedComboItems(Guid checkId, Guid comboId, List<Guid> orderItemIds);
        List<OrderItem> ValidateRequestedComboItems(Check check, Guid comboId, List<Guid> orderItemIds);

        Combo GetComboByMenuItemId(Guid menuItemId);
        /// <summary>
        /// Its decimal result matches the upCharge parameter taken by the pricing and discount
        /// methods.
        /// </summary>
        decimal GetUpcharges(Combo combo, List<OrderItem> orderItems);

        /// <summary>
        /// Adds the combo order items to the check.
        /// </summary>
        /// <param name="comboOrderItems">The combo order items.</param>
        void AddComboOrderItemToCheck(Guid sessionId, Guid deviceId, Guid checkId, Guid siteId, List<OrderItem> comboOrderItems, Guid? userId = null);
        /// <summary>
        /// userId defaults to null in every AddComboOrderItemToCheck overload.
        /// </summary>
        void AddComboOrderItemToCheck(Guid deviceId, Guid checkId, Guid siteId, List<OrderItem> comboOrderItems, Guid? userId = null);
        void AddComboOrderItemToCheck(Guid deviceId, Check check, Guid siteId, List<OrderItem> comboOrderItems, Guid? userId = null);

        bool ValidateForQualifierPriceEnforcement(Combo combo, List<OrderItem> comboItems, Check check);
        bool ValidateForQualifierLevelMinDollarAmount(Combo combo, List<OrderItem> comboItems, Check check);

        /// <summary>
        /// Here the check is addressed by session, device and check ids together.
        /// </summary>
        bool ValidateAvailableCombo(Guid sessionId, Guid deviceId, Guid checkId, AvailableCombo availableCombo);

        //Get combo by AdjustmentReasonId
        Combo GetComboByAdjustmentReasonId(Guid adjustmentReasonId);

        //Get all combos
        List<Combo> GetAllCombos();
    }
}
