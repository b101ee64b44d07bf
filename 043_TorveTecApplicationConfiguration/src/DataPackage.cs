using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace TorveTec.Application.ConfigurationChangeManager.Data
{
    /// <summary>
    /// Structure of the package in EMP
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://www.vendor.example/2011/12/TorveTec")]
    public class DataPackage
    {
        /// <summary>
        /// Package id key
        /// </summary>
        [DataMember]
        public Guid PackageId { get; set; }
        /// <summary>
        /// Package Publish type, Cache or On-Demand
        /// </summary>
        [DataMember]
        public int PublishType { get; set; }
        /// <summary>
        /// Data package content in XML format
        /// </summary>
        [DataMember]
        public string Content { get; set; }
        /// <summary>
        /// Description of the package
        /// </summary>
        [DataMember]
        public string Comments { get; set; }
        /// <summary>
        /// List of packages separated in comma, the dependent packages needed before aplying this packages
        /// </summary>
        [DataMember]
        public string Dependants { get; set; }
        /// <summary>
        /// date the packages was created
        /// </summary>
        [DataMember]
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// Date the package has been packages has been send to remote agents if its in pending queue
        /// </summary>
        [DataMember]
        public DateTime? AppliedOn { get; set; }
        /// <summary>
        /// This date is set for the packages that have been cached on destinations
        /// </summary>
        [DataMember]
        public DateTime? CachedOn { get; set; }
        /// <summary>
        /// Status of the package.
        /// </summary>
        [DataMember]
        public int Status { get; set; }

        /// <summary>
        /// Default Ctor
        /// </summary>
        public DataPackage()
        {

        }

        /// <summary>
        /// Ctor receiving all parameters.
        /// </summary>
        /// <param name="id">package id key to be associated with package.</param>
        /// <param name="type">publish type of the package</param>
        /// <param name="content">serialized XElement to be saved</param>
        /// <param name="comment">description of the package</param>
        /// <param name="createdOn">date the package was created</param>
        /// <param name="status">Status of the package</param>
        public DataPackage(Guid id, int type, string content, string comment, DateTime createdOn, int status)
        {
            // Dependants, AppliedOn and CachedOn are not set here; AppliedOn and CachedOn stay
            // null and Dependants stays null until assigned after construction.
            this.PackageId = id;
            this.PublishType = type;
            this.Content = content;
            this.Comments = comment;
            // CreateDate is stored as given, so the caller decides whether it is local or UTC
            // time.
            this.CreateDate = createdOn;
            // Status and PublishType are plain ints on the wire, so both ends must agree on the
            // meaning of each value.
            this.Status = status;
        }
    }
}
