/*
 * Names a course with a sort order and lists the prep categories that refer back to it through
 * CourseId; the constructor starts PrepCategories as an empty list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Renrotec.Integration.Attributes;
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class Course
    {
        public Course()
        {
            PrepCategories = new List<PrepCategory>();
        }

        public Guid CourseId { get; set; }  //Course_Id
        public string Name { get; set; }
        public string Description { get; set; }
        public int SortOrder { get; set; }

        public virtual ICollection<PrepCategory> PrepCategories { get; set; }
    }
}
