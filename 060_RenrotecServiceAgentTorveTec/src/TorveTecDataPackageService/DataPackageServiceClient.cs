namespace Renrotec.ServiceAgent.TorveTec.TorveTecDataPackageService {
    using System.Diagnostics;
    using System.ComponentModel;
    using System;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class DataPackageServiceClient : System.ServiceModel.ClientBase<IDataPackageService>, IDataPackageService {
        
        private System.ServiceModel.ClientBase<IDataPackageService>.BeginOperationDelegate onBeginProcessSelectedPackagesDelegate;
        
        private System.ServiceModel.ClientBase<IDataPackageService>.EndOperationDelegate onEndProcessSelectedPackagesDelegate;
        
        private System.Threading.SendOrPostCallback onProcessSelectedPackagesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataPackageService>.BeginOperationDelegate onBeginPendingUpdatesExistDelegate;
        
        private System.ServiceModel.ClientBase<IDataPackageService>.EndOperationDelegate onEndPendingUpdatesExistDelegate;
        
        private System.Threading.SendOrPostCallback onPendingUpdatesExistCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataPackageService>.BeginOperationDelegate onBeginGetPendingUpdatesDelegate;
        
        private System.ServiceModel.ClientBase<IDataPackageService>.EndOperationDelegate onEndGetPendingUpdatesDelegate;
        
        private System.Threading.SendOrPostCallback onGetPendingUpdatesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataPackageService>.BeginOperationDelegate onBeginGetAppliedUpdatesDelegate;
        
        private System.ServiceModel.ClientBase<IDataPackageService>.EndOperationDelegate onEndGetAppliedUpdatesDelegate;
        
        private System.Threading.SendOrPostCallback onGetAppliedUpdatesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataPackageService>.BeginOperationDelegate onBeginUpdatePayloadStatusDelegate;
        
        private System.ServiceModel.ClientBase<IDataPackageService>.EndOperationDelegate onEndUpdatePayloadStatusDelegate;
        
        private System.Threading.SendOrPostCallback onUpdatePayloadStatusCompletedDelegate;
        
        public DataPackageServiceClient() {
        }
        
        public DataPackageServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public DataPackageServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DataPackageServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DataPackageServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ProcessSelectedPackagesCompleted;
        
        public event System.EventHandler<PendingUpdatesExistCompletedEventArgs> PendingUpdatesExistCompleted;
        
        public event System.EventHandler<GetPendingUpdatesCompletedEventArgs> GetPendingUpdatesCompleted;
        
        public event System.EventHandler<GetAppliedUpdatesCompletedEventArgs> GetAppliedUpdatesCompleted;
        
        public event System.EventHandler<UpdatePayloadStatusCompletedEventArgs> UpdatePayloadStatusCompleted;
        
        public void ProcessSelectedPackages(System.Guid key, System.Collections.Generic.List<System.Guid> packageIds) {
            base.Channel.ProcessSelectedPackages(key, packageIds);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginProcessSelectedPackages(System.Guid key, System.Collections.Generic.List<System.Guid> packageIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginProcessSelectedPackages(key, packageIds, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndProcessSelectedPackages(System.IAsyncResult result) {
            base.Channel.EndProcessSelectedPackages(result);
        }

        private System.IAsyncResult OnBeginProcessSelectedPackages(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid key = ((System.Guid)(inValues[0]));
            System.Collections.Generic.List<System.Guid> packageIds = ((System.Collections.Generic.List<System.Guid>)(inValues[1]));
            return this.BeginProcessSelectedPackages(key, packageIds, callback, asyncState);
        }
        
        private object[] OnEndProcessSelectedPackages(System.IAsyncResult result) {
            this.EndProcessSelectedPackages(result);
            return null;
        }
        
        private void OnProcessSelectedPackagesCompleted(object state) {
            if ((this.ProcessSelectedPackagesCompleted != null)) {
                System.ServiceModel.ClientBase<IDataPackageService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDataPackageService>.InvokeAsyncCompletedEventArgs)(state));
                this.ProcessSelectedPackagesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ProcessSelectedPackagesAsync(System.Guid key, System.Collections.Generic.List<System.Guid> packageIds) {
            this.ProcessSelectedPackagesAsync(key, packageIds, null);
        }
        
        public void ProcessSelectedPackagesAsync(System.Guid key, System.Collections.Generic.List<System.Guid> packageIds, object userState) {
            if ((this.onBeginProcessSelectedPackagesDelegate == null)) {
                this.onBeginProcessSelectedPackagesDelegate = new System.ServiceModel.ClientBase<IDataPackageService>.BeginOperationDelegate(this.OnBeginProcessSelectedPackages);
            }
            if ((this.onEndProcessSelectedPackagesDelegate == null)) {
                this.onEndProcessSelectedPackagesDelegate = new System.ServiceModel.ClientBase<IDataPackageService>.EndOperationDelegate(this.OnEndProcessSelectedPackages);
            }
            if ((this.onProcessSelectedPackagesCompletedDelegate == null)) {
                this.onProcessSelectedPackagesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnProcessSelectedPackagesCompleted);
            }
            base.InvokeAsync(this.onBeginProcessSelectedPackagesDelegate, new object[] {
                        key,
                        packageIds}, this.onEndProcessSelectedPackagesDelegate, this.onProcessSelectedPackagesCompletedDelegate, userState);
        }
        
        public bool PendingUpdatesExist() {
            return base.Channel.PendingUpdatesExist();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPendingUpdatesExist(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPendingUpdatesExist(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndPendingUpdatesExist(System.IAsyncResult result) {
            return base.Channel.EndPendingUpdatesExist(result);
        }
        
        private System.IAsyncResult OnBeginPendingUpdatesExist(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginPendingUpdatesExist(callback, asyncState);
        }
        
        private object[] OnEndPendingUpdatesExist(System.IAsyncResult result) {
            bool retVal = this.EndPendingUpdatesExist(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPendingUpdatesExistCompleted(object state) {
            if ((this.PendingUpdatesExistCompleted != null)) {
                System.ServiceModel.ClientBase<IDataPackageService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDataPackageService>.InvokeAsyncCompletedEventArgs)(state));
                this.PendingUpdatesExistCompleted(this, new PendingUpdatesExistCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PendingUpdatesExistAsync() {
            this.PendingUpdatesExistAsync(null);
        }
        
        public void PendingUpdatesExistAsync(object userState) {
            if ((this.onBeginPendingUpdatesExistDelegate == null)) {
                this.onBeginPendingUpdatesExistDelegate = new System.ServiceModel.ClientBase<IDataPackageService>.BeginOperationDelegate(this.OnBeginPendingUpdatesExist);
            }
            if ((this.onEndPendingUpdatesExistDelegate == null)) {
                this.onEndPendingUpdatesExistDelegate = new System.ServiceModel.ClientBase<IDataPackageService>.EndOperationDelegate(this.OnEndPendingUpdatesExist);
            }
            if ((this.onPendingUpdatesExistCompletedDelegate == null)) {
                this.onPendingUpdatesExistCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPendingUpdatesExistCompleted);
            }
            base.InvokeAsync(this.onBeginPendingUpdatesExistDelegate, null, this.onEndPendingUpdatesExistDelegate, this.onPendingUpdatesExistCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<DataPackage> GetPendingUpdates() {
            return base.Channel.GetPendingUpdates();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPendingUpdates(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPendingUpdates(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<DataPackage> EndGetPendingUpdates(System.IAsyncResult result) {
            return base.Channel.EndGetPendingUpdates(result);
        }
        
        private System.IAsyncResult OnBeginGetPendingUpdates(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetPendingUpdates(callback, asyncState);
        }
        
        private object[] OnEndGetPendingUpdates(System.IAsyncResult result) {
            System.Collections.Generic.List<DataPackage> retVal = this.EndGetPendingUpdates(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPendingUpdatesCompleted(object state) {
            if ((this.GetPendingUpdatesCompleted != null)) {
                System.ServiceModel.ClientBase<IDataPackageService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDataPackageService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPendingUpdatesCompleted(this, new GetPendingUpdatesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPendingUpdatesAsync() {
            this.GetPendingUpdatesAsync(null);
        }
        
        public void GetPendingUpdatesAsync(object userState) {
            if ((this.onBeginGetPendingUpdatesDelegate == null)) {
                this.onBeginGetPendingUpdatesDelegate = new System.ServiceModel.ClientBase<IDataPackageService>.BeginOperationDelegate(this.OnBeginGetPendingUpdates);
            }
            if ((this.onEndGetPendingUpdatesDelegate == null)) {
                this.onEndGetPendingUpdatesDelegate = new System.ServiceModel.ClientBase<IDataPackageService>.EndOperationDelegate(this.OnEndGetPendingUpdates);
            }
            if ((this.onGetPendingUpdatesCompletedDelegate == null)) {
                this.onGetPendingUpdatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPendingUpdatesCompleted);
            }
            base.InvokeAsync(this.onBeginGetPendingUpdatesDelegate, null, this.onEndGetPendingUpdatesDelegate, this.onGetPendingUpdatesCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<DataPackage> GetAppliedUpdates(System.DateTime startDate, System.Nullable<System.DateTime> endDate) {
            return base.Channel.GetAppliedUpdates(startDate, endDate);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAppliedUpdates(System.DateTime startDate, System.Nullable<System.DateTime> endDate, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAppliedUpdates(startDate, endDate, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<DataPackage> EndGetAppliedUpdates(System.IAsyncResult result) {
            return base.Channel.EndGetAppliedUpdates(result);
        }
        
        private System.IAsyncResult OnBeginGetAppliedUpdates(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.DateTime startDate = ((System.DateTime)(inValues[0]));
            System.Nullable<System.DateTime> endDate = ((System.Nullable<System.DateTime>)(inValues[1]));
            return this.BeginGetAppliedUpdates(startDate, endDate, callback, asyncState);
        }
        
        private object[] OnEndGetAppliedUpdates(System.IAsyncResult result) {
            System.Collections.Generic.List<DataPackage> retVal = this.EndGetAppliedUpdates(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAppliedUpdatesCompleted(object state) {
            if ((this.GetAppliedUpdatesCompleted != null)) {
                System.ServiceModel.ClientBase<IDataPackageService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDataPackageService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAppliedUpdatesCompleted(this, new GetAppliedUpdatesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAppliedUpdatesAsync(System.DateTime startDate, System.Nullable<System.DateTime> endDate) {
            this.GetAppliedUpdatesAsync(startDate, endDate, null);
        }
        
        public void GetAppliedUpdatesAsync(System.DateTime startDate, System.Nullable<System.DateTime> endDate, object userState) {
            if ((this.onBeginGetAppliedUpdatesDelegate == null)) {
                this.onBeginGetAppliedUpdatesDelegate = new System.ServiceModel.ClientBase<IDataPackageService>.BeginOperationDelegate(this.OnBeginGetAppliedUpdates);
            }
            if ((this.onEndGetAppliedUpdatesDelegate == null)) {
                this.onEndGetAppliedUpdatesDelegate = new System.ServiceModel.ClientBase<IDataPackageService>.EndOperationDelegate(this.OnEndGetAppliedUpdates);
            }
            if ((this.onGetAppliedUpdatesCompletedDelegate == null)) {
                this.onGetAppliedUpdatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAppliedUpdatesCompleted);
            }
            base.InvokeAsync(this.onBeginGetAppliedUpdatesDelegate, new object[] {
                        startDate,
                        endDate}, this.onEndGetAppliedUpdatesDelegate, this.onGetAppliedUpdatesCompletedDelegate, userState);
        }
        
        public bool UpdatePayloadStatus(System.Guid notificationPayloadId, int status) {
            return base.Channel.UpdatePayloadStatus(notificationPayloadId, status);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUpdatePayloadStatus(System.Guid notificationPayloadId, int status, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdatePayloadStatus(notificationPayloadId, status, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndUpdatePayloadStatus(System.IAsyncResult result) {
            return base.Channel.EndUpdatePayloadStatus(result);
        }
        
        private System.IAsyncResult OnBeginUpdatePayloadStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid notificationPayloadId = ((System.Guid)(inValues[0]));
            int status = ((int)(inValues[1]));
            return this.BeginUpdatePayloadStatus(notificationPayloadId, status, callback, asyncState);
        }
        
        private object[] OnEndUpdatePayloadStatus(System.IAsyncResult result) {
            bool retVal = this.EndUpdatePayloadStatus(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUpdatePayloadStatusCompleted(object state) {
            if ((this.UpdatePayloadStatusCompleted != null)) {
                System.ServiceModel.ClientBase<IDataPackageService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDataPackageService>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdatePayloadStatusCompleted(this, new UpdatePayloadStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdatePayloadStatusAsync(System.Guid notificationPayloadId, int status) {
            this.UpdatePayloadStatusAsync(notificationPayloadId, status, null);
        }
        
        public void UpdatePayloadStatusAsync(System.Guid notificationPayloadId, int status, object userState) {
            if ((this.onBeginUpdatePayloadStatusDelegate == null)) {
                this.onBeginUpdatePayloadStatusDelegate = new System.ServiceModel.ClientBase<IDataPackageService>.BeginOperationDelegate(this.OnBeginUpdatePayloadStatus);
            }
            if ((this.onEndUpdatePayloadStatusDelegate == null)) {
                this.onEndUpdatePayloadStatusDelegate = new System.ServiceModel.ClientBase<IDataPackageService>.EndOperationDelegate(this.OnEndUpdatePayloadStatus);
            }
            if ((this.onUpdatePayloadStatusCompletedDelegate == null)) {
                this.onUpdatePayloadStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdatePayloadStatusCompleted);
            }
            base.InvokeAsync(this.onBeginUpdatePayloadStatusDelegate, new object[] {
                        notificationPayloadId,
                        status}, this.onEndUpdatePayloadStatusDelegate, this.onUpdatePayloadStatusCompletedDelegate, userState);
        }
    }
}
