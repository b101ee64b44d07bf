/*
 * Declares the pricing contract. Lookups keyed by menu, item, component or serving-option
 * identifiers return decimal prices, while the order-item methods take OrderItem objects and
 * return either a price or priced OrderItems.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.PricingEngine
{
    public interface IPricingManager
    {
        decimal TotalPriceByMenuItemId(Guid menuId, Guid menuItemId);
        OrderItem PriceByOrderItem(OrderItem orderItem);
        /// <summary>
        /// The two boolean flags let the caller choose which groups of non-default selections count
        /// toward the returned decimal.
        /// </summary>
        decimal PriceForNonDefaults(OrderItem orderItem, bool includeComponents, bool includeServingOptions);
        List<OrderItem> PriceByOrderItems(List<OrderItem> orderItems);
        decimal GetNonDefaultServingOptionsPrice(OrderItem orderItem);
        decimal GetNonDefaultComponentsPrice(OrderItem orderItem);
        decimal MenuItemServingOptionPrice(Guid menuId, Guid menuItemId, Guid servingOptionId);
        decimal ComponentServingOptionPrice(Guid menuId, Guid componentId, Guid servingOptionId);
    }
}
