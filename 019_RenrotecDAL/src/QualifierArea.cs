/*
 * Join entity linking one Qualifier to one Area, keyed by its own Guid Id.
 */
using System;

namespace Renrotec.DAL
{
    public partial class QualifierArea
    {
        public System.Guid Id { get; set; }

        public System.Guid QualifierId { get; set; }

        public System.Guid AreaId { get; set; }

        public virtual Area Area { get; set; }

        public virtual Qualifier Qualifier { get; set; }
    }
}
