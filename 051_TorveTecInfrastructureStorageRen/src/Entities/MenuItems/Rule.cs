/*
 * Holds one rule's limits as three integers, MinRequired, MaxAllowed and MaxUnique, together with
 * a name and a description.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class Rule : Entity
    {
        public Rule()
        {
        }

        public Guid RuleId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int MinRequired { get; set; }
        public int MaxAllowed { get; set; }
        public int MaxUnique { get; set; }
    }
}
