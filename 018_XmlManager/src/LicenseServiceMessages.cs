using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.ServiceModel;

[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="Query", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public class QueryRequest {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Query;

	[System.NonSerialized]
	internal string cachedValue;

	public QueryRequest() {
	}

	public QueryRequest(string Query) {
		this.Query = Query;
	}
}

[System.ServiceModel.MessageContractAttribute(WrapperName="QueryResponse", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public class QueryResponse {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string QueryResult;

	[System.NonSerialized]
	internal string cachedValue;

	public QueryResponse() {
	}

	public QueryResponse(string QueryResult) {
		this.QueryResult = QueryResult;
	}
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="Command", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public class CommandRequest {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Command;
	
	[System.NonSerialized]
	internal string cachedValue;
	
	public CommandRequest() {
	}
	
	public CommandRequest(string Command) {
		this.Command = Command;
	}
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ServiceModel.MessageContractAttribute(WrapperName="CommandResponse", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
public class CommandResponse {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string CommandResult;

	[System.NonSerialized]
	internal string cachedValue;

	public CommandResponse() {
	}

	public CommandResponse(string CommandResult) {
		this.CommandResult = CommandResult;
	}
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ServiceModel.MessageContractAttribute(WrapperName="Login", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
public class LoginRequest {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Credentials;
	
	[System.NonSerialized]
	internal string cachedValue;
	
	public LoginRequest() {
	}
	
	public LoginRequest(string Credentials) {
		this.Credentials = Credentials;
	}
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ServiceModel.MessageContractAttribute(WrapperName="LoginResponse", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
public class LoginResponse {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Token;
	
	[System.NonSerialized]
	internal string cachedValue;
	
	public LoginResponse() {
	}
	
	public LoginResponse(string Token) {
		this.Token = Token;
	}
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="Request", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
public class RequestMessage {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Payload;
	
	[System.NonSerialized]
	internal string cachedValue;
	
	public RequestMessage() {
	}
	
	public RequestMessage(string Payload) {
		this.Payload = Payload;
	}
}

[System.ServiceModel.MessageContractAttribute(WrapperName="RequestResponse", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public class RequestResponseMessage {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Payload;

	[System.NonSerialized]
	internal string cachedValue;

	public RequestResponseMessage() {
	}

	public RequestResponseMessage(string Payload) {
		this.Payload = Payload;
	}
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ServiceModel.MessageContractAttribute(WrapperName="Renew", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
public class RenewRequest {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string LicenseKey;
	
	[System.NonSerialized]
	internal string cachedValue;
	
	public RenewRequest() {
	}
	
	public RenewRequest(string LicenseKey) {
		this.LicenseKey = LicenseKey;
	}
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="RenewResponse", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
public class RenewResponse {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string RenewedLicense;
	
	[System.NonSerialized]
	internal string cachedValue;
	
	public RenewResponse() {
	}
	
	public RenewResponse(string RenewedLicense) {
		this.RenewedLicense = RenewedLicense;
	}
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="Release", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
public class ReleaseRequest {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string LicenseKey;
	
	[System.NonSerialized]
	internal string cachedValue;
	
	public ReleaseRequest() {
	}
	
	public ReleaseRequest(string LicenseKey) {
		this.LicenseKey = LicenseKey;
	}
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ServiceModel.MessageContractAttribute(WrapperName="ReleaseResponse", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
public class ReleaseResponse {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string ReleaseStatus;
	
	[System.NonSerialized]
	internal string cachedValue;
	
	public ReleaseResponse() {
	}
	
	public ReleaseResponse(string ReleaseStatus) {
		this.ReleaseStatus = ReleaseStatus;
	}
}

[System.ServiceModel.MessageContractAttribute(WrapperName="GetLicenseByName", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public class GetLicenseByNameRequest {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
	[System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
	public string[] Names;
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=1)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Name;
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=2)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Owner;
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=3)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Source;

	[System.NonSerialized]
	internal string cachedValue;

	public GetLicenseByNameRequest() {
	}

	public GetLicenseByNameRequest(string[] Names, string Name, string Owner, string Source) {
		this.Names = Names;
		this.Name = Name;
		this.Owner = Owner;
		this.Source = Source;
	}
}

[System.ServiceModel.MessageContractAttribute(WrapperName="GetLicenseByNameResponse", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
public class GetLicenseByNameResponse {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public System.Data.DataSet Licenses;
	
	[System.NonSerialized]
	internal string cachedValue;
	
	public GetLicenseByNameResponse() {
	}
	
	public GetLicenseByNameResponse(System.Data.DataSet Licenses) {
		this.Licenses = Licenses;
	}
}

[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ServiceModel.MessageContractAttribute(WrapperName="GetLicenseByID", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
public class GetLicenseByIDRequest {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	public int LicenseId;
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=1)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Owner;
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=2)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Product;
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=3)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Source;
	
	[System.NonSerialized]
	internal string cachedValue;
	
	public GetLicenseByIDRequest() {
	}
	
	public GetLicenseByIDRequest(int LicenseId, string Owner, string Product, string Source) {
		this.LicenseId = LicenseId;
		this.Owner = Owner;
		this.Product = Product;
		this.Source = Source;
	}
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="GetLicenseByIDResponse", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
public class GetLicenseByIDResponse {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public System.Data.DataSet License;
	
	[System.NonSerialized]
	internal string cachedValue;
	
	public GetLicenseByIDResponse() {
	}
	
	public GetLicenseByIDResponse(System.Data.DataSet License) {
		this.License = License;
	}
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="GetLicensesString", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
public class GetLicensesStringRequest {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Product;
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=1)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Owner;
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=2)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Region;
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=3)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Version;
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=4)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Tier;
	
	[System.NonSerialized]
	internal string cachedValue;
	
	public GetLicensesStringRequest() {
	}
	
	public GetLicensesStringRequest(string Product, string Owner, string Region, string Version, string Tier) {
		this.Product = Product;
		this.Owner = Owner;
		this.Region = Region;
		this.Version = Version;
		this.Tier = Tier;
	}
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="GetLicensesStringResponse", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
public class GetLicensesStringResponse {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Licenses;
	
	[System.NonSerialized]
	internal string cachedValue;
	
	public GetLicensesStringResponse() {
	}
	
	public GetLicensesStringResponse(string Licenses) {
		this.Licenses = Licenses;
	}
}

[System.ServiceModel.MessageContractAttribute(WrapperName="GetLicensesData", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public class GetLicensesDataRequest {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Product;
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=1)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Owner;
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=2)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public string Region;

	[System.NonSerialized]
	internal string cachedValue;

	public GetLicensesDataRequest() {
	}

	public GetLicensesDataRequest(string Product, string Owner, string Region) {
		this.Product = Product;
		this.Owner = Owner;
		this.Region = Region;
	}
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="GetLicensesDataResponse", WrapperNamespace="http://licensing.example/Licensing/ObjectService", IsWrapped=true)]
public class GetLicensesDataResponse {
	
	[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://licensing.example/Licensing/ObjectService", Order=0)]
	[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
	public System.Data.DataSet Licenses;
	
	[System.NonSerialized]
	internal string cachedValue;
	
	public GetLicensesDataResponse() {
	}
	
	public GetLicensesDataResponse(System.Data.DataSet Licenses) {
		this.Licenses = Licenses;
	}
}
