/*
 * Builds the request DTOs sent for Slipstream transactions. VoidRequest fills every shared field
 * through GenericRequest and then adds the approval code. Both requests therefore use the same
 * field formatting and the same choice between swiped and keyed entry.
 */
namespace Renrotec.PaymentProcessor.Adapter.Slipstream
{
    using System;
    using Dto;

    using DAL.DTO.Payments;

    public class RequestMessages
    {
        /// <summary>
        /// Create generic request.
        /// </summary>
        public Dto.RequestMessage GenericRequest(SlipStreamTransaction transactionType,
                DateTime businessDateTime,
                EntryType entryType,
                string cardNumber,
                string track2Data,
                decimal amount,
                int locationExternalCode,
                int userExternalCode,
                int checkNumber,
                string POSReferenceCode)
        {
            // The transaction enum's numeric value becomes the transaction code, and the business
            // date is written month first with a four-digit year. Terminal, server and POS
            // reference values go through GetMeasuredString, so anything longer than six
            // characters keeps only its last six; for example, location code 1234567 becomes
            // "234567".
            var request = new RequestMessage
            {
                TransactionCode = (int)transactionType,
                POSBusinessDate = businessDateTime.ToString("MM/dd/yyyy"),
                TransactionAmount = amount,
                TerminalNumber = GetMeasuredString(locationExternalCode, 6, false),
                ServerNumber = GetMeasuredString(userExternalCode, 6, false),
                CheckNumber = checkNumber.ToString(),
                POSReferenceCode = GetMeasuredString(POSReferenceCode, 6, false)
            };

            
            // Track 2 data takes priority over the card number. A card number containing "=" is
            // also sent with swipe code "S", and only a plain card number is marked as keyed with
            // "K".
            if (!string.IsNullOrEmpty(track2Data))
            {
                request.SwipeCode = "S";
                request.CardNumber = track2Data;
            } else if (cardNumber.Length > 0 && cardNumber.Contains("="))
            {
                request.SwipeCode = "S";
                request.CardNumber = cardNumber;
            } else
            {
                request.SwipeCode = "K";
                request.CardNumber = cardNumber;
            }

            return request;
        }

        /// <summary>
        /// Create void request.
        /// </summary>
        public Dto.RequestMessage VoidRequest(SlipStreamTransaction transactionType,
                DateTime businessDateTime,
                EntryType entryType,
                string cardNumber,
                string track2Data,
                decimal amount,
                int locationExternalCode,
                int userExternalCode,
                int checkNumber,
                string POSReferenceCode,
            string approvalCode)
        {
            var request = GenericRequest(transactionType
                                     , businessDateTime
                                     , entryType
                                     , cardNumber
                                     , track2Data
                                     , amount
                                     , locationExternalCode
                                     , userExternalCode
                                     , checkNumber
                                     , POSReferenceCode);

            // The approval code is the only field a void adds to the generic request.
            request.ApprovalCode = approvalCode;

            return request;
        }


        /// <summary>
        /// When the text is too long, this keeps its rightmost length characters. Shorter text is
        /// left-padded with zeros only when leadingZeroes is true, so 42 with length 6 gives
        /// "000042"; otherwise the text is returned unchanged.
        /// </summary>
        private string GetMeasuredString(object value, int length, bool leadingZeroes)
        {
            var result = string.Empty;
            var stringLength = value.ToString().Length;
            //Input string exceeds defined length
            if (stringLength > length)
            {
                int truncatedStringStart = stringLength-length;
                return value.ToString().Substring(truncatedStringStart);
            }

            if (leadingZeroes)
            {
                for (var i = 0; i < length - stringLength; i++)
                {
                    result += "0";
                }
                result += value;
                return result;
            }

            return value.ToString();
        }
    }
}
