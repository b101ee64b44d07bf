/*
 * Tax access: a query over all taxes, or one tax by tax id within a site.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Renrotec.DAL
{
  public interface ITaxDal
  {
    IQueryable<Tax> GetAll();

    Tax GetTaxBySiteId(Guid taxId,Guid siteId);
  }
}
