namespace Renrotec.MemberManagement.TransactionService3 {
    using System;
    using Renrotec.PaymentProcessor.DataServiceTransaction;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService", ConfigurationName="TransactionService3.ITransaction")]
    public interface ITransaction {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/GetCardNum" +
            "ber", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/GetCardNum" +
            "berResponse")]
        string GetCardNumber(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/GetCardNum" +
            "ber", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/GetCardNum" +
            "berResponse")]
        System.Threading.Tasks.Task<string> GetCardNumberAsync(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/GetGiftCardB" +
            "alances", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/GetGiftCardB" +
            "alancesResponse")]
        CardBalances GetGiftCardBalances(HeaderInfo headerInfo, string cardNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/GetGiftCardB" +
            "alances", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/GetGiftCardB" +
            "alancesResponse")]
        System.Threading.Tasks.Task<CardBalances> GetGiftCardBalancesAsync(HeaderInfo headerInfo, string cardNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/GetGiftCardB" +
            "alancesWithEncryptedTrackData", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/GetGiftCardB" +
            "alancesWithEncryptedTrackDataResponse")]
        CardBalances GetGiftCardBalancesWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/GetGiftCardB" +
            "alancesWithEncryptedTrackData", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/GetGiftCardB" +
            "alancesWithEncryptedTrackDataResponse")]
        System.Threading.Tasks.Task<CardBalances> GetGiftCardBalancesWithEncryptedTrackDataAsync(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/ExchangeCar" +
            "dNumberWithEncryptedTrackData", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/ExchangeCar" +
            "dNumberWithEncryptedTrackDataResponse")]
        CardBalances ExchangeCardNumberWithEncryptedTrackData(HeaderInfo headerInfo, string oldCardNumber, EncryptedTrackData newCardEncryptedTrackData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/ExchangeCar" +
            "dNumberWithEncryptedTrackData", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/ExchangeCar" +
            "dNumberWithEncryptedTrackDataResponse")]
        System.Threading.Tasks.Task<CardBalances> ExchangeCardNumberWithEncryptedTrackDataAsync(HeaderInfo headerInfo, string oldCardNumber, EncryptedTrackData newCardEncryptedTrackData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/ExchangeCar" +
            "dNumber", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/ExchangeCar" +
            "dNumberResponse")]
        CardBalances ExchangeCardNumber(HeaderInfo headerInfo, string oldCardNumber, string newCardNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/ExchangeCar" +
            "dNumber", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/ExchangeCar" +
            "dNumberResponse")]
        System.Threading.Tasks.Task<CardBalances> ExchangeCardNumberAsync(HeaderInfo headerInfo, string oldCardNumber, string newCardNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/ActivateStore" +
            "dValue", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/ActivateStore" +
            "dValueResponse")]
        CardTransactionResult ActivateStoredValue(HeaderInfo headerInfo, string cardNumber, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/ActivateStore" +
            "dValue", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/ActivateStore" +
            "dValueResponse")]
        System.Threading.Tasks.Task<CardTransactionResult> ActivateStoredValueAsync(HeaderInfo headerInfo, string cardNumber, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/AddStoredVal" +
            "ue", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/AddStoredVal" +
            "ueResponse")]
        CardTransactionResult AddStoredValue(HeaderInfo headerInfo, string cardNumber, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/AddStoredVal" +
            "ue", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/AddStoredVal" +
            "ueResponse")]
        System.Threading.Tasks.Task<CardTransactionResult> AddStoredValueAsync(HeaderInfo headerInfo, string cardNumber, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/RedeemStored" +
            "Value", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/RedeemStored" +
            "ValueResponse")]
        CardTransactionResult RedeemStoredValue(HeaderInfo headerInfo, string cardNumber, decimal redeemAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/RedeemStored" +
            "Value", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/RedeemStored" +
            "ValueResponse")]
        System.Threading.Tasks.Task<CardTransactionResult> RedeemStoredValueAsync(HeaderInfo headerInfo, string cardNumber, decimal redeemAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/ActivateStore" +
            "dValueWithEncryptedTrackData", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/ActivateStore" +
            "dValueWithEncryptedTrackDataResponse")]
        CardTransactionResult ActivateStoredValueWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/ActivateStore" +
            "dValueWithEncryptedTrackData", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/ActivateStore" +
            "dValueWithEncryptedTrackDataResponse")]
        System.Threading.Tasks.Task<CardTransactionResult> ActivateStoredValueWithEncryptedTrackDataAsync(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/AddStoredVal" +
            "ueWithEncryptedTrackData", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/AddStoredVal" +
            "ueWithEncryptedTrackDataResponse")]
        CardTransactionResult AddStoredValueWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/AddStoredVal" +
            "ueWithEncryptedTrackData", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/AddStoredVal" +
            "ueWithEncryptedTrackDataResponse")]
        System.Threading.Tasks.Task<CardTransactionResult> AddStoredValueWithEncryptedTrackDataAsync(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/RedeemStore" +
            "dValueWithEncryptedTrackData", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/RedeemStore" +
            "dValueWithEncryptedTrackDataResponse")]
        CardTransactionResult RedeemStoredValueWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData, decimal redeemAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/RedeemStore" +
            "dValueWithEncryptedTrackData", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/RedeemStore" +
            "dValueWithEncryptedTrackDataResponse")]
        System.Threading.Tasks.Task<CardTransactionResult> RedeemStoredValueWithEncryptedTrackDataAsync(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData, decimal redeemAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/VoidActivateS" +
            "toredValue", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/VoidActivateS" +
            "toredValueResponse")]
        CardTransactionResult VoidActivateStoredValue(HeaderInfo headerInfo, string cardNumber, string referenceCode, string authorizationCode, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/VoidActivateS" +
            "toredValue", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/VoidActivateS" +
            "toredValueResponse")]
        System.Threading.Tasks.Task<CardTransactionResult> VoidActivateStoredValueAsync(HeaderInfo headerInfo, string cardNumber, string referenceCode, string authorizationCode, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/VoidAddStor" +
            "edValue", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/VoidAddStor" +
            "edValueResponse")]
        CardTransactionResult VoidAddStoredValue(HeaderInfo headerInfo, string cardNumber, string referenceCode, string authorizationCode, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/VoidAddStor" +
            "edValue", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/VoidAddStor" +
            "edValueResponse")]
        System.Threading.Tasks.Task<CardTransactionResult> VoidAddStoredValueAsync(HeaderInfo headerInfo, string cardNumber, string referenceCode, string authorizationCode, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/VoidRedeemSt" +
            "oredValue", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/VoidRedeemSt" +
            "oredValueResponse")]
        CardTransactionResult VoidRedeemStoredValue(HeaderInfo headerInfo, string cardNumber, string referenceCode, string authorizationCode, decimal redeemAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/VoidRedeemSt" +
            "oredValue", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/ITransaction/VoidRedeemSt" +
            "oredValueResponse")]
        System.Threading.Tasks.Task<CardTransactionResult> VoidRedeemStoredValueAsync(HeaderInfo headerInfo, string cardNumber, string referenceCode, string authorizationCode, decimal redeemAmount);
    }
}
