/*
 * Data contract for a function: a Guid id, a name, a description and an int FunctionCode, each
 * serialized under its property name and read back into an auto-property.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-Functions.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class Functions
    {
        [DataMember]
        public Guid FunctionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int FunctionCode { get; set; }
    }
}
