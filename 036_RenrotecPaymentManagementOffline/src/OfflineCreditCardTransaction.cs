/*
 * Keeps a saved queue of card payment requests waiting to be sent and a queue of responses. Both
 * lists belong to the OfflineQueueRepository singleton, and this class takes them by reference
 * when the lazy Instance is first built. Each change made here happens under one lock and is
 * followed by OfflineQueueRepository.Instance.Save, which writes the whole repository to disk.
 * Entries in both queues are found by OriginalPaymentId, the key that QueueRequest records and
 * that the dequeue and update methods search on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Helpers;
using log4net;

namespace Renrotec.PaymentManagement.OfflineQueue
{
    public class OfflineCreditCardTransaction
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// These are the same list instances that the repository serializes in Save, so adding or
        /// removing entries here changes what the next save writes.
        /// </summary>
        private readonly List<QueuedPaymentRequest> _requestQueue;
        private readonly List<QueuedPaymentResponse> _responseQueue;

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the instance once, even when several threads
        /// ask for it at the same time, and building it also loads the repository from disk.
        /// </summary>
        private static readonly Lazy<OfflineCreditCardTransaction> SingletonLazy = new Lazy<OfflineCreditCardTransaction>(() => new OfflineCreditCardTransaction());

        public static OfflineCreditCardTransaction Instance { get { return SingletonLazy.Value; } }

        /// <summary>
        /// Guards both queues for every method in this class, but the RequestQueue and
        /// ResponseQueue getters return the live lists without taking it.
        /// </summary>
        private readonly object _threadLock = new object();

        private OfflineCreditCardTransaction()
        {
            Log.Debug("Class initialized");

            _requestQueue = OfflineQueueRepository.Instance.QueuedPaymentRequests;
            _responseQueue = OfflineQueueRepository.Instance.QueuedPaymentResponses;
        }

        public List<QueuedPaymentRequest> RequestQueue
        {
            get { return _requestQueue; }
        }

        public List<QueuedPaymentResponse> ResponseQueue
        {
            get { return _responseQueue; }
        }

        /// <summary>
        /// Reads both queue lengths under the lock; for example, 2 waiting requests and 1 held
        /// response give 3.
        /// </summary>
        public int TransactionCount
        {
            get
            {
                int total;
                lock (_threadLock)
                {
                    total = RequestQueue.Count + ResponseQueue.Count;
                }
                return total;
            }
        }

        /// <summary>
        /// Adds Amount plus TipAmount for every entry in both queues, whatever its transaction
        /// type, and counts zero for an entry with no payment data. For example, a request of 20.00
        /// with a 3.00 tip plus a response of 10.00 with no tip gives 33.00.
        /// </summary>
        public Decimal DollarAmount
        {
            get
            {
                decimal total = 0;
                lock (_threadLock)
                {
                    if (RequestQueue.Any())
                    {
                        total += RequestQueue.ToList().Sum(
                            queuedPayment => queuedPayment.Payment != null
                                ? queuedPayment.Payment.Amount + queuedPayment.Payment.TipAmount
                                : decimal.Zero);
                    }
                    if (ResponseQueue.Any())
                    {
                        total += ResponseQueue.Sum(
                            queuedPayment => queuedPayment.CreditCardPaymentResponse.PaymentInfo != null
                                ? queuedPayment.CreditCardPaymentResponse.PaymentInfo.Amount + queuedPayment.CreditCardPaymentResponse.PaymentInfo.TipAmount
                                : decimal.Zero);
                    }
                }
                return total;
            }
        }

        /// <summary>
        /// Adds a payment to the request queue and returns the PaymentId of the queued entry. For a
        /// follow-up to a payment that is still queued, it removes that parent request instead and
        /// returns Guid.Empty.
        /// </summary>
        public Guid QueueRequest(Payment payment, CreditCardTransactionType creditCardTransactionType)
        {
            Log.DebugFormat("Attempting to queue request for paymentId:{0} creditCardTransactionType:{1}", payment.PaymentId, creditCardTransactionType);
            lock (_threadLock)
            {
                // Only these four transaction types can cancel a queued parent; any other type is
                // always appended.
                if (creditCardTransactionType == CreditCardTransactionType.RETURN ||
                    creditCardTransactionType == CreditCardTransactionType.VOID ||
                    creditCardTransactionType == CreditCardTransactionType.VOID_RETURN ||
                    creditCardTransactionType == CreditCardTransactionType.TIP_ADJUSTMENT)
                {
                    // Looks for a queued request whose OriginalPaymentId equals this payment's
                    // ParentPaymentId. For example, a VOID whose parent was queued and never sent
                    // removes that request, and the void itself is not queued.
                    if (RequestQueue.Any() && RequestQueue.Any(o => payment.ParentPaymentId.HasValue && o.OriginalPaymentId == payment.ParentPaymentId.Value))
                    {
                        if (payment.ParentPaymentId != null)
                        {
                            // DequeueRequest takes the same lock again, which works because .NET
                            // monitors are re-entrant on the thread that owns them. It also saves
                            // after removing, so the Save below writes a second time.
                            DequeueRequest((Guid)payment.ParentPaymentId);
                            OfflineQueueRepository.Instance.Save();
                            return Guid.Empty;
                        }
                    }
                }
                // The queued entry holds the object from Clone.CreatePayment with a fresh
                // PaymentId, and that id is what the caller gets back. OriginalPaymentId takes
                // payment.PaymentId as read when the entry is built, and later lookups match on
                // that value.
                var newPayment = Clone.CreatePayment(payment);
                newPayment.PaymentId = Guid.NewGuid();
                Log.DebugFormat("Adding to request queue for paymentId:{0} creditCardTransactionType:{1}", payment.PaymentId, creditCardTransactionType);
                _requestQueue.Add(new QueuedPaymentRequest
                {
                    OriginalPaymentId = payment.PaymentId,
                    Payment = newPayment,
                    CreditCardTransactionType = creditCardTransactionType
                });
                OfflineQueueRepository.Instance.Save();
                return newPayment.PaymentId;
            }
        }

        /// <summary>
        /// Removes the first request whose OriginalPaymentId matches, then saves; an unknown id
        /// changes nothing and writes no file.
        /// </summary>
        public void DequeueRequest(Guid originalPaymentId)
        {
            Log.DebugFormat("Attempting to Dequeue request for originalPaymentId:{0}", originalPaymentId);
            lock (_threadLock)
            {
                if (_requestQueue != null)
                {
                    var queuedPaymentRequest = _requestQueue.FirstOrDefault(o => o.OriginalPaymentId == originalPaymentId);
                    if (queuedPaymentRequest != null)
                    {
                        Log.DebugFormat("Removing request for originalPaymentId:{0}", originalPaymentId);
                        _requestQueue.Remove(queuedPaymentRequest);
                        OfflineQueueRepository.Instance.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Appends without checking for an existing entry with the same OriginalPaymentId, so
        /// DequeueResponse removes only the first of any duplicates.
        /// </summary>
        public void QueueResponse(QueuedPaymentResponse queuedPaymentResponse)
        {
            Log.DebugFormat("Attempting to Queue response for originalPaymentId:{0}", queuedPaymentResponse.OriginalPaymentId);
            lock (_threadLock)
            {
                Log.DebugFormat("Adding response for originalPaymentId:{0}", queuedPaymentResponse.OriginalPaymentId);
                _responseQueue.Add(queuedPaymentResponse);
                OfflineQueueRepository.Instance.Save();
            }
        }

        /// <summary>
        /// Works like DequeueRequest on the response queue: it removes the first match and saves,
        /// and does not save when nothing matches.
        /// </summary>
        public void DequeueResponse(Guid originalPaymentId)
        {
            Log.DebugFormat("Attempting to Dequeue response for originalPaymentId:{0}", originalPaymentId);
            lock (_threadLock)
            {
                if (_responseQueue != null)
                {
                    var queuedPaymentResponse = _responseQueue.FirstOrDefault(o => o.OriginalPaymentId == originalPaymentId);
                    if (queuedPaymentResponse != null)
                    {
                        Log.DebugFormat("Removing response for originalPaymentId:{0}", originalPaymentId);
                        _responseQueue.Remove(queuedPaymentResponse);
                        OfflineQueueRepository.Instance.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Passes the response to the repository's per-response archive file while holding this
        /// class's lock; neither queue is changed.
        /// </summary>
        public void WriteRecoveredPaymentResponseToIndividualFile(QueuedPaymentResponse queuedPaymentResponse)
        {
            Log.DebugFormat("Attempting to Archive recoverd payment for originalPaymentId:{0}", queuedPaymentResponse.OriginalPaymentId);
            lock (_threadLock)
            {
                Log.DebugFormat("Archiving recoverd payment for originalPaymentId:{0}", queuedPaymentResponse.OriginalPaymentId);
                OfflineQueueRepository.Instance.WriteResponseToIndividualFile(queuedPaymentResponse);
            }
        }

        /// <summary>
        /// Matches the parent payment's PaymentId against each response's OriginalPaymentId. If the
        /// request has no ParentPayment, the Where filter drops every response, so the result is
        /// false.
        /// </summary>
        public bool HasQueuedParentPaymentResponse(QueuedPaymentRequest queuedPaymentRequest)
        {
            lock (_threadLock)
            {
                return ResponseQueue.Where(o => queuedPaymentRequest.Payment.ParentPayment != null)
                    .Any(o => o.OriginalPaymentId == queuedPaymentRequest.Payment.ParentPayment.PaymentId);
            }
        }

        /// <summary>
        /// Uses the same match as HasQueuedParentPaymentResponse and returns the first matching
        /// response, or null when there is none or the request has no ParentPayment.
        /// </summary>
        public QueuedPaymentResponse GetQueuedParentPaymentResponse(QueuedPaymentRequest queuedPaymentRequest)
        {
            lock (_threadLock)
            {
                return ResponseQueue.Where(o => queuedPaymentRequest.Payment.ParentPayment != null)
                    .FirstOrDefault(o => o.OriginalPaymentId == queuedPaymentRequest.Payment.ParentPayment.PaymentId);
            }
        }

        /// <summary>
        /// Sets TipAmount on the payment of the first request with this OriginalPaymentId, then
        /// saves. When no request matches, nothing changes and nothing is saved. Any exception is
        /// logged and rethrown.
        /// </summary>
        public void UpdateTipAmountForPaymentRequest(Guid originalPaymentId, decimal tipAmount)
        {
            Log.DebugFormat("Attempting to Update Tip for payment in request queue tipAmount:{0} originalPaymentId:{1}", tipAmount, originalPaymentId);
            lock (_threadLock)
            {
                try
                {
                    if (RequestQueue != null && RequestQueue.Any(o => o.OriginalPaymentId == originalPaymentId))
                    {
                        Log.DebugFormat("Updating Tip for payment in request queue tipAmount:{0} originalPaymentId:{1}", tipAmount, originalPaymentId);
                        RequestQueue.First(o => o.OriginalPaymentId == originalPaymentId).Payment.TipAmount = tipAmount;
                        OfflineQueueRepository.Instance.Save();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Works like UpdateTipAmountForPaymentRequest but overwrites Amount, so DollarAmount
        /// includes the new charge after the call.
        /// </summary>
        public void UpdateChargeAmountForPaymentRequest(Guid originalPaymentId, decimal chargeAmount)
        {
            Log.DebugFormat("Attempting to Update Charge for payment in request queue chargeAmount:{0} originalPaymentId:{1}", chargeAmount, originalPaymentId);
            lock (_threadLock)
            {
                try
                {
                    if (RequestQueue != null && RequestQueue.Any(o => o.OriginalPaymentId == originalPaymentId))
                    {
                        Log.DebugFormat("Updating Charge for payment in request queue chargeAmount:{0} originalPaymentId:{1}", chargeAmount, originalPaymentId);
                        RequestQueue.First(o => o.OriginalPaymentId == originalPaymentId).Payment.Amount = chargeAmount;
                        OfflineQueueRepository.Instance.Save();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    throw;
                }
            }
        }
    }
}
