/*
 * Role record holding a Guid id, a name and a description, each exposed as a data member for
 * DataContractSerializer.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-Roles.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class Roles
    {
        [DataMember]
        public Guid RoleId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
