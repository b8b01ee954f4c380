using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public class LicenseServiceClient : System.ServiceModel.ClientBase<ILicenseService>, ILicenseService {
	
	private BeginOperationDelegate onBeginPingDelegate;
	
	private EndOperationDelegate onEndPingDelegate;

	private System.Threading.SendOrPostCallback onPingCompletedDelegate;

	[System.NonSerialized]
	internal string cachedValue;

	public event System.EventHandler<PingOperationResult> PingCompleted;

	public LicenseServiceClient() {
	}
	
	public LicenseServiceClient(string endpointConfigurationName) : 
			base(endpointConfigurationName) {
	}
	
	public LicenseServiceClient(string endpointConfigurationName, string remoteAddress) : 
			base(endpointConfigurationName, remoteAddress) {
	}
	
	public LicenseServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
			base(endpointConfigurationName, remoteAddress) {
	}
	
	public LicenseServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
			base(binding, remoteAddress) {
	}

	public int Ping(int Data) {
		return base.Channel.Ping(Data);
	}

	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
	public System.IAsyncResult BeginPing(int Data, System.AsyncCallback callback, object asyncState) {
		return base.Channel.BeginPing(Data, callback, asyncState);
	}
	
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
	public int EndPing(System.IAsyncResult result) {
		return base.Channel.EndPing(result);
	}

	private System.IAsyncResult OnBeginPing(object[] inValues, System.AsyncCallback callback, object asyncState)
	{
		int inValue = ((int)(inValues[0]));
		return this.BeginPing(inValue, callback, asyncState);
	}

	private object[] OnEndPing(System.IAsyncResult result) {
		int retVal = this.EndPing(result);
		return new object[] {
				retVal};
	}
	
	private void OnPingCompleted(object state) {
		if ((this.PingCompleted != null)) {
			InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
			this.PingCompleted(this, new PingOperationResult(e.Results, e.Error, e.Cancelled, e.UserState));
		}
	}

	public void PingAsync(int Data)
	{
		this.PingAsync(Data, null);
	}

	public void PingAsync(int Data, object userState)
	{
		if ((this.onBeginPingDelegate == null)) {
			this.onBeginPingDelegate = new BeginOperationDelegate(this.OnBeginPing);
		}
		if ((this.onEndPingDelegate == null)) {
			this.onEndPingDelegate = new EndOperationDelegate(this.OnEndPing);
		}
		if ((this.onPingCompletedDelegate == null)) {
			this.onPingCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPingCompleted);
		}
		base.InvokeAsync(this.onBeginPingDelegate, new object[] {
					Data}, this.onEndPingDelegate, this.onPingCompletedDelegate, userState);
	}
}
