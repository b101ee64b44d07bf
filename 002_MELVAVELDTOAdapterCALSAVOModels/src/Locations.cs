/*
 * Serializable data contract describing one location: names and descriptions, a required AreaId,
 * default order type and operation mode, pre-authorization, printing and availability flags, and
 * output and training settings. Each property is a DataMember whose wire name is its property
 * name. Renaming one therefore breaks peers that still use the old name.
 */
using System;
using System.Data.Objects;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [Serializable]
    [DataContract]
    public partial class Locations
    {
        [DataMember]
        public System.Guid LocationId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string TableNumber { get; set; }
        [DataMember]
        public System.Guid AreaId { get; set; }
        [DataMember]
        public bool IsPreAuthorizationRequired { get; set; }
        [DataMember]
        public Nullable<int> ExternalCode { get; set; }
        /// <summary>
        /// The two default identifiers are nullable, so a location may have no default order type
        /// or operation mode. AreaId, by contrast, is a required Guid.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> DefaultOrderTypeId { get; set; }
        [DataMember]
        public bool IsCashPreAuthorizationRequired { get; set; }
        [DataMember]
        public bool PrintAfterSend { get; set; }
        [DataMember]
        public bool PrintAfterPay { get; set; }
        [DataMember]
        public bool IsActive { get; set; }
        [DataMember]
        public bool Available { get; set; }
        [DataMember]
        public Nullable<System.Guid> DefaultOperationModeId { get; set; }
        [DataMember]
        public Nullable<int> OutputType { get; set; }
        [DataMember]
        public bool TrainingOnly { get; set; }
        [DataMember]
        public string ShortLocationDescription { get; set; }
        [DataMember]
        public bool DoNotDisplayDriveThruOrdersScreen { get; set; }
    }
}
