/*
 * Queries the payment gateway for the current state of a credit card order and turns the raw
 * gateway response into a CreditCardTransactionQueryResult. GetStatus picks a mapping by
 * transaction type. Each mapping calls Send with a QUERY_PAYMENT request, and Send retries until
 * the gateway returns response code 1 or the attempt limit runs out; the mapping then reads the
 * response's State string. A mapping sets Succeeded to true only when it recognises the State,
 * declined included, so callers read Status and PaymentState for the outcome itself. A null from
 * Send becomes an Unknown result carrying a no-response message.
 */
using System;
using System.Threading;
using Renrotec.PaymentManagement.Enum;
using log4net;
using Paygateway;

namespace Renrotec.PaymentProcessor.Adapter.PPI
{
    internal sealed class CreditCardTransactionQuery
    {
        private static readonly ILog Log = LogManager.GetLogger("PayMover");
        private readonly string token;
        /// <summary>
        /// Attempt limit for Send, three unless the three-argument constructor sets it. A value of
        /// zero or less makes Send skip its loop and return null without contacting the gateway.
        /// </summary>
        private readonly int max = 3;
        /// <summary>
        /// Seconds Send sleeps after each attempt that does not end in response code 1, the last
        /// attempt included.
        /// </summary>
        private readonly int wait = 1;

        public CreditCardTransactionQuery(string account)
        {
            token = account;
        }

        public CreditCardTransactionQuery(string account, int retry, int seconds)
        {
            token = account;
            max = retry;
            wait = seconds;
        }

        /// <summary>
        /// Gets the status for the given a CreditCard transaction id.
        /// </summary>
        /// <param name="orderId">The order id.</param>
        /// <param name="type">The type.</param>
        /// <returns>
        ///   The query result for the specified order id.
        /// </returns>
        public CreditCardTransactionQueryResult GetStatus(string orderId, CreditCardTransactionType type)
        {
            CreditCardTransactionQueryResult status;

            // CashSale and Sale share one mapping, as do VoidAuthorize and VoidSale; any other
            // type is logged and returns Succeeded false without contacting the gateway.
            switch (type)
            {
                case CreditCardTransactionType.Authorize:
                    status = GetPreAuthStatus(orderId);
                    break;

                case CreditCardTransactionType.CashSale:
                case CreditCardTransactionType.Sale:
                    status = GetSaleStatus(orderId);
                    break;

                case CreditCardTransactionType.VoidAuthorize:
                case CreditCardTransactionType.VoidSale:
                    status = GetVoidStatus(orderId);
                    break;

                default:
                    Log.WarnFormat("Unsupported Transaction Type:  {0}", type.ToString());
                    status = new CreditCardTransactionQueryResult() { Succeeded = false };
                    break;
            }

            return status;
        }

        /// <summary>
        /// Maps an authorization query: payment_approved gives Approved with the approval code,
        /// reference id and authorized amount, and payment_declined gives Declined with amount 0.
        /// Anything else, including an empty State, stays Unknown with Succeeded false.
        /// </summary>
        private CreditCardTransactionQueryResult GetPreAuthStatus(string orderId)
        {
            CreditCardTransactionQueryResult status = new CreditCardTransactionQueryResult();
            CreditCardResponse response = Send(orderId, Paygateway.CreditCardRequest.QUERY_PAYMENT);
            if (response != null)
            {

                status.Status = CreditCardTransactionQueryResult.PaymentStatus.Unknown;
                status.Succeeded = false;

                // TimeStampCreated is read as milliseconds since 1970; a non-numeric value makes
                // Int64.Parse throw, and nothing in this class catches it.
                if (!string.IsNullOrEmpty(response.TimeStampCreated))
                    status.TimeStamp = GetTimeFromMilliSeconds(Int64.Parse(response.TimeStampCreated));

                if (!string.IsNullOrEmpty(response.State))
                {
                    switch (response.State)
                    {
                        case "payment_approved":
                            status.Succeeded = true;
                            status.Status = CreditCardTransactionQueryResult.PaymentStatus.Approved;
                            status.BankApprovalCode = response.BankApprovalCode;
                            status.ReferenceId = response.ReferenceId;
                            // decimal.Parse uses the current culture, and Amount keeps its default
                            // when AuthorizedAmount is empty.
                            if (!string.IsNullOrEmpty(response.AuthorizedAmount))
                                status.Amount = decimal.Parse(response.AuthorizedAmount);

                            break;

                        case "payment_declined":
                            status.Succeeded = true;
                            status.Status = CreditCardTransactionQueryResult.PaymentStatus.Declined;
                            status.Amount = 0;

                            break;

                        default:
                            status.Status = CreditCardTransactionQueryResult.PaymentStatus.Unknown;
                            break;
                    }
                }
            }
            else
            {
                status.Message = "No response from payment gateway.";
                status.Status = CreditCardTransactionQueryResult.PaymentStatus.Unknown;
                status.Succeeded = false;
            }

            return status;
        }

        /// <summary>
        /// Unlike the authorization mapping, this one also sets PaymentState: payment_closed is
        /// Settled and payment_deposited is Captured, both Approved with the captured amount, while
        /// payment_declined is Declined. There is no case for payment_approved, so a sale that is
        /// only authorized comes back Unknown.
        /// </summary>
        private CreditCardTransactionQueryResult GetSaleStatus(string orderId)
        {
            CreditCardTransactionQueryResult status = new CreditCardTransactionQueryResult();
            CreditCardResponse response = Send(orderId, Paygateway.CreditCardRequest.QUERY_PAYMENT);
            if (response != null)
            {
                status.Status = CreditCardTransactionQueryResult.PaymentStatus.Unknown;
                status.Succeeded = false;

                if (!string.IsNullOrEmpty(response.TimeStampCreated))
                    status.TimeStamp = GetTimeFromMilliSeconds(Int64.Parse(response.TimeStampCreated));

                if (!string.IsNullOrEmpty(response.State))
                {
                    switch (response.State)
                    {
                        case "payment_closed":
                            status.PaymentState = CreditCardTransactionQueryResult.TransactionState.Settled;
                            status.Status = CreditCardTransactionQueryResult.PaymentStatus.Approved;
                            status.BankApprovalCode = response.BankApprovalCode;
                            status.ReferenceId = response.ReferenceId;
                            status.Succeeded = true;
                            if (!string.IsNullOrEmpty(response.CapturedAmount))
                                status.Amount = decimal.Parse(response.CapturedAmount);

                            break;

                        case "payment_deposited":
                            status.PaymentState = CreditCardTransactionQueryResult.TransactionState.Captured;
                            status.Status = CreditCardTransactionQueryResult.PaymentStatus.Approved;
                            status.BankApprovalCode = response.BankApprovalCode;
                            status.ReferenceId = response.ReferenceId;
                            status.Succeeded = true;
                            if (!string.IsNullOrEmpty(response.CapturedAmount))
                                status.Amount = decimal.Parse(response.CapturedAmount);

                            break;

                        case "payment_declined":
                            status.PaymentState = CreditCardTransactionQueryResult.TransactionState.Declined;
                            status.Status = CreditCardTransactionQueryResult.PaymentStatus.Declined;
                            status.Amount = 0;
                            status.Succeeded = true;

                            break;

                        default:
                            status.Status = CreditCardTransactionQueryResult.PaymentStatus.Unknown;
                            status.Succeeded = false;
                            break;
                    }
                }
            }
            else
            {
                status.Message = "No response from payment gateway.";
                status.Status = CreditCardTransactionQueryResult.PaymentStatus.Unknown;
                status.Succeeded = false;
            }
             
            return status;
        }

        /// <summary>
        /// Only payment_void counts as a finished void and is reported as Approved with amount 0;
        /// every other State, an approved or settled payment included, is Unknown with Succeeded
        /// false.
        /// </summary>
        private CreditCardTransactionQueryResult GetVoidStatus(string orderId)
        {
            CreditCardTransactionQueryResult status = new CreditCardTransactionQueryResult();
            CreditCardResponse response = Send(orderId, Paygateway.CreditCardRequest.QUERY_PAYMENT);
            if (response != null)
            {
                status.Status = CreditCardTransactionQueryResult.PaymentStatus.Unknown;
                status.Succeeded = false;

                if (!string.IsNullOrEmpty(response.TimeStampCreated))
                    status.TimeStamp = GetTimeFromMilliSeconds(Int64.Parse(response.TimeStampCreated));

                if (!string.IsNullOrEmpty(response.State))
                {
                    switch (response.State)
                    {
                        case "payment_void":
                            status.Status = CreditCardTransactionQueryResult.PaymentStatus.Approved;
                            status.Amount = 0;
                            status.Succeeded = true;

                            break;

                        default:
                            status.Status = CreditCardTransactionQueryResult.PaymentStatus.Unknown;
                            status.Succeeded = false;
                            break;
                    }
                }
            }
            else
            {
                status.Message = "No response from payment gateway.";
                status.Status = CreditCardTransactionQueryResult.PaymentStatus.Unknown;
                status.Succeeded = false;
            }

            return status;
        }

        /// <summary>
        /// Sends the query up to max times. Only a response with ResponseCode 1 ends the loop
        /// early; a null response, any other code or an exception moves on to the next attempt.
        /// With max 3 and wait 1, three failing attempts each sleep one second, so the call blocks
        /// about three seconds plus gateway time and then returns null.
        /// </summary>
        private CreditCardResponse Send(string orderId, string type)
        {
            CreditCardResponse response = null;
            int trys = 0;
            bool done = false;

            while (trys < max)
            {
                try
                {
                    Paygateway.CreditCardRequest request = new Paygateway.CreditCardRequest();
                    request.setOrderId(orderId);
                    request.setChargeType(type);

                    Log.Info("---------- ---------- ---------- ---------- ----------");

                    Log.InfoFormat("Query #: {0}", trys);
                    Log.InfoFormat("Charge Type: {0}", request.getChargeType());
                    Log.InfoFormat("Order Id: {0}", request.getOrderId());

                    // The gateway is built from the account token in the payment settings, read
                    // again on every attempt, not from the token passed to the constructor.
                    CreditCardGateway gateway = new CreditCardGateway(PaymoverConfiguration.GetAccountTokenFromCurrentCALSAVO());
                    response = gateway.SendTransaction(request);

                    if (response != null)
                    {
                        // Code 1 is the only value taken as success; done is set before break so
                        // the finally block skips the sleep but still counts the attempt.
                        if (response.ResponseCode == 1)
                        {
                            Log.InfoFormat("Response Code Text: {0}", response.ResponseCodeText);
                            Log.Info("---------- ---------- ---------- ---------- ----------");
                            done = true;
                            break;
                        }
                        else
                        {
                            Log.InfoFormat("Response Code Text: {0}", response.ResponseCodeText);
                        }
                    }

                    continue;
                }
                catch (Exception x)
                {
                    Log.WarnFormat("Retrying ... with Exception Message = {0}", x.Message);
                    continue;
                }
                finally
                {
                    // Runs on every path, break and continue included, so each attempt is counted
                    // exactly once and a sleep follows every attempt that did not succeed.
                    if (!done) Thread.Sleep(1000 * wait);
                    trys += 1;
                }
            }

            // A response that arrived with a code other than 1 on the last attempt is dropped
            // here, so callers get null both for no answer and for a rejected query.
            if (!done)
            {
                Log.Error("PPI PayMover Engine is not responding.");
                response = null;
            }

            return response;
        }

        /// <summary>
        /// Converts Unix-epoch milliseconds to a DateTime; 86,400,000 gives midnight on 2 January
        /// 1970. The result's Kind is Unspecified and no time zone offset is applied.
        /// </summary>
        private static DateTime GetTimeFromMilliSeconds(long elapsed)
        {
            return new DateTime(1970, 01, 01).AddMilliseconds(elapsed);
        }
    }
}
