/*
 * Finds gift card handlers by sending device, card number range, or payment; the range lookup
 * returns a Result with a string error rather than Maybe.
 */
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Payments;
using System;
using CyvoFen.Toolbox;

namespace Renrotec.PaymentProcessor
{
    public interface IGiftCardControllerFactory
    {
        Maybe<IExternalCardReader> GetExternalCardSwipe(Guid sendingDeviceId);

        Result<IGiftCardController, String> GetControllerForBinRange(Guid sendingDeviceId, string maskedOrFullCardNumber);

        Maybe<IGiftCardController> GetControllerForPayment(Payment payment); 
    }
}
