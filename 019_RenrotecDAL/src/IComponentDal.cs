/*
 * Looks up a single component record by its Guid id.
 */
using System;

namespace Renrotec.DAL
{
  public interface IComponentDal
  {
    Component SelectRecordById(System.Guid id);
  }
}
