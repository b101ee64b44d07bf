/*
 * Holds one area's settings as a data contract. Every property is a DataMember, so all seven go
 * into the serialized form, including the age-verification and pre-auth flags.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    [DataContract]
	public class Area
	{
	    [DataMember]
		public Guid AreaId { get; set; }
	    [DataMember]
	    public string Name { get; set; }
	    [DataMember]
	    public string Description { get; set; }
	    [DataMember]
	    public bool AgeVerificationRequired { get; set; }
	    [DataMember]
	    public bool PreAuthRequired { get; set; }
	    [DataMember]
	    public string ServiceMode { get; set; }
	    [DataMember]
	    public string KitchenDisplayMode { get; set; }

	}
}
