/*
 * Base qualifier shape: a name plus the menu item ids that satisfy it.
 */
using Renrotec.DAL.DTO.Configuration;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data
{
    [DataContract]
    public class Qualifier
    {
        public Qualifier()
        {
            MenuItemIds = new List<Guid>();
        }
        /// <summary>
        /// QualifierId lacks DataMember, so it is not serialized through the contract.
        /// </summary>
        public Guid QualifierId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<Guid> MenuItemIds { get; set; }
    }
}
