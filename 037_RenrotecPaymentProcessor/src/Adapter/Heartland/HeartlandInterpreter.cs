/*
 * Turns a Heartland gateway reply into the shared CreditCardPaymentResponse, changing that object
 * in place rather than returning a new one. The reply carries either a find-transactions result,
 * which holds both the codes and the card data, or an authorization status, which needs a second
 * card detail report for the card data. The method first gathers the gateway fields into locals.
 * It then fills in card details, approval and reference codes, status and amounts, taking values
 * from a parent payment when there is one. Last, it sends a name-to-value dictionary of the
 * outcome to the logging helper, and GetCardBrand turns short card type codes into brand names.
 */
using System.Collections.Generic;
using Renrotec.PaymentManagement.Objects;
using Renrotec.PaymentProcessor.HeartlandWebServices;
using log4net;

namespace Renrotec.PaymentProcessor.Adapter.Heartland
{
    public static class HeartlandInterpreter
    {
        private static readonly ILog Log =
            LogManager.GetLogger("Heartland");

        /// <summary>
        /// Needs hResponse and cResponse to be set, and cardDetail too unless the reply item is a
        /// FindTransactionsRspType; each missing input throws NullReferenceException before any
        /// field of cResponse is changed.
        /// </summary>
        public static void TransferPaymentResult(string merchantId,
            PosResponse hResponse, CreditCardPaymentResponse cResponse,
            PosResponse cardDetail)
        {
            if (hResponse == null)
            {
                throw new System.NullReferenceException("TransferPaymentResult failed: HeartlandResponse object is null");
            }

            if (cResponse == null)
            {
                throw new System.NullReferenceException("TransferPaymentResult failed: CreditCardPaymentResponse object is null");
            }
            // A reply with no transaction has nothing to read, so the gateway's header message
            // becomes the exception text.
            if (hResponse.Ver10.Transaction == null)
            {
                throw new System.NullReferenceException("TransferPaymentResult failed: "+ hResponse.Ver10.Header.GatewayRspMsg);
            }
            // A find-transactions reply carries its own card data, so the separate detail report
            // is needed only for the authorization branch.
            if (cardDetail == null && !(hResponse.Ver10.Transaction.Item is FindTransactionsRspType))
            {
                throw new System.NullReferenceException("TransferPaymentResult failed: card detail object is null");
            }

            var paymentResponseLog = new Dictionary<string, string>();

            // Locals start as empty strings, but the reads below can still put null into them,
            // which is why later checks use "?? \"\"".
            string authCode = "", refNbr = "", cardType = "", maskedCardNbr = "", firstName = "", lastName = "", address = "",
                city = "", state = "", zipCode = "", rspCode = "", rspText = "";
            int gatewayRsponseCode = 0;
            decimal amount = 0;
            // Only the first found transaction is read; an empty Transactions array throws
            // IndexOutOfRangeException here.
            if (hResponse.Ver10.Transaction.Item is FindTransactionsRspType)
            {
                FindTransactionsRspType tmp = (FindTransactionsRspType)hResponse.Ver10.Transaction.Item;
                authCode = tmp.Transactions[0].AuthCode;
                refNbr = tmp.Transactions[0].RefNbr;
                cardType = tmp.Transactions[0].CardType;
                maskedCardNbr = tmp.Transactions[0].MaskedCardNbr;
                // When CardHolderData is absent the null-conditional reads leave the holder fields
                // null rather than throwing.
                firstName = tmp.Transactions[0].CardHolderData?.CardHolderFirstName;
                lastName = tmp.Transactions[0].CardHolderData?.CardHolderLastName; 
                address = tmp.Transactions[0].CardHolderData?.CardHolderAddr;
                city = tmp.Transactions[0].CardHolderData?.CardHolderCity;
                state = tmp.Transactions[0].CardHolderData?.CardHolderState;
                zipCode = tmp.Transactions[0].CardHolderData?.CardHolderZip;
                rspCode = tmp.Transactions[0].RspCode;
                rspText = tmp.Transactions[0].RspText;
                gatewayRsponseCode = tmp.Transactions[0].GatewayRspCode;
                amount = tmp.Transactions[0].SettlementAmt;
            }
            else
            {
                // Any item that is not a find result is cast to an authorization status, so
                // another item type throws InvalidCastException; codes come from this reply and
                // card data from cardDetail.
                AuthRspStatusType tmp = (AuthRspStatusType)hResponse.Ver10.Transaction.Item;
                authCode = tmp.AuthCode;
                refNbr = tmp.RefNbr;

                PosReportTxnDetailRspType cardDetailTmp = (PosReportTxnDetailRspType)cardDetail.Ver10.Transaction.Item;
                cardType = cardDetailTmp.Data.CardType;
                maskedCardNbr = cardDetailTmp.Data.MaskedCardNbr;
                firstName = cardDetailTmp.Data.CardHolderFirstName;
                lastName = cardDetailTmp.Data.CardHolderLastName;
                address = cardDetailTmp.Data.CardHolderAddr;
                city = cardDetailTmp.Data.CardHolderCity;
                state = cardDetailTmp.Data.CardHolderState;
                zipCode = cardDetailTmp.Data.CardHolderZip;
                rspCode = cardDetailTmp.Data.RspCode;
                rspText = cardDetailTmp.Data.RspText;
                gatewayRsponseCode = cardDetailTmp.GatewayRspCode;
                amount = cardDetailTmp.Data.SettlementAmt;
            }

            // With no parent payment, gateway card data fills only fields that are still null, so
            // values already on the payment win.
            if (cResponse.PaymentInfo.ParentPayment == null)
            {
                if (cResponse.PaymentInfo.CardDetails == null)
                {
                    cResponse.PaymentInfo.CardDetails = new DAL.DTO.Payments.PaymentCard() ;
                }
                if (cResponse.PaymentInfo.CardDetails.CardBrand == null)
                {
                    // Falls back to an empty string because GetCardBrand calls ToLower on its
                    // argument.
                    cResponse.PaymentInfo.CardDetails.CardBrand = GetCardBrand(cardType ?? ""); 
                }
                if (cResponse.PaymentInfo.CardDetails.CardNumber == null)
                {
                    cResponse.PaymentInfo.CardDetails.CardNumber = maskedCardNbr; 
                }
                if (cResponse.PaymentInfo.CardDetails.FirstName == null)
                {
                    cResponse.PaymentInfo.CardDetails.FirstName = firstName;
                }
                if (cResponse.PaymentInfo.CardDetails.LastName == null)
                {
                    cResponse.PaymentInfo.CardDetails.LastName = lastName;
                }
                if (cResponse.PaymentInfo.CardDetails.Address == null)
                {
                    cResponse.PaymentInfo.CardDetails.Address = address;
                }
                if (cResponse.PaymentInfo.CardDetails.City == null)
                {
                    cResponse.PaymentInfo.CardDetails.City = city;
                }
                if (cResponse.PaymentInfo.CardDetails.State == null)
                {
                    cResponse.PaymentInfo.CardDetails.State = state;
                }
                if (cResponse.PaymentInfo.CardDetails.ZipCode == null)
                {
                    cResponse.PaymentInfo.CardDetails.ZipCode = zipCode;
                }
                // The interpolation turns the gateway transaction id into a string and gives an
                // empty string when the id is null.
                cResponse.PaymentInfo.RecordNo = $"{hResponse.Ver10.Header.GatewayTxnId}";
            }
            else
            {
                // A payment with a parent takes the parent's card details and record number, and
                // the gateway's card fields are not used.
                cResponse.PaymentInfo.CardDetails = cResponse.PaymentInfo.ParentPayment.CardDetails;
                cResponse.PaymentInfo.RecordNo = cResponse.PaymentInfo.ParentPayment.RecordNo;
            }

            // Dictionary.Add throws on a repeated key, so each log entry here and below must keep
            // a distinct name.
            paymentResponseLog.Add("Card Brand", cResponse.PaymentInfo.CardDetails.CardBrand);
            paymentResponseLog.Add("Card No.", cResponse.PaymentInfo.CardDetails.CardNumber);
            paymentResponseLog.Add("Card Holder First Name", cResponse.PaymentInfo.CardDetails.FirstName);
            paymentResponseLog.Add("Card Holder Last Name", cResponse.PaymentInfo.CardDetails.LastName);
            paymentResponseLog.Add("Card Holder Address", cResponse.PaymentInfo.CardDetails.Address);
            paymentResponseLog.Add("Card Holder City", cResponse.PaymentInfo.CardDetails.City);
            paymentResponseLog.Add("Card Holder State", cResponse.PaymentInfo.CardDetails.State);
            paymentResponseLog.Add("Card Holder ZipCode", cResponse.PaymentInfo.CardDetails.ZipCode);

            // Status comes from the gateway response code and text, which feed the approval test
            // further down.
            cResponse.StatusCode = rspCode;
            cResponse.StatusMsg = rspText;
            cResponse.PaymentInfo.CardDetails.MerchantId = merchantId;
            cResponse.PaymentInfo.TransactionTimestamp = hResponse.Ver10.Header.RspDT;
            #region update approval Code
            // Approval code order: the gateway auth code first; else, without a parent, the code
            // already on the payment is copied to the top-level field; else the parent's code.
            if ((authCode ?? "") != "")
            {
                cResponse.PaymentInfo.ApprovalCode = authCode;
                cResponse.ApprovalCode = authCode;
            }
            else if (cResponse.PaymentInfo.ParentPayment == null)
            {
                if ((cResponse.PaymentInfo.ApprovalCode ?? "") != "")
                {
                    cResponse.ApprovalCode = cResponse.PaymentInfo.ApprovalCode;
                }
            }
            else
            {
                if ((cResponse.PaymentInfo.ParentPayment.ApprovalCode ?? "") != "")
                {
                    cResponse.PaymentInfo.ApprovalCode = cResponse.PaymentInfo.ParentPayment.ApprovalCode;
                    cResponse.ApprovalCode = cResponse.PaymentInfo.ParentPayment.ApprovalCode;
                }
            }
            // Whatever is still empty after that order is shown as "N/A" on both fields.
            cResponse.PaymentInfo.ApprovalCode = ((cResponse.PaymentInfo.ApprovalCode ?? "") == "") ? "N/A" :
                cResponse.PaymentInfo.ApprovalCode;
            cResponse.ApprovalCode = ((cResponse.ApprovalCode ?? "") == "") ? "N/A" : cResponse.ApprovalCode;

            #endregion
            #region update Reference Code
            // Reference code order: the gateway reference number first, then the parent's
            // reference, then the payment number as text.
            if ((refNbr ?? "") != "")
            {
                cResponse.PaymentInfo.ReferenceCode = refNbr;
                cResponse.ReferenceCode = refNbr;
            }
            else if (cResponse.PaymentInfo.ParentPayment == null)
            {
                cResponse.PaymentInfo.ReferenceCode = $"{cResponse.PaymentInfo.PaymentNumber}";
                cResponse.ReferenceCode = $"{cResponse.PaymentInfo.PaymentNumber}";
            }
            else
            {
                if ((cResponse.PaymentInfo.ParentPayment.ReferenceCode ?? "") != "")
                {
                    cResponse.PaymentInfo.ReferenceCode = cResponse.PaymentInfo.ParentPayment.ReferenceCode;
                    cResponse.ReferenceCode = cResponse.PaymentInfo.ParentPayment.ReferenceCode;
                }
                else
                {
                    cResponse.PaymentInfo.ReferenceCode = $"{cResponse.PaymentInfo.PaymentNumber}";
                    cResponse.ReferenceCode = $"{cResponse.PaymentInfo.PaymentNumber}";
                }
            }
            #endregion
            // Counts as approved for codes "00" or "10", or when the response code is an empty
            // string and the gateway code is 0. For example, "05" is declined, and a null rspCode
            // with gateway code 0 is also declined because null is not "".
            if (cResponse.StatusCode == "00" || cResponse.StatusCode == "10" || ((rspCode == "") && (gatewayRsponseCode == 0)))
            {
                cResponse.PaymentInfo.PaymentStatus = DAL.DTO.Payments.AuthorizationStatus.Approved;
            }
            else
            {
                cResponse.PaymentInfo.PaymentStatus = DAL.DTO.Payments.AuthorizationStatus.Declined;
            }
            if(cResponse.PaymentInfo.PaymentStatus == DAL.DTO.Payments.AuthorizationStatus.Approved)
            {
                // Requested and approved amounts both take the settlement amount, and any part
                // above the absolute payment amount counts as tip. For example, a settlement of
                // 55.00 on a payment of -50.00 gives a buying amount of 50 and a tip of 5.00.
                cResponse.RequestedAmount = amount;
                cResponse.ApprovedAmount = amount;
                cResponse.ApprovedTipAmount = 0;
                decimal buyingAmount = System.Math.Abs(cResponse.PaymentInfo.Amount);
                if(cResponse.ApprovedAmount > buyingAmount)
                {
                    cResponse.ApprovedTipAmount = cResponse.RequestedAmount - buyingAmount;
                }
                cResponse.Succeeded = true;
            }
            else
            {
                // A declined payment also has its transaction state marked as Decline, and
                // Succeeded is set to false.
                cResponse.PaymentInfo.TransactionStatus = DAL.DTO.Payments.TransactionState.Decline;
                cResponse.Succeeded = false;
            }

            paymentResponseLog.Add("Status Code", cResponse.StatusCode);
            paymentResponseLog.Add("Status Message", cResponse.StatusMsg);
            paymentResponseLog.Add("Merchant Id", merchantId);
            // The timestamp and payment status are logged as their interpolated text.
            paymentResponseLog.Add("Transaction Timestamp", $"{cResponse.PaymentInfo.TransactionTimestamp}");
            paymentResponseLog.Add("Approval Code", cResponse.PaymentInfo.ApprovalCode);
            paymentResponseLog.Add("Record No.", cResponse.PaymentInfo.RecordNo);
            paymentResponseLog.Add("Reference Code", cResponse.ReferenceCode);
            paymentResponseLog.Add("Payment Status", $"{cResponse.PaymentInfo.PaymentStatus}");
            // The gathered entries go to the logging helper as one set, after all fields on
            // cResponse have been set.
            Logging.WriteLogResponseData(paymentResponseLog);
        }

        /// <summary>
        /// Maps short codes to brand names without regard to case, so "MC" and "mc" both give
        /// "MasterCard"; an unknown code such as "JCB" comes back unchanged.
        /// </summary>
        private static string GetCardBrand(string cardType)
        {
            switch (cardType.ToLower())
            {
                case "visa": return "Visa";
                case "mc": return "MasterCard";
                case "disc": return "Discover";
                case "amex": return "Amex";
                default: return cardType;
            }
        }
    }
}
