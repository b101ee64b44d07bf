/*
 * Names a rule with three integer limits: MinRequired, MaxAllowed and MaxUnique. The class accepts
 * any values and checks no order between them.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class Rule
    {
        public Rule()
        {
        }
    
        public System.Guid RuleId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int MinRequired { get; set; }
        public int MaxAllowed { get; set; }
        public int MaxUnique { get; set; }
    }

}
