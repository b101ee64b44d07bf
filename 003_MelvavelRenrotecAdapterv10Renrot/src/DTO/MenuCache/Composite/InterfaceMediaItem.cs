/*
 * Serializable data contracts linking interface entries to media. InterfaceMediaItems wraps a list
 * that starts empty, and each InterfaceMediaItem pairs its own id, name, description and enum
 * value with a media item id and an account id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
   [DataContract]
    [Serializable]
    public class InterfaceMediaItems
    {
        public InterfaceMediaItems()
        {
            InterfaceMediaItem = new List<InterfaceMediaItem>();
        }

        [DataMember]
        public List<InterfaceMediaItem> InterfaceMediaItem { get; set; }
    }

    [DataContract]
    [Serializable]
    public class InterfaceMediaItem
    {
        [DataMember]
        public Guid InterfaceMediaItemId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int EnumValue { get; set; }
        /// <summary>
        /// Holds the media item's id, not the media item itself.
        /// </summary>
        [DataMember]
        public Guid MediaItemId { get; set; }
        [DataMember]
        public Guid AccountId { get; set; }
    }
}
