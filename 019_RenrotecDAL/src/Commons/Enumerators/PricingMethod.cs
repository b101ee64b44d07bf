/*
 * Pricing method codes with explicit values 0 to 5, so each member keeps its number if members are
 * reordered.
 */
namespace Renrotec.DAL.Commons.Enumerators
{
  public enum PricingMethod
  {
    UnitSplitPackage = 0,
    BasePlusOne = 1,
    GroupThreshold = 2,
    GroupAdjustedDeal = 3,
    UnitAdjustedDeal = 4,
    UnitAdjusted = 5
  }
}
