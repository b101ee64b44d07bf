using System.Collections.Generic;
using System.Linq;
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.PrintEngine.PrintManagement
{
    /// <summary>
    /// Receipt rules on the DAL check and order items used by the print engine.
    /// </summary>
    public static class PrintEngineExtensions
    {
        /// <summary>
        /// The check's applied payments that go on a receipt: the fully authorized ones, or all of them when validation is overridden.
        /// </summary>
        public static IEnumerable<Payment> PrintablePayments(this Check check, bool overrideAuthorizationStatusValidation = false)
        {
            return check.AppliedPayments.Where(p => overrideAuthorizationStatusValidation || p.PaymentStatus == AuthorizationStatus.FullyAuthorized);
        }

        /// <summary>
        /// The share of the item price the serving option adds (its menu "change total price by %" over 100); 0 when it has none.
        /// </summary>
        public static decimal GetPercentageMultiplier(this OrderItemServingOption option)
        {
            var servingOption = CacheManager.Instance.CALSAVOJson.CacheData.ServingOptions.FirstOrDefault(so => so.ServingOptionId == option.ServingOptionId);
            return (decimal)(servingOption?.ChangeMenuItemTotalPriceByPct ?? 0) / 100m;
        }
    }

    /// <summary>
    /// Values of a component category's ComponentsDisplay.
    /// </summary>
    public static class ComponentDefault
    {
        public const int Individual = 1;
    }

    /// <summary>
    /// Values of the Receipt/PrintPricedOption setting.
    /// </summary>
    public static class PrintOptionEditPriceEnum
    {
        public const int Hide = 0;
    }
}
