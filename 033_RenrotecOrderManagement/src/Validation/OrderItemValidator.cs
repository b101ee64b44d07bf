/*
 * Checks an order item with FluentValidation: both ids must be non-empty and the four collections
 * must be non-null. FixNullCollectionsAndValidateWithThrow first swaps any null collection for an
 * empty list, so on that path only the id rules can fail. A failure throws instead of returning a
 * result.
 */
using FluentValidation;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.OrderManagement.Validation
{
    public class OrderItemValidator : AbstractValidator<OrderItem>
    {
        public OrderItemValidator()
        {
            RuleFor(o => o.OrderItemId).NotEmpty();
            RuleFor(o => o.MenuItemId).NotEmpty();
            RuleFor(o => o.OrderItemAdjustments).NotNull();
            RuleFor(o => o.Components).NotNull();
            RuleFor(o => o.ServingOptions).NotNull();
            RuleFor(o => o.Taxes).NotNull();
        }

        public void FixNullCollectionsAndValidateWithThrow(OrderItem instance)
        {
            // Runs before validation and changes the caller's instance in place. This order stops
            // the NotNull rules from failing on items sent without those collections.
            ReplaceNullCollectionsWithEmpty(instance);
            this.ValidateAndThrow(instance);
        }

        private static void ReplaceNullCollectionsWithEmpty(OrderItem instance)
        {
            if (instance.Components == null)
            {
                instance.Components = new System.Collections.Generic.List<OrderItemComponent>();
            }

            if (instance.OrderItemAdjustments == null)
            {
                instance.OrderItemAdjustments = new System.Collections.Generic.List<DAL.DTO.OrderAdjustment>();
            }

            if (instance.ServingOptions == null)
            {
                instance.ServingOptions = new System.Collections.Generic.List<OrderItemServingOption>();
            }

            if (instance.Taxes == null)
            {
                instance.Taxes = new System.Collections.Generic.List<OrderItemTax>();
            }
        }
    }
}
