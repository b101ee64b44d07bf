/*
 * Builds the payment objects the processor works with, choosing a concrete class from a
 * CreditGateway value or a payment interface. A gateway setting string is first mapped to the enum
 * by GetCreditGatewayFromName. It is then passed to GetCreditCardWebServices, GetCreditCardDevice
 * or GetCreditCardDeviceEMV, whose switch picks an adapter. Credentials and URLs are read from the
 * "Payment" settings through GetPaymentSetting each time an object is built, so a missing required
 * key throws from the factory call itself. PAX devices share one static HttpClient, and alternate
 * payment controllers come from the container set up by UnityConfiguration.Configure.
 */
using System;
using System.Net.Http;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Utilities;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentProcessor.Adapter;
using Renrotec.PaymentProcessor.Adapter.Alternate;
using Renrotec.PaymentProcessor.Adapter.GARNOVO;
using Renrotec.PaymentProcessor.Adapter.Heartland;
using Renrotec.PaymentProcessor.Adapter.Magensa;
using Renrotec.PaymentProcessor.Adapter.Mercury;
using Renrotec.PaymentProcessor.Adapter.Offline;
using Renrotec.PaymentProcessor.Adapter.PAX;
using Renrotec.PaymentProcessor.Adapter.PMS;
using Renrotec.PaymentProcessor.Adapter.PhoenixDepositVault;
using Renrotec.PaymentProcessor.Adapter.PPI;
using Renrotec.PaymentProcessor.Adapter.Shift4;
using Renrotec.PaymentProcessor.Adapter.TSYS;
using Renrotec.Common.Utils;
using Unity;


namespace Renrotec.PaymentProcessor
{
    public class PaymentControllerFactory
    {
        /// <summary>
        /// Unsupported means no gateway name was configured and None means a name that matched no
        /// member; Unknown has no case in any switch here, so it always yields the not-supported
        /// objects.
        /// </summary>
        public enum CreditGateway
        {
            Unsupported,
            None,
            PPI,
            Mercury,
            Heartland,
            FDMS,
            TSYS,
            HeartlandService,
            Magensa,
            TSYSService,
            Chase,
            Shift4,
            Shift4Service,
            Unknown
        }
        private const int PAX_TIMEOUT_IN_MINUTES = 3;
        /// <summary>
        /// Being static, this one client with a three-minute per-request timeout is shared by every
        /// PaxCreditCardDevice that GetCreditCardDeviceEMV creates, for the life of the process.
        /// </summary>
        internal static readonly HttpClient _paxHttpClient = new HttpClient { Timeout = TimeSpan.FromMinutes(PAX_TIMEOUT_IN_MINUTES) };

        #region Factory Methods for EMV Hosts

        /// <summary>
        /// Returns the gateway enum based on the gateway host name.
        /// Returns Unsupported if the host name is not specified
        /// Returns None if the host name is specified but does not match any known value
        /// </summary>
        public static CreditGateway GetCreditGatewayFromName(string settingValue)
        {
            // Null or empty input maps to Unsupported, which every factory switch below turns into
            // a not-supported object rather than a disabled one.
            if (settingValue.IsNullOrEmpty()) return CreditGateway.Unsupported;
            CreditGateway result;
            // Parsing ignores case, so "shift4service" gives Shift4Service. Enum.TryParse also
            // accepts numeric text, so "3" gives Mercury, and it succeeds for any integer text
            // even when no member has that value. Other text, such as "Acme", falls through to
            // None.
            if (Enum.TryParse(settingValue, true, out result)) return result;
            return CreditGateway.None;
        }

        /// <summary>
        /// Gets web services object for the specified gateway
        /// </summary>
        public static ICreditCardWebServices GetCreditCardWebServices(CreditGateway gateway)
        {
            // Each case reads its settings when called, so a missing required setting throws
            // ApplicationException here. None gives a disabled service, while Unsupported,
            // Unknown, Heartland, FDMS, TSYS, Chase and Shift4 have no case and reach the default.
            switch (gateway)
            {
                case CreditGateway.PPI:
                    return new PPICreditCardWebServices(GetPPIAccountToken(), GetPPIWebServiceUrl());
                case CreditGateway.Mercury:
                    return new MercuryCreditCardWebServices(GetMercuryMerchantId(), GetMercuryWebServiceUrl(),
                                                            GetMercuryWebSericeUrl2(), GetMercuryPassword(),GetMercuryHostList());
                case CreditGateway.HeartlandService:
                    // The license, site and device ids go through Convert.ToInt32, so a
                    // non-numeric value such as "A12" throws FormatException, and one above
                    // Int32.MaxValue throws OverflowException, before any adapter is built.
                    return new Adapter.Heartland.HeartlandWebServices(new Adapter.Heartland.RequestHeader(
                                                  Convert.ToInt32(GetHeartlandLicenseId()),
                                                  Convert.ToInt32(GetHeartlandSiteId()),
                                                  Convert.ToInt32(GetHeartlandDeviceId()),
                                                  GetHeartlandUserName(),
                                                  GetHeartlandPassword(),
                                                  GetHeartlandDeveloperId(),
                                                  GetHeartlandVersionNbr()
                                                  ),
                                                  GetHeartlandWebServiceUrl());
                case CreditGateway.Magensa:
                    return new MagensaWebServices(GetMagensaProcessorName(),
                                                 new RequestAuthentication(
                                                    GetMagensaCustomerCode(),
                                                    GetMagensaUserName(),
                                                    GetMagensaPassword()),
                                                    GetMagensaWebServiceUrl());
                case CreditGateway.TSYSService:
                    return new TSYSWebServices(
                            new Adapter.TSYS.RequestHeader(GetTSYSDeviceId(),
                                              GetTSYSTransactionKey(),
                                              GetTSYSDeveloperId()),
                                              GetTSYSWebServiceUrl());
                case CreditGateway.Shift4Service:
                    return new Shift4WebServices(new Adapter.Shift4.RequestHeader(GetShift4AccessToken()), GetShift4WebServiceUrl());
                case CreditGateway.None:
                    return new DisabledCreditCardWebServices();
                default:
                    return new NotSupportedCreditCardWebServices();
            }
        }

        /// <summary>
        /// Gets non-emv device for the specified service
        /// </summary>
        public static ICreditCardDevice GetCreditCardDevice(CreditGateway gateway)
        {
            // Only Mercury has a non-EMV device here; None is disabled, and every other gateway,
            // including those served by PAX in the EMV method, gets the not-supported device.
            switch (gateway)
            {
                case CreditGateway.Mercury:
                    return new MercuryCreditCardDevice(GetMercuryMerchantId(), GetMercuryHostList());
                case CreditGateway.None:
                    return new DisabledCreditCardDevice();

                default:
                    return new NotSupportedCreditCardDevice();
            }
        }

        public static ICreditCardDevice GetCreditCardDeviceEMV(CreditGateway gateway, EMVWorkflow emvWorkflow)
        {
            switch (gateway)
            {
                case CreditGateway.Mercury:
                    // Unlike the non-EMV Mercury device, this one is built from the merchant id
                    // alone and reads no host list.
                    return new MercuryCreditCardEMVDevice(GetMercuryMerchantId());
                case CreditGateway.None:
                    return new DisabledCreditCardDevice();
                // we could go thru the enum values and use switch/case & break
                // but then if another member is added, we would have to add a 
                // case statement here
                case CreditGateway.Heartland:
                case CreditGateway.FDMS:
                case CreditGateway.TSYS:
                case CreditGateway.HeartlandService:
                case CreditGateway.Magensa:
                case CreditGateway.TSYSService:
                case CreditGateway.Chase:
                case CreditGateway.Shift4:
                case CreditGateway.Shift4Service:
                    // The gateway value is passed through, so one PaxCreditCardDevice class serves
                    // all nine of these gateways; PPI, Unsupported and Unknown fall to the
                    // default.
                    return new PaxCreditCardDevice(_paxHttpClient, emvWorkflow, gateway);
                default:
                    return new NotSupportedCreditCardDevice();
            }
        }

        public static IDepositController GetDepositController()
        {
            return new DepositController();
        }

        public static ICreditCardWebServices GetOfflineCreditCardWebServices()
        {
            // Arguments are positional (dollar cap, payment cap, transaction count, enabled flag),
            // so they must match the constructor's order. Each getter has a default, so missing or
            // unparsable settings become 0 or false instead of throwing.
            return new OfflineCreditCardWebServices(
                GetOfflineMaxDollarAmount(),
                GetOfflineMaxPaymentAmount(),
                GetOfflineMaxTransactionCount(),
                GetOfflineEnabled());
        }

        public static ICreditCardWebServices GetTrainingCreditCardWebServicesFake()
        {
            return new TrainingCreditCardWebServicesFake();
        }

        #endregion

        #region Factory Methods for Alternate Payment Type

        /// <summary>
        /// Used in TLC to process a PMS type due bill handling.
        /// Only interfaced with UC Payment (PDS) type as of now
        /// </summary>
        public static IAlternatePaymentController GetAlternatePaymentController(PaymentOptionInterface @interface)
        {
            // Both controllers come from the container stored by UnityConfiguration.Configure, so
            // that must run first; any other interface value throws NotSupportedException with the
            // value in its message.
            switch (@interface)
            {
                case PaymentOptionInterface.DueBill:
                    return UnityConfiguration.Resolve<AlternatePaymentController>();
                case PaymentOptionInterface.UCPayments:
                    return UnityConfiguration.Resolve<PmsPaymentController>();
                default:
                    throw new NotSupportedException("No support for alternate payment interface " + @interface.ToString());
            }
        }
        #endregion

        #region Factory Helper Methods for Gateway Configuration

        /// <summary>
        /// Reads a key from the "Payment" settings section. A missing setting or an empty value
        /// falls back to defaultValue, and if that is also null or empty, an ApplicationException
        /// names the key. For example, an unset "PPI.AccountToken" throws, while an unset
        /// "Mercury.HostList" returns its default. A value of only spaces is not empty and is
        /// returned as stored.
        /// </summary>
        private static string GetPaymentSetting(string name, string defaultValue = null)
        {
            var result = String.Empty;
            var setting = SystemSettings.Instance.GetSetting("Payment", name);
            if (setting != null && !String.IsNullOrEmpty(setting.Value))
                result = setting.Value;

            if (String.IsNullOrEmpty(result))
            {
                if (defaultValue.IsNullOrEmpty())
                    throw new ApplicationException("Invalid configuration value: " + name);
                result = defaultValue;
            }

            return result;
        }

        private static string GetPPIAccountToken()
        {
            return GetPaymentSetting("PPI.AccountToken");
        }
        private static string GetPPIWebServiceUrl()
        {
            return GetPaymentSetting("HttpPingUrl");
        }
        private static string GetMercuryWebServiceUrl()
        {
            return GetPaymentSetting("Mercury.WebServiceUrl");
        }
        private static string GetMercuryWebSericeUrl2()
        {
            return GetPaymentSetting("Mercury.WebServiceUrl2");
        }
        private static string GetMercuryHostList()
        {
            // This is the only gateway credential key with a default, so building a Mercury object
            // never fails for a missing host list.
            return GetPaymentSetting("Mercury.HostList", "x1.mercurydev.net;x2.mercurydev.net");
        }
        private static string GetMercuryMerchantId()
        {
            return GetPaymentSetting("Mercury.MerchantId");
        }
        private static string GetMercuryPassword()
        {
            return GetPaymentSetting("Mercury.Password");
        }

        private static string GetHeartlandLicenseId()
        {
            return GetPaymentSetting("Heartland.LicenseId");
        }
        private static string GetHeartlandSiteId()
        {
            return GetPaymentSetting("Heartland.Site_Id");
        }
        private static string GetHeartlandDeviceId()
        {
            return GetPaymentSetting("Heartland.DeviceId");
        }
        private static string GetHeartlandUserName()
        {
            return GetPaymentSetting("Heartland.UserName");
        }
        private static string GetHeartlandPassword()
        {
            return GetPaymentSetting("Heartland.Password");
        }
        private static string GetHeartlandDeveloperId()
        {
            return GetPaymentSetting("Heartland.DeveloperId");
        }
        private static string GetHeartlandVersionNbr()
        {
            return GetPaymentSetting("Heartland.VersionNbr");
        }
        private static string GetHeartlandWebServiceUrl()
        {
            return GetPaymentSetting("Heartland.WebServiceUrl");
        }

        /// <summary>
        /// Unlike the other getters this one is public, so code outside the factory can read the
        /// setting; it still throws when the key is unset.
        /// </summary>
        public static string GetMagensaProcessorName()
        {
            return GetPaymentSetting("Magensa.ProcessorName");
        }
        private static string GetMagensaCustomerCode()
        {
            return GetPaymentSetting("Magensa.CustomerCode");
        }
        private static string GetMagensaUserName()
        {
            return GetPaymentSetting("Magensa.UserName");
        }
        private static string GetMagensaPassword()
        {
            return GetPaymentSetting("Magensa.Password");
        }
        private static string GetMagensaWebServiceUrl()
        {
            return GetPaymentSetting("Magensa.WebServiceUrl");
        }

        private static string GetTSYSDeviceId()
        {
            return GetPaymentSetting("TSYS.DeviceId");
        }
        private static string GetTSYSTransactionKey()
        {
            return GetPaymentSetting("TSYS.TransactionKey");
        }
        private static string GetTSYSDeveloperId()
        {
            return GetPaymentSetting("TSYS.DeveloperId");
        }
        private static string GetTSYSWebServiceUrl()
        {
            return GetPaymentSetting("TSYS.WebServiceUrl");
        }

        private static string GetShift4WebServiceUrl()
        {
            return GetPaymentSetting("Shift4.WebServiceUrl");
        }

        private static string GetShift4AccessToken()
        {
            return GetPaymentSetting("Shift4.AccessToken");
        }

        private static bool GetOfflineEnabled()
        {
            bool enabled;
            // The default "False" lets an unset key give false without throwing. A value that
            // Boolean.TryParse rejects, such as "yes" or "1", also gives false.
            return Boolean.TryParse(GetPaymentSetting("IsOfflineCCEnabled", "False"), out enabled) ? enabled : false;
        }

        private static int GetOfflineMaxTransactionCount()
        {
            int value;
            // An unset key or text such as "ten" gives 0; out-of-range text such as "99999999999"
            // also fails TryParse and gives 0.
            return Int32.TryParse(GetPaymentSetting("OfflineCCMaxTransactionCount", "0"), out value) ? value : 0;
        }

        private static decimal GetOfflineMaxPaymentAmount()
        {
            decimal value;
            // Decimal.TryParse uses the current culture, so text like "12.50" may be read
            // differently, or fail and give 0, on a machine whose decimal separator is a comma.
            return Decimal.TryParse(GetPaymentSetting("OfflineCCMaxPaymentAmount", "0"), out value) ? value : 0;
        }

        private static decimal GetOfflineMaxDollarAmount()
        {
            decimal value;
            // Same parsing and fallback as the payment cap above; this is the value passed first
            // to the offline service.
            return Decimal.TryParse(GetPaymentSetting("OfflineCCMaxDollarAmount", "0"), out value) ? value : 0;
        }
        #endregion Factory Helper Methods for Gateway Configuration
    }
}
