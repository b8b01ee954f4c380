using System;
using System.ServiceModel.Security;
using System.IdentityModel.Selectors;
using System.ServiceModel.Channels;
using System.ServiceModel;

public class ClientProxy : ServiceClientBase
{

    private const string APPLICATION_NAME = "Ping";
    private static ServiceClient mIGService ;

    [NonSerialized]
    internal string cachedValue;

    public ClientProxy()
    {
        AddressTemplate = null;
        AddressValue = "";
    }

    public ClientProxy(ConnectionMode mode, ConnectionInfo info, string addressTemplate)
: base(info)
    {
        ActiveMode = mode;
        AddressTemplate = addressTemplate;
        AddressValue = "";
    }

    public override ICommunicationObject CreateChannel(Binding binding, EndpointAddress remoteAddress)
    {

        Reinitialize();
        mIGService = new ServiceClient(binding, remoteAddress);
        Channel = mIGService;
        onInitalisedWCFService();

        if (EndpointConfig.IsReadyFlag())
        {
            ConfigureServicePoint();
            mIGService.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.Custom;
            mIGService.ClientCredentials.ServiceCertificate.Authentication.CustomCertificateValidator = new CertificateExtensionValidator();
        }

        return mIGService;
    }

    public override void Reinitialize()
    {
        mIGService = null;
        Channel = null;
    }



    public override DirectoryState Connect()
    {
		DirectoryState result = DirectoryState.cmNoComms;

        try
        {
            int testPing = 1;
            if (mIGService.Ping(testPing) == testPing + 1)
            {
                result = DirectoryState.cmNoErr;
            }
        }
        catch (System.NullReferenceException ex)
        {
            LogError(null, "Error calling " + APPLICATION_NAME + " Null reference");
            LogError(null, ExceptionFormatter.Describe(ex, null));
        }
        catch (System.ServiceModel.EndpointNotFoundException ex)
        {
            LogError(null, ExceptionFormatter.Describe(ex, null));
            result = ExceptionFormatter.MapException(ex);
        }
        catch (System.ServiceModel.ProtocolException ex)
        {
            LogError(null, ExceptionFormatter.Describe(ex, null));
            result = ExceptionFormatter.MapException(ex);
        }
        catch (System.TimeoutException ex)
        {
            LogError(null, ExceptionFormatter.FormatTimeoutException(ex, null));
            result = ExceptionFormatter.MapException(ex);
        }
        catch (System.ServiceModel.Security.MessageSecurityException ex)
        {
            LogError(null, ExceptionFormatter.Describe(ex, null));
            result = ExceptionFormatter.MapException(ex);
        }
        catch (System.InvalidOperationException ex)
        {
            LogError(null, ExceptionFormatter.FormatInvalidOperation(ex, null));
            result = ExceptionFormatter.MapException(ex);
        }
        catch (System.ArgumentException ex)
        {
            LogError(null, ExceptionFormatter.DescribeArgument(ex, null));
            result = ExceptionFormatter.MapException(ex);
        }
        catch (System.ServiceModel.Security.SecurityNegotiationException ex)
        {
            LogError(null, ExceptionFormatter.Describe(ex, null));
            result = ExceptionFormatter.MapException(ex);
        }
        catch (System.Exception ex)
        {
            LogError(null, ExceptionFormatter.Describe(ex, null));
            result = ExceptionFormatter.MapException(ex);
        }

        return result;
    }

}
