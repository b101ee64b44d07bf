/*
 * Settings object with an enabled flag, an API key string, three optional default ids and a list
 * of platform entries. Each platform entry carries its own optional area and payment option ids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Chowly
{
    [Serializable]
    [DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Chowly")]
    public class ChowlyConfigurationData
    {
        [DataMember]
        public bool Enabled { get; set; }
        [DataMember]
        public string APIKey { get; set; }
        [DataMember]
        public Guid? DefaultAreaId { get; set; }
        [DataMember]
        public Guid? DefaultPaymentOptionId { get; set; }
        [DataMember]
        public Guid? DeliveryFeeMenuItemId { get; set; }
        /// <summary>
        /// No constructor assigns this list, so it stays null until it is set or deserialized.
        /// </summary>
        [DataMember]
        public List<ChowlyDeliveryPlatform> DeliveryPlatforms { get; set; }
    }
}
