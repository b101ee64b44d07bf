/*
 * Names a prep category with an integer external code and ties it to a Course through CourseId and
 * the navigation property Cours. AccountId is optional.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class PrepCategory
    {
        public PrepCategory()
        {
        }
    
        public System.Guid PrepCategoryId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int ExternalCode { get; set; }
        public System.Guid CourseId { get; set; }
        public Nullable<System.Guid> AccountId { get; set; }
    
        public virtual Course Cours { get; set; }
    }

}
