/*
 * Join entity linking a Qualifier to a MenuItem, keyed by its own Id, with two upcharge flags
 * recorded on each link.
 */
using System;

namespace Renrotec.DAL
{
    public partial class QualifierMenuItem
    {
        public System.Guid QualifierId { get; set; }

        public System.Guid MenuItemId { get; set; }

        public System.Guid Id { get; set; }

        public bool IsUpchargeComponent { get; set; }

        public bool IsUpchargeServingOption { get; set; }

        public virtual MenuItem MenuItem { get; set; }

        public virtual Qualifier Qualifier { get; set; }
    }
}
