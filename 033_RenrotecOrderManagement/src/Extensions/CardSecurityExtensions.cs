using System.Text.RegularExpressions;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.OrderManagement.Extensions
{
    public static class CardSecurityExtensions
    {
        public static void MaskCardNumber(this PaymentCard paymentCard)
        {
            if (paymentCard != null)
            {
                // The leading issuer digits stay visible only for credit cards; other cards keep
                // just the last four.
                var IsCardIssuerShown = paymentCard.PayCardType == CardType.CreditCard;
                var maskCardNumber = GetMaskedCardNumber(paymentCard.CardNumber, IsCardIssuerShown);

                paymentCard.CardNumber = maskCardNumber;
            }
        }

        public static void MaskCardNumber(this GiftCard giftCard)
        {
            if (giftCard != null)
            {
                var maskCardNumber = GetMaskedCardNumber(giftCard.CardNumber, false);

                giftCard.CardNumber = maskCardNumber;
            }
        }

        /// <summary>
        /// For the given card number, returns Issuer portion and the last four digits, and masks the digits in between.
        /// </summary>
        /// <param name="cardNumber"></param>
        /// <param name="isCardIssuerShown"></param>
        /// <returns></returns>
        public static string GetMaskedCardNumber(this string cardNumber, bool isCardIssuerShown)
        {
            string result = string.Empty;

            if (!string.IsNullOrWhiteSpace(cardNumber))
            {
                var cardIssuerNumbers = isCardIssuerShown ? cardNumber.Substring(0, 6) : string.Empty;
                //Last four digits of the card.
                var cardLastFourDigits = cardNumber.Substring(cardNumber.Length - 4, 4);

                //Masking the digits
                string maskedCardNumber = new string('*', cardNumber.Length - cardIssuerNumbers.Length - cardLastFourDigits.Length);

                //Formatting the mask card number by seeting * in multiple of 4 and append with Issuer and last four digits.
                result = Regex.Replace(cardIssuerNumbers + maskedCardNumber + cardLastFourDigits, ".{4}", "$0 ");
            }

            return result;
        }
    }
}
