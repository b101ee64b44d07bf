/*
 * Choices for which qualifying item's price a combo enforces, with None meaning no enforcement.
 */
namespace Renrotec.DAL.Commons.Enumerators
{
  public enum ComboQualifierPriceEnforcementEnum
  {
    None = 0,
    LeastExpensive = 1,
    MostExpensive = 2,
  }
}
