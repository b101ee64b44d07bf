/*
 * Wrapper holding the array of courses under a singular property name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class Courses
    {
        public Course[] Course { get; set; }
    }
}
