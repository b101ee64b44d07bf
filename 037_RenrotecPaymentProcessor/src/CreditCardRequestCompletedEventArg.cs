/*
 * Event arguments that carry one completed credit card response, which is set in the constructor
 * and then exposed only through a read-only property.
 */
using System;
using Renrotec.PaymentManagement.Objects;

namespace Renrotec.PaymentProcessor
{
    public class CreditCardRequestCompletedEventArg : EventArgs
    {
        private readonly CreditCardResponse response;

        public CreditCardResponse ResponseInfo { get { return response; } }

        public CreditCardRequestCompletedEventArg(CreditCardResponse r)
        {
            response = r;
        }
    }
}
