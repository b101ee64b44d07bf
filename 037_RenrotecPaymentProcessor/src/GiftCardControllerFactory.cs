/*
 * Chooses the gift card controller for a card number by testing it against the BIN range regex of
 * each configured gift card processor. It then builds the controller that matches the processor
 * kind: PPI from the Open Edge token and URL, a PAX terminal for the sending device, Slipstream,
 * or the data service. A payment is resolved through its parent payment's device and card when it
 * has a parent. A separate path maps a sending device straight to a PAX card reader. Every PAX
 * client is built on PaymentControllerFactory's shared HTTP client. Card numbers are masked before
 * they are logged.
 */
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentProcessor.Adapter.GARNOVO;
using Renrotec.PaymentProcessor.Adapter.PAX;
using Renrotec.PaymentProcessor.Adapter.PPI;
using Renrotec.PaymentProcessor.Adapter.Slipstream;
using log4net;
using System;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using CyvoFen.Toolbox;

namespace Renrotec.PaymentProcessor
{
    public class GiftCardControllerFactory : IGiftCardControllerFactory
    {
        private const string SIMULATOR = "ppisimulator";
        static readonly ILog Log = LogManager.GetLogger("Giftcard");

        private readonly OrderEntryConfiguration _configuration;

        public GiftCardControllerFactory(OrderEntryConfiguration configuration)
        {
            _configuration = configuration;
        }

        public Maybe<IExternalCardReader> GetExternalCardSwipe(Guid sendingDeviceId)
        {
            Log.DebugFormat("Calling GetExternalCardSwipe: sendingDeviceId={0}", sendingDeviceId);
            Device sendingDevice;
            // Both lookups must succeed and the terminal must be a PaymentHTTPDevice. Any other
            // terminal type falls through to the empty result.
            if (_configuration.Hardware.Devices.TryGetValue(sendingDeviceId, out sendingDevice)
                && sendingDevice.PaymentDeviceId != null)
            {
                Renrotec.DAL.DTO.Interface.IPaymentDevice paymentTerminal;
                if (_configuration.Hardware.PaymentTerminals.TryGetValue(sendingDevice.PaymentDeviceId.Value, out paymentTerminal)
                    && paymentTerminal is PaymentHTTPDevice)
                {
                    return GetPaxClient((PaymentHTTPDevice)paymentTerminal);
                }
            }

            return default(Maybe<IExternalCardReader>);
        }

        public Result<IGiftCardController, string> GetControllerForBinRange(Guid sendingDeviceId, string maskedOrFullCardNumber)
        {
            // Logging comes before validation, so a blank number is logged as "****" and then
            // rejected.
            Log.DebugFormat("Calling GetControllerForBinRange: sendingDeviceId={0}, maskedOrFullCardNumber={1}", sendingDeviceId, MaskCardNumber(maskedOrFullCardNumber));
            if (string.IsNullOrWhiteSpace(maskedOrFullCardNumber))
            {
                throw new ArgumentException("maskedOrFullCardNumber");
            }

            // A processor qualifies only when it supports gift cards and its regex matches either
            // the whole input or the part before the first '='. For "6012345678=2512", both
            // "6012345678=2512" and "6012345678" are tried. A processor with no regex never
            // matches.
            var matchingProcessor =
                from p in _configuration.SystemSettings.Payment.CardProcessors
                where p.SupportedCardTypes.HasFlag(SupportedCardType.GiftCard)
                where (p.BINRangeRegex?.IsMatch(maskedOrFullCardNumber) ?? false)
                || (p.BINRangeRegex?.IsMatch(
                    maskedOrFullCardNumber?.Split('=').FirstOrDefault()) ?? false)
                select p;
            var matches = matchingProcessor.ToList();

            // No match comes back as an error string through the Result conversion. More than one
            // match is a configuration conflict, so it throws and lists every matching processor.
            if (matches.Count == 0)
            {
                return "Card number does not match any gift card processors.";
            }
            else if (matches.Count > 1)
            {
                var csv = string.Join(", ", matches.Select(p => p.Processor.ToString()));
                throw new InvalidOperationException($"Card number matches multiple gift card processors: {csv}.");
            }
            else
            {
                var match = matches[0];
                // All three GARNOVO variants share the data-service controller. IDTech is served
                // by the PAX terminal tied to the sending device.
                switch (match.Processor)
                {
                    case CardProcessors.PPI:
                        return GetPPIGiftCardController();
                    case CardProcessors.IDTech:
                        return GetPaxGiftCardTerminal(sendingDeviceId);
                    case CardProcessors.CloudGC:
                        return GetSlipstreamGiftCardController();
                    case CardProcessors.GARNOVO:
                    case CardProcessors.GARNOVOPax:
                    case CardProcessors.GARNOVOSquare:
                        return GetDataServiceGiftCardController();
                    default:
                        return $"Unknown gift card processor: {match.Processor.ToString()}";
                }
            }
        }

        public Maybe<IGiftCardController> GetControllerForPayment(Payment payment)
        {
            Log.DebugFormat("Calling GetControllerForPayment: paymentDeviceId={0}", payment.DeviceId);
            // A child payment uses the device and card number of its parent payment. Each value
            // falls back to the payment's own only when the parent, or the parent's value, is
            // missing.
            var sendingDeviceId = payment.ParentPayment?.DeviceId ?? payment.DeviceId;
            var cardNumber = payment.ParentPayment?.CardDetails?.CardNumber ?? payment.CardDetails?.CardNumber;
            if (string.IsNullOrWhiteSpace(cardNumber))
            {
                throw new InvalidOperationException("Card number is not available on payment.");
            }

            // A card that matches several processors still throws here, as in
            // GetControllerForBinRange.
            return GetControllerForBinRange(sendingDeviceId, cardNumber)
                .ToMaybe();
        }

        private Result<IGiftCardController, string> GetPPIGiftCardController()
        {
            // The token is checked first, so a missing token reports the token error even when the
            // URL is missing too. The controller is built only when both values are present.
            return _configuration.SystemSettings.Payment.OpenEdgeToken
                .ToResultWithError("Missing token for Open Edge gift card processor.")
                .SelectMany(token =>
                    _configuration.SystemSettings.Payment.OpenEdgeWebServiceUrl
                    .ToResultWithError("Missing URL for Open Edge gift card processor."),
                    (token, url) => (IGiftCardController)new PPIGiftCardController(token, url));
        }

        private Result<IGiftCardController, string> GetDataServiceGiftCardController()
        {
            return new DataServiceGiftCardController(_configuration);
        }

        private Result<IGiftCardController, string> GetSlipstreamGiftCardController()
        {
            return new SlipstreamGiftCardController(_configuration);
        }

        private Result<IGiftCardController, string> GetPaxGiftCardTerminal(Guid deviceId)
        {
            Log.DebugFormat("Calling GetPaxGiftCardTerminal: deviceId={0}", deviceId);
            Device device;
            // The checks run in order, each with its own message: unknown device, no terminal id,
            // unknown terminal id, and a terminal that is not an HTTP device.
            if (!_configuration.Hardware.Devices.TryGetValue(deviceId, out device))
            {
                return "Unknown device.";
            }

            Renrotec.DAL.DTO.Interface.IPaymentDevice paymentDevice;
            PaymentHTTPDevice terminal;

            if (device.PaymentDeviceId == null)
            {
                return "Device does not have an associated payment terminal.";
            }
            else if (!_configuration.Hardware.PaymentTerminals.TryGetValue(device.PaymentDeviceId.Value, out paymentDevice))
            {
                return "Device is configured to use an unknown payment terminal.";
            }
            else if ((terminal = paymentDevice as PaymentHTTPDevice) == null)
            {
                return $"This device is not configured for a PAX terminal.";
            }
            else
            {
                return new PaxGiftCardTerminal(
                    new PaxClient(PaymentControllerFactory._paxHttpClient, terminal.Host, terminal.PortNumber)
                );
            }
        }
        private Maybe<IExternalCardReader> GetPaxClient(PaymentHTTPDevice terminal)
        {
            // The terminal is serialized to XML for the debug log before the null check. A null
            // terminal logs as an empty string.
            Log.DebugFormat("Calling GetPaxClient: terminal={0}", Serialize(terminal));
            if (terminal != null)
            {
                return new PaxGiftCardTerminal(new PaxClient(PaymentControllerFactory._paxHttpClient, terminal.Host, terminal.PortNumber));
            }
            else
            {
                return default(Maybe<IExternalCardReader>);
            }
        }

        /// <summary>
        /// Keeps only the last four characters of the part before '='. For example,
        /// "6012345678=2512" becomes "******5678". Four characters or fewer, including null or
        /// empty input, give "****", so a short value is never shown.
        /// </summary>
        private static string MaskCardNumber(string cardNumber)
        {
            var number = (cardNumber ?? "").Split('=').FirstOrDefault() ?? "";
            if (number.Length <= 4)
            {
                return "****";
            }
            return new string('*', number.Length - 4) + number.Substring(number.Length - 4);
        }

        public static string Serialize(object dataToSerialize)
        {
            string result = "";
            if (dataToSerialize != null)
                using (StringWriter stringwriter = new StringWriter())
                {
                    // The serializer is created for the object's runtime type, so properties of a
                    // derived type are written as well.
                    var serializer = new XmlSerializer(dataToSerialize.GetType());
                    serializer.Serialize(stringwriter, dataToSerialize);
                    result = stringwriter.ToString();
                }
            return result;
        }
    }
}
