/*
 * Offer prompt kinds, where None (0) means no prompt.
 */
namespace Renrotec.DAL.DTO.Offers
{
  public enum PromptType
  {
    None = 0,
    OfferNotYetAvailableProceed = 1,
    OfferExpiredProceed = 2,
    OfferApplyToAllItems = 3,
    OfferExpired = 4,
    OfflineRedeemableOfferExpired = 5
  }
}
