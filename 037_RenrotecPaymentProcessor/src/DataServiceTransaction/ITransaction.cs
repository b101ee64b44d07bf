namespace Renrotec.PaymentProcessor.DataServiceTransaction {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.pos-vendor.example/2014/01/DataService", ConfigurationName="DataServiceTransaction.ITransaction")]
    public interface ITransaction {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/GetCardNumber", ReplyAction="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/GetCardNumberResponse")]
        string GetCardNumber(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/GetTrack2", ReplyAction="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/GetTrack2Response")]
        string GetTrack2(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/GetGiftCardBalances", ReplyAction="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/GetGiftCardBalancesResponse")]
        CardBalances GetGiftCardBalances(HeaderInfo headerInfo, string cardNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/GetGiftCardBalancesWithEncryptedTrackData", ReplyAction="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/GetGiftCardBalancesWithEncryptedTrackDataResponse")]
        CardBalances GetGiftCardBalancesWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/ExchangeCardNumberWithEncryptedTrackData", ReplyAction="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/ExchangeCardNumberWithEncryptedTrackDataResponse")]
        CardBalances ExchangeCardNumberWithEncryptedTrackData(HeaderInfo headerInfo, string oldCardNumber, EncryptedTrackData newCardEncryptedTrackData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/ExchangeCardNumber", ReplyAction="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/ExchangeCardNumberResponse")]
        CardBalances ExchangeCardNumber(HeaderInfo headerInfo, string oldCardNumber, string newCardNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/ActivateStoredValue", ReplyAction="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/ActivateStoredValueResponse")]
        CardTransactionResult ActivateStoredValue(HeaderInfo headerInfo, string cardNumber, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/AddStoredValue", ReplyAction="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/AddStoredValueResponse")]
        CardTransactionResult AddStoredValue(HeaderInfo headerInfo, string cardNumber, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/RedeemStoredValue", ReplyAction="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/RedeemStoredValueResponse")]
        CardTransactionResult RedeemStoredValue(HeaderInfo headerInfo, string cardNumber, decimal redeemAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/ActivateStoredValueWithEncryptedTrackData", ReplyAction="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/ActivateStoredValueWithEncryptedTrackDataResponse")]
        CardTransactionResult ActivateStoredValueWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/AddStoredValueWithEncryptedTrackData", ReplyAction="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/AddStoredValueWithEncryptedTrackDataResponse")]
        CardTransactionResult AddStoredValueWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/RedeemStoredValueWithEncryptedTrackData", ReplyAction="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/RedeemStoredValueWithEncryptedTrackDataResponse")]
        CardTransactionResult RedeemStoredValueWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData, decimal redeemAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/VoidActivateStoredValue", ReplyAction="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/VoidActivateStoredValueResponse")]
        CardTransactionResult VoidActivateStoredValue(HeaderInfo headerInfo, string cardNumber, string referenceCode, string authorizationCode, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/VoidAddStoredValue", ReplyAction="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/VoidAddStoredValueResponse")]
        CardTransactionResult VoidAddStoredValue(HeaderInfo headerInfo, string cardNumber, string referenceCode, string authorizationCode, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/VoidRedeemStoredValue", ReplyAction="http://schemas.pos-vendor.example/2014/01/DataService/ITransaction/VoidRedeemStoredValueResponse")]
        CardTransactionResult VoidRedeemStoredValue(HeaderInfo headerInfo, string cardNumber, string referenceCode, string authorizationCode, decimal redeemAmount);
    }
}
