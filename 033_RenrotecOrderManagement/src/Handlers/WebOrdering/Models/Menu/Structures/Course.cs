/*
 * A course with a name, a reminder interval in whole seconds and a sort position.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class Course
    {
        public Guid CourseId { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public int ReminderTimeInSeconds { get; set; }
        public int SortOrder { get; set; }
    }
}
