using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.PaymentProcessor
{
    public class AccountTransactionRequest
    {
        /// <summary>
        /// For program validations. This allows us to specify what MOP the transaction is using,
        /// in the appropriate configured data in the database.
        /// </summary>
        public Program Program { get; set; }

        public EntryType EnteredHow { get; set; }

        public string CardNumber { get; set; }
        /// <summary>
        /// Nullable, so a card entered without a PIN carries null rather than zero.
        /// </summary>
        public int? PinCode { get; set; }
        public PaymentCardSwipe CardSwipeInfo { get; set; }
        
        /// <summary>
        /// Amount excludes the tip; Tip is kept separately and added in Total.
        /// </summary>
        public decimal Amount { get; set; }

        public decimal Tip { get; set; }
        /// <summary>
        /// Total is computed on every read, so changing Amount or Tip changes it; for example,
        /// Amount 20.00 with Tip 3.50 gives 23.50.
        /// </summary>
        public decimal Total { get { return Amount + Tip; } }
    }
}
