/*
 * Lists the loyalty programs available for a check, named by its number.
 */
using System.Collections.Generic;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingLoyalty
    {
        public int CheckNumber { get; set; }
        public List<WebOrderingAvailableProgram> AvailablePrograms { get; set; }
    }
}
