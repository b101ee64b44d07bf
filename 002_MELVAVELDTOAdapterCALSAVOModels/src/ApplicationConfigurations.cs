using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-ApplicationConfigurations.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class ApplicationConfigurations
    {

        /// <summary>
        ///   Field name: "ApplicationConfigurationId"
        /// </summary>
        [DataMember]
        public Guid ApplicationConfigurationId { get; set; }

        /// <summary>
        ///   Field name: "Name"
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        ///   Field name: "Description"
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        ///   Field name: "ApplicationTypeId"
        /// </summary>
        [DataMember]
        public Guid ApplicationTypeId { get; set; }

        /// <summary>
        ///   Field name: "Version"
        /// </summary>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        ///   Field name: "PreAuthAmount"
        /// </summary>
        [DataMember]
        public double PreAuthAmount { get; set; }

        /// <summary>
        ///   Field name: "MinPaymentAmount"
        /// </summary>
        [DataMember]
        public double MinPaymentAmount { get; set; }

        /// <summary>
        ///   Field name: "PasswordMinLength"
        /// </summary>
        [DataMember]
        public int PasswordMinLength { get; set; }

        /// <summary>
        ///   Field name: "PasswordMaxLength"
        /// </summary>
        [DataMember]
        public int PasswordMaxLength { get; set; }

        /// <summary>
        ///   Field name: "PasswordMayContainSymbols"
        /// </summary>
        [DataMember]
        public bool PasswordMayContainSymbols { get; set; }

        /// <summary>
        ///   Field name: "PasswordMayContainSpaces"
        /// </summary>
        [DataMember]
        public bool PasswordMayContainSpaces { get; set; }

        /// <summary>
        ///   Field name: "PasswordMustContainCapitalLetter"
        /// </summary>
        [DataMember]
        public bool PasswordMustContainCapitalLetter { get; set; }

        /// <summary>
        ///   Field name: "PasswordMustBeginWithLetter"
        /// </summary>
        [DataMember]
        public bool PasswordMustBeginWithLetter { get; set; }

        /// <summary>
        ///   Field name: "PasswordMustContainNumber"
        /// </summary>
        [DataMember]
        public bool PasswordMustContainNumber { get; set; }

        /// <summary>
        ///   Field name: "StaffCardRegex"
        /// </summary>
        [DataMember]
        public string StaffCardRegex { get; set; }

        /// <summary>
        ///   Field name: "CustomerCardRegex"
        /// </summary>
        [DataMember]
        public string CustomerCardRegex { get; set; }

        /// <summary>
        ///   Field name: "DefaultTaxRate"
        /// </summary>
        [DataMember]
        public decimal DefaultTaxRate { get; set; }

        /// <summary>
        ///   Field name: "GiftCardRegex"
        /// </summary>
        [DataMember]
        public string GiftCardRegex { get; set; }

        /// <summary>
        ///   Field name: "GiftCardMaxReloadAmount"
        /// </summary>
        [DataMember]
        public decimal? GiftCardMaxReloadAmount { get; set; }

        /// <summary>
        ///   Field name: "GiftCardMaxBalance"
        /// </summary>
        [DataMember]
        public decimal? GiftCardMaxBalance { get; set; }

        /// <summary>
        ///   Field name: "EnableOrderScreenQuantity"
        /// </summary>
        [DataMember]
        public bool EnableOrderScreenQuantity { get; set; }

        /// <summary>
        /// Defines the time a place order reminder appears. This value is in seconds.
        /// </summary>
        [DataMember]
        public int PlaceOrderReminderTimeout { get; set; }

        /// <summary>
        /// To indicate AM to display Start New Order page as default on start up.
        /// </summary>
        [DataMember]
        public bool? IsGuestUIEnabled { get; set; }

        /// <summary>
        ///   Field name: "WebServiceTimeout"
        /// </summary>
        [DataMember]
        public int WebServiceTimeout { get; set; }

        /// <summary>
        ///   Field name: "IsTeamServiceEnabled"
        /// </summary>
        [DataMember]
        public bool IsTeamServiceEnabled { get; set; }
    }
}
