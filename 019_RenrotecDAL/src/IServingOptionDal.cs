/*
 * Looks up a single serving option record by its Guid id.
 */
using System;
using System.Linq.Expressions;

namespace Renrotec.DAL
{
  public interface IServingOptionDal
  {
    ServingOption SelectRecordById(System.Guid id);
  }
}
