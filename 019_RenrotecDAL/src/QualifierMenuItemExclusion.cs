/*
 * Join entity linking a Qualifier to a MenuItem it excludes, keyed by its own Guid Id.
 */
using System;

namespace Renrotec.DAL
{
    public partial class QualifierMenuItemExclusion
    {
        public System.Guid Id { get; set; }

        public System.Guid QualifierId { get; set; }

        public System.Guid MenuItemId { get; set; }

        public virtual MenuItem MenuItem { get; set; }

        public virtual Qualifier Qualifier { get; set; }
    }
}
