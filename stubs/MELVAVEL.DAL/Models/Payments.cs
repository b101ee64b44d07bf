// Stand-in for the MELVAVEL cloud back office: an account's payment options.
using System;

namespace MELVAVEL.DAL.Models
{
    public enum PaymentOptionInterface
    {
        Manual,
        InHouse
    }

    public enum PaymentOptionTypeEnum
    {
        Cash = 0,
        Card = 1,
        GiftCard = 3,
        Deposit = 4,
        Alternate = 5
    }

    public class PaymentOption
    {
        public Guid PaymentOptionId { get; set; }
        public Guid AccountId { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public PaymentOptionInterface Interface { get; set; }
        public PaymentOptionType PaymentOptionType { get; set; }
    }

    public class PaymentOptionType
    {
        public int EnumValue { get; set; }
        public string Name { get; set; }
    }
}
