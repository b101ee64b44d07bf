using System;
using System.Collections.Generic;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    /// <summary>
    /// A loyalty program together with the order items on the check that qualify for it.
    /// </summary>
    public class WebOrderingAvailableProgram
    {
        public Guid ProgramId { get; set; }
        public string Name { get; set; }
        public List<Guid> QualifyingOrderItemIds { get; set; }
    }
}
