namespace ElbeRix.Flow.Client.MvvmCross.FlowCloudServiceReference {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class PinCodeServiceClient : System.ServiceModel.ClientBase<IPinCodeService>, IPinCodeService {
        private System.ServiceModel.ClientBase<IPinCodeService>.BeginOperationDelegate onBeginGetServerAddressDelegate;
        private System.ServiceModel.ClientBase<IPinCodeService>.EndOperationDelegate onEndGetServerAddressDelegate;
        private System.Threading.SendOrPostCallback onGetServerAddressCompletedDelegate;
        private System.ServiceModel.ClientBase<IPinCodeService>.BeginOperationDelegate onBeginIsOnlineDelegate;
        private System.ServiceModel.ClientBase<IPinCodeService>.EndOperationDelegate onEndIsOnlineDelegate;
        private System.Threading.SendOrPostCallback onIsOnlineCompletedDelegate;
        private System.ServiceModel.ClientBase<IPinCodeService>.BeginOperationDelegate onBeginGetServerPinDelegate;
        private System.ServiceModel.ClientBase<IPinCodeService>.EndOperationDelegate onEndGetServerPinDelegate;
        private System.Threading.SendOrPostCallback onGetServerPinCompletedDelegate;
        private System.ServiceModel.ClientBase<IPinCodeService>.BeginOperationDelegate onBeginOpenDelegate;
        private System.ServiceModel.ClientBase<IPinCodeService>.EndOperationDelegate onEndOpenDelegate;
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        private System.ServiceModel.ClientBase<IPinCodeService>.BeginOperationDelegate onBeginCloseDelegate;
        private System.ServiceModel.ClientBase<IPinCodeService>.EndOperationDelegate onEndCloseDelegate;
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public PinCodeServiceClient() : 
                base(GetDefaultBinding(), GetDefaultEndpointAddress()) {
        }
        
        public PinCodeServiceClient(EndpointConfiguration endpointConfiguration) : 
                base(GetBindingForEndpoint(endpointConfiguration), GetEndpointAddress(endpointConfiguration)) {
        }
        
        public PinCodeServiceClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
        }
        
        public PinCodeServiceClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
        }
        
        public PinCodeServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpCookieCon" +
                            "tainerBindingElement.");
                }
            }
        }
        
        public event System.EventHandler<GetServerAddressCompletedEventArgs> GetServerAddressCompleted;
        
        public event System.EventHandler<IsOnlineCompletedEventArgs> IsOnlineCompleted;
        
        public event System.EventHandler<GetServerPinCompletedEventArgs> GetServerPinCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IPinCodeService.BeginGetServerAddress(string pinCode, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServerAddress(pinCode, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string IPinCodeService.EndGetServerAddress(System.IAsyncResult result) {
            return base.Channel.EndGetServerAddress(result);
        }
        
        private System.IAsyncResult OnBeginGetServerAddress(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string pinCode = ((string)(inValues[0]));
            return ((IPinCodeService)(this)).BeginGetServerAddress(pinCode, callback, asyncState);
        }
        
        private object[] OnEndGetServerAddress(System.IAsyncResult result) {
            string retVal = ((IPinCodeService)(this)).EndGetServerAddress(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetServerAddressCompleted(object state) {
            if ((this.GetServerAddressCompleted != null)) {
                System.ServiceModel.ClientBase<IPinCodeService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IPinCodeService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetServerAddressCompleted(this, new GetServerAddressCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetServerAddressAsync(string pinCode) {
            this.GetServerAddressAsync(pinCode, null);
        }
        
        public void GetServerAddressAsync(string pinCode, object userState) {
            if ((this.onBeginGetServerAddressDelegate == null)) {
                this.onBeginGetServerAddressDelegate = new System.ServiceModel.ClientBase<IPinCodeService>.BeginOperationDelegate(this.OnBeginGetServerAddress);
            }
            if ((this.onEndGetServerAddressDelegate == null)) {
                this.onEndGetServerAddressDelegate = new System.ServiceModel.ClientBase<IPinCodeService>.EndOperationDelegate(this.OnEndGetServerAddress);
            }
            if ((this.onGetServerAddressCompletedDelegate == null)) {
                this.onGetServerAddressCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetServerAddressCompleted);
            }
            base.InvokeAsync(this.onBeginGetServerAddressDelegate, new object[] {
                        pinCode}, this.onEndGetServerAddressDelegate, this.onGetServerAddressCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IPinCodeService.BeginIsOnline(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIsOnline(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool IPinCodeService.EndIsOnline(System.IAsyncResult result) {
            return base.Channel.EndIsOnline(result);
        }
        
        private System.IAsyncResult OnBeginIsOnline(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IPinCodeService)(this)).BeginIsOnline(callback, asyncState);
        }
        
        private object[] OnEndIsOnline(System.IAsyncResult result) {
            bool retVal = ((IPinCodeService)(this)).EndIsOnline(result);
            return new object[] {
                    retVal};
        }
        
        private void OnIsOnlineCompleted(object state) {
            if ((this.IsOnlineCompleted != null)) {
                System.ServiceModel.ClientBase<IPinCodeService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IPinCodeService>.InvokeAsyncCompletedEventArgs)(state));
                this.IsOnlineCompleted(this, new IsOnlineCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void IsOnlineAsync() {
            this.IsOnlineAsync(null);
        }
        
        public void IsOnlineAsync(object userState) {
            if ((this.onBeginIsOnlineDelegate == null)) {
                this.onBeginIsOnlineDelegate = new System.ServiceModel.ClientBase<IPinCodeService>.BeginOperationDelegate(this.OnBeginIsOnline);
            }
            if ((this.onEndIsOnlineDelegate == null)) {
                this.onEndIsOnlineDelegate = new System.ServiceModel.ClientBase<IPinCodeService>.EndOperationDelegate(this.OnEndIsOnline);
            }
            if ((this.onIsOnlineCompletedDelegate == null)) {
                this.onIsOnlineCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsOnlineCompleted);
            }
            base.InvokeAsync(this.onBeginIsOnlineDelegate, null, this.onEndIsOnlineDelegate, this.onIsOnlineCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IPinCodeService.BeginGetServerPin(string serverAddress, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServerPin(serverAddress, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string IPinCodeService.EndGetServerPin(System.IAsyncResult result) {
            return base.Channel.EndGetServerPin(result);
        }
        
        private System.IAsyncResult OnBeginGetServerPin(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string serverAddress = ((string)(inValues[0]));
            return ((IPinCodeService)(this)).BeginGetServerPin(serverAddress, callback, asyncState);
        }
        
        private object[] OnEndGetServerPin(System.IAsyncResult result) {
            string retVal = ((IPinCodeService)(this)).EndGetServerPin(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetServerPinCompleted(object state) {
            if ((this.GetServerPinCompleted != null)) {
                System.ServiceModel.ClientBase<IPinCodeService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IPinCodeService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetServerPinCompleted(this, new GetServerPinCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetServerPinAsync(string serverAddress) {
            this.GetServerPinAsync(serverAddress, null);
        }
        
        public void GetServerPinAsync(string serverAddress, object userState) {
            if ((this.onBeginGetServerPinDelegate == null)) {
                this.onBeginGetServerPinDelegate = new System.ServiceModel.ClientBase<IPinCodeService>.BeginOperationDelegate(this.OnBeginGetServerPin);
            }
            if ((this.onEndGetServerPinDelegate == null)) {
                this.onEndGetServerPinDelegate = new System.ServiceModel.ClientBase<IPinCodeService>.EndOperationDelegate(this.OnEndGetServerPin);
            }
            if ((this.onGetServerPinCompletedDelegate == null)) {
                this.onGetServerPinCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetServerPinCompleted);
            }
            base.InvokeAsync(this.onBeginGetServerPinDelegate, new object[] {
                        serverAddress}, this.onEndGetServerPinDelegate, this.onGetServerPinCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                System.ServiceModel.ClientBase<IPinCodeService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IPinCodeService>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<IPinCodeService>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<IPinCodeService>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                System.ServiceModel.ClientBase<IPinCodeService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IPinCodeService>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<IPinCodeService>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<IPinCodeService>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override IPinCodeService CreateChannel() {
            return new PinCodeServiceClientChannel(this);
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IPinCodeService)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.MaxReceivedMessageSize = int.MaxValue;
                result.Security.Mode = GetEndpointAddress(endpointConfiguration).Uri.Scheme == "https" ? System.ServiceModel.BasicHttpSecurityMode.Transport : System.ServiceModel.BasicHttpSecurityMode.None;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IPinCodeService)) {
                return new System.ServiceModel.EndpointAddress(System.Environment.GetEnvironmentVariable("FLOW_PIN_SERVICE_URL") ?? "https://pinservice.example/PinWebService/PinCodeService.svc");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
            return GetBindingForEndpoint(EndpointConfiguration.BasicHttpBinding_IPinCodeService);
        }
        
        private static System.ServiceModel.EndpointAddress GetDefaultEndpointAddress() {
            return GetEndpointAddress(EndpointConfiguration.BasicHttpBinding_IPinCodeService);
        }
        
        private class PinCodeServiceClientChannel : System.ServiceModel.ClientBase<IPinCodeService>.ChannelBase<IPinCodeService>, IPinCodeService {
            
            public PinCodeServiceClientChannel(System.ServiceModel.ClientBase<IPinCodeService> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginGetServerAddress(string pinCode, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = pinCode;
                System.IAsyncResult _result = base.BeginInvoke("GetServerAddress", _args, callback, asyncState);
                return _result;
            }
            
            public string EndGetServerAddress(System.IAsyncResult result) {
                object[] _args = new object[0];
                string _result = ((string)(base.EndInvoke("GetServerAddress", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginIsOnline(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("IsOnline", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndIsOnline(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("IsOnline", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetServerPin(string serverAddress, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = serverAddress;
                System.IAsyncResult _result = base.BeginInvoke("GetServerPin", _args, callback, asyncState);
                return _result;
            }
            
            public string EndGetServerPin(System.IAsyncResult result) {
                object[] _args = new object[0];
                string _result = ((string)(base.EndInvoke("GetServerPin", _args, result)));
                return _result;
            }
        }
        
        public enum EndpointConfiguration {
            
            BasicHttpBinding_IPinCodeService,
        }
    }
}
