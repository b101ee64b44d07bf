using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-AreaLocationRouteOverrides.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class AreaLocationRouteOverrides
    {

        /// <summary>
        ///   Field name: "AreaId"
        /// </summary>
        [DataMember]
        public Guid AreaId { get; set; }

        /// <summary>
        ///   Field name: "IntendedRouteLocationId"
        /// </summary>
        [DataMember]
        public Guid IntendedRouteLocationId { get; set; }

        /// <summary>
        ///   Field name: "OverrideRouteLocationId"
        /// </summary>
        [DataMember]
        public Guid? OverrideRouteLocationId { get; set; }
    }
}
