using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;

public sealed class FreeModeClient : CacheOptions
{
    private const string ModeName = "Free";
    private static LicenseServiceChannel channel;
    [NonSerialized]
    internal string tag;

    public FreeModeClient() : base()
    {
        Description = SettingsFile.ConvertChars(@"QA", 0);
    }

    public FreeModeClient(FeatureFlag feature, RecordBase record, string identifier) : base(record)
    {
        Feature = feature;
        Identifier = identifier;
        Description = SettingsFile.ConvertChars(@"Ev", 4);
    }

    public override ICommunicationObject CreateChannel(Binding binding, EndpointAddress address)
    {
        ResetChannel();
        channel = new LicenseServiceChannel(binding, address);
        Channel = channel;
        CacheOptions.OnChannelCreated();

        if (Record.IsLocked)
        {
            ConfigureCredentials();
            channel.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.Custom;
            channel.ClientCredentials.ServiceCertificate.Authentication.CustomCertificateValidator = new PolicyCertificateValidator();
        }
        return channel;
    }

    public override void ResetChannel()
    {
        channel = null;
        Channel = null;
    }

    public override ErrorCode2 CheckStatus()
    {
        ErrorCode2 result = ErrorCode2.Code23000;
        try
        {
            int value = 1;
            if (channel.Ping(value) == value + 1)
            {
                result = ErrorCode2.Code0;
            }
        }
        catch (NullReferenceException e)
        {
            CacheOptions.Log(null, SettingsFile.ConvertChars(@"Kz", 2));
            CacheOptions.Log(null, ExceptionFormatter.Describe(e, null));
        }
        catch (ProtocolException eX)
        {
            CacheOptions.Log(null, ExceptionFormatter.FormatProtocolException(eX, null));
            result = ExceptionFormatter.Classify(eX);
        }
        catch (TimeoutException eX)
        {
            CacheOptions.Log(null, ExceptionFormatter.TimeoutExceptionToString(eX, null));
            result = ExceptionFormatter.Classify(eX);
        }
        catch (MessageSecurityException eX)
        {
            CacheOptions.Log(null, ExceptionFormatter.BuildMessageSecurityReport(eX, null));
            result = ExceptionFormatter.Classify(eX);
        }
        catch (ArgumentException eX)
        {
            CacheOptions.Log(null, ExceptionFormatter.FormatArgument(eX, null));
            result = ExceptionFormatter.Classify(eX);
        }
        catch (Exception e)
        {
            CacheOptions.Log(null, ExceptionFormatter.Describe(e, null));
            result = ExceptionFormatter.Classify(e);
        }
        return result;
    }

    public override string ForwardLogin(string request)
    {
        return channel.Login(request);
    }

    public override string ForwardQuery(string request)
    {
        return channel.Query(request);
    }

    public override string ForwardRequest(string request)
    {
        return channel.Request(request);
    }

    public override string ForwardRenew(string request)
    {
        return channel.Renew(request);
    }

    public override string ForwardRelease(string request)
    {
        return channel.Release(request);
    }

    public override string ForwardLicenseGroups(string request)
    {
        return channel.RequestLicenseGroups(request);
    }

    public override string ForwardLicenseFromGroup(string request)
    {
        return channel.RequestLicenseFromGroup(request);
    }
}
