/*
 * Sends a gift card request through whichever service the shared PaymoverServiceFactory supplies,
 * using the account token given at construction. Any exception is logged by message only and
 * turned into a null return, so null means the send failed.
 */
using log4net;
using System;
using Paygateway;

namespace Renrotec.PaymentProcessor.Adapter.PPI
{
    internal sealed class GiftCardGateway
    {
        private static readonly ILog Log = LogManager.GetLogger("PayMover");

        private readonly string _accountToken;

        public GiftCardGateway(string token)
        {
            _accountToken = token;
        }

        public GiftCardResponse SendTransaction(GiftCardRequest request)
        {
            try
            {
                return PaymoverServiceFactory.CreateInstance().GetService().SendGiftCardTransaction(request, _accountToken);
            }
            catch (Exception x)
            {
                Log.ErrorFormat("GiftCardGateway::SendTransaction Exception Message = {0}", x.Message);
            }

            return null;
        }
    }
}
