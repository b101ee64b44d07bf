/*
 * Serializable record pairing a FreshKDS location id with a site id, plus a name and a first
 * address line; both ids are non-nullable Guids and all four members are data members.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-FreshKDSLocationSitePairings.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class FreshKDSLocationSitePairings
    {
        [DataMember]
        public Guid FreshKDSLocationId { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Address_Line1 { get; set; }
    }
}
