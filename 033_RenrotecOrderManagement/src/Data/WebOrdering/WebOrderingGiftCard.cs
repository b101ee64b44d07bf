/*
 * Gift card lookup result: the card number, card state and balance.
 */
using Renrotec.DAL.DTO.DataCards;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingGiftCard
    {
        public string CardNumber { get; set; }
        public CardState CardStatus { get; set; }
        public decimal Balance { get; set; }
    }
}
