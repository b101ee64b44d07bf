/*
 * Join entity linking a Program to an EntityType, both required, with EntityId nullable, so a row
 * may carry a type with no entity id.
 */
using System;

namespace Renrotec.DAL
{
    public partial class ProgramEntity
    {
        public System.Guid ProgramEntityId { get; set; }
        public System.Guid ProgramId { get; set; }
        public System.Nullable<System.Guid> EntityId { get; set; }
        public System.Guid EntityTypeId { get; set; }
        public virtual EntityType EntityType { get; set; }
        public virtual Program Program { get; set; }
    }
}
