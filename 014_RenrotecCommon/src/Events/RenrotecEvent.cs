using System;

namespace Renrotec.Common.Events
{
    [Serializable]
    public enum RenrotecEvent
    {
        Empty = 0,

        ReceiveMessage,
        SendMessage,
        SendMessageException,
        TableSeated,
        TableAssistance,
        DeviceAttached,
        DeviceDetached,
        DeviceLocationChanged,
        ListenersChanged,
        OrderChanged,
        SessionChanged,
        AgeVerified,
        PaymentResponse,
        CheckChanged,
        TaxCalculationEvent,
        LocationClearInitiated,
        LocationCleared,
        PrintedReceiptRequest,

        // Credit Card Events
        CreditCardAuthorizationResponse,
        CreditCardPaymentResponse,
        CreditCardRefundResponse,
        CreditCardVoidPaymentResponse,
        CreditCardVoidAuthorizationResponse,
        
        TableSeatedViaExternalSystem,
        CacheDataChanged,
        NoSale,
        OrderSent,
        SystemEvent,

        CashPreAuthorizationResponse,
        CashPaymentResponse,
        CashRefundPaymentResponse,
        CashVoidPaymentResponse,

        OrderSubmitted,
        CreditCardCaptureSaleResponse,
        CheckItemsChanged,
        PendingPaymentChanged,
        GiftCardActivationResponse,
        GiftCardReloadResponse,
        GiftCardCashoutResponse,
        GiftCardPaymentResponse,
        GiftCardPaymentSaleResponse,
        GiftCardPaymentAuthorizationResponse,
        GiftCardPaymentCaptureSaleResponse,
        DepositAppliedPaymentResponse,
        GiftCardPaymentRefundResponse,
        ConfigurationUpdateArrived,
        SessionClosed,
        LocationUserAssigned,
        LocationUserUnassigned,
        LocationLayoutUpdated,
        Scheduled,
        PrinterFailOver,
        CashoutUser,
        ScannerDataReceived,
        BreakPunchReceived,
        BreakTimeNotification,
        BreakUserStatusNotification,
        UsersCacheChanged,
        StockLevelsCacheChanged,
        TableMoved,
        InitiateCustomerDisplayPayment,
        PublishMessageForCustomerDisplay,
        SessionReopened,
        OrderScannedItem,
    }

    public delegate void RenrotecDeviceAttachedEventHandler(object sender, RenrotecEventArgs e);

    public delegate void RenrotecDeviceDetachedEventHandler(object sender, RenrotecEventArgs e);

    public delegate void RenrotecReceiveMessageEventHandler(object sender, RenrotecEventArgs e);

    public delegate void RenrotecSendMessageEventHandler(object sender, RenrotecEventArgs e);

    public delegate void RenrotecTableAssistanceRequestEventHandler(object sender, RenrotecEventArgs e);

    public delegate void RenrotecTableSeatedEventHandler(object sender, RenrotecEventArgs e);
}
