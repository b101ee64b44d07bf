/*
 * Links a promotion to a media item with a display type, serialized as a data contract and through
 * XmlSerializer. Each member has an XmlIgnore'd Specified flag: the two id flags start false, and
 * the media-item and display-type flags start true.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.MenuItems
{
    [Serializable]
    [DataContract]
    public class PromoMediaItem : XMLSerializationBase
    {
        [DataMember]
        public virtual Guid PromoMediaItemId { get; set; }
        [System.Xml.Serialization.XmlIgnore]        
        public bool PromoMediaItemIdSpecified { get { return promoMediaItemIdSpecified; } set { promoMediaItemIdSpecified = value; } }
                
        [DataMember]
        public virtual Guid PromoItemId { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public bool PromoItemIdSpecified { get { return promoItemIdSpecified; } set { promoItemIdSpecified = value; } }
                                
        [DataMember]
        public virtual Guid MediaItemId { get; set; }
        [System.Xml.Serialization.XmlIgnore]        
        public bool MediaItemIdSpecified { get { return mediaItemIdSpecified; } set { mediaItemIdSpecified = value; } }

        [DataMember]
        public virtual string MediaDisplayType { get; set; }         
        [System.Xml.Serialization.XmlIgnore]
        public bool MediaDisplayTypeSpecified { get { return mediaDisplayTypeSpecified; } set { mediaDisplayTypeSpecified = value; } }

        /// <summary>
        /// With no initializer these flags are false, so PromoMediaItemId and PromoItemId are left
        /// out of XML output unless their flags are set to true.
        /// </summary>
        private bool promoMediaItemIdSpecified;
        private bool promoItemIdSpecified;
        private bool mediaItemIdSpecified = true;
        private bool mediaDisplayTypeSpecified = true;
    }
}
