namespace Renrotec.PaymentProcessor.ValutecWS {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ValutecWSSoap", Namespace="https://ws.valutec.net/")]
    public class ValutecWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback Transaction_ActivateCardOperationCompleted;
        
        private System.Threading.SendOrPostCallback Transaction_AddValueOperationCompleted;
        
        private System.Threading.SendOrPostCallback Transaction_CardBalanceOperationCompleted;
        
        private System.Threading.SendOrPostCallback Transaction_AdjustBalanceOperationCompleted;
        
        private System.Threading.SendOrPostCallback Transaction_CashOutOperationCompleted;
        
        private System.Threading.SendOrPostCallback Transaction_CreateCardOperationCompleted;
        
        private System.Threading.SendOrPostCallback Transaction_DeactivateCardOperationCompleted;
        
        private System.Threading.SendOrPostCallback Transaction_HostTotalsOperationCompleted;
        
        private System.Threading.SendOrPostCallback Transaction_ReplaceCardOperationCompleted;
        
        private System.Threading.SendOrPostCallback Transaction_RestaurantSaleOperationCompleted;
        
        private System.Threading.SendOrPostCallback Transaction_SaleOperationCompleted;
        
        private System.Threading.SendOrPostCallback Transaction_VoidOperationCompleted;
        
        private System.Threading.SendOrPostCallback Transaction_GenericOperationCompleted;
        
        private System.Threading.SendOrPostCallback Registration_GetOperationCompleted;
        
        private System.Threading.SendOrPostCallback Registration_SetOperationCompleted;
        
        private System.Threading.SendOrPostCallback Reporting_ByCardOperationCompleted;
        
        private System.Threading.SendOrPostCallback Reporting_ByTIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback Reporting_ByLIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback Reporting_ByMIDOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public ValutecWS() {
            this.Url = global::Renrotec.PaymentProcessor.Properties.Settings.Default.Renrotec_PaymentProcessor_ValutecWS_ValutecWS;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event Transaction_ActivateCardCompletedEventHandler Transaction_ActivateCardCompleted;
        
        /// <remarks/>
        public event Transaction_AddValueCompletedEventHandler Transaction_AddValueCompleted;
        
        /// <remarks/>
        public event Transaction_CardBalanceCompletedEventHandler Transaction_CardBalanceCompleted;
        
        /// <remarks/>
        public event Transaction_AdjustBalanceCompletedEventHandler Transaction_AdjustBalanceCompleted;
        
        /// <remarks/>
        public event Transaction_CashOutCompletedEventHandler Transaction_CashOutCompleted;
        
        /// <remarks/>
        public event Transaction_CreateCardCompletedEventHandler Transaction_CreateCardCompleted;
        
        /// <remarks/>
        public event Transaction_DeactivateCardCompletedEventHandler Transaction_DeactivateCardCompleted;
        
        /// <remarks/>
        public event Transaction_HostTotalsCompletedEventHandler Transaction_HostTotalsCompleted;
        
        /// <remarks/>
        public event Transaction_ReplaceCardCompletedEventHandler Transaction_ReplaceCardCompleted;
        
        /// <remarks/>
        public event Transaction_RestaurantSaleCompletedEventHandler Transaction_RestaurantSaleCompleted;
        
        /// <remarks/>
        public event Transaction_SaleCompletedEventHandler Transaction_SaleCompleted;
        
        /// <remarks/>
        public event Transaction_VoidCompletedEventHandler Transaction_VoidCompleted;
        
        /// <remarks/>
        public event Transaction_GenericCompletedEventHandler Transaction_GenericCompleted;
        
        /// <remarks/>
        public event Registration_GetCompletedEventHandler Registration_GetCompleted;
        
        /// <remarks/>
        public event Registration_SetCompletedEventHandler Registration_SetCompleted;
        
        /// <remarks/>
        public event Reporting_ByCardCompletedEventHandler Reporting_ByCardCompleted;
        
        /// <remarks/>
        public event Reporting_ByTIDCompletedEventHandler Reporting_ByTIDCompleted;
        
        /// <remarks/>
        public event Reporting_ByLIDCompletedEventHandler Reporting_ByLIDCompleted;
        
        /// <remarks/>
        public event Reporting_ByMIDCompletedEventHandler Reporting_ByMIDCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Transaction_ActivateCard", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TransactionResponse Transaction_ActivateCard(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier) {
            object[] results = this.Invoke("Transaction_ActivateCard", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardNumber,
                        Amount,
                        ServerID,
                        Identifier});
            return ((TransactionResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Transaction_ActivateCardAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier) {
            this.Transaction_ActivateCardAsync(ClientKey, TerminalID, ProgramType, CardNumber, Amount, ServerID, Identifier, null);
        }
        
        /// <remarks/>
        public void Transaction_ActivateCardAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier, object userState) {
            if ((this.Transaction_ActivateCardOperationCompleted == null)) {
                this.Transaction_ActivateCardOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransaction_ActivateCardOperationCompleted);
            }
            this.InvokeAsync("Transaction_ActivateCard", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardNumber,
                        Amount,
                        ServerID,
                        Identifier}, this.Transaction_ActivateCardOperationCompleted, userState);
        }
        
        private void OnTransaction_ActivateCardOperationCompleted(object arg) {
            if ((this.Transaction_ActivateCardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Transaction_ActivateCardCompleted(this, new Transaction_ActivateCardCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Transaction_AddValue", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TransactionResponse Transaction_AddValue(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier) {
            object[] results = this.Invoke("Transaction_AddValue", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardNumber,
                        Amount,
                        ServerID,
                        Identifier});
            return ((TransactionResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Transaction_AddValueAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier) {
            this.Transaction_AddValueAsync(ClientKey, TerminalID, ProgramType, CardNumber, Amount, ServerID, Identifier, null);
        }
        
        /// <remarks/>
        public void Transaction_AddValueAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier, object userState) {
            if ((this.Transaction_AddValueOperationCompleted == null)) {
                this.Transaction_AddValueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransaction_AddValueOperationCompleted);
            }
            this.InvokeAsync("Transaction_AddValue", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardNumber,
                        Amount,
                        ServerID,
                        Identifier}, this.Transaction_AddValueOperationCompleted, userState);
        }
        
        private void OnTransaction_AddValueOperationCompleted(object arg) {
            if ((this.Transaction_AddValueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Transaction_AddValueCompleted(this, new Transaction_AddValueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Transaction_CardBalance", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TransactionResponse Transaction_CardBalance(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string ServerID, string Identifier) {
            object[] results = this.Invoke("Transaction_CardBalance", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardNumber,
                        ServerID,
                        Identifier});
            return ((TransactionResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Transaction_CardBalanceAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string ServerID, string Identifier) {
            this.Transaction_CardBalanceAsync(ClientKey, TerminalID, ProgramType, CardNumber, ServerID, Identifier, null);
        }
        
        /// <remarks/>
        public void Transaction_CardBalanceAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string ServerID, string Identifier, object userState) {
            if ((this.Transaction_CardBalanceOperationCompleted == null)) {
                this.Transaction_CardBalanceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransaction_CardBalanceOperationCompleted);
            }
            this.InvokeAsync("Transaction_CardBalance", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardNumber,
                        ServerID,
                        Identifier}, this.Transaction_CardBalanceOperationCompleted, userState);
        }
        
        private void OnTransaction_CardBalanceOperationCompleted(object arg) {
            if ((this.Transaction_CardBalanceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Transaction_CardBalanceCompleted(this, new Transaction_CardBalanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Transaction_AdjustBalance", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TransactionResponse Transaction_AdjustBalance(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier) {
            object[] results = this.Invoke("Transaction_AdjustBalance", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardNumber,
                        Amount,
                        ServerID,
                        Identifier});
            return ((TransactionResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Transaction_AdjustBalanceAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier) {
            this.Transaction_AdjustBalanceAsync(ClientKey, TerminalID, ProgramType, CardNumber, Amount, ServerID, Identifier, null);
        }
        
        /// <remarks/>
        public void Transaction_AdjustBalanceAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier, object userState) {
            if ((this.Transaction_AdjustBalanceOperationCompleted == null)) {
                this.Transaction_AdjustBalanceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransaction_AdjustBalanceOperationCompleted);
            }
            this.InvokeAsync("Transaction_AdjustBalance", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardNumber,
                        Amount,
                        ServerID,
                        Identifier}, this.Transaction_AdjustBalanceOperationCompleted, userState);
        }
        
        private void OnTransaction_AdjustBalanceOperationCompleted(object arg) {
            if ((this.Transaction_AdjustBalanceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Transaction_AdjustBalanceCompleted(this, new Transaction_AdjustBalanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Transaction_CashOut", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TransactionResponse Transaction_CashOut(string ClientKey, string TerminalID, string CardNumber, string Amount, string ServerID, string Identifier) {
            object[] results = this.Invoke("Transaction_CashOut", new object[] {
                        ClientKey,
                        TerminalID,
                        CardNumber,
                        Amount,
                        ServerID,
                        Identifier});
            return ((TransactionResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Transaction_CashOutAsync(string ClientKey, string TerminalID, string CardNumber, string Amount, string ServerID, string Identifier) {
            this.Transaction_CashOutAsync(ClientKey, TerminalID, CardNumber, Amount, ServerID, Identifier, null);
        }
        
        /// <remarks/>
        public void Transaction_CashOutAsync(string ClientKey, string TerminalID, string CardNumber, string Amount, string ServerID, string Identifier, object userState) {
            if ((this.Transaction_CashOutOperationCompleted == null)) {
                this.Transaction_CashOutOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransaction_CashOutOperationCompleted);
            }
            this.InvokeAsync("Transaction_CashOut", new object[] {
                        ClientKey,
                        TerminalID,
                        CardNumber,
                        Amount,
                        ServerID,
                        Identifier}, this.Transaction_CashOutOperationCompleted, userState);
        }
        
        private void OnTransaction_CashOutOperationCompleted(object arg) {
            if ((this.Transaction_CashOutCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Transaction_CashOutCompleted(this, new Transaction_CashOutCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Transaction_CreateCard", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TransactionResponse Transaction_CreateCard(string ClientKey, string TerminalID, ProgramType ProgramType, string CardProgram, string Amount, string ServerID, string Identifier) {
            object[] results = this.Invoke("Transaction_CreateCard", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardProgram,
                        Amount,
                        ServerID,
                        Identifier});
            return ((TransactionResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Transaction_CreateCardAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardProgram, string Amount, string ServerID, string Identifier) {
            this.Transaction_CreateCardAsync(ClientKey, TerminalID, ProgramType, CardProgram, Amount, ServerID, Identifier, null);
        }
        
        /// <remarks/>
        public void Transaction_CreateCardAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardProgram, string Amount, string ServerID, string Identifier, object userState) {
            if ((this.Transaction_CreateCardOperationCompleted == null)) {
                this.Transaction_CreateCardOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransaction_CreateCardOperationCompleted);
            }
            this.InvokeAsync("Transaction_CreateCard", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardProgram,
                        Amount,
                        ServerID,
                        Identifier}, this.Transaction_CreateCardOperationCompleted, userState);
        }
        
        private void OnTransaction_CreateCardOperationCompleted(object arg) {
            if ((this.Transaction_CreateCardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Transaction_CreateCardCompleted(this, new Transaction_CreateCardCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Transaction_DeactivateCard", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TransactionResponse Transaction_DeactivateCard(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string ServerID, string Identifier) {
            object[] results = this.Invoke("Transaction_DeactivateCard", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardNumber,
                        ServerID,
                        Identifier});
            return ((TransactionResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Transaction_DeactivateCardAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string ServerID, string Identifier) {
            this.Transaction_DeactivateCardAsync(ClientKey, TerminalID, ProgramType, CardNumber, ServerID, Identifier, null);
        }
        
        /// <remarks/>
        public void Transaction_DeactivateCardAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string ServerID, string Identifier, object userState) {
            if ((this.Transaction_DeactivateCardOperationCompleted == null)) {
                this.Transaction_DeactivateCardOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransaction_DeactivateCardOperationCompleted);
            }
            this.InvokeAsync("Transaction_DeactivateCard", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardNumber,
                        ServerID,
                        Identifier}, this.Transaction_DeactivateCardOperationCompleted, userState);
        }
        
        private void OnTransaction_DeactivateCardOperationCompleted(object arg) {
            if ((this.Transaction_DeactivateCardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Transaction_DeactivateCardCompleted(this, new Transaction_DeactivateCardCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Transaction_HostTotals", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TransactionResponse Transaction_HostTotals(string ClientKey, string TerminalID, ProgramType ProgramType, Total TotalType, string ServerID, string Identifier) {
            object[] results = this.Invoke("Transaction_HostTotals", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        TotalType,
                        ServerID,
                        Identifier});
            return ((TransactionResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Transaction_HostTotalsAsync(string ClientKey, string TerminalID, ProgramType ProgramType, Total TotalType, string ServerID, string Identifier) {
            this.Transaction_HostTotalsAsync(ClientKey, TerminalID, ProgramType, TotalType, ServerID, Identifier, null);
        }
        
        /// <remarks/>
        public void Transaction_HostTotalsAsync(string ClientKey, string TerminalID, ProgramType ProgramType, Total TotalType, string ServerID, string Identifier, object userState) {
            if ((this.Transaction_HostTotalsOperationCompleted == null)) {
                this.Transaction_HostTotalsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransaction_HostTotalsOperationCompleted);
            }
            this.InvokeAsync("Transaction_HostTotals", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        TotalType,
                        ServerID,
                        Identifier}, this.Transaction_HostTotalsOperationCompleted, userState);
        }
        
        private void OnTransaction_HostTotalsOperationCompleted(object arg) {
            if ((this.Transaction_HostTotalsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Transaction_HostTotalsCompleted(this, new Transaction_HostTotalsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Transaction_ReplaceCard", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TransactionResponse Transaction_ReplaceCard(string ClientKey, string TerminalID, ProgramType ProgramType, string OldCard, string CardNumber, string ServerID, string Identifier) {
            object[] results = this.Invoke("Transaction_ReplaceCard", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        OldCard,
                        CardNumber,
                        ServerID,
                        Identifier});
            return ((TransactionResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Transaction_ReplaceCardAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string OldCard, string CardNumber, string ServerID, string Identifier) {
            this.Transaction_ReplaceCardAsync(ClientKey, TerminalID, ProgramType, OldCard, CardNumber, ServerID, Identifier, null);
        }
        
        /// <remarks/>
        public void Transaction_ReplaceCardAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string OldCard, string CardNumber, string ServerID, string Identifier, object userState) {
            if ((this.Transaction_ReplaceCardOperationCompleted == null)) {
                this.Transaction_ReplaceCardOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransaction_ReplaceCardOperationCompleted);
            }
            this.InvokeAsync("Transaction_ReplaceCard", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        OldCard,
                        CardNumber,
                        ServerID,
                        Identifier}, this.Transaction_ReplaceCardOperationCompleted, userState);
        }
        
        private void OnTransaction_ReplaceCardOperationCompleted(object arg) {
            if ((this.Transaction_ReplaceCardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Transaction_ReplaceCardCompleted(this, new Transaction_ReplaceCardCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Transaction_RestaurantSale", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TransactionResponse Transaction_RestaurantSale(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string TipAmount, string ServerID, string Identifier) {
            object[] results = this.Invoke("Transaction_RestaurantSale", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardNumber,
                        Amount,
                        TipAmount,
                        ServerID,
                        Identifier});
            return ((TransactionResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Transaction_RestaurantSaleAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string TipAmount, string ServerID, string Identifier) {
            this.Transaction_RestaurantSaleAsync(ClientKey, TerminalID, ProgramType, CardNumber, Amount, TipAmount, ServerID, Identifier, null);
        }
        
        /// <remarks/>
        public void Transaction_RestaurantSaleAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string TipAmount, string ServerID, string Identifier, object userState) {
            if ((this.Transaction_RestaurantSaleOperationCompleted == null)) {
                this.Transaction_RestaurantSaleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransaction_RestaurantSaleOperationCompleted);
            }
            this.InvokeAsync("Transaction_RestaurantSale", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardNumber,
                        Amount,
                        TipAmount,
                        ServerID,
                        Identifier}, this.Transaction_RestaurantSaleOperationCompleted, userState);
        }
        
        private void OnTransaction_RestaurantSaleOperationCompleted(object arg) {
            if ((this.Transaction_RestaurantSaleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Transaction_RestaurantSaleCompleted(this, new Transaction_RestaurantSaleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Transaction_Sale", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TransactionResponse Transaction_Sale(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier) {
            object[] results = this.Invoke("Transaction_Sale", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardNumber,
                        Amount,
                        ServerID,
                        Identifier});
            return ((TransactionResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Transaction_SaleAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier) {
            this.Transaction_SaleAsync(ClientKey, TerminalID, ProgramType, CardNumber, Amount, ServerID, Identifier, null);
        }
        
        /// <remarks/>
        public void Transaction_SaleAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier, object userState) {
            if ((this.Transaction_SaleOperationCompleted == null)) {
                this.Transaction_SaleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransaction_SaleOperationCompleted);
            }
            this.InvokeAsync("Transaction_Sale", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardNumber,
                        Amount,
                        ServerID,
                        Identifier}, this.Transaction_SaleOperationCompleted, userState);
        }
        
        private void OnTransaction_SaleOperationCompleted(object arg) {
            if ((this.Transaction_SaleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Transaction_SaleCompleted(this, new Transaction_SaleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Transaction_Void", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TransactionResponse Transaction_Void(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string RequestAuthCode, string ServerID, string Identifier) {
            object[] results = this.Invoke("Transaction_Void", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardNumber,
                        RequestAuthCode,
                        ServerID,
                        Identifier});
            return ((TransactionResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Transaction_VoidAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string RequestAuthCode, string ServerID, string Identifier) {
            this.Transaction_VoidAsync(ClientKey, TerminalID, ProgramType, CardNumber, RequestAuthCode, ServerID, Identifier, null);
        }
        
        /// <remarks/>
        public void Transaction_VoidAsync(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string RequestAuthCode, string ServerID, string Identifier, object userState) {
            if ((this.Transaction_VoidOperationCompleted == null)) {
                this.Transaction_VoidOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransaction_VoidOperationCompleted);
            }
            this.InvokeAsync("Transaction_Void", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        CardNumber,
                        RequestAuthCode,
                        ServerID,
                        Identifier}, this.Transaction_VoidOperationCompleted, userState);
        }
        
        private void OnTransaction_VoidOperationCompleted(object arg) {
            if ((this.Transaction_VoidCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Transaction_VoidCompleted(this, new Transaction_VoidCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Transaction_Generic", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TransactionResponse Transaction_Generic(string ClientKey, string TerminalID, ProgramType ProgramType, TransactionCode TransactionType, string CardNumber, string Amount, string ServerID, string TipAmount, string RequestAuthCode, string OldCard, string Identifier, string CardProgram) {
            object[] results = this.Invoke("Transaction_Generic", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        TransactionType,
                        CardNumber,
                        Amount,
                        ServerID,
                        TipAmount,
                        RequestAuthCode,
                        OldCard,
                        Identifier,
                        CardProgram});
            return ((TransactionResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Transaction_GenericAsync(string ClientKey, string TerminalID, ProgramType ProgramType, TransactionCode TransactionType, string CardNumber, string Amount, string ServerID, string TipAmount, string RequestAuthCode, string OldCard, string Identifier, string CardProgram) {
            this.Transaction_GenericAsync(ClientKey, TerminalID, ProgramType, TransactionType, CardNumber, Amount, ServerID, TipAmount, RequestAuthCode, OldCard, Identifier, CardProgram, null);
        }
        
        /// <remarks/>
        public void Transaction_GenericAsync(string ClientKey, string TerminalID, ProgramType ProgramType, TransactionCode TransactionType, string CardNumber, string Amount, string ServerID, string TipAmount, string RequestAuthCode, string OldCard, string Identifier, string CardProgram, object userState) {
            if ((this.Transaction_GenericOperationCompleted == null)) {
                this.Transaction_GenericOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransaction_GenericOperationCompleted);
            }
            this.InvokeAsync("Transaction_Generic", new object[] {
                        ClientKey,
                        TerminalID,
                        ProgramType,
                        TransactionType,
                        CardNumber,
                        Amount,
                        ServerID,
                        TipAmount,
                        RequestAuthCode,
                        OldCard,
                        Identifier,
                        CardProgram}, this.Transaction_GenericOperationCompleted, userState);
        }
        
        private void OnTransaction_GenericOperationCompleted(object arg) {
            if ((this.Transaction_GenericCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Transaction_GenericCompleted(this, new Transaction_GenericCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Registration_Get", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CardRegistration Registration_Get(string ClientKey, string TerminalID, string CardNumber) {
            object[] results = this.Invoke("Registration_Get", new object[] {
                        ClientKey,
                        TerminalID,
                        CardNumber});
            return ((CardRegistration)(results[0]));
        }
        
        /// <remarks/>
        public void Registration_GetAsync(string ClientKey, string TerminalID, string CardNumber) {
            this.Registration_GetAsync(ClientKey, TerminalID, CardNumber, null);
        }
        
        /// <remarks/>
        public void Registration_GetAsync(string ClientKey, string TerminalID, string CardNumber, object userState) {
            if ((this.Registration_GetOperationCompleted == null)) {
                this.Registration_GetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegistration_GetOperationCompleted);
            }
            this.InvokeAsync("Registration_Get", new object[] {
                        ClientKey,
                        TerminalID,
                        CardNumber}, this.Registration_GetOperationCompleted, userState);
        }
        
        private void OnRegistration_GetOperationCompleted(object arg) {
            if ((this.Registration_GetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Registration_GetCompleted(this, new Registration_GetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Registration_Set", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CardRegistration Registration_Set(string ClientKey, string TerminalID, string CardNumber, string Name, string Address1, string Address2, string City, string State, string Zip, string Telephone, string EmailAddress, string DateOfBirth, string Misc1, string Misc2, string Misc3, string Misc4, string Misc5) {
            object[] results = this.Invoke("Registration_Set", new object[] {
                        ClientKey,
                        TerminalID,
                        CardNumber,
                        Name,
                        Address1,
                        Address2,
                        City,
                        State,
                        Zip,
                        Telephone,
                        EmailAddress,
                        DateOfBirth,
                        Misc1,
                        Misc2,
                        Misc3,
                        Misc4,
                        Misc5});
            return ((CardRegistration)(results[0]));
        }
        
        /// <remarks/>
        public void Registration_SetAsync(string ClientKey, string TerminalID, string CardNumber, string Name, string Address1, string Address2, string City, string State, string Zip, string Telephone, string EmailAddress, string DateOfBirth, string Misc1, string Misc2, string Misc3, string Misc4, string Misc5) {
            this.Registration_SetAsync(ClientKey, TerminalID, CardNumber, Name, Address1, Address2, City, State, Zip, Telephone, EmailAddress, DateOfBirth, Misc1, Misc2, Misc3, Misc4, Misc5, null);
        }
        
        /// <remarks/>
        public void Registration_SetAsync(string ClientKey, string TerminalID, string CardNumber, string Name, string Address1, string Address2, string City, string State, string Zip, string Telephone, string EmailAddress, string DateOfBirth, string Misc1, string Misc2, string Misc3, string Misc4, string Misc5, object userState) {
            if ((this.Registration_SetOperationCompleted == null)) {
                this.Registration_SetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegistration_SetOperationCompleted);
            }
            this.InvokeAsync("Registration_Set", new object[] {
                        ClientKey,
                        TerminalID,
                        CardNumber,
                        Name,
                        Address1,
                        Address2,
                        City,
                        State,
                        Zip,
                        Telephone,
                        EmailAddress,
                        DateOfBirth,
                        Misc1,
                        Misc2,
                        Misc3,
                        Misc4,
                        Misc5}, this.Registration_SetOperationCompleted, userState);
        }
        
        private void OnRegistration_SetOperationCompleted(object arg) {
            if ((this.Registration_SetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Registration_SetCompleted(this, new Registration_SetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Reporting_ByCard", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportResponse Reporting_ByCard(string ClientKey, string CardNumber, string StartDate, string EndDate, ReportingProgramType CardProgram, ReportingTransactionCode TransactionType) {
            object[] results = this.Invoke("Reporting_ByCard", new object[] {
                        ClientKey,
                        CardNumber,
                        StartDate,
                        EndDate,
                        CardProgram,
                        TransactionType});
            return ((ReportResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Reporting_ByCardAsync(string ClientKey, string CardNumber, string StartDate, string EndDate, ReportingProgramType CardProgram, ReportingTransactionCode TransactionType) {
            this.Reporting_ByCardAsync(ClientKey, CardNumber, StartDate, EndDate, CardProgram, TransactionType, null);
        }
        
        /// <remarks/>
        public void Reporting_ByCardAsync(string ClientKey, string CardNumber, string StartDate, string EndDate, ReportingProgramType CardProgram, ReportingTransactionCode TransactionType, object userState) {
            if ((this.Reporting_ByCardOperationCompleted == null)) {
                this.Reporting_ByCardOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReporting_ByCardOperationCompleted);
            }
            this.InvokeAsync("Reporting_ByCard", new object[] {
                        ClientKey,
                        CardNumber,
                        StartDate,
                        EndDate,
                        CardProgram,
                        TransactionType}, this.Reporting_ByCardOperationCompleted, userState);
        }
        
        private void OnReporting_ByCardOperationCompleted(object arg) {
            if ((this.Reporting_ByCardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Reporting_ByCardCompleted(this, new Reporting_ByCardCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Reporting_ByTID", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportResponse Reporting_ByTID(string ClientKey, string TerminalID, string StartDate, string EndDate, ReportingProgramType CardProgram, ReportingTransactionCode TransactionType) {
            object[] results = this.Invoke("Reporting_ByTID", new object[] {
                        ClientKey,
                        TerminalID,
                        StartDate,
                        EndDate,
                        CardProgram,
                        TransactionType});
            return ((ReportResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Reporting_ByTIDAsync(string ClientKey, string TerminalID, string StartDate, string EndDate, ReportingProgramType CardProgram, ReportingTransactionCode TransactionType) {
            this.Reporting_ByTIDAsync(ClientKey, TerminalID, StartDate, EndDate, CardProgram, TransactionType, null);
        }
        
        /// <remarks/>
        public void Reporting_ByTIDAsync(string ClientKey, string TerminalID, string StartDate, string EndDate, ReportingProgramType CardProgram, ReportingTransactionCode TransactionType, object userState) {
            if ((this.Reporting_ByTIDOperationCompleted == null)) {
                this.Reporting_ByTIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReporting_ByTIDOperationCompleted);
            }
            this.InvokeAsync("Reporting_ByTID", new object[] {
                        ClientKey,
                        TerminalID,
                        StartDate,
                        EndDate,
                        CardProgram,
                        TransactionType}, this.Reporting_ByTIDOperationCompleted, userState);
        }
        
        private void OnReporting_ByTIDOperationCompleted(object arg) {
            if ((this.Reporting_ByTIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Reporting_ByTIDCompleted(this, new Reporting_ByTIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Reporting_ByLID", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportResponse Reporting_ByLID(string ClientKey, string LocationID, string StartDate, string EndDate, ReportingProgramType CardProgram, ReportingTransactionCode TransactionType) {
            object[] results = this.Invoke("Reporting_ByLID", new object[] {
                        ClientKey,
                        LocationID,
                        StartDate,
                        EndDate,
                        CardProgram,
                        TransactionType});
            return ((ReportResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Reporting_ByLIDAsync(string ClientKey, string LocationID, string StartDate, string EndDate, ReportingProgramType CardProgram, ReportingTransactionCode TransactionType) {
            this.Reporting_ByLIDAsync(ClientKey, LocationID, StartDate, EndDate, CardProgram, TransactionType, null);
        }
        
        /// <remarks/>
        public void Reporting_ByLIDAsync(string ClientKey, string LocationID, string StartDate, string EndDate, ReportingProgramType CardProgram, ReportingTransactionCode TransactionType, object userState) {
            if ((this.Reporting_ByLIDOperationCompleted == null)) {
                this.Reporting_ByLIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReporting_ByLIDOperationCompleted);
            }
            this.InvokeAsync("Reporting_ByLID", new object[] {
                        ClientKey,
                        LocationID,
                        StartDate,
                        EndDate,
                        CardProgram,
                        TransactionType}, this.Reporting_ByLIDOperationCompleted, userState);
        }
        
        private void OnReporting_ByLIDOperationCompleted(object arg) {
            if ((this.Reporting_ByLIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Reporting_ByLIDCompleted(this, new Reporting_ByLIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws.valutec.net/Reporting_ByMID", RequestNamespace="https://ws.valutec.net/", ResponseNamespace="https://ws.valutec.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportResponse Reporting_ByMID(string ClientKey, string MerchantID, string StartDate, string EndDate, ReportingProgramType CardProgram, ReportingTransactionCode TransactionType) {
            object[] results = this.Invoke("Reporting_ByMID", new object[] {
                        ClientKey,
                        MerchantID,
                        StartDate,
                        EndDate,
                        CardProgram,
                        TransactionType});
            return ((ReportResponse)(results[0]));
        }
        
        /// <remarks/>
        public void Reporting_ByMIDAsync(string ClientKey, string MerchantID, string StartDate, string EndDate, ReportingProgramType CardProgram, ReportingTransactionCode TransactionType) {
            this.Reporting_ByMIDAsync(ClientKey, MerchantID, StartDate, EndDate, CardProgram, TransactionType, null);
        }
        
        /// <remarks/>
        public void Reporting_ByMIDAsync(string ClientKey, string MerchantID, string StartDate, string EndDate, ReportingProgramType CardProgram, ReportingTransactionCode TransactionType, object userState) {
            if ((this.Reporting_ByMIDOperationCompleted == null)) {
                this.Reporting_ByMIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReporting_ByMIDOperationCompleted);
            }
            this.InvokeAsync("Reporting_ByMID", new object[] {
                        ClientKey,
                        MerchantID,
                        StartDate,
                        EndDate,
                        CardProgram,
                        TransactionType}, this.Reporting_ByMIDOperationCompleted, userState);
        }
        
        private void OnReporting_ByMIDOperationCompleted(object arg) {
            if ((this.Reporting_ByMIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Reporting_ByMIDCompleted(this, new Reporting_ByMIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
