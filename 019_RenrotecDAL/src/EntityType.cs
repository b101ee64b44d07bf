using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Kind of entity a program entity points at.
    /// </summary>
    public class EntityType
    {
        public EntityType()
        {
            this.ProgramEntities = new HashSet<ProgramEntity>();
        }

        public System.Guid EntityTypeId { get; set; }
        /// <summary>
        /// The property is named EntityType1 because a C# member cannot share its class's name;
        /// Column keeps the database name.
        /// </summary>
        [Column("EntityType", TypeName = "ntext")]
        public string EntityType1 { get; set; }
        public virtual ICollection<ProgramEntity> ProgramEntities { get; set; }
    }
}
