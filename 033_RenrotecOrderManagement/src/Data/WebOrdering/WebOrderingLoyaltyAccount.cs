/*
 * A loyalty card account: an active flag, card number, description and its program enrollments.
 */
using System.Collections.Generic;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingLoyaltyAccount
    {
        public bool Active { get; set; }
        public string CardNumber { get; set; }
        public string Description { get; set; }
        public List<WebOrderingProgramEnrollment> ProgramEnrollments { get; set; }
    }
}
