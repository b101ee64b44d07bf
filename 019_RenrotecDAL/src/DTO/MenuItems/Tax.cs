/*
 * Describes a tax with its rate, display settings and eligible menu ids. Name lacks DataMember, so
 * the data contract leaves it out.
 */
using System; 
using System.Collections.Generic; 
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.MenuItems
{ 
    [Serializable]
    [DataContract]
    public class Tax : XMLSerializationBase
    {
        /// <summary>
        /// The set starts as an empty HashSet, so duplicate ids collapse and callers can add ids
        /// without a null check.
        /// </summary>
        public Tax()
        {
            EligibleMenuIds = new HashSet<Guid>();
        }

        [DataMember]
        public Guid TaxId { get; set; }
        public string Name { get; set; } 

        [DataMember]
        public string DisplayName { get; set; } 
       
        [DataMember]
        public bool DisplaySeparately { get; set; }

        [DataMember]
        public Decimal TaxRate { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public ICollection<Guid> EligibleMenuIds { get; set; } 
    } 
} 
