using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-AreaRoles.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class AreaRoles
    {

        /// <summary>
        ///   Field name: "AreaRoleId"
        /// </summary>
        [DataMember]
        public Guid AreaRoleId { get; set; }

        /// <summary>
        ///   Field name: "AreaId"
        /// </summary>
        [DataMember]
        public Guid AreaId { get; set; }

        /// <summary>
        ///   Field name: "UserRoleId"
        /// </summary>
        [DataMember]
        public Guid UserRoleId { get; set; }
    }
}
