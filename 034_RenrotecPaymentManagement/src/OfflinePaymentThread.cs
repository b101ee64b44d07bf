/*
 * Runs a dedicated background thread that replays credit card transactions queued while offline,
 * then folds their results back into open user sessions. The constructor subscribes to an
 * observable of credit card managers: the first value releases the worker, and later values
 * replace the manager it uses. Each pass first drains the response queue by post-processing each
 * result and updating the matching session payment or writing it to a file. It then sends each
 * queued request to the processor and moves the result into the response queue. Both queues live
 * in the OfflineCreditCardTransaction singleton. Start must be called after construction, and
 * Dispose cancels the token and joins the thread.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Helpers;
using Renrotec.PaymentManagement.Objects;
using Renrotec.PaymentManagement.OfflineQueue;
using Renrotec.PaymentProcessor;
using Renrotec.SessionManagement;
using log4net;

namespace Renrotec.PaymentManagement
{
    public class OfflinePaymentThread : IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger("Renrotec.PaymentManagement.OfflineQueue");

        /// <summary>
        /// Stamped onto every queued request's payment just before it is sent to the processor.
        /// </summary>
        private readonly Guid _systemDeviceId;

        /// <summary>
        /// Captured once from _cancellationTokenSource. The wait for the first manager, the loop,
        /// both queue passes and the subscription disposal all observe it.
        /// </summary>
        private readonly CancellationToken _cancellationToken;

        private readonly Thread _workerThread;

        private readonly object _threadLock = new object();

        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Completed by the first value from the manager source. TrySetResult lets later values
        /// arrive without throwing.
        /// </summary>
        private readonly TaskCompletionSource<Unit> _start = new TaskCompletionSource<Unit>();

        private readonly ISessionManager _sessionManager;

        /// <summary>
        /// Replaced on every value the source emits. The worker uses whichever instance is current
        /// at each read.
        /// </summary>
        private ICreditCardManager _creditCardManager;

        /// <summary>
        /// Subscribing here means a source that emits immediately has already set the manager and
        /// released _start before Start runs.
        /// </summary>
        public OfflinePaymentThread(IObservable<ICreditCardManager> creditCardManagerSource,
            ISessionManager sessionManager,
            Guid systemDeviceId)
        {
            _cancellationToken = _cancellationTokenSource.Token;
            _systemDeviceId = systemDeviceId;
            _sessionManager = sessionManager;
            _workerThread = new Thread(WorkerLoop);
            var d = creditCardManagerSource.Subscribe(val =>
            {
                _creditCardManager = val;
                _start.TrySetResult(Unit.Default);
            });
            // Dispose the subscription on thread cancel
            _cancellationToken.Register(d.Dispose);
        }

        /// <summary>
        /// The thread starts but does no queue work until the manager source has produced a value.
        /// </summary>
        public void Start()
        {
            Log.Debug("Offline payment manager initialized");
            _workerThread.Start();
        }

        /// <summary>
        /// Cancelling wakes both the wait on _start and the two-second pause. Join then blocks
        /// until the current item's pass notices the token and WorkerLoop returns.
        /// </summary>
        public void Dispose()
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _workerThread.Join();
        }

        /// <summary>
        /// Per-item failures are caught inside both queue passes. Only an exception outside them
        /// ends the thread, and it is logged first.
        /// </summary>
        private void WorkerLoop()
        {
            try
            {
                lock (_threadLock)
                {
                    try
                    {
                        // Throws OperationCanceledException if Dispose runs before any manager
                        // arrives; the return then ends the thread quietly.
                        _start.Task.Wait(_cancellationToken);
                    }
                    catch (OperationCanceledException)
                    {
                        return;
                    }
                    // Responses are handled before requests, so a response produced in this pass
                    // is post-processed on the next pass, roughly two seconds later.
                    while (!_cancellationToken.IsCancellationRequested)
                    {
                        ProcessResponseQueue(_cancellationToken);
                        ProcessRequestQueueAsync(_cancellationToken).Wait();
                        // Returns early when the token is cancelled, so shutdown does not wait out
                        // the full 2000 ms.
                        _cancellationToken.WaitHandle.WaitOne(2000);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Offline payment thread terminating due to unhandled exception.", e);
            }
        }

        private async Task ProcessRequestQueueAsync(CancellationToken cancellationToken)
        {
            // When the controller is not actionable, requests stay queued untouched for the next
            // pass.
            if (!_creditCardManager.IsActionableCreditCardController())
            {
                // Exit early. We can't process requests if we don't have an actionable controller.
                return;
            }

            // ToList takes a snapshot so DequeueRequest inside the loop does not alter the
            // collection being enumerated. The Where filter is evaluated per item, so if the
            // network drops mid-pass, the remaining requests are skipped rather than sent.
            foreach (var paymentRequest in OfflineCreditCardTransaction.Instance.RequestQueue.ToList()
                .Where(payment => _creditCardManager.ConfiguredCreditCardController.PaymentNetworkAvailable))
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                try
                {
                    // The parent's response may still be waiting in the response queue. In that
                    // case its approval code, record number, sequence number, notes and process
                    // data are copied into this request before sending.
                    if (OfflineCreditCardTransaction.Instance.HasQueuedParentPaymentResponse(paymentRequest))
                    {
                        Log.DebugFormat("Parent Payment was detected in response queue, request will be updated with parent from response queue for paymentId:{0} originalPaymentId:{1} transactionType:{2} ", paymentRequest.Payment.PaymentId, paymentRequest.OriginalPaymentId, paymentRequest.CreditCardTransactionType);
                        var queuedResponse =
                            OfflineCreditCardTransaction.Instance.GetQueuedParentPaymentResponse(paymentRequest);
                        UpdatePaymentFromParent(paymentRequest.Payment,
                            queuedResponse.CreditCardPaymentResponse.PaymentInfo);
                    }

                    Log.DebugFormat("Attempting to process payment for paymentId:{0} originalPaymentId:{1} checkId:{2} transactionType:{3}",
                        paymentRequest.Payment.PaymentId, paymentRequest.OriginalPaymentId,
                        paymentRequest.Payment.CheckId,
                        paymentRequest.CreditCardTransactionType);
                    // The request is always sent under the system device id, whatever device
                    // originally queued it.
                    paymentRequest.Payment.DeviceId = _systemDeviceId;
                    var paymentResponse =
                        await ProcessCreditCardPaymentAsync(_creditCardManager.ConfiguredCreditCardController,
                            paymentRequest);
                    // Swipe data is stripped before the response is stored in the queue.
                    ClearEncryptedCardData(paymentResponse.PaymentInfo);
                    Log.DebugFormat("Payment processed and put in response queue. Response.Succeded = {0} for paymentId: {1}", paymentResponse.Succeeded, paymentRequest.Payment.PaymentId);
                    // The response is keyed by OriginalPaymentId, the same key used to dequeue the
                    // request next. If any earlier step throws, the request stays queued and is
                    // retried on the next pass.
                    OfflineCreditCardTransaction.Instance.QueueResponse(new QueuedPaymentResponse
                    {
                        CreditCardPaymentResponse = paymentResponse,
                        OriginalPaymentId = paymentRequest.OriginalPaymentId
                    });
                    OfflineCreditCardTransaction.Instance.DequeueRequest(paymentRequest.OriginalPaymentId);
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        /// <summary>
        /// Every queued response is removed after handling, whether or not a session was found. A
        /// response whose handling throws stays queued and is retried on the next pass.
        /// </summary>
        private void ProcessResponseQueue(CancellationToken cancellationToken)
        {
            var systemId = SystemSettings.RenrotecSystemUserId;

            // Loop through all recovered payment responses
            foreach (var queuedResponse in OfflineCreditCardTransaction.Instance.ResponseQueue.ToList())
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                try
                {
                    Log.Debug("Attempting to run post processing for payment response");
                    // Post-processing runs before the session update, so it sees the processor's
                    // response rather than the merged session payment.
                    PaymentPostProcessing.ProcessCreditCardPaymentResult(
                        queuedResponse.CreditCardPaymentResponse, _sessionManager, _creditCardManager, false, true);

                    Log.DebugFormat(
                        "Attempting to put recovered payment into original payment for originalPaymentId:{0} checkId:{1}",
                        queuedResponse.OriginalPaymentId,
                        queuedResponse.CreditCardPaymentResponse.PaymentInfo.CheckId);
                    // A false result means either the session or the original payment was not
                    // found. The response is then kept in an individual file instead of being
                    // lost.
                    if (!UpdateSessionWithRecoveredPayment(_sessionManager, queuedResponse, systemId))
                    {
                        // We didn't find the original payment in a session. Write the response to a local file
                        Log.WarnFormat("Original session could not be updated with offline payment response. PaymentId = {0}, SessionId = {1}",
                            queuedResponse.OriginalPaymentId,
                            queuedResponse.CreditCardPaymentResponse.PaymentInfo.SessionId);
                        OfflineCreditCardTransaction.Instance.WriteRecoveredPaymentResponseToIndividualFile(queuedResponse);
                    }

                    OfflineCreditCardTransaction.Instance.DequeueResponse(queuedResponse.OriginalPaymentId);
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        /// <summary>
        /// Looks for the session by the SessionId carried in the processor's PaymentInfo. It
        /// returns true only when both that session and the payment under OriginalPaymentId exist.
        /// SingleOrDefault throws if two sessions share the id, and the caller's catch then leaves
        /// the response queued.
        /// </summary>
        private static bool UpdateSessionWithRecoveredPayment(ISessionManager sessionManager,
            QueuedPaymentResponse response,
            Guid systemId)
        {
            var sessionId = response.CreditCardPaymentResponse.PaymentInfo.SessionId;
            var userSession = sessionManager.GetUserSessions(true, true, true, true)
                .SingleOrDefault(u => u.SessionId == sessionId);
            if (userSession != null)
            {
                var originalPayment = userSession.GetPayment(response.OriginalPaymentId);
                if (originalPayment != null)
                {
                    UpdateSessionPaymentFromRecoveredPayment(response, originalPayment, userSession);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// After the copy, the parent is flagged OfflineSafeToArchive because its data now also
        /// travels with the child request.
        /// </summary>
        private void UpdatePaymentFromParent(Payment payment, Payment parentPayment)
        {
            // Cannot serialize an object referencing itself. So set ref id.
            payment.ParentPaymentId = parentPayment.PaymentId;
            payment.ParentPayment = parentPayment;
            payment.SequenceNumber = parentPayment.SequenceNumber;
            payment.ApprovalCode = parentPayment.ApprovalCode;
            payment.Notes = parentPayment.Notes;
            payment.RecordNo = parentPayment.RecordNo;
            payment.ProcessData = parentPayment.ProcessData;
            parentPayment.OfflineSafeToArchive = true;
        }

        /// <summary>
        /// Builds the replacement from the processor's PaymentInfo but keeps the original's
        /// PaymentId, ParentPaymentId and offline fields, so UpdatePayment replaces the same entry
        /// in the session.
        /// </summary>
        private static void UpdateSessionPaymentFromRecoveredPayment(IQueuedPaymentResponse queuedPaymentResponse, Payment originalPayment, UserSession userSession)
        {
            Log.DebugFormat("Original payment was found and recovered payment was set to payment response for originalPaymentId:{0} checkId:{1}", queuedPaymentResponse.OriginalPaymentId, queuedPaymentResponse.CreditCardPaymentResponse.PaymentInfo.CheckId);
            var newPayment = queuedPaymentResponse.CreditCardPaymentResponse.PaymentInfo.CreatePayment();
            newPayment.PaymentId = originalPayment.PaymentId;
            newPayment.ParentPaymentId = originalPayment.ParentPaymentId;

            newPayment.Offline = originalPayment.Offline;
            newPayment.OfflineQueuedPaymentId = originalPayment.OfflineQueuedPaymentId;
            // Set the offline recovered payment object with the one we recovered
            newPayment.OfflineRecoveredPayment = queuedPaymentResponse.CreditCardPaymentResponse.PaymentInfo;
            // Set the offline approval object with the payment object that was queued before contacting the processor
            newPayment.OfflineApproval = originalPayment.CreatePayment();
            // The snapshot of the original gets an empty id so it does not carry the same
            // PaymentId as the payment it is attached to.
            newPayment.OfflineApproval.PaymentId = Guid.Empty;

            // When the payment is approved we update Amount and Tip with the Amount and Tip that were approved by the processor
            // When not approved we revert to the amount that was originally requested
            if (queuedPaymentResponse.CreditCardPaymentResponse.PaymentInfo.PaymentStatus != AuthorizationStatus.Approved)
            {
                // Example: a request for 50.00 with a 5.00 tip that comes back with any status
                // other than Approved ends up with Amount 50.00 and TipAmount 5.00 again.
                newPayment.Amount = originalPayment.Amount;
                newPayment.TipAmount = originalPayment.TipAmount;
            }
            userSession.UpdatePayment(newPayment);
        }

        /// <summary>
        /// Has no effect when CardDetails or its swipe info is already null.
        /// </summary>
        private void ClearEncryptedCardData(Payment payment)
        {
            if (payment.CardDetails?.CardSwipeInfo != null)
            {
                payment.CardDetails.CardSwipeInfo = null;
            }
        }

        /// <summary>
        /// Only authorize, void, capture and sale can be replayed. Any other type throws here
        /// synchronously, inside the caller's try, so that request is logged and stays queued,
        /// failing again on each pass.
        /// </summary>
        private Task<CreditCardPaymentResponse> ProcessCreditCardPaymentAsync(ICreditCardWebServices controller,
            QueuedPaymentRequest paymentRequest)
        {
            var transactionType = paymentRequest.CreditCardTransactionType;
            switch (transactionType)
            {
                case CreditCardTransactionType.Authorize:
                    return controller.AuthorizeAsync(paymentRequest.Payment);

                case CreditCardTransactionType.Void:
                    return controller.VoidAuthorizationAsync(paymentRequest.Payment);

                case CreditCardTransactionType.Capture:
                    return controller.CaptureAsync(paymentRequest.Payment);

                case CreditCardTransactionType.Sale:
                    return controller.SaleAsync(paymentRequest.Payment);

                default:
                    throw new NotSupportedException(String.Format("Transaction type {0} cannot be processed offline.", transactionType));
            }
        }
    }
}
