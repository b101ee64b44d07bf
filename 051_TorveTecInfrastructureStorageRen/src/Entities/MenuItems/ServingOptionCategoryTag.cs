/*
 * Names one tag that ServingOptionCategory can reference by ServingOptionCategoryTagId.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class ServingOptionCategoryTag : Entity
    {
        public ServingOptionCategoryTag()
        {
        }

        public Guid ServingOptionCategoryTagId { get; set; }
        public string TagName { get; set; }
    }
}
