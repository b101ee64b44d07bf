/*
 * Links a program to a qualifier, holding both the QualifierId and a full Qualifier object;
 * nothing here keeps the two in step.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [Serializable]
    [DataContract]
    public class ProgramQualifier
    {
        [DataMember]
        public Guid ProgramId { get; set; }

        [DataMember]
        public Guid ProgramQualifierId { get; set; }

        [DataMember]
        public Qualifier Qualifier { get; set; }

        [DataMember]
        public Guid QualifierId { get; set; }
    }
}
