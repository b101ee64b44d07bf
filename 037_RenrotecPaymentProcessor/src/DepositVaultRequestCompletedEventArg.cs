/*
 * Event arguments that carry one deposit vault response, which is set in the constructor and then
 * exposed only through a read-only property.
 */
using System;

namespace Renrotec.PaymentProcessor
{
    public class DepositVaultRequestCompletedEventArg : EventArgs
    {
        private readonly DepositVaultResponse response;

        public DepositVaultResponse ResponseInfo { get { return response; } }

        public DepositVaultRequestCompletedEventArg(DepositVaultResponse r)
        {
            response = r;
        }
    }
}
