/*
 * Links a site to an area by their ids, and can carry the related Area record alongside.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Configuration;
namespace Renrotec.DAL.DTO.Customer
{
    public class AreaSite
    {
        public Guid AreaSiteId { get; set; }
        public Guid SiteId { get; set; }
        public Guid AreaId { get; set; }

        [DataMember]
        public Area Area { get; set; }
    }
}
