/*
 * Defines selection rules with a minimum required count, a maximum allowed count and a cap on
 * unique picks. Rules wraps a list of them for SetList, and CollapsedRule refers to a rule by id
 * alone.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    #region rule
    public class Rules : ICompositeEntity<Rule>
    {

        public Rules()
        {
            this.Rule = new List<Rule>();
        }
        #region ICompositeEntity<Rule> Members

        public void SetList(List<Rule> l)
        {
            this.Rule = l;
        }

        public List<Rule> Rule { get; set; }

        #endregion
    }

    public class Rule
    {
        public System.Guid RuleId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int MinRequired { get; set; }
        public int MaxAllowed { get; set; }
        public int MaxUnique { get; set; }
    }

    public class CollapsedRule
    {
        public System.Guid RuleId { get; set; }
    }
    #endregion
}
