namespace Renrotec.PaymentProcessor.MercuryWebServices {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class wsSoapClient : System.ServiceModel.ClientBase<wsSoap>, wsSoap {
        
        public wsSoapClient() {
        }
        
        public wsSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public wsSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public wsSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public wsSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Data.DataSet CBatch(string merchant) {
            return base.Channel.CBatch(merchant);
        }
        
        public System.Threading.Tasks.Task<System.Data.DataSet> CBatchAsync(string merchant) {
            return base.Channel.CBatchAsync(merchant);
        }
        
        public bool AllowRunAsDebit(string merchant, string pw, string account) {
            return base.Channel.AllowRunAsDebit(merchant, pw, account);
        }
        
        public System.Threading.Tasks.Task<bool> AllowRunAsDebitAsync(string merchant, string pw, string account) {
            return base.Channel.AllowRunAsDebitAsync(merchant, pw, account);
        }
        
        public string CTranDetail(string merchant, string pw, string invoice) {
            return base.Channel.CTranDetail(merchant, pw, invoice);
        }
        
        public System.Threading.Tasks.Task<string> CTranDetailAsync(string merchant, string pw, string invoice) {
            return base.Channel.CTranDetailAsync(merchant, pw, invoice);
        }
        
        public string CAllDetail(string merchant, string pw, string invoice, string startdate, string enddate) {
            return base.Channel.CAllDetail(merchant, pw, invoice, startdate, enddate);
        }
        
        public System.Threading.Tasks.Task<string> CAllDetailAsync(string merchant, string pw, string invoice, string startdate, string enddate) {
            return base.Channel.CAllDetailAsync(merchant, pw, invoice, startdate, enddate);
        }
        
        public string CAllDetailEx(string merchant, string pw, string invoice, string startdate, string enddate, string transactioncode) {
            return base.Channel.CAllDetailEx(merchant, pw, invoice, startdate, enddate, transactioncode);
        }
        
        public System.Threading.Tasks.Task<string> CAllDetailExAsync(string merchant, string pw, string invoice, string startdate, string enddate, string transactioncode) {
            return base.Channel.CAllDetailExAsync(merchant, pw, invoice, startdate, enddate, transactioncode);
        }
        
        public string CAllGiftDetail(string merchant, string pw, string invoice, string startdate, string enddate) {
            return base.Channel.CAllGiftDetail(merchant, pw, invoice, startdate, enddate);
        }
        
        public System.Threading.Tasks.Task<string> CAllGiftDetailAsync(string merchant, string pw, string invoice, string startdate, string enddate) {
            return base.Channel.CAllGiftDetailAsync(merchant, pw, invoice, startdate, enddate);
        }
        
        public string CreditTransaction(string tran, string pw) {
            return base.Channel.CreditTransaction(tran, pw);
        }
        
        public System.Threading.Tasks.Task<string> CreditTransactionAsync(string tran, string pw) {
            return base.Channel.CreditTransactionAsync(tran, pw);
        }
        
        public string GiftTransaction(string tran, string pw) {
            return base.Channel.GiftTransaction(tran, pw);
        }
        
        public System.Threading.Tasks.Task<string> GiftTransactionAsync(string tran, string pw) {
            return base.Channel.GiftTransactionAsync(tran, pw);
        }
        
        public string LoyaltyTransaction(string tran, string pw) {
            return base.Channel.LoyaltyTransaction(tran, pw);
        }
        
        public System.Threading.Tasks.Task<string> LoyaltyTransactionAsync(string tran, string pw) {
            return base.Channel.LoyaltyTransactionAsync(tran, pw);
        }
        
        public bool AssociateAccount(string account, string identifier, string merchantid, string memo, string pw) {
            return base.Channel.AssociateAccount(account, identifier, merchantid, memo, pw);
        }
        
        public System.Threading.Tasks.Task<bool> AssociateAccountAsync(string account, string identifier, string merchantid, string memo, string pw) {
            return base.Channel.AssociateAccountAsync(account, identifier, merchantid, memo, pw);
        }
        
        public bool RemoveAccountAssociation(string account, string identifier, string merchantid, string pw) {
            return base.Channel.RemoveAccountAssociation(account, identifier, merchantid, pw);
        }
        
        public System.Threading.Tasks.Task<bool> RemoveAccountAssociationAsync(string account, string identifier, string merchantid, string pw) {
            return base.Channel.RemoveAccountAssociationAsync(account, identifier, merchantid, pw);
        }
        
        public string Lookup(string tran, string pw) {
            return base.Channel.Lookup(tran, pw);
        }
        
        public System.Threading.Tasks.Task<string> LookupAsync(string tran, string pw) {
            return base.Channel.LookupAsync(tran, pw);
        }
    }
}
