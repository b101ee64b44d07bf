/*
 * Names a layout, flags whether it is the default and points to a media item by id; nothing here
 * limits defaults to one.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [DataContract]
    public class Layout
    {
        [DataMember]
        public Guid LayoutId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool DefaultLayout { get; set; }

        [DataMember]
        public Guid MediaItemId { get; set; }
    }
}
