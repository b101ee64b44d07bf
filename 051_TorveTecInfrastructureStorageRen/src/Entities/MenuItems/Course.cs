/*
 * Names a course with a description and a SortOrder. PrepCategory refers to it through CourseId.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class Course : Entity
    {
        public Course()
        {
        }

        public Guid CourseId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int SortOrder { get; set; }
    }
}
