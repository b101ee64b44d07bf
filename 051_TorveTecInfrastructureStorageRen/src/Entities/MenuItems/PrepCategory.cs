/*
 * Names a prep category with an integer external code. It belongs to one course through a required
 * CourseId.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class PrepCategory : Entity
    {
        public PrepCategory()
        {
        }

        public Guid PrepCategoryId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int ExternalCode { get; set; }
        public Guid CourseId { get; set; }
    }
}
