/*
 * A selection rule with minimum, maximum and unique counts, free allowances and a flag for free
 * default components.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class Rule
    {
        public bool DefaultComponentsAreFree { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nullable, so it may be absent, while FreeUpTo defaults to 0.
        /// </summary>
        public int? FreeAfter { get; set; }
        public int FreeUpTo { get; set; }
        public int MaxAllowed { get; set; }
        public int MaxUnique { get; set; }
        public int MinRequired { get; set; }
        public string Name { get; set; }
        public Guid RuleId { get; set; }
    }
}
