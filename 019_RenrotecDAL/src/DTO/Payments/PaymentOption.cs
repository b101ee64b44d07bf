/*
 * Two data contracts describing a configured payment option and its type. On PaymentOption, the
 * interface setting and the two PMS card fields are marked to be left out of serialization, so
 * they exist only on the local object. Each class's ToString gives a short readable label.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [DataContract()]
    public class PaymentOption
    {
        [DataMember()]
        public Guid PaymentOptionId { get; set; }

        [DataMember()]
        public string Name { get; set; }

        [DataMember()]
        public string Description { get; set; }

        [DataMember()]
        public int ExternalCode { get; set; }

        [DataMember()]
        public bool IsActive { get; set; }

        [IgnoreDataMember()]
        public PaymentOptionInterface Interface { get; set; }

        [IgnoreDataMember()]
        public bool RequireCaptureOfPmsCardNumber { get; set; }

        [IgnoreDataMember()]
        public string DefaultPmsCardNumber { get; set; }

        [DataMember()]
        public PaymentOptionType PaymentOptionType { get; set; }

        public override string ToString()
        {
            // Formats the type through PaymentOptionType.ToString: Name Cash with EnumName Cash
            // and EnumValue 1 gives "Cash (Cash (Value = 1))", and a null type leaves the
            // parentheses empty.
            return string.Format("{0} ({1})", Name, PaymentOptionType);
        }
    }

    [DataContract()]
    public class PaymentOptionType
    {
        [DataMember()]
        public Guid PaymentOptionTypeId { get; set; }

        [DataMember()]
        public string Name { get; set; }

        [DataMember()]
        public string Description { get; set; }
        
        [DataMember()]
        public string EnumName { get; set; }

        [DataMember()]
        public int EnumValue { get; set; }

        [DataMember()]
        public int ExternalCode { get; set; }

        public override string ToString()
        {
            // A null EnumName prints as nothing, for example "(Value = 3)", since string.Format
            // writes null arguments as empty text.
            return string.Format("{0} (Value = {1})", EnumName, EnumValue);
        }
    }
}
