/*
 * Declares validation steps for web ordering checks, single payments and add-adjustment requests;
 * each returns void, so rejection is signalled by an exception.
 */
using Renrotec.OrderManagement.Data.WebOrdering;

namespace Renrotec.OrderManagement.Services.Checks.Contracts
{
    public interface IWebOrderingValidationService
    {
        void ThrowIfInvalidOrderType(WebOrderingCheck check);
        void ThrowIfInvalidOrderItems(WebOrderingCheck check);
        void ThrowIfOutOfStock(WebOrderingCheck check);
        void ThrowIfInvalidAdjustments(WebOrderingCheck check);
        /// <summary>
        /// Overload validating the adjustments of an add-adjustments request rather than a check.
        /// </summary>
        void ThrowIfInvalidAdjustments(WebOrderingAddAdjustmentsRequest request);
        void ThrowIfInvalidGratuities(WebOrderingCheck check);
        /// <summary>
        /// isRequired defaults to false when omitted.
        /// </summary>
        void ThrowIfInvalidCheckPayments(WebOrderingCheck check, bool isRequired = false);
        void ThrowIfInvalidPayment(WebOrderingPayment payment);
        void ThrowIfInvalidAreaOrLocation(WebOrderingCheck check);
        void ThrowIfInvalidCombo(WebOrderingCheck check);
        void ThrowIfInvalidServer(WebOrderingCheck check);
    }
}
