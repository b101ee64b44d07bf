/*
 * Declares the SOAP operations a WCF client channel can call on a remote payment service: batch
 * and transaction-detail queries, credit, gift and loyalty transactions, account association and
 * lookup. Each operation comes as a blocking method and a Task-returning twin with the same
 * Action, so both map to one operation on the wire and a caller may use either. The contract keeps
 * no state, and every input travels as an argument of its call.
 */
namespace Renrotec.PaymentProcessor.MercuryWebServices {
    
    /// <summary>
    /// Namespace sets the XML namespace of the message elements. ConfigurationName is the value a
    /// client endpoint in configuration must give as its contract for the endpoint to be found.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.mercurypay.com", ConfigurationName="MercuryWebServices.wsSoap")]
    public interface wsSoap {
        
        /// <summary>
        /// ReplyAction "*" makes the client accept a reply whatever its Action header holds.
        /// Parameter names are sent as element names, so renaming one changes the message.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CBatch", ReplyAction="*")]
        System.Data.DataSet CBatch(string merchant);
        
        /// <summary>
        /// WCF pairs this method with CBatch because its name is CBatch plus Async, and requires
        /// the two Actions to be equal; if they differ, loading the contract throws.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CBatch", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Data.DataSet> CBatchAsync(string merchant);
        
        /// <summary>
        /// The result is only a bool; a fault raised by the service reaches the caller as an
        /// exception, not as false.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/AllowRunAsDebit", ReplyAction="*")]
        bool AllowRunAsDebit(string merchant, string pw, string account);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/AllowRunAsDebit", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> AllowRunAsDebitAsync(string merchant, string pw, string account);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CTranDetail", ReplyAction="*")]
        string CTranDetail(string merchant, string pw, string invoice);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CTranDetail", ReplyAction="*")]
        System.Threading.Tasks.Task<string> CTranDetailAsync(string merchant, string pw, string invoice);
        
        /// <summary>
        /// startdate and enddate are plain strings, so nothing here checks their format; they are
        /// sent as given.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CAllDetail", ReplyAction="*")]
        string CAllDetail(string merchant, string pw, string invoice, string startdate, string enddate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CAllDetail", ReplyAction="*")]
        System.Threading.Tasks.Task<string> CAllDetailAsync(string merchant, string pw, string invoice, string startdate, string enddate);
        
        /// <summary>
        /// The same parameters as CAllDetail plus transactioncode, but under its own Action, so it
        /// is a separate operation rather than an overload.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CAllDetailEx", ReplyAction="*")]
        string CAllDetailEx(string merchant, string pw, string invoice, string startdate, string enddate, string transactioncode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CAllDetailEx", ReplyAction="*")]
        System.Threading.Tasks.Task<string> CAllDetailExAsync(string merchant, string pw, string invoice, string startdate, string enddate, string transactioncode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CAllGiftDetail", ReplyAction="*")]
        string CAllGiftDetail(string merchant, string pw, string invoice, string startdate, string enddate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CAllGiftDetail", ReplyAction="*")]
        System.Threading.Tasks.Task<string> CAllGiftDetailAsync(string merchant, string pw, string invoice, string startdate, string enddate);
        
        /// <summary>
        /// The transaction operations take the whole request in one tran string with pw second,
        /// unlike the queries, where merchant comes first.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CreditTransaction", ReplyAction="*")]
        string CreditTransaction(string tran, string pw);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CreditTransaction", ReplyAction="*")]
        System.Threading.Tasks.Task<string> CreditTransactionAsync(string tran, string pw);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/GiftTransaction", ReplyAction="*")]
        string GiftTransaction(string tran, string pw);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/GiftTransaction", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GiftTransactionAsync(string tran, string pw);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/LoyaltyTransaction", ReplyAction="*")]
        string LoyaltyTransaction(string tran, string pw);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/LoyaltyTransaction", ReplyAction="*")]
        System.Threading.Tasks.Task<string> LoyaltyTransactionAsync(string tran, string pw);
        
        /// <summary>
        /// In both association operations pw is the last argument, not the second as elsewhere, so
        /// check positional calls; RemoveAccountAssociation takes no memo.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/AssociateAccount", ReplyAction="*")]
        bool AssociateAccount(string account, string identifier, string merchantid, string memo, string pw);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/AssociateAccount", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> AssociateAccountAsync(string account, string identifier, string merchantid, string memo, string pw);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/RemoveAccountAssociation", ReplyAction="*")]
        bool RemoveAccountAssociation(string account, string identifier, string merchantid, string pw);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/RemoveAccountAssociation", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> RemoveAccountAssociationAsync(string account, string identifier, string merchantid, string pw);
        
        /// <summary>
        /// The same (tran, pw) shape as the transaction operations, but sent under its own Action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/Lookup", ReplyAction="*")]
        string Lookup(string tran, string pw);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/Lookup", ReplyAction="*")]
        System.Threading.Tasks.Task<string> LookupAsync(string tran, string pw);
    }
}
