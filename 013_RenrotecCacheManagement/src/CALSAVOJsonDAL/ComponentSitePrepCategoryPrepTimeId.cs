/*
 * Queries a list of ComponentSitePrepCategoryPrepTimes models and reads a missing KitchenPrepTime
 * as 0 in every result. Two methods copy rows into new objects of the same type; one copies all
 * rows, and the other keeps only rows that match a site, a prep category and a set of component
 * ids. The third method returns one matching row's prep time as an int.
 */
using System;
using System.Collections.Generic;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class ComponentSitePrepCategoryPrepTimeId
    {

        public static List<ComponentSitePrepCategoryPrepTimes> GetAllItems(this List<ComponentSitePrepCategoryPrepTimes> componentSiteKitchenPrepTimes)
        {
            // Each row becomes a newly built object, so a caller can change the result without
            // touching the objects in the input list.
            return componentSiteKitchenPrepTimes.Select(c => new ComponentSitePrepCategoryPrepTimes
            {
                ComponentSitePrepCategoryPrepTimeId = c.ComponentSitePrepCategoryPrepTimeId,
                ComponentId = c.ComponentId,
                KitchenPrepTime = c.KitchenPrepTime ?? 0,
                PrepCategoryId = c.PrepCategoryId,
                SiteId = c.SiteId
            }).ToList();
        }
        public static List<ComponentSitePrepCategoryPrepTimes> GetItemsBySiteIdPrepCategoryIdAndComponentIds(this List<ComponentSitePrepCategoryPrepTimes> componentSiteKitchenPrepTimes, Guid siteId, Guid prepcatygoryId, IEnumerable<Guid> componentIds)
        {
            // Contains walks componentIds once for each row, and an empty componentIds set gives
            // an empty list.
            return componentSiteKitchenPrepTimes.Where(c => c.SiteId == siteId && c.PrepCategoryId == prepcatygoryId && componentIds.Contains(c.ComponentId))
                .Select(c => new ComponentSitePrepCategoryPrepTimes
                {
                    ComponentSitePrepCategoryPrepTimeId = c.ComponentSitePrepCategoryPrepTimeId,
                    ComponentId = c.ComponentId,
                    KitchenPrepTime = c.KitchenPrepTime ?? 0,
                    PrepCategoryId = c.PrepCategoryId,
                    SiteId = c.SiteId
                })
                .ToList();
        }
        public static int GetComponentSitePrepCategoryPrepTime(this List<ComponentSitePrepCategoryPrepTimes> componentSiteKitchenPrepTimes, Guid siteId, Guid prepcatygoryId, Guid componentId)
        {
            // SingleOrDefault throws if two rows share this site, category and component. No
            // match, or a null time, yields 0.
            return componentSiteKitchenPrepTimes.SingleOrDefault(c => c.SiteId == siteId && c.PrepCategoryId == prepcatygoryId && c.ComponentId == componentId)?.KitchenPrepTime ?? 0;
        }
    }
}
