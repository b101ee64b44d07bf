#region using

using System;
using System.Xml.Serialization;
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO.DataCards.GiftCards;

#endregion

namespace Renrotec.PaymentProcessor.Adapter.Slipstream.Dto
{
    /// <summary>
    /// Request body for a gift-card transaction; the XmlElement and XmlAttribute names set the wire
    /// format, so renaming a property is safe but changing a name string changes the message.
    /// </summary>
    [XmlRoot("MSG_MXOPEN")]
    public class RequestMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestMessage"/> class.
        /// </summary>
        public RequestMessage()
        {

        }


        /// <summary>
        /// giftCard must not be null and its CardNumber must not be null, since both are read
        /// without checks. The card sources are tried in order, and each later step overwrites the
        /// earlier ones.
        /// </summary>
        public RequestMessage(SlipStreamTransaction transactionType, int userExternalCode, int locationExternalCode, GiftCard giftCard, Adapter.GARNOVO.DataServiceAgent dataServiceAgent)
        {
            TransactionCode = (int)transactionType;
            // Uses the machine's local date, not the POS business day, in the MM/dd/yyyy layout.
            POSBusinessDate = DateTime.Now.ToString("MM/dd/yyyy");
            TransactionAmount = decimal.Zero;

            // "S" marks swiped track 2 data and "K" marks a keyed card number; the gateway reads
            // cardnumber according to this code.
            if (!string.IsNullOrEmpty(giftCard.Track2Data))
            {
                SwipeCode = "S";
                CardNumber = giftCard.Track2Data;
            }
            else
            {
                SwipeCode = "K";
                CardNumber = giftCard.CardNumber;
            }

            // LOCAL ISSUE: Gift Card exists locally.
            if (giftCard.CardNumber.Contains("*"))
            {
                SwipeCode = "S";
                CardNumber = dataServiceAgent.GetTrack2(giftCard, userExternalCode);

                // IsNullOrEmpty here is an extension on string, so a null result from GetTrack2
                // lands in this branch as well.
                if (CardNumber.IsNullOrEmpty())
                {
                    SwipeCode = "K";
                    CardNumber = dataServiceAgent.GetCardNumber(giftCard, userExternalCode);
                }
            }

            // Six-character limit: a longer code keeps only its last six characters (1234567
            // becomes "234567"), and a shorter one is sent unpadded.
            TerminalNumber = GetMeasuredString(locationExternalCode, 6, false);
            ServerNumber = GetMeasuredString(userExternalCode, 6, false);
            CheckNumber = "";
            POSReferenceCode = "";
        }


        #region Private Methods

        /// <summary>
        /// Gets the measured string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="length">The length.</param>
        /// <param name="leadingZeroes">if set to <c>true</c> [leading zeroes].</param>
        private string GetMeasuredString(object value, int length, bool leadingZeroes)
        {
            string zeroes = string.Empty;
            int stringLength = value.ToString().Length;

            if (stringLength > length)
            {
                // Removed the extra characters
                int truncate = stringLength - length;

                return value.ToString().Substring(truncate);
            }

            if (leadingZeroes)
            {
                int truncate = stringLength;

                for (int i = 0; i < length; i++)
                {
                    zeroes = string.Format("{0}{1}", zeroes, "0");
                }

                // Add the padding of zeroes
                zeroes = string.Format("{0}{1}", zeroes, value);

                return zeroes.Substring(truncate);
            }
            else
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// Formats the amount.
        /// </summary>
        /// <param name="value">The value.</param>
        private string FormatAmount(decimal value)
        {
            // Always two decimal places, so 5 becomes "5.00" and 3.456 rounds to "3.46".
            return value.ToString("#0.00");
        }

        #endregion

        #region Getter / Setters (XML)

        /// <summary>
        /// Gets or sets the transaction code.
        /// </summary>
        /// <value>
        /// The transaction code.
        /// </value>
        [XmlElement("txn_code")]
        public int TransactionCode { get; set; }

        /// <summary>
        /// Gets or sets the swipe code.
        /// </summary>
        /// <value>
        /// The swipe code.
        /// </value>
        [XmlElement("swipe_code")]
        public string SwipeCode { get; set; }

        /// <summary>
        /// Gets or sets the card number.
        /// </summary>
        /// <value>
        /// The card number.
        /// </value>
        [XmlElement("cardnumber")]
        public string CardNumber { get; set; }

        /// <summary>
        /// Gets or sets the card exp date.
        /// </summary>
        /// <value>
        /// The card exp date.
        /// </value>
        [XmlElement("exp")]
        public string CardExpDate { get; set; }

        /// <summary>
        /// Gets or sets the extended data.
        /// </summary>
        /// <value>
        /// The extended data.
        /// </value>
        [XmlElement("ext_data")]
        public string ExtendedData { get; set; }

        /// <summary>
        /// Gets or sets the server number.
        /// </summary>
        /// <value>
        /// The server number.
        /// </value>
        [XmlElement("server")]
        public string ServerNumber { get; set; }

        /// <summary>
        /// Gets or sets the terminal number.
        /// </summary>
        /// <value>
        /// The terminal number.
        /// </value>
        [XmlElement("terminal")]
        public string TerminalNumber { get; set; }

        /// <summary>
        /// Gets or sets the check number.
        /// </summary>
        /// <value>
        /// The check number.
        /// </value>
        [XmlElement("checknumber")]
        public string CheckNumber { get; set; }

        /// <summary>
        /// Gets or sets the approval code.
        /// </summary>
        /// <value>
        /// The approval code.
        /// </value>
        [XmlElement("approval")]
        public string ApprovalCode { get; set; }

        /// <summary>
        /// Gets or sets the POS reference code.
        /// </summary>
        /// <value>
        /// The POS reference code.
        /// </value>
        [XmlElement("posrefcode")]
        public string POSReferenceCode { get; set; }

        /// <summary>
        /// Gets or sets the transaction amount.
        /// </summary>
        /// <value>
        /// The transaction amount.
        /// </value>
        [XmlElement("amount")]
        public decimal TransactionAmount { get; set; }

        /// <summary>
        /// Gets or sets the transaction tip.
        /// </summary>
        /// <value>
        /// The transaction tip.
        /// </value>
        [XmlElement("tip")]
        public string TransactionTip { get; set; }

        /// <summary>
        /// Gets or sets the loyalty points.
        /// </summary>
        /// <value>
        /// The loyalty points.
        /// </value>
        [XmlElement("loyalty_points")]
        public string LoyaltyPoints { get; set; }

        /// <summary>
        /// Gets or sets the verification code.
        /// </summary>
        /// <value>
        /// The verification code.
        /// </value>
        [XmlElement("avscode")]
        public AVSCode VerificationCode { get; set; }

        /// <summary>
        /// Gets or sets the card verification value.
        /// </summary>
        /// <value>
        /// The card verification value.
        /// </value>
        [XmlElement("cvv2")]
        public string CardVerificationValue { get; set; }

        /// <summary>
        /// Gets or sets the POS business date.
        /// </summary>
        /// <value>
        /// The POS business date.
        /// </value>
        [XmlElement("bus_date")]
        public string POSBusinessDate { get; set; }

        /// <summary>
        /// Gets or sets the gift card attribute.
        /// </summary>
        /// <value>
        /// The gift card attribute.
        /// </value>
        [XmlElement("GIFTCARDATTRIBUTE")]
        public string GiftCardAttribute { get; set; }

        /// <summary>
        /// Gets or sets the debit key serial number.
        /// </summary>
        /// <value>
        /// The debit key serial number.
        /// </value>
        [XmlElement("ksn")]
        public string DebitKeySerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the PINB lock.
        /// </summary>
        /// <value>
        /// The PINB lock.
        /// </value>
        [XmlElement("pinblock")]
        public string PINBlock { get; set; }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        [XmlElement("flags")]
        public string Flags { get; set; }

        /// <summary>
        /// Gets or sets the open batch listing.
        /// </summary>
        /// <value>
        /// The open batch listing.
        /// </value>
        [XmlAttribute("openbatchlisting")]
        public string OpenBatchListing { get; set; }

        /// <summary>
        /// Gets or sets the byte header.
        /// </summary>
        /// <value>
        /// The byte header.
        /// </value>
        [XmlAttribute("byteheader")]
        public string ByteHeader { get; set; }

        /// <summary>
        /// Gets or sets the remote processing.
        /// </summary>
        /// <value>
        /// The remote processing.
        /// </value>
        [XmlAttribute("remote")]
        public string RemoteProcessing { get; set; }

        /// <summary>
        /// Gets or sets the refund.
        /// </summary>
        /// <value>
        /// The refund.
        /// </value>
        [XmlAttribute("refund")]
        public string Refund { get; set; }

        #endregion

    }

    /// <summary>
    /// Address-verification fields nested under avscode. Only Zip has an explicit element name; the
    /// others serialize under their property names.
    /// </summary>
    public class  AVSCode
    {
        /// <summary>
        /// Gets or sets the zip.
        /// </summary>
        /// <value>
        /// The zip.
        /// </value>
        [XmlElement("zip")]
        public string Zip { get; set; }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        public string Address { get; set; }

        /// <summary>
        /// Gets or sets the PO box.
        /// </summary>
        /// <value>
        /// The PO box.
        /// </value>
        public string POBox { get; set; }

        /// <summary>
        /// Gets or sets the miscellaneous.
        /// </summary>
        /// <value>
        /// The miscellaneous.
        /// </value>
        public string Miscellaneous { get; set; }
    }

    /// <summary>
    /// Gift-card reply read from XML. Amount and balance stay strings because the balance can be
    /// "*".
    /// </summary>
    [XmlRoot("MSG_MXOPENRESPONSE")]
    public class ResponseMessage
    {
        [XmlElement("RESPONSE_CODE")]
        public int ResponseCode { get; set; }

        [XmlElement("RESPONSE_MESSAGE")]
        public string ResponseMessageText { get; set; }

        [XmlElement("txn_code")]
        public int TransactionCode { get; set; }

        [XmlElement("approval")]
        public string ApprovalCode { get; set; }

        [XmlElement("posrefcode")]
        public string POSReferenceCode { get; set; }

        [XmlElement("amount")]
        public string TransactionAmount { get; set; }

        [XmlElement("balance")]
        public string ResultingBalance { get; set; }

        [XmlElement("txn_date")]
        public string TransactionDate { get; set; }

        [XmlElement("txn_time")]
        public string TransactionTime { get; set; }

        [XmlElement("additional_text")]
        public string AdditionReceiptText { get; set; }

        [XmlElement("openbatchlisting")]
        public string OpenBatchListing { get; set; }

        /// <summary>
        /// Never throws. If any step fails, the fields set up to that point are kept and the rest
        /// stay at their defaults, so GiftCardInfo may be null.
        /// </summary>
        public GiftCardTransactionResponse ConvertToGiftCardTransactionResponse()
        {
            GiftCardTransactionResponse giftCardTransactionResponse = new GiftCardTransactionResponse();

            try
            {
                // TransactionDate and TransactionTime must look like "MMddyy" and "HHmmss", for
                // example "031524" and "143005". If the parse fails, Timestamp is left unset and the
                // rest of the response is still filled in.
                DateTime timestamp;
                if (DateTime.TryParseExact(string.Format("{0} {1}", TransactionDate, TransactionTime), "MMddyy HHmmss", null, System.Globalization.DateTimeStyles.None, out timestamp))
                    giftCardTransactionResponse.Timestamp = timestamp;

                giftCardTransactionResponse.ResponseCode = ResponseCode;

                // Only response code 1 counts as success.
                giftCardTransactionResponse.Succeeded = giftCardTransactionResponse.ResponseCode == 1;

                giftCardTransactionResponse.ResponseText = ResponseMessageText;

                decimal approvedAmount;

                // An amount that will not parse becomes 0 and does not stop the conversion.
                decimal.TryParse(TransactionAmount, out approvedAmount);

                giftCardTransactionResponse.ApprovedAmount = approvedAmount;

                giftCardTransactionResponse.ReferenceCode = POSReferenceCode;

                giftCardTransactionResponse.AuthorizationCode = ApprovalCode;

                // On success ErrorCode is set to int.MaxValue cast to the enum, and on failure to
                // 0.
                giftCardTransactionResponse.ErrorCode = giftCardTransactionResponse.ResponseCode == 1 ? (GiftCardErrorType)int.MaxValue : 0;

                GiftCard giftCard = new GiftCard();

                // "*" means there is no balance, and the card is then marked Inactive. A null
                // balance throws here and leaves GiftCardInfo unset.
                giftCard.Balance = ResultingBalance.Equals("*") ? decimal.Zero : Convert.ToDecimal(ResultingBalance);

                giftCard.CardStatus = ResultingBalance.Equals("*") ? DAL.DTO.DataCards.CardState.Inactive : DAL.DTO.DataCards.CardState.Active;

                giftCardTransactionResponse.GiftCardInfo = giftCard;
            }
            catch
            {
                // Missing data.
            }

            return giftCardTransactionResponse;
        }
    }
}
