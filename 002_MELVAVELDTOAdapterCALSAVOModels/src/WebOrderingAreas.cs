/*
 * A serializable record that ties an area to a site by Guid, with a flag for whether it is the
 * default.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [DataContract]
    [Serializable]
    public class WebOrderingAreas
    {
		[DataMember]
		public System.Guid WebOrderingAreaId { get; set; }

		[DataMember]
		public System.Guid SiteId { get; set; }

		[DataMember]
		public System.Guid AreaId { get; set; }

		[DataMember]
		public bool IsDefault { get; set; }

		
    }
}
