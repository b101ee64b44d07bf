namespace Renrotec.PaymentProcessor.HeartlandWebServices {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Hps.Exchange.PosGateway")]
    public enum CardDataTypeTrackDataMethod {
        
        /// <remarks/>
        swipe,
        
        /// <remarks/>
        proximity,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Hps.Exchange.PosGateway")]
    public enum EBTBalanceInquiryType {
        
        /// <remarks/>
        CASH,
        
        /// <remarks/>
        FOODSTAMP,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Hps.Exchange.PosGateway")]
    public enum CardTypeType {
        
        /// <remarks/>
        VISA,
        
        /// <remarks/>
        MC,
        
        /// <remarks/>
        DISC,
        
        /// <remarks/>
        AMEX,
        
        /// <remarks/>
        GIFTCARD,
        
        /// <remarks/>
        PAYPALECOMMERCE,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Hps.Exchange.PosGateway", IncludeInSchema=false)]
    public enum ItemChoiceType {
        
        /// <remarks/>
        Alias,
        
        /// <remarks/>
        CardNbr,
        
        /// <remarks/>
        TokenValue,
        
        /// <remarks/>
        TrackData,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Hps.Exchange.PosGateway")]
    public enum EncodingType {
        
        /// <remarks/>
        base16,
        
        /// <remarks/>
        base64,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Hps.Exchange.PosGateway")]
    public enum GiftCardAliasReqBlock1TypeAction {
        
        /// <remarks/>
        DELETE,
        
        /// <remarks/>
        ADD,
        
        /// <remarks/>
        CREATE,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Hps.Exchange.PosGateway", IncludeInSchema=false)]
    public enum ItemChoiceType1 {
        
        /// <remarks/>
        AddAttachment,
        
        /// <remarks/>
        AltPaymentAuth,
        
        /// <remarks/>
        AltPaymentCapture,
        
        /// <remarks/>
        AltPaymentCreateAuth,
        
        /// <remarks/>
        AltPaymentCreateSession,
        
        /// <remarks/>
        AltPaymentOrder,
        
        /// <remarks/>
        AltPaymentReturn,
        
        /// <remarks/>
        AltPaymentReversal,
        
        /// <remarks/>
        AltPaymentSale,
        
        /// <remarks/>
        AltPaymentSessionInfo,
        
        /// <remarks/>
        AltPaymentVoid,
        
        /// <remarks/>
        Authenticate,
        
        /// <remarks/>
        BatchClose,
        
        /// <remarks/>
        CancelImpersonation,
        
        /// <remarks/>
        CashReturn,
        
        /// <remarks/>
        CashSale,
        
        /// <remarks/>
        CheckSale,
        
        /// <remarks/>
        CheckVoid,
        
        /// <remarks/>
        ChipCardDecline,
        
        /// <remarks/>
        CreditAccountVerify,
        
        /// <remarks/>
        CreditAddToBatch,
        
        /// <remarks/>
        CreditAdditionalAuth,
        
        /// <remarks/>
        CreditAuth,
        
        /// <remarks/>
        CreditCPCEdit,
        
        /// <remarks/>
        CreditCapture,
        
        /// <remarks/>
        CreditIncrementalAuth,
        
        /// <remarks/>
        CreditOfflineAuth,
        
        /// <remarks/>
        CreditOfflineSale,
        
        /// <remarks/>
        CreditReturn,
        
        /// <remarks/>
        CreditReversal,
        
        /// <remarks/>
        CreditSale,
        
        /// <remarks/>
        CreditTxnEdit,
        
        /// <remarks/>
        CreditVoid,
        
        /// <remarks/>
        DebitAddValue,
        
        /// <remarks/>
        DebitReturn,
        
        /// <remarks/>
        DebitReversal,
        
        /// <remarks/>
        DebitSale,
        
        /// <remarks/>
        EBTBalanceInquiry,
        
        /// <remarks/>
        EBTCashBackPurchase,
        
        /// <remarks/>
        EBTCashBenefitWithdrawal,
        
        /// <remarks/>
        EBTFSPurchase,
        
        /// <remarks/>
        EBTFSReturn,
        
        /// <remarks/>
        EBTFSReversal,
        
        /// <remarks/>
        EBTVoucherPurchase,
        
        /// <remarks/>
        EndToEndTest,
        
        /// <remarks/>
        FindTransactions,
        
        /// <remarks/>
        GetAttachments,
        
        /// <remarks/>
        GetTransactionStatus,
        
        /// <remarks/>
        GetUserDeviceSettings,
        
        /// <remarks/>
        GetUserSettings,
        
        /// <remarks/>
        GiftCardActivate,
        
        /// <remarks/>
        GiftCardAddValue,
        
        /// <remarks/>
        GiftCardAlias,
        
        /// <remarks/>
        GiftCardBalance,
        
        /// <remarks/>
        GiftCardCurrentDayTotals,
        
        /// <remarks/>
        GiftCardDeactivate,
        
        /// <remarks/>
        GiftCardPreviousDayTotals,
        
        /// <remarks/>
        GiftCardReplace,
        
        /// <remarks/>
        GiftCardReversal,
        
        /// <remarks/>
        GiftCardReward,
        
        /// <remarks/>
        GiftCardSale,
        
        /// <remarks/>
        GiftCardTip,
        
        /// <remarks/>
        GiftCardVoid,
        
        /// <remarks/>
        Impersonate,
        
        /// <remarks/>
        InvalidateAuthentication,
        
        /// <remarks/>
        ManageSettings,
        
        /// <remarks/>
        ManageTokens,
        
        /// <remarks/>
        ManageUsers,
        
        /// <remarks/>
        OverrideFraudDecline,
        
        /// <remarks/>
        ParameterDownload,
        
        /// <remarks/>
        PrePaidAddValue,
        
        /// <remarks/>
        PrePaidBalanceInquiry,
        
        /// <remarks/>
        RecurringBilling,
        
        /// <remarks/>
        RecurringBillingAuth,
        
        /// <remarks/>
        ReportActivity,
        
        /// <remarks/>
        ReportBatchDetail,
        
        /// <remarks/>
        ReportBatchHistory,
        
        /// <remarks/>
        ReportBatchSummary,
        
        /// <remarks/>
        ReportOpenAuths,
        
        /// <remarks/>
        ReportSearch,
        
        /// <remarks/>
        ReportTxnDetail,
        
        /// <remarks/>
        SendReceipt,
        
        /// <remarks/>
        TestCredentials,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Hps.Exchange.PosGateway")]
    public enum AltPaymentTxnType {
        
        /// <remarks/>
        PAYPAL,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Hps.Exchange.PosGateway")]
    public enum DestinationTypeDataType {
        
        /// <remarks/>
        EMAIL_TO,
    }
}
