/*
 * Builds typed credit-card gateway transactions (PosRequestVer10Transaction) from a Payment for
 * pre-authorisation, sale, batch capture, refund, void, tip adjustment and status queries. Each
 * Payment-based method follows the same order: it logs the operation name and amounts, starts a
 * string-keyed dictionary with CreateTranTypeCredit, and fills merchant fields with
 * AddMerchantRequiredData, which rejects a zero PaymentNumber before anything else is built. It
 * then adds operation fields, writes the dictionary to the log, and builds the returned object on
 * its own. The dictionary goes only to Logging, so a key added there never reaches the gateway
 * unless the typed object carries it too. The two query methods skip logging and the merchant
 * check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentProcessor.HeartlandWebServices;
using Renrotec.PaymentProcessor;

namespace Renrotec.PaymentProcessor.Adapter.Heartland.Credit
{
    /// <summary>
    /// Holds no state of its own; the header and operator id go to the base class, whose Header,
    /// Memo and OperatorId properties fill the merchant entries of every logged Payment request.
    /// </summary>
    internal class CCRequest : HeartlandRequest
    {
        #region Constructor
        public CCRequest(RequestHeader header, string operatorId)
            : base(header, operatorId)
        {
        }
        #endregion Constructor

        #region Public Method

        /// <summary>
        /// Requests a token on the swiped card and allows partial authorisation and duplicates.
        /// CardDetails.CardSwipeInfo must be present; AddEncryptedSwipeData enforces that before
        /// the block below reads it.
        /// </summary>
        public PosRequestVer10Transaction PreAuthForEncryptedSwipeData(Payment request)
        {
            LogPaymentRequest("PreAuthForEncryptedSwipeData", request);

            var requestDictionary = CreateTranTypeCredit(request);
            AddMerchantRequiredData(request, requestDictionary);

            // This runs before the block is built because it throws a readable exception on
            // missing card or swipe data, while the block initialiser dereferences CardSwipeInfo
            // without any check.
            AddEncryptedSwipeData(request, requestDictionary);

            requestDictionary.Add("TranCode", "CreditAuth");
            // RefNo repeats the payment number, formatted with the invariant culture just as
            // InvoiceNo is in AddMerchantRequiredData.
            requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
            requestDictionary.Add("Purchase", string.Format("{0:f2}", request.Amount));

            // Adds Frequency and RecordNo. Dictionary.Add throws on a duplicate key, so neither
            // key may be added again later in this method.
            AddOneTimeRecordNumberRequested(requestDictionary);

            // With no KSN the encrypted track is sent unchanged; with a KSN it goes through
            // Utility.ConvertToBase64, the same conversion applied to the KSN itself below.
            var block1Type = new CreditAuthReqBlock1Type
            {
                CardData = new CardDataType
                {
                    Item = new CardDataTypeTrackData
                    {
                        method = CardDataTypeTrackDataMethod.swipe,
                        Value = string.IsNullOrEmpty(request.CardDetails.CardSwipeInfo.KSN)
                            ? request.CardDetails.CardSwipeInfo.EncryptedTrack2
                            : Utility.ConvertToBase64(request.CardDetails.CardSwipeInfo.EncryptedTrack2)
                    },
                    TokenRequest = booleanType.Y
                },
                Amt = request.Amount,
                AllowPartialAuth = booleanType.Y,
                AllowDup = booleanType.Y
            };

            // A nonzero tip is folded into the authorised amount. Example: Amount 20.00 and
            // TipAmount 3.00 give Amt 23.00, GratuityAmtInfo 3.00, and logged Authorize "23.00"
            // and Gratuity "3.00". With a zero tip Amt stays 20.00 and no Gratuity key is logged.
            if (request.TipAmount != decimal.Zero)
            {
                AddTipToRequest(request, requestDictionary);

                block1Type.GratuityAmtInfoSpecified = true;
                block1Type.GratuityAmtInfo = request.TipAmount;
                block1Type.Amt = request.Amount + request.TipAmount;
                requestDictionary.Add("Authorize", string.Format("{0:f2}", request.Amount + request.TipAmount));
            }
            else
            {
                requestDictionary.Add("Authorize", string.Format("{0:f2}", request.Amount));
            }

            // Encryption data goes on only when a KSN exists. Version and track number are fixed,
            // and the KSN is converted the same way as the track value.
            if (!string.IsNullOrEmpty(request.CardDetails.CardSwipeInfo.KSN))
            {
                block1Type.CardData.EncryptionData = new EncryptionDataType
                {
                    Version = "03",
                    KSN = Utility.ConvertToBase64(request.CardDetails.CardSwipeInfo.KSN),
                    EncryptedTrackNumber = "2"
                };
            }

            // Logged only after every key is added, so the entry shows the full field set of this
            // request.
            Logging.WriteLogRequestData(requestDictionary);

            var requestTransaction = new PosRequestVer10Transaction
            {
                ItemElementName = ItemChoiceType1.CreditAuth,
                Item = new PosCreditAuthReqType
                {
                    Block1 = block1Type
                }
            };


            return requestTransaction;
        }

        /// <summary>
        /// Adds an earlier authorisation to the batch, naming it by the parent's RecordNo parsed as
        /// a long. long.Parse throws on a null or non-numeric RecordNo. Amt is Amount plus
        /// TipAmount, so 20.00 and 3.00 send Amt 23.00 and gratuity 3.00. Both Specified flags are
        /// set, so a zero tip is still sent explicitly as 0.
        /// </summary>
        public PosRequestVer10Transaction AuthCapture(Payment request)
        {
            LogPaymentRequest("AuthCapture", request);

            var requestDictionary = CreateTranTypeCredit(request);
            AddMerchantRequiredData(request, requestDictionary);
            var amount = request.Amount + request.TipAmount;
            var tipAmount = request.TipAmount;

            requestDictionary.Add("TranCode", "CreditAddToBatch");
            // Unlike sale and pre-auth, RefNo here is the payment's ReferenceCode, not its
            // PaymentNumber.
            requestDictionary.Add("RefNo", request.ReferenceCode);
            requestDictionary.Add("Purchase", string.Format("{0:f2}", request.Amount));
            requestDictionary.Add("Authorize", string.Format("{0:f2}", amount));
            requestDictionary.Add("Gratuity", string.Format("{0:f2}", tipAmount));
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
            requestDictionary.Add("AuthCode", request.ApprovalCode);

            Logging.WriteLogRequestData(requestDictionary);

            var requestTransaction = new PosRequestVer10Transaction
            {
                ItemElementName = ItemChoiceType1.CreditAddToBatch,
                Item = new PosCreditAddToBatchReqType
                {
                    GatewayTxnId = long.Parse(request.ParentPayment.RecordNo),
                    AmtSpecified = true,
                    Amt = amount,
                    GratuityAmtInfoSpecified = true,
                    GratuityAmtInfo = tipAmount
                }
            };

            return requestTransaction;
        }

        /// <summary>
        /// Same construction as PreAuthForEncryptedSwipeData, including the ordering and
        /// duplicate-key rules, but it produces a CreditSale, so the amount is captured rather than
        /// only held.
        /// </summary>
        public PosRequestVer10Transaction SaleForEncryptedSwipeData(Payment request)
        {
            LogPaymentRequest("SaleForEncryptedSwipeData", request);

            var requestDictionary = CreateTranTypeCredit(request);
            AddMerchantRequiredData(request, requestDictionary);

            AddEncryptedSwipeData(request, requestDictionary);

            requestDictionary.Add("TranCode", "CreditSale");
            requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
            requestDictionary.Add("Purchase", string.Format("{0:f2}", request.Amount));
            AddOneTimeRecordNumberRequested(requestDictionary);

            var block1Type = new CreditSaleReqBlock1Type
            {
                CardData = new CardDataType
                {
                    Item = new CardDataTypeTrackData
                    {
                        method = CardDataTypeTrackDataMethod.swipe,
                        Value = string.IsNullOrEmpty(request.CardDetails.CardSwipeInfo.KSN)
                                ? request.CardDetails.CardSwipeInfo.EncryptedTrack2
                                : Utility.ConvertToBase64(request.CardDetails.CardSwipeInfo.EncryptedTrack2)
                    },
                    TokenRequest = booleanType.Y
                },
                Amt = request.Amount,
                AllowPartialAuth = booleanType.Y,
                AllowDup = booleanType.Y
            };

            // Same tip folding as in pre-auth: Amount 20.00 with tip 3.00 sends Amt 23.00 and logs
            // Authorize "23.00".
            if (request.TipAmount != decimal.Zero)
            {
                AddTipToRequest(request, requestDictionary);

                block1Type.GratuityAmtInfoSpecified = true;
                block1Type.GratuityAmtInfo = request.TipAmount;
                block1Type.Amt = request.Amount + request.TipAmount;
                requestDictionary.Add("Authorize", string.Format("{0:f2}", request.Amount + request.TipAmount));
            }
            else
            {
                requestDictionary.Add("Authorize", string.Format("{0:f2}", request.Amount));
            }

            if (!string.IsNullOrEmpty(request.CardDetails.CardSwipeInfo.KSN))
            {
                block1Type.CardData.EncryptionData = new EncryptionDataType
                {
                    Version = "03",
                    KSN = Utility.ConvertToBase64(request.CardDetails.CardSwipeInfo.KSN),
                    EncryptedTrackNumber = "2"
                };
            }

            Logging.WriteLogRequestData(requestDictionary);

            var requestTransaction = new PosRequestVer10Transaction
            {
                ItemElementName = ItemChoiceType1.CreditSale,
                Item = new PosCreditSaleReqType
                {
                    Block1 = block1Type
                }
            };


            return requestTransaction;
        }

        /// <summary>
        /// Called only on the nonzero-tip branches. It writes just the logged Gratuity; the caller
        /// sets the typed block's gratuity fields itself.
        /// </summary>
        private static void AddTipToRequest(Payment request, IDictionary<string, object> requestDictionary)
        {
            requestDictionary.Add("Gratuity", string.Format("{0:f2}", request.TipAmount));
        }

        public PosRequestVer10Transaction RefundSaleForEncryptedSwipeData(Payment request)
        {
            // A refund with a parent payment that has a RecordNo goes out as a CreditReturn of
            // Amount against that gateway transaction. Without one, it goes out as a CreditReturn
            // that swipes the card again.
            var isFullRefund = true;

            LogPaymentRequest("RefundSaleForEncryptedSwipeData", request);

            var requestDictionary = CreateTranTypeCredit(request);
            AddMerchantRequiredData(request, requestDictionary);

            requestDictionary.Add("TranCode", "CreditReturn");
            requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
            // Refund amounts may arrive negative; Math.Abs logs them positive, so -12.50 appears
            // as "12.50". Gratuity is logged this way on both branches.
            requestDictionary.Add("Purchase", string.Format("{0:f2}", Math.Abs(request.Amount)));
            requestDictionary.Add("Gratuity", string.Format("{0:f2}", Math.Abs(request.TipAmount)));
            requestDictionary.Add("Frequency", "OneTime");
            // Both checks are needed before reading RecordNo. An empty but non-null RecordNo still
            // takes the parent branch, where long.Parse then throws FormatException.
            if (request.ParentPayment != null && request.ParentPayment.RecordNo != null)
            {
                isFullRefund = false;
            }

            // The swiped-card branch has no AddEncryptedSwipeData call, so CardDetails and
            // CardSwipeInfo are read directly and must be non-null. Only Amount is returned, for
            // example -12.50 becomes Amt 12.50, with no token or partial-auth request.
            if (isFullRefund)
            {
                requestDictionary.Add("RecordNo", "RecordNumberRequested");

                Logging.WriteLogRequestData(requestDictionary);

                var block1Type = new CreditReturnReqBlock1Type
                {
                    CardData = new CardDataType
                    {
                        Item = new CardDataTypeTrackData
                    {
                        method = CardDataTypeTrackDataMethod.swipe,
                        Value = string.IsNullOrEmpty(request.CardDetails.CardSwipeInfo.KSN)
                                ? request.CardDetails.CardSwipeInfo.EncryptedTrack2
                                : Utility.ConvertToBase64(request.CardDetails.CardSwipeInfo.EncryptedTrack2)
                    }
                    },
                    Amt = Math.Abs(request.Amount),
                    AllowDup = booleanType.Y
                };

                // As in sale and pre-auth, encryption data is attached only when a KSN is present.
                if (!string.IsNullOrEmpty(request.CardDetails.CardSwipeInfo.KSN))
                {
                    block1Type.CardData.EncryptionData = new EncryptionDataType
                    {
                        Version = "03",
                        KSN = Utility.ConvertToBase64(request.CardDetails.CardSwipeInfo.KSN),
                        EncryptedTrackNumber = "2"
                    };
                }

                var requestTransaction = new PosRequestVer10Transaction
                {
                    ItemElementName = ItemChoiceType1.CreditReturn,
                    Item = new PosCreditReturnReqType
                    {
                        Block1 = block1Type
                    }
                };

                return requestTransaction;
            }
            else
            {
                // The parent's gateway transaction id names the card, and only Amount is returned
                // of it. The tip is written to the log dictionary only.
                requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);

            // The log entry here carries the parent's RecordNo instead of the
            // RecordNumberRequested marker used on the swiped branch.
            Logging.WriteLogRequestData(requestDictionary);

            // GatewayTxnIdSpecified is set together with the id so that the optional value-type id
            // is emitted in the request.
            var requestTransaction = new PosRequestVer10Transaction
            {
                ItemElementName = ItemChoiceType1.CreditReturn,
                Item = new PosCreditReturnReqType
                    {
                    Block1 = new CreditReturnReqBlock1Type
                    {
                        GatewayTxnId = long.Parse(request.ParentPayment.RecordNo),
                        GatewayTxnIdSpecified = true,
                        Amt = Math.Abs(request.Amount),
                        AllowDup = booleanType.Y
                    }
                }
            };
            return requestTransaction;
            }

        }

        /// <summary>
        /// Voids the parent transaction named by its RecordNo; the typed request carries only that
        /// id, so ParentPayment and a numeric RecordNo are required. The logged Purchase is the
        /// parent's Amount without tip, whereas both sale voids log Amount plus tip.
        /// </summary>
        public PosRequestVer10Transaction VoidAuthReversal(Payment request)
        {
            LogPaymentRequest("VoidAuthReversal", request);

            var requestDictionary = CreateTranTypeCredit(request);
            AddMerchantRequiredData(request, requestDictionary);

            requestDictionary.Add("TranCode", "CreditVoid");
            requestDictionary.Add("RefNo", request.ReferenceCode);
            requestDictionary.Add("Purchase", string.Format("{0:f2}", request.ParentPayment.Amount));
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
            requestDictionary.Add("AuthCode", request.ApprovalCode);

            Logging.WriteLogRequestData(requestDictionary);

            var requestTransaction = new PosRequestVer10Transaction
            {
                ItemElementName = ItemChoiceType1.CreditVoid,
                Item = new PosCreditVoidReqType
                {
                    GatewayTxnId = long.Parse(request.ParentPayment.RecordNo)
                }
            };

            return requestTransaction;
        }

        /// <summary>
        /// Builds the same typed CreditVoid as VoidAuthReversal. Only the logged Purchase differs:
        /// a parent of 20.00 with a 3.00 tip logs "23.00".
        /// </summary>
        public PosRequestVer10Transaction VoidSaleReversal(Payment request)
        {
            LogPaymentRequest("VoidSaleReversal", request);

            var requestDictionary = CreateTranTypeCredit(request);
            AddMerchantRequiredData(request, requestDictionary);

            requestDictionary.Add("TranCode", "CreditVoid");
            requestDictionary.Add("RefNo", request.ReferenceCode);
            requestDictionary.Add("Purchase", string.Format("{0:f2}", request.ParentPayment.Amount + request.ParentPayment.TipAmount));
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
            requestDictionary.Add("AuthCode", request.ApprovalCode);

            Logging.WriteLogRequestData(requestDictionary);

            var requestTransaction = new PosRequestVer10Transaction
            {
                ItemElementName = ItemChoiceType1.CreditVoid,
                Item = new PosCreditVoidReqType
                {
                    GatewayTxnId = long.Parse(request.ParentPayment.RecordNo)
                }
            };
            return requestTransaction;
        }

        /// <summary>
        /// Produces the same log fields and typed request as VoidSaleReversal; only the operation
        /// name in the first log entry differs.
        /// </summary>
        public PosRequestVer10Transaction VoidSale(Payment request)
        {
            LogPaymentRequest("VoidSale", request);

            var requestDictionary = CreateTranTypeCredit(request);
            AddMerchantRequiredData(request, requestDictionary);

            requestDictionary.Add("TranCode", "CreditVoid");
            requestDictionary.Add("RefNo", request.ReferenceCode);
            requestDictionary.Add("Purchase", string.Format("{0:f2}", request.ParentPayment.Amount + request.ParentPayment.TipAmount));
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
            requestDictionary.Add("AuthCode", request.ApprovalCode);

            Logging.WriteLogRequestData(requestDictionary);

            var requestTransaction = new PosRequestVer10Transaction
            {
                ItemElementName = ItemChoiceType1.CreditVoid,
                Item = new PosCreditVoidReqType
                {
                    GatewayTxnId = long.Parse(request.ParentPayment.RecordNo)
                }
            };

            return requestTransaction;
        }

        /// <summary>
        /// Edits the parent transaction's totals. The request's Amount and TipAmount are added to
        /// what remains of the parent after refunds, so they act as changes, not as new totals.
        /// </summary>
        public PosRequestVer10Transaction Adjust(Payment request)
        {
            LogPaymentRequest("Adjust", request);

            var requestDictionary = CreateTranTypeCredit(request);
            AddMerchantRequiredData(request, requestDictionary);

            // The tip is computed first because the new authorised total includes it. Example:
            // remaining amount 50.00 and remaining tip 5.00, with request Amount 0 and TipAmount
            // 4.00, give tip 9.00, Amt 59.00 and logged Purchase "50.00".
            var tipAmount = request.ParentPayment.TipAmountRemainingAfterRefunds + request.TipAmount;
            var amount = request.ParentPayment.AmountRemainingAfterRefunds + request.Amount + tipAmount;

            requestDictionary.Add("TranCode", "CreditTxnEdit");
            requestDictionary.Add("RefNo", request.ReferenceCode);
            requestDictionary.Add("Purchase", string.Format("{0:f2}", request.ParentPayment.AmountRemainingAfterRefunds + request.Amount));
            requestDictionary.Add("Authorize", string.Format("{0:f2}", amount));
            requestDictionary.Add("Gratuity", string.Format("{0:f2}", tipAmount));
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo); 
            requestDictionary.Add("AuthCode", request.ApprovalCode);

            Logging.WriteLogRequestData(requestDictionary);

            var requestTransaction = new PosRequestVer10Transaction
            {
                ItemElementName = ItemChoiceType1.CreditTxnEdit,
                Item = new PosCreditTxnEditReqType
                {
                    GatewayTxnId = long.Parse(request.ParentPayment.RecordNo),
                    AmtSpecified = true,
                    Amt = amount,
                    GratuityAmtInfoSpecified = true,
                    GratuityAmtInfo = tipAmount
                }
            };

            return requestTransaction;
        }

        /// <summary>
        /// Builds a transaction-detail report for a gateway transaction id. There is no Payment,
        /// logging or merchant check, so no PaymentNumber rule applies.
        /// </summary>
        public PosRequestVer10Transaction QuerySaleStatus(Int64 txnId)
        {
            var requestTransaction = new PosRequestVer10Transaction
            {
                ItemElementName = ItemChoiceType1.ReportTxnDetail,
                Item = new PosReportTxnDetailReqType
                {
                    TxnId = txnId
                }
            };

            return requestTransaction;
        }

        /// <summary>
        /// Builds a search that uses only the invoice number as its criterion. Like
        /// QuerySaleStatus, it writes nothing to the log.
        /// </summary>
        public PosRequestVer10Transaction QueryPaymentStatus(string invoiceNo)
        {
            var requestTransaction = new PosRequestVer10Transaction
            {
                ItemElementName = ItemChoiceType1.FindTransactions,
                Item = new FindTransactionsReqType
                {
                    Criteria = new SearchCriteriaType
                    {
                        InvoiceNbr = invoiceNo
                    }
                }
            };

            return requestTransaction;
        }

        #endregion Public Method

        #region Private Method

        /// <summary>
        /// Writes its own log entry ahead of the request's field dictionary. Amounts are written
        /// unformatted, for example "Amount: 20.50, Tip: 0".
        /// </summary>
        private void LogPaymentRequest(string operationDescription, Payment request)
        {
            Logging.WriteLogRequestData(new Dictionary<string, object>
                {
                    {"Operation", operationDescription},
                    {"PaymentId", request.PaymentId},
                    {"CheckId", request.CheckId},
                    {"Amounts", string.Format("Amount: {0}, Tip: {1}", request.Amount, request.TipAmount)},
                });
        }
        
        /// <summary>
        /// Each call returns a new dictionary whose first entry is TranType, so keys never carry
        /// over from one request to the next.
        /// </summary>
        private Dictionary<string, object> CreateTranTypeCredit(Payment request)
        {
            var requestDictionary = new Dictionary<string, object>
                {
                    {"TranType", "Credit"}
                };
            return requestDictionary;
        }

        /// <summary>
        /// AccountSource is "Keyed" only for a keyed entry; any other entry type logs as "Swiped".
        /// The track and KSN are logged as received, without the base64 conversion used in the
        /// typed block.
        /// </summary>
        private static void AddEncryptedSwipeData(Payment request, Dictionary<string, object> requestDictionary)
        {
            if (request.CardDetails == null || request.CardDetails.CardSwipeInfo == null)
            {
                throw new Exception("Card info not available, swipe another card and try again.");
            }

            requestDictionary.Add("AccountSource", request.CardDetails.EnteredHow == EntryType.Keyed ? "Keyed" : "Swiped");
            requestDictionary.Add("EncryptedBlock", request.CardDetails.CardSwipeInfo.EncryptedTrack2);
            requestDictionary.Add("EncryptedKey", request.CardDetails.CardSwipeInfo.KSN);
            requestDictionary.Add("EncryptedFormat", "AES");
        }

        /// <summary>
        /// Used by the sale and pre-auth paths, which ask for a new record number; capture, void
        /// and adjust log the parent's RecordNo instead.
        /// </summary>
        private static void AddOneTimeRecordNumberRequested(Dictionary<string, object> requestDictionary)
        {
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", "RecordNumberRequested");
        }

        /// <summary>
        /// The zero check runs before any key is added, so a payment with no number stops every
        /// Payment-based method at this call. PartialAuth "Allow" is logged for every such
        /// operation, refunds and voids included.
        /// </summary>
        private void AddMerchantRequiredData(Payment request, IDictionary<string, object> requestDictionary)
        {
            if (request.PaymentNumber == 0)
            {
                throw new Exception("Payment cannot be processed, InvoiceNo is 0. Add the payment to the Session before processing.");
            }

            requestDictionary.Add("LicenseId", Header.LicenseId);
            requestDictionary.Add("SiteId", Header.SiteId);
            requestDictionary.Add("DeviceId", Header.DeviceId);
            requestDictionary.Add("UserName", Header.UserName);
            requestDictionary.Add("DeveloperId", Header.DeveloperId);
            requestDictionary.Add("VersionNbr", Header.VersionNbr);
            requestDictionary.Add("InvoiceNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
            requestDictionary.Add("Memo", Memo);
            requestDictionary.Add("PartialAuth", "Allow");
            requestDictionary.Add("OperatorID", OperatorId);
        }
        #endregion Private Method
    }
}
