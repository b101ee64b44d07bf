using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-AreaSites.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class AreaSites
    {

        /// <summary>
        ///   Field name: "AreaSiteId"
        /// </summary>
        [DataMember]
        public Guid AreaSiteId { get; set; }

        /// <summary>
        ///   Field name: "AreaId"
        /// </summary>
        [DataMember]
        public Guid AreaId { get; set; }

        /// <summary>
        ///   Field name: "SiteId"
        /// </summary>
        [DataMember]
        public Guid SiteId { get; set; }
    }
}
