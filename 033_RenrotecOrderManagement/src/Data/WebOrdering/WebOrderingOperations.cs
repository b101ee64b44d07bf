/*
 * Holds a date as a string, in a format this class does not check.
 */
namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingOperations
    {
        public string Date { get; set; }
    }
}
