/*
 * Entity row for a meal course with a name, sort order, optional account and optional reminder
 * time, and the prep categories that belong to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Meal course; prep categories point at it through their Cours navigation.
    /// </summary>
    public class Course
    {
        public Course()
        {
            this.PrepCategories = new HashSet<PrepCategory>();
        }

        public System.Guid CourseId { get; set; }
        [Column(TypeName = "ntext")]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        public int SortOrder { get; set; }
        public Nullable<System.Guid> AccountId { get; set; }
        /// <summary>
        /// The time is in whole seconds; null means no reminder value is set.
        /// </summary>
        public Nullable<int> ReminderTimeInSeconds { get; set; }
        public virtual ICollection<PrepCategory> PrepCategories { get; set; }
    }
}
