/*
 * Builds 20-character customer display lines with a left-aligned label and a right-aligned
 * two-decimal amount. The balance and payment helpers choose a label and amount, then pass both to
 * AppendLineItem.
 */
namespace CyvoFen.OrderEntry.CustomerDisplay
{
    using System;
    using System.Linq;
    using System.Text;

    using Renrotec.DAL.DTO.Payments;

    using global::Renrotec.Common.Session;

    public static class StringBuilderExtensions
    {
        private static readonly string BalanceDue = "Balance due";

        private static readonly string ChangeDue = "Change due";

        public static void AppendLineItem(this StringBuilder builder, string name, decimal price, decimal quantity = 1)
        {
            var priceString = price.ToString("F");
            // The price keeps its full width and the name gets the rest, e.g. 4.5 gives "4.50" and
            // 16 name columns.
            var priceSpace = 20 - priceString.Length;
            name = string.IsNullOrEmpty(name) ? string.Empty : name;
            // A quantity above one is prefixed as a whole number, so 2.7 shows "2 name".
            name = quantity <= 1 ? name : string.Format("{0} {1}", (int)quantity, name);

            if (priceSpace < 0)
            {
                throw new InvalidOperationException("There are two many characters for this line.");
            }

            // Names that fill their space are cut one short, leaving a blank before the price.
            var nameSpace = name.Length >= priceSpace ? name.Substring(0, priceSpace - 1) : name;

            // Ok. So now we have some spare space, buth the name isn't given in a good format
            // lets try to extract the last word
            var nameList = nameSpace.Split(' ').ToList();

            // A trailing word of one character or less, such as a cut fragment, is dropped.
            if (nameList.Last().Length <= 1)
            {
                nameList.RemoveAt(nameList.Count - 1);
                nameSpace = string.Join(" ", nameList);
            }

            builder.Append(nameSpace.PadRight(priceSpace) + priceString);
        }

        /// <summary>
        /// The append balance line item.
        /// </summary>
        /// <param name="text">
        /// The text.
        /// </param>
        public static void AppendBalanceLineItem(this StringBuilder text, UserSession session)
        {
            text.AppendLineItem(BalanceDue, session.BalanceDue());
        }

        public static void AppendPaymentTotalDue(this StringBuilder text, UserSession session, Payment payment)
        {
            var balance = session.BalanceDue();
            // A zero balance with cash shows change due; otherwise the label stays "Balance due".
            var lbl = balance == decimal.Zero && payment.PaymentType == PaymentType.Cash ? ChangeDue : BalanceDue;
            var value = balance == decimal.Zero ? payment.ChangeDue : balance;

            text.AppendLineItem(lbl, value);
        }
    }
}
