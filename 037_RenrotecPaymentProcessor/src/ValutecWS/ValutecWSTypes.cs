/*
 * Supplies the types the ValutecWS proxy names: empty answer classes and enums tied to the
 * service's XML namespace, and a completion delegate and event-args class for each asynchronous
 * call. Each args class keeps the result array it is built with and exposes element 0, cast to the
 * call's answer type, through Result, which first rethrows a failure or a cancellation. A second
 * namespace adds Settings, whose single shared Default instance returns the service address.
 */
namespace Renrotec.PaymentProcessor.ValutecWS {
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    // The types the ValutecWS proxy names: the answers, enums and completion events of its calls.
    // No caller reads a field of an answer or picks an enum value, so they carry none.

    [Serializable]
    [XmlType(Namespace="https://ws.valutec.net/")]
    public partial class TransactionResponse {
    }

    [Serializable]
    [XmlType(Namespace="https://ws.valutec.net/")]
    public partial class CardRegistration {
    }

    [Serializable]
    [XmlType(Namespace="https://ws.valutec.net/")]
    public partial class ReportResponse {
    }

    /// <summary>
    /// XmlType places these enums' XML names in the same namespace as the answer classes, so
    /// XmlSerializer matches names from the service against them.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="https://ws.valutec.net/")]
    public enum ProgramType {
    }

    [Serializable]
    [XmlType(Namespace="https://ws.valutec.net/")]
    public enum Total {
    }

    [Serializable]
    [XmlType(Namespace="https://ws.valutec.net/")]
    public enum TransactionCode {
    }

    [Serializable]
    [XmlType(Namespace="https://ws.valutec.net/")]
    public enum ReportingProgramType {
    }

    [Serializable]
    [XmlType(Namespace="https://ws.valutec.net/")]
    public enum ReportingTransactionCode {
    }

    /// <summary>
    /// A handler gets the sender and the finished call's args; reading e.Result in it throws when
    /// the call failed or was cancelled, so test e.Error and e.Cancelled first.
    /// </summary>
    public delegate void Transaction_ActivateCardCompletedEventHandler(object sender, Transaction_ActivateCardCompletedEventArgs e);

    public partial class Transaction_ActivateCardCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// The call's return values; Result reads only element 0, and any further elements stay
        /// unread.
        /// </summary>
        private object[] results;

        /// <summary>
        /// Internal, so only code in this assembly creates these args. exception, cancelled and
        /// userState pass to AsyncCompletedEventArgs as Error, Cancelled and UserState, which
        /// Result checks.
        /// </summary>
        internal Transaction_ActivateCardCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransactionResponse Result {
            get {
                // Must run before the cast: with Error set it throws TargetInvocationException
                // wrapping that error, and when Cancelled it throws InvalidOperationException, so
                // element 0 is read only after a call that ended normally.
                this.RaiseExceptionIfNecessary();
                // A null element 0 yields a null Result; an object of another type throws
                // InvalidCastException.
                return ((TransactionResponse)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// AddValue completion, the same pattern as ActivateCard: store the array, check for failure,
    /// cast element 0 to TransactionResponse.
    /// </summary>
    public delegate void Transaction_AddValueCompletedEventHandler(object sender, Transaction_AddValueCompletedEventArgs e);

    public partial class Transaction_AddValueCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Transaction_AddValueCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransactionResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((TransactionResponse)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// CardBalance completion; Result is a TransactionResponse like the other Transaction_ calls.
    /// </summary>
    public delegate void Transaction_CardBalanceCompletedEventHandler(object sender, Transaction_CardBalanceCompletedEventArgs e);

    public partial class Transaction_CardBalanceCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Transaction_CardBalanceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransactionResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((TransactionResponse)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// AdjustBalance completion, same check-then-cast Result.
    /// </summary>
    public delegate void Transaction_AdjustBalanceCompletedEventHandler(object sender, Transaction_AdjustBalanceCompletedEventArgs e);

    public partial class Transaction_AdjustBalanceCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Transaction_AdjustBalanceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransactionResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((TransactionResponse)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// CashOut completion, same pattern.
    /// </summary>
    public delegate void Transaction_CashOutCompletedEventHandler(object sender, Transaction_CashOutCompletedEventArgs e);

    public partial class Transaction_CashOutCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Transaction_CashOutCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransactionResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((TransactionResponse)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// CreateCard completion, same pattern.
    /// </summary>
    public delegate void Transaction_CreateCardCompletedEventHandler(object sender, Transaction_CreateCardCompletedEventArgs e);

    public partial class Transaction_CreateCardCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Transaction_CreateCardCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransactionResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((TransactionResponse)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// DeactivateCard completion, same pattern.
    /// </summary>
    public delegate void Transaction_DeactivateCardCompletedEventHandler(object sender, Transaction_DeactivateCardCompletedEventArgs e);

    public partial class Transaction_DeactivateCardCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Transaction_DeactivateCardCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransactionResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((TransactionResponse)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// HostTotals completion; it too returns a TransactionResponse, not a ReportResponse.
    /// </summary>
    public delegate void Transaction_HostTotalsCompletedEventHandler(object sender, Transaction_HostTotalsCompletedEventArgs e);

    public partial class Transaction_HostTotalsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Transaction_HostTotalsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransactionResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((TransactionResponse)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// ReplaceCard completion, same pattern.
    /// </summary>
    public delegate void Transaction_ReplaceCardCompletedEventHandler(object sender, Transaction_ReplaceCardCompletedEventArgs e);

    public partial class Transaction_ReplaceCardCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Transaction_ReplaceCardCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransactionResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((TransactionResponse)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// RestaurantSale completion, same pattern.
    /// </summary>
    public delegate void Transaction_RestaurantSaleCompletedEventHandler(object sender, Transaction_RestaurantSaleCompletedEventArgs e);

    public partial class Transaction_RestaurantSaleCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Transaction_RestaurantSaleCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransactionResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((TransactionResponse)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Sale completion, same pattern.
    /// </summary>
    public delegate void Transaction_SaleCompletedEventHandler(object sender, Transaction_SaleCompletedEventArgs e);

    public partial class Transaction_SaleCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Transaction_SaleCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransactionResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((TransactionResponse)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Void completion, same pattern.
    /// </summary>
    public delegate void Transaction_VoidCompletedEventHandler(object sender, Transaction_VoidCompletedEventArgs e);

    public partial class Transaction_VoidCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Transaction_VoidCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransactionResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((TransactionResponse)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Generic completion, same pattern with a TransactionResponse result.
    /// </summary>
    public delegate void Transaction_GenericCompletedEventHandler(object sender, Transaction_GenericCompletedEventArgs e);

    public partial class Transaction_GenericCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Transaction_GenericCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransactionResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((TransactionResponse)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Registration_Get completion; here element 0 is cast to CardRegistration.
    /// </summary>
    public delegate void Registration_GetCompletedEventHandler(object sender, Registration_GetCompletedEventArgs e);

    public partial class Registration_GetCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Registration_GetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public CardRegistration Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CardRegistration)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Registration_Set completion; also yields a CardRegistration.
    /// </summary>
    public delegate void Registration_SetCompletedEventHandler(object sender, Registration_SetCompletedEventArgs e);

    public partial class Registration_SetCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Registration_SetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public CardRegistration Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CardRegistration)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Reporting_ByCard completion; element 0 is cast to ReportResponse, as in each Reporting_ args
    /// class.
    /// </summary>
    public delegate void Reporting_ByCardCompletedEventHandler(object sender, Reporting_ByCardCompletedEventArgs e);

    public partial class Reporting_ByCardCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Reporting_ByCardCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReportResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReportResponse)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Reporting_ByTID completion, same ReportResponse pattern.
    /// </summary>
    public delegate void Reporting_ByTIDCompletedEventHandler(object sender, Reporting_ByTIDCompletedEventArgs e);

    public partial class Reporting_ByTIDCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Reporting_ByTIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReportResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReportResponse)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Reporting_ByLID completion, same ReportResponse pattern.
    /// </summary>
    public delegate void Reporting_ByLIDCompletedEventHandler(object sender, Reporting_ByLIDCompletedEventArgs e);

    public partial class Reporting_ByLIDCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Reporting_ByLIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReportResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReportResponse)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Reporting_ByMID completion, same ReportResponse pattern.
    /// </summary>
    public delegate void Reporting_ByMIDCompletedEventHandler(object sender, Reporting_ByMIDCompletedEventArgs e);

    public partial class Reporting_ByMIDCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal Reporting_ByMIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReportResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReportResponse)(this.results[0]));
            }
        }
    }
}

namespace Renrotec.PaymentProcessor.Properties {

    // The application settings the ValutecWS proxy reads: the service address, from the
    // applicationSettings section of the configuration, else this machine.
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase {

        /// <summary>
        /// Created once, when the class is first used; Synchronized marks the instance so that its
        /// indexer takes a lock, letting several threads read it.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        /// <summary>
        /// Every access returns the same instance, so all readers share one set of loaded values.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Application scope makes the value read-only at run time, hence no setter. The default
        /// value applies when configuration holds no entry of this name, and the WebServiceUrl
        /// marker flags the string as a service address.
        /// </summary>
        [System.Configuration.ApplicationScopedSettingAttribute()]
        [System.Configuration.SpecialSettingAttribute(System.Configuration.SpecialSetting.WebServiceUrl)]
        [System.Configuration.DefaultSettingValueAttribute("http://localhost/ValutecWS.asmx")]
        public string Renrotec_PaymentProcessor_ValutecWS_ValutecWS {
            get {
                // The indexer looks the value up by name, so this key must equal the property
                // name; an unknown key throws SettingsPropertyNotFoundException.
                return ((string)(this["Renrotec_PaymentProcessor_ValutecWS_ValutecWS"]));
            }
        }
    }
}
