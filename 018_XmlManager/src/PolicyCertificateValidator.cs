using System;
using System.Collections;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

public class PolicyCertificateValidator : X509CertificateValidator
{
    public static bool Enabled;

    private static readonly string failureMessage;
    private static readonly char[] lineSeparators;

    private string[] trustedIssuers;
    private string expectedSubject;
    private string[] requiredValues;

    protected static string LogPrefix;
    protected static string LogSuffix;
    protected static string LogTag;

    private static ValidationCallback validationCallbacks;

    public PolicyCertificateValidator()
    {
        trustedIssuers = null;
        expectedSubject = null;
        requiredValues = null;
    }

    public PolicyCertificateValidator(string[] trustedIssuers, string expectedSubject)
    {
        this.trustedIssuers = trustedIssuers;
        this.expectedSubject = expectedSubject;
        if (this.trustedIssuers == null || this.trustedIssuers.Length == 0)
        {
            throw new ArgumentNullException(SettingsFile.Resolve("", 19));
        }
        if (string.IsNullOrEmpty(this.expectedSubject))
        {
            throw new ArgumentNullException(SettingsFile.Resolve("", 19));
        }
    }

    public PolicyCertificateValidator(string[] trustedIssuers, string expectedSubject, string[] requiredValues)
    {
        this.trustedIssuers = trustedIssuers;
        this.expectedSubject = expectedSubject;
        this.requiredValues = requiredValues;
        if (this.trustedIssuers == null || this.trustedIssuers.Length == 0)
        {
            throw new ArgumentNullException(SettingsFile.Resolve("", 8));
        }
        if (string.IsNullOrEmpty(this.expectedSubject))
        {
            throw new ArgumentNullException(SettingsFile.Resolve("", 8));
        }
    }

    public override void Validate(X509Certificate2 certificate)
    {
        EnsureCertificate(certificate);

        if (certificate == null)
        {
            throw new SecurityTokenValidationException(SettingsFile.Resolve("", 11));
        }
        if (certificate.IssuerName == null || string.IsNullOrEmpty(certificate.IssuerName.Name))
        {
            throw new SecurityTokenValidationException(SettingsFile.Resolve("", 11));
        }
        if (certificate.SubjectName == null || string.IsNullOrEmpty(certificate.SubjectName.Name))
        {
            throw new SecurityTokenValidationException(SettingsFile.Resolve("", 11));
        }
        if (string.Compare(certificate.SubjectName.Name, expectedSubject, false) != 0)
        {
            throw new SecurityTokenValidationException(SettingsFile.Resolve("", 11));
        }

        bool issuerTrusted = false;
        foreach (string issuer in trustedIssuers)
        {
            if (string.Compare(certificate.IssuerName.Name, issuer, false) == 0)
            {
                issuerTrusted = true;
                break;
            }
        }
        if (!issuerTrusted)
        {
            throw new SecurityTokenValidationException(SettingsFile.Resolve("", 11));
        }

        int requiredCount = StringArrays.CountItems(requiredValues);
        if (requiredCount <= 0)
        {
            return;
        }
        if (certificate.Extensions == null || certificate.Extensions.Count <= 0)
        {
            return;
        }

        X509ExtensionEnumerator enumerator = certificate.Extensions.GetEnumerator();
        while (enumerator.MoveNext())
        {
            X509Extension extension = enumerator.Current;
            try
            {
                if (extension == null || extension.Oid == null || string.IsNullOrEmpty(extension.Oid.Value))
                {
                    continue;
                }
                if (string.Compare(extension.Oid.Value, SettingsFile.Resolve("", 11), true) != 0)
                {
                    continue;
                }

                ArrayList values = ExtractValues(extension);
                if (values == null || values.Count == 0)
                {
                    throw new SecurityTokenValidationException(failureMessage);
                }

                int matched = 0;
                foreach (string required in requiredValues)
                {
                    if (!string.IsNullOrEmpty(required) && values.Contains(required))
                    {
                        matched++;
                    }
                }
                if (matched >= requiredCount)
                {
                    return;
                }
                throw new SecurityTokenValidationException(failureMessage);
            }
            catch (SecurityTokenValidationException)
            {
                throw;
            }
            catch
            {
            }
        }
    }

    private static ArrayList ExtractValues(X509Extension extension)
    {
        ArrayList values = new ArrayList(20);
        try
        {
            if (extension == null)
            {
                return values;
            }
            string formatted = extension.Format(true);
            if (string.IsNullOrEmpty(formatted))
            {
                return values;
            }
            string[] lines = formatted.Split(lineSeparators, StringSplitOptions.RemoveEmptyEntries);
            if (StringArrays.IsNullOrEmpty(lines))
            {
                return values;
            }
            foreach (string line in lines)
            {
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }
                int separatorIndex = line.IndexOf(SettingsFile.Resolve("", 1));
                if (separatorIndex < 0)
                {
                    continue;
                }
                string value = line.Substring(separatorIndex + 1);
                value = value.Trim();
                if (string.IsNullOrEmpty(value))
                {
                    continue;
                }
                if (!values.Contains(value))
                {
                    values.Add(value);
                }
            }
        }
        catch
        {
        }
        return values;
    }

    public static void EnsureCertificate(X509Certificate2 certificate)
    {
    }

    public static void AddValidationCallback(ValidationCallback callback)
    {
        ValidationCallback current = validationCallbacks;
        ValidationCallback previous;
        do
        {
            previous = current;
            ValidationCallback combined = (ValidationCallback)Delegate.Combine(previous, callback);
            current = Interlocked.CompareExchange(ref validationCallbacks, combined, previous);
        }
        while (current != previous);
    }

    public static void RemoveValidationCallback(ValidationCallback callback)
    {
        ValidationCallback current = validationCallbacks;
        ValidationCallback previous;
        do
        {
            previous = current;
            ValidationCallback remaining = (ValidationCallback)Delegate.Remove(previous, callback);
            current = Interlocked.CompareExchange(ref validationCallbacks, remaining, previous);
        }
        while (current != previous);
    }

    static PolicyCertificateValidator()
    {
        Enabled = false;
        failureMessage = SettingsFile.Resolve("", 13);
        lineSeparators = new char[] { '\r', '\n' };
        LogPrefix = SettingsFile.Resolve("", 13);
        LogSuffix = SettingsFile.Resolve("", 13);
        LogTag = SettingsFile.Resolve("", 13);
    }

    public delegate void ValidationCallback(object sender, ExportItem item);
}
