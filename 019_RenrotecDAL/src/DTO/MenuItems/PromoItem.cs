/*
 * Describes a promotion: its name and description, a date range, string start and end times, type
 * and display-event codes, a delay, an optional menu item or category target, an external link and
 * its media items. It is serialized as a data contract and through XmlSerializer, where each
 * scalar member has an XmlIgnore'd Specified flag that decides whether the member is written. Most
 * flags start true, but the two Guid id flags start false, so those ids are left out of XML until
 * a caller sets them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.MenuItems
{
    [Serializable]
    [DataContract]
    public class PromoItem : XMLSerializationBase
    {
        [DataMember]
        public virtual Guid PromoItemId { get; set; }
        
        [DataMember]
        public virtual string Name { get; set; }
        [System.Xml.Serialization.XmlIgnore]        
        public bool NameSpecified { get { return nameSpecified; } set { nameSpecified = value; } }
        
        [DataMember]
        public virtual string Description { get; set; }
        [System.Xml.Serialization.XmlIgnore]        
        public bool DescriptionSpecified { get { return descriptionSpecified; } set { descriptionSpecified = value; } }
               
        [DataMember]
        public virtual DateTime StartDate { get; set; }
        [System.Xml.Serialization.XmlIgnore]        
        public bool StartDateSpecified { get { return startDateSpecified; } set { startDateSpecified = value; } }
                       
        [DataMember]
        public virtual DateTime EndDate { get; set; }
        [System.Xml.Serialization.XmlIgnore]        
        public bool EndDateSpecified { get { return endDateSpecified; } set { endDateSpecified = value; } }
        
        /// <summary>
        /// Start and end times are plain strings, with no parsing or format check in this class.
        /// </summary>
        [DataMember]
        public virtual string StartTime { get; set; }
        [System.Xml.Serialization.XmlIgnore]        
        public bool StartTimeSpecified { get { return startTimeSpecified; } set { startTimeSpecified = value; } }
                
        [DataMember]
        public virtual string EndTime { get; set; }
        [System.Xml.Serialization.XmlIgnore]        
        public bool EndTimeSpecified { get { return endTimeSpecified; } set { endTimeSpecified = value; } }

        /// <summary>
        /// promoTypeIdSpecified has no initializer and so starts false. PromoTypeId is left out of
        /// XML output unless PromoTypeIdSpecified is set to true, while the int PromoType below is
        /// written by default.
        /// </summary>
        [DataMember]
        public virtual Guid PromoTypeId { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public bool PromoTypeIdSpecified { get { return promoTypeIdSpecified; } set { promoTypeIdSpecified = value; } }
        private bool promoTypeIdSpecified;

        [DataMember]
        public int PromoType {get; set;}
        [System.Xml.Serialization.XmlIgnore]        
        public bool PromoTypeSpecified { get { return promoTypeSpecified; } set { promoTypeSpecified = value; } }
                        
        /// <summary>
        /// As with PromoTypeId, promoDisplayEventTypeIdSpecified starts false. This id is omitted
        /// from XML until its flag is set, whereas PromoDisplayEventType is written by default.
        /// </summary>
        [DataMember]
        public virtual Guid PromoDisplayEventTypeId { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public bool PromoDisplayEventTypeIdSpecified { get { return promoDisplayEventTypeIdSpecified; } set { promoDisplayEventTypeIdSpecified = value; } }
        private bool promoDisplayEventTypeIdSpecified;

        [DataMember]
        public int PromoDisplayEventType {get; set;}
        [System.Xml.Serialization.XmlIgnore]
        public bool PromoDisplayEventTypeSpecified { get { return promoDisplayEventTypeSpecified; } set { promoDisplayEventTypeSpecified = value; } }
                                
        /// <summary>
        /// No range check is made here, so any int, including zero or a negative value, is accepted
        /// and serialized.
        /// </summary>
        [DataMember]
        public virtual int DelaySeconds { get; set; }
        [System.Xml.Serialization.XmlIgnore]        
        public bool DelaySecondsSpecified { get { return delaySecondsSpecified; } set { delaySecondsSpecified = value; } }

        [DataMember]
        public virtual Guid? MenuItemId { get; set; }
        [System.Xml.Serialization.XmlIgnore]        
        public bool MenuItemIdSpecified { get { return menuItemIdSpecified; } set { menuItemIdSpecified = value; } }
                        
        [DataMember]
        public virtual Guid? MenuItemCategoryId { get; set; }        
        [System.Xml.Serialization.XmlIgnore]        
        public bool MenuItemCategoryIdSpecified { get { return menuItemCategoryIdSpecified; } set { menuItemCategoryIdSpecified = value; } }
        
        [DataMember]
        public virtual string ExternalURL { get; set; }       
        [System.Xml.Serialization.XmlIgnore]        
        public bool ExternalURLSpecified { get { return externalURLSpecified; } set { externalURLSpecified = value; } }
        
        /// <summary>
        /// The media list has no Specified flag and is never assigned in this class, so it stays
        /// null until a caller or a deserializer sets it.
        /// </summary>
        [DataMember]
        public virtual List<PromoMediaItem> PromoMediaItems { get; set; }
            
        /// <summary>
        /// Flags initialized to true make their members part of the XML by default, and clearing
        /// one drops that element.
        /// </summary>
        private bool nameSpecified = true;
        private bool descriptionSpecified = true;
        private bool startDateSpecified = true;
        private bool endDateSpecified = true;
        private bool startTimeSpecified = true;
        private bool endTimeSpecified = true;        
        private bool promoTypeSpecified = true;        
        private bool promoDisplayEventTypeSpecified = true;        
        private bool delaySecondsSpecified = true;
        private bool menuItemIdSpecified = true;       
        private bool menuItemCategoryIdSpecified = true;        
        private bool externalURLSpecified = true;
    }
}
