/*
 * Declares one update method per web ordering model, from the whole check down to items,
 * components, serving options, adjustments, gratuities and payments; each takes the object and
 * returns nothing.
 */
using Renrotec.OrderManagement.Data.WebOrdering;

namespace Renrotec.OrderManagement.Services.Checks.Contracts
{
    public interface IWebOrderingCompatibilityManager
    {
        void UpdateAdjustment(WebOrderingAdjustment adjustment);
        void UpdateComponent(WebOrderingComponent component);
        void UpdateGratuity(WebOrderingGratuity gratuity);
        void UpdateOrderItem(WebOrderingOrderItem orderItem);
        void UpdatePayment(WebOrderingPayment payment);
        void UpdateServingOption(WebOrderingServingOption servingOption);
        void UpdateWebOrderingCheckData(WebOrderingCheck check);
    }
}
