/*
 * Serializable data contract for a program record: id, name and description; flags for activation,
 * reload and cashout support; a payment option id; and flags for active and combo.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class Program
    {
        [DataMember]
        public Guid ProgramId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Unlike the nullable external codes on categories and serving options, this one is a
        /// plain int, so a missing code reads as 0.
        /// </summary>
        [DataMember]
        public int ExternalCode { get; set; }

        [DataMember]
        public bool ActivationSupported { get; set; }

        [DataMember]
        public bool ReloadSupported { get; set; }

        [DataMember]
        public bool CashoutSupported { get; set; }

        [DataMember]
        public Guid PaymentOptionId { get; set; }

        [DataMember]
        public bool IsActive {get; set; }

        [DataMember]
        public bool HasCombo { get; set; }
    }
}
