/*
 * Wraps a single Guid so id lists can be sent as objects.
 */
using System;
using System.Runtime.Serialization;


namespace Renrotec.DAL.DTO.UnavailableItems
{
    [DataContract, Serializable]
    public class UnavailableItem
    {
        [DataMember]
        public Guid Id { get; set; }
    }
}
