/*
 * Holds a tag name for serving option categories, scoped to a required account Guid.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class ServingOptionCategoryTag
    {
        public ServingOptionCategoryTag()
        {
        }
    
        public System.Guid ServingOptionCategoryTagId { get; set; }
        public string TagName { get; set; }
        public System.Guid AccountId { get; set; }
    }

}
