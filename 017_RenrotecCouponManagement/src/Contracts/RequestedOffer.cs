/*
 * Groups an adjustment reason, optional offer id, error and prompt text with a
 * ProcessCouponStatus; unlike the contracts, it has no serialization attributes.
 */
using Renrotec.DAL.DTO;

namespace Renrotec.CouponManagement.Contracts
{
    public class RequestedOffer
    {
        public AdjustmentReason AdjustmentReason { get; set; }
        public long? OfferId { get; set; }
        public string ErrorMessage { get; set; }
        public ProcessCouponStatus ProcessCouponStatus { get; set; }
        public string PromptMessage { get; set; }
    }
}
