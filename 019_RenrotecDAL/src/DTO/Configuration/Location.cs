/*
 * Represents one location in an area, with its table number, payment and printing flags, position,
 * rotation and scale, and order-type settings, shaped for two serializers at once. Members marked
 * [DataMember] go through DataContractSerializer, order types included as enum values.
 * XmlSerializer skips those enum members through [XmlIgnore] and instead uses AllowedOrderTypesInt
 * and DefaultOrderTypeInt, which convert the same data to and from plain ints under the names
 * AllowedOrderTypes and DefaultOrderType. Members without [DataMember], such as AreaName,
 * ExternalCode and LocationPrinters, are left out of the data contract form.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Roles;
using System.Xml.Serialization;
using Renrotec.DAL.DTO.Interface;

namespace Renrotec.DAL.DTO.Configuration
{
    /// <summary>
    /// Represents the Locations of the different Restaurant Areas.
    /// </summary>
    [Serializable]//-- we need to make this because we need it to be transportable via WCF
    [DataContract]
    public class Location : ITraining
    {

        [DataMember(Name = "LocationId", IsRequired = true)]
        public virtual Guid LocationId { get; set; }
        [DataMember(Name = "Name", IsRequired = true)]
        public virtual string Name { get; set; }
        [DataMember(Name = "Description", IsRequired = true)]

        public virtual string Description { get; set; }
        [DataMember(Name = "TableNumber", IsRequired = true)]
        public virtual string TableNumber { get; set; }
        /// <summary>
        /// Excluded by [IgnoreDataMember], so a deserialized Location has IsActive false whatever
        /// the sender held.
        /// </summary>
        [IgnoreDataMember]
        public virtual bool IsActive { get; set; }
        [DataMember(Name = "AreaId", IsRequired = true)]
        public virtual Guid AreaId { get; set; }
        [DataMember]
        public virtual bool IsPreAuthorizationRequired { get; set; }
        [DataMember]
        public virtual bool IsCashPreAuthorizationRequired { get; set; }
        [DataMember]
        public OperationMode DefaultOperationMode { get; set; }
        [DataMember]
        public virtual bool PrintAfterSend { get; set; }
        [DataMember]
        public virtual bool PrintAfterPay { get; set; }
        [DataMember]
        public virtual Int32? LocationType { get; set; }
        [DataMember]
        public virtual int? XPosition { get; set; }
        [DataMember]
        public virtual int? YPosition { get; set; }
        [DataMember]
        public virtual int? Rotation { get; set; }
        [DataMember]
        public virtual double? Scale { get; set; }
        /// <summary>
        /// From here through IsTraining no member has [DataMember], so none of these values survive
        /// a data contract round trip.
        /// </summary>
        public virtual int? ExternalCode { get; set; }
        public virtual String AreaName { get; set; }
        public int? AreaExternalCode { get; set; }
        public virtual int? OutputType { get; set; }
        public virtual ICollection<LocationPrinter> LocationPrinters { get; set; }
        public bool IsTraining { get; set; }
        [XmlIgnore]
        [DataMember]
        public virtual List<User> AssignedUsers { get; set; }
        [XmlIgnore]
        [DataMember]
        public virtual List<DTO.OrderType> AllowedOrderTypes { get; set; }
        [XmlIgnore]
        [DataMember]
        public virtual DTO.OrderType? DefaultOrderType { get; set; }

        [XmlArray("AllowedOrderTypes")]
        [XmlArrayItem("OrderType")]
        public List<Int32> AllowedOrderTypesInt
        {
            // Builds a fresh list on every call, turning each OrderType into its underlying int,
            // so two allowed types with values 1 and 3 give [1, 3]; a null AllowedOrderTypes
            // yields an empty list, and editing the returned list changes nothing on the Location.
            get
            {
                var returnValue = new List<Int32>();
                if (AllowedOrderTypes != null)
                {
                    foreach (DTO.OrderType value in AllowedOrderTypes)
                    {
                        returnValue.Add((Int32)value);
                    }
                }
                return returnValue;
            }
            set
            {
                // The previous list is emptied in place before being replaced, so any other code
                // still holding that list instance sees it cleared.
                if (AllowedOrderTypes != null)
                {
                    AllowedOrderTypes.Clear();
                }
                AllowedOrderTypes = new List<DTO.OrderType>();
                // Each int is cast to OrderType without a range check, so a number matching no
                // named member is kept as it is; a null value throws NullReferenceException here,
                // after AllowedOrderTypes has already become the new empty list.
                foreach(Int32 item in value)
                {
                    AllowedOrderTypes.Add((DTO.OrderType) item);
                }
            }
        }

        [XmlElement("DefaultOrderType")]
        public Int32 DefaultOrderTypeInt 
        {
            get
            {
                // With no default set, the getter returns -1, so XML written for a null
                // DefaultOrderType holds -1.
                if (DefaultOrderType.HasValue)
                {
                    return (Int32)DefaultOrderType;
                }
                return -1;
            }
            set
            {
                // Any int is cast straight to OrderType, so after this setter DefaultOrderType is
                // never null, even when the value is -1.
                DefaultOrderType = (DTO.OrderType)value;
            }
        }

        /// <summary>
        /// These two are protected, so neither serializer sees them and only subclasses can reach
        /// them.
        /// </summary>
        protected virtual LocationArea LocationArea { get; set; }
        protected virtual ICollection<DeviceLocation> DeviceLocations { get; set; }
    }
}
