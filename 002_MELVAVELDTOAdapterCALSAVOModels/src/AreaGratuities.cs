using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-AreaGratuities.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class AreaGratuities
    {

        /// <summary>
        ///   Field name: "AreaId"
        /// </summary>
        [DataMember]
        public Guid AreaId { get; set; }

        /// <summary>
        ///   Field name: "GratuityId"
        /// </summary>
        [DataMember]
        public Guid GratuityId { get; set; }
    }
}
