/*
 * Resolves a device to a PAX gift card terminal reader. The device's payment terminal id is looked
 * up in the configured payment terminals. The terminal's host and port then build a PaxClient on
 * the HTTP client that PaymentControllerFactory shares.
 */
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.PaymentProcessor.Adapter.PAX;
using CyvoFen.Toolbox;


namespace Renrotec.PaymentProcessor
{
    public class CardReaderFactory : IExternalCardReaderFactory
    {
        private readonly OrderEntryConfiguration _configuration;

        public CardReaderFactory(OrderEntryConfiguration configuration)
        {
            _configuration = configuration;
        }

        public Maybe<IExternalCardReader> GetCardReaderForDevice(Device device)
        {
            Renrotec.DAL.DTO.Interface.IPaymentDevice paymentDevice;
            if (device.PaymentDeviceId != null && _configuration.Hardware.PaymentTerminals.TryGetValue(device.PaymentDeviceId.Value, out paymentDevice))
            {
                var terminal = (PaymentHTTPDevice)paymentDevice;
                PaxClient paxClient = new PaxClient(PaymentControllerFactory._paxHttpClient, terminal.Host, terminal.PortNumber);

                // When the terminal takes gift card tips on the device, that flag is passed to the
                // terminal. Otherwise the constructor's own default applies.
                if (terminal.GCTipOnDevice)
                {
                    return new PaxGiftCardTerminal(paxClient, terminal.GCTipOnDevice);
                }
                else
                {
                    return new PaxGiftCardTerminal(paxClient);
                }
            }
            // Reached when the device has no payment terminal id, or when its id is not among the
            // configured terminals.
            return default(Maybe<IExternalCardReader>);
        }
    }
}
