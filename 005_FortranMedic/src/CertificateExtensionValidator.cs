using System;
using System.Collections;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

public class CertificateExtensionValidator : X509CertificateValidator
{
	public delegate void TraceHandler(object sender, LogRecord record);

	public static bool DiagnosticsEnabled = false;

	private const string SubjectAltNameObsoleteOid = "2.5.29.7";
	private const string SubjectAltNameOid = "2.5.29.17";
	private const string ApplicationPoliciesOid = "1.3.6.1.4.1.311.21.10";
	private const string CertificateTransparencyOid = "1.3.6.1.4.1.11129.2.4.2";

	private static readonly string ValidationFailureMessage = "Certificate does not conform to algorithm checks - failure in Validate(X509Certificate2 certificate)";

	private static readonly char[] LineSeparators = new char[]
	{
		'\r',
		'\n'
	};

	private string[] allowedIssuers = null;

	private string subjectName = null;

	private string[] alternativeNames = null;

	protected static string FallbackText = "07";
	protected static string FallbackDetail = "2.5.29.7";
	protected static string FallbackCode = "2.5.29.17";

	private static TraceHandler traceReceived;

	[NonSerialized]
	internal string Detail;

	public CertificateExtensionValidator()
	{
	}

	public CertificateExtensionValidator(string[] issuers, string subjectName)
	{
		this.allowedIssuers = issuers;
		this.subjectName = subjectName;
		if (this.allowedIssuers == null)
		{
			throw new ArgumentNullException("thumbprints");
		}
		if (this.allowedIssuers.Length == 0)
		{
			throw new ArgumentNullException("thumbprints");
		}
		if (string.IsNullOrEmpty(this.subjectName))
		{
			throw new ArgumentNullException("subjectName");
		}
	}

	public CertificateExtensionValidator(string[] issuers, string subjectName, string[] alternativeNames)
	{
		this.allowedIssuers = issuers;
		this.subjectName = subjectName;
		this.alternativeNames = alternativeNames;
		if (this.allowedIssuers == null)
		{
			throw new ArgumentNullException("thumbprints");
		}
		if (this.allowedIssuers.Length == 0)
		{
			throw new ArgumentNullException("thumbprints");
		}
		if (string.IsNullOrEmpty(this.subjectName))
		{
			throw new ArgumentNullException("subjectName");
		}
	}

	public override void Validate(X509Certificate2 certificate)
	{
		bool flag = false;
		CertificateExtensionValidator.VerifyCertificate(certificate);
		if (certificate == null)
		{
			throw new SecurityTokenValidationException("Certificate cannot be null");
		}
		if (certificate.IssuerName == null)
		{
			throw new SecurityTokenValidationException("Issuer Name cannot be null");
		}
		if (string.IsNullOrEmpty(certificate.IssuerName.Name))
		{
			throw new SecurityTokenValidationException("Issuer Name cannot be empty");
		}
		if (certificate.SubjectName == null)
		{
			throw new SecurityTokenValidationException("Subject Name cannot be null");
		}
		if (string.IsNullOrEmpty(certificate.SubjectName.Name))
		{
			throw new SecurityTokenValidationException("Subject Name cannot be empty");
		}
		if (string.Compare(certificate.SubjectName.Name, this.subjectName, false) != 0)
		{
			throw new SecurityTokenValidationException("Subject Name doesn't match");
		}
		string[] array = this.allowedIssuers;
		int i = 0;
		string text;
		while (i < array.Length)
		{
			text = array[i];
			if (string.Compare(certificate.IssuerName.Name, text, false) == 0)
			{
				flag = true;
				break;
			}
			i++;
		}
		if (!flag)
		{
			throw new SecurityTokenValidationException("Issuer Name doesn't match");
		}
		int expected = StringArrayUtils.SafeLength(this.alternativeNames);
		if (expected <= 0)
		{
			return;
		}
		if (certificate.Extensions == null)
		{
			throw new SecurityTokenValidationException(CertificateExtensionValidator.ValidationFailureMessage);
		}
		if (certificate.Extensions.Count <= 0)
		{
			throw new SecurityTokenValidationException(CertificateExtensionValidator.ValidationFailureMessage);
		}
		X509ExtensionEnumerator enumerator = certificate.Extensions.GetEnumerator();
		while (enumerator.MoveNext())
		{
			X509Extension x509Extension = enumerator.Current;
			try
			{
				if (x509Extension == null)
				{
					continue;
				}
				if (x509Extension.Oid == null)
				{
					continue;
				}
				if (string.IsNullOrEmpty(x509Extension.Oid.Value))
				{
					continue;
				}
				if (string.Compare(x509Extension.Oid.Value, SubjectAltNameObsoleteOid, true) != 0 && string.Compare(x509Extension.Oid.Value, SubjectAltNameOid, true) != 0)
				{
					continue;
				}
				ArrayList arrayList = CertificateExtensionValidator.ParseAlternativeNames(x509Extension);
				if (arrayList == null)
				{
					throw new SecurityTokenValidationException(CertificateExtensionValidator.ValidationFailureMessage);
				}
				if (arrayList.Count <= 0)
				{
					throw new SecurityTokenValidationException(CertificateExtensionValidator.ValidationFailureMessage);
				}
				int num = 0;
				string[] names = this.alternativeNames;
				int j = 0;
				while (j < names.Length)
				{
					text = names[j];
					if (!string.IsNullOrEmpty(text) && arrayList.Contains(text))
					{
						num++;
					}
					j++;
				}
				if (num >= expected)
				{
					return;
				}
				throw new SecurityTokenValidationException(CertificateExtensionValidator.ValidationFailureMessage);
			}
			catch (SecurityTokenValidationException)
			{
				throw;
			}
			catch
			{
			}
		}
		throw new SecurityTokenValidationException(CertificateExtensionValidator.ValidationFailureMessage);
	}

	private static ArrayList ParseAlternativeNames(X509Extension extension)
	{
		ArrayList arrayList = new ArrayList(20);
		string[] array;
		try
		{
			if (extension != null)
			{
				string format = extension.Format(true);
				if (!string.IsNullOrEmpty(format))
				{
					array = format.Split(CertificateExtensionValidator.LineSeparators, StringSplitOptions.RemoveEmptyEntries);
					if (!StringArrayUtils.IsEmptyArray(array))
					{
						int i = 0;
						while (i < array.Length)
						{
							string text2 = array[i];
							if (!string.IsNullOrEmpty(text2))
							{
								int num = text2.IndexOf("=");
								if (num >= 0)
								{
									string text4 = text2.Substring(num + 1);
									text4 = text4.Trim();
									if (!string.IsNullOrEmpty(text4) && !arrayList.Contains(text4))
									{
										arrayList.Add(text4);
									}
								}
							}
							i++;
						}
					}
				}
			}
		}
		catch
		{
			return arrayList;
		}
		return arrayList;
	}

	public static void VerifyCertificate(X509Certificate2 certificate)
	{
		if (certificate == null)
		{
			return;
		}
		X509CertificateValidator.ChainTrust.Validate(certificate);
	}

	public static void AddTraceReceived(TraceHandler handler)
	{
		TraceHandler current = CertificateExtensionValidator.traceReceived;
		TraceHandler previous;
		do
		{
			previous = current;
			TraceHandler combined = (TraceHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange<TraceHandler>(ref CertificateExtensionValidator.traceReceived, combined, previous);
		}
		while (current != previous);
	}

	public static void RemoveTraceReceived(TraceHandler handler)
	{
		TraceHandler current = CertificateExtensionValidator.traceReceived;
		TraceHandler previous;
		do
		{
			previous = current;
			TraceHandler remaining = (TraceHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange<TraceHandler>(ref CertificateExtensionValidator.traceReceived, remaining, previous);
		}
		while (current != previous);
	}
}
