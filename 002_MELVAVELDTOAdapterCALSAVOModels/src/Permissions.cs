/*
 * Permission data contract with an int PermissionCode next to its Guid id; every member is
 * serialized, and the int reads back as 0 when absent.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-Permissions.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class Permissions
    {
        [DataMember]
        public Guid PermissionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int PermissionCode { get; set; }
    }
}
