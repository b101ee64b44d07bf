using System;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.WebServices.Data
{
    /// <summary>
    /// Identifies a data card (i.e. gift card or debit card), used as messages between services and modules / UI clients.
    /// </summary>
    public abstract class DataCardInformation
    {
        /// <summary>
        /// The source of the card
        /// </summary>
        public EntryType EnteredHow { get; set; }

        /// <summary>
        /// The pin code for the card
        /// </summary>
        public Int32? PinCode { get; set; }

        /// <summary>
        /// Only PrintedNumber, Swipe, Tap and Insert are mapped; any other entry type throws
        /// NotSupportedException.
        /// </summary>
        public static DataCardInformation CreateFromGiftCard(GiftCard gc)
        {
            switch(gc.EnteredHow)
            {
                case EntryType.PrintedNumber:
                    // The pin code is carried only for printed-number entry; the swipe, tap and
                    // insert branches never copy it.
                    return new CardNumber() {PrintedCardNumber = gc.CardNumber, PinCode = gc.PinCode};
                case EntryType.Swipe:
                    return new CardSwipe() { Swipe = gc.CardSwipeInfo, CardNumber = gc.CardNumber };
                case EntryType.Tap:
                case EntryType.Insert:
                    // Tap and Insert reuse CardSwipe but overwrite the Swipe default set by its
                    // constructor, so the true entry type is kept.
                    return new CardSwipe()
                    {
                        Swipe = gc.CardSwipeInfo,
                        EnteredHow = gc.EnteredHow,
                        CardNumber = gc.CardNumber
                    };
                default:
                    throw new NotSupportedException("Not supported for EnteredHow:" + gc.EnteredHow);
            }
        }
    }

    /// <summary>
    /// Identifies a card by account number and (optional) pin code.
    /// </summary>
    public class CardNumber : DataCardInformation
    {
        public CardNumber()
        {
            EnteredHow = EntryType.PrintedNumber;
        }

        public string PrintedCardNumber { get; set; }
    }

    /// <summary>
    /// Identifies a card by swiping it.
    /// </summary>
    public class CardSwipe : DataCardInformation
    {
        public CardSwipe()
        {
            EnteredHow = EntryType.Swipe;
        }

        public PaymentCardSwipe Swipe { get; set; }
        public string CardNumber { get; set; }
    }
}
