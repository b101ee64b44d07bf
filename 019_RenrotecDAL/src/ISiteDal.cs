/*
 * Returns the default tax rate, as a decimal, for the given site id.
 */
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Customer;

namespace Renrotec.DAL
{
  public interface ISiteDal
  {
    decimal GetDefaultTaxRate(System.Guid siteId);
  }
}
