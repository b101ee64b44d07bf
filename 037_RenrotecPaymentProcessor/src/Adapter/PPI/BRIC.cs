/*
 * Maps how a card was entered to a numeric transaction code, and sends credit card requests
 * through a service obtained from PaymoverServiceFactory, using an account token fixed at
 * construction. Send failures are logged and come back as null.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using RestSharp;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.Models;
using log4net;
using Renrotec.Common.Utilities;

namespace Renrotec.PaymentProcessor.Adapter.PPI
{
    public class Helper
    {
        /// <summary>
        /// For example, Swiped gives 5, Manually 6, Ecommerce 7 and ContactlessSwiped 9; any other
        /// value throws NotSupportedException, so a new entry type must get a case here.
        /// </summary>
        public static int GetTransactionCode(EntryType enteredHow)
        {
            int transactionCode = 7;
            switch (enteredHow)
            {
                case EntryType.Swiped:
                    transactionCode = 5;
                    break;
                case EntryType.Manually:
                    transactionCode = 6;
                    break;
                case EntryType.Ecommerce:
                    transactionCode = 7;
                    break;
                case EntryType.ContactlessSwiped:
                    transactionCode = 9;
                    break;
                default:
                    throw new NotSupportedException("EnteredHow: " + enteredHow);
            }

            return transactionCode;
        }
    }

    internal sealed class CreditCardGateway
    {
        private static readonly ILog Log = LogManager.GetLogger("PayMover");

        /// <summary>
        /// Set once in the constructor and passed with every request this gateway sends.
        /// </summary>
        private readonly string _accountToken;

        public CreditCardGateway(string token)
        {
            _accountToken = token;
        }

        public CreditCardResponse SendTransaction(Paygateway.CreditCardRequest request)
        {
            // A fresh factory is created on each call. Any exception, from the factory or the
            // send, is logged by message only, so callers get null instead of an exception and
            // must check for it.
            try
            {
                var paymoverServiceFactory = PaymoverServiceFactory.CreateInstance();
                return paymoverServiceFactory.GetService().SendCreditCardTransaction(request, _accountToken);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("CreditCardGateway::SendTransaction Exception Message = {0}", ex.Message);
                return null;
            }
        }
    }

}
