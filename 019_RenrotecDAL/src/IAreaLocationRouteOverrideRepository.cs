/*
 * Repository of area location route overrides, adding a query for the overrides that start from
 * one area.
 */
using Renrotec.DAL.DTO;
using System;
using System.Linq;

namespace Renrotec.DAL
{
  public interface IAreaLocationRouteOverrideRepository : IRepository<AreaLocationRouteOverride>
  {
    IQueryable<AreaLocationRouteOverride> GetAreaOverrides(Guid fromAreaId);
  }
}
