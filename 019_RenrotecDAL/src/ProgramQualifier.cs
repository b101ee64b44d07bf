/*
 * Join entity linking one Program to one Qualifier; both foreign keys are required Guids.
 */
using System;

namespace Renrotec.DAL
{
    public partial class ProgramQualifier
    {
        public System.Guid ProgramQualifierId { get; set; }

        public System.Guid ProgramId { get; set; }

        public System.Guid QualifierId { get; set; }

        public virtual Program Program { get; set; }

        public virtual Qualifier Qualifier { get; set; }
    }
}
