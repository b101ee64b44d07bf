/*
 * Named delivery platform entry with optional area and payment option ids. Either id stays null
 * when it is not supplied.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Chowly
{
    [Serializable]
    [DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Chowly")]
    public class ChowlyDeliveryPlatform
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public Guid? AreaId { get; set; }
        [DataMember]
        public Guid? PaymentOptionId { get; set; }
    }
}
