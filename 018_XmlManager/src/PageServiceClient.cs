using System;
using System.Collections;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;

public sealed class PageServiceClient : CacheOptions
{
    // Defines the current channel instance
    private const string _ServiceObject = "Object";         // Used for Logging of Web Service Calls
    private static PageServiceProxy _XmlWebServices;        // Local instance of the Web Service Class
    [NonSerialized]
    internal string Note;

    public PageServiceClient()
        // Empty Constructor for the Service Client Class
    {
        int settingIndex = 15;
        address = SettingsFile.Resolve("", settingIndex);
    }

    public PageServiceClient(
        FeatureFlag param_Flag,
        RecordBase param_Record,
        string param_url
        ) : base(
            param_Record
        )
    {
        int settingIndex = 0;
        flag = param_Flag;
        serviceUrl = param_url;
        address = SettingsFile.Resolve("", settingIndex);
    }

    public override ICommunicationObject CreateChannel(
        Binding myBinding,
        EndpointAddress myEndpointAddress
        )
    {
        // Tratamos de Liberar el Binding
        ReleaseChannel();

        // Iniciamos un Webservice en Blanco
        _XmlWebServices = new PageServiceProxy(
            myBinding,
            myEndpointAddress
            );

        // Retornamos Apuntador al Webservice
        amISyncCaller = _XmlWebServices;

        CacheOptions.UpdateLog();

        if (ConnectionState2.IsSecured())
        {
            PrepareSecurity();

            // Validamos los Certificados con la rutina propia
            _XmlWebServices.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.Custom;

            _XmlWebServices.ClientCredentials.ServiceCertificate.Authentication.CustomCertificateValidator = new PolicyCertificateValidator();
        }

        // Return Instance Object
        return _XmlWebServices;
    }

    public override void ReleaseChannel()
        // Removes any Connections or Objects that may have been created to Clear Connection to WS
    {
        // Ponemos Binding Nulo
        _XmlWebServices = null;
        // Ponemos Instancia Web Service Nula
        amISyncCaller = null;
    }

    public override ErrorCode2 InvokeWithRetry()
        // Utilizado para verificar si el WebService esta presente y contestando las peticiones Web
    {
        int pingValue = 0;
        int messageIndex = 13;
        ErrorCode2 result = ErrorCode2.Code23000;
        try
        {
            if (IsOfflineMode())
            {
                result = ErrorCode2.Code0;
            }
            else
            {
                pingValue = 1;
                // Ejecutamos metodo externo
                if (_XmlWebServices.Ping(pingValue) == pingValue + 1)
                {
                    result = ErrorCode2.Code0;
                    EndCall();
                }
            }
        }
        catch (System.NullReferenceException e)
        {
            AbortCall();
            CacheOptions.WriteLog(null, SettingsFile.Resolve("", messageIndex));
            CacheOptions.WriteLog(null, ExceptionFormatter.Describe(e, null));
        }
        // Verificamos que posiblemente el Usuario y Password sean incorrectos
        catch (System.ServiceModel.ProtocolException ex)
        {
            AbortCall();
            // Grabamos Excepcion 
            CacheOptions.WriteLog(null, ExceptionFormatter.FormatProtocolException(ex, null));
            result = ExceptionFormatter.Classify(ex);
        }
        // Capturamos cualquier Timeout que se presente
        catch (System.TimeoutException ex)
        {
            AbortCall();
            // Grabamos Excepcion 
            CacheOptions.WriteLog(null, ExceptionFormatter.TimeoutExceptionToString(ex, null));
            result = ExceptionFormatter.Classify(ex);
        }
        // Verificamos que posiblemente el Usuario y Password sean incorrectos
        catch (System.ServiceModel.Security.MessageSecurityException ex)
        {
            AbortCall();
            // Grabamos Excepcion 
            CacheOptions.WriteLog(null, ExceptionFormatter.BuildMessageSecurityReport(ex, null));
            result = ExceptionFormatter.Classify(ex);
        }
        catch (Exception ex)
        {
            AbortCall();
            // Grabamos Excepcion 
            CacheOptions.WriteLog(null, ExceptionFormatter.Describe(ex, null));
            result = ExceptionFormatter.Classify(ex);
        }
        return result;
    }

    public override string GetPageUrl(string pageName)
    {
        string resultado = _XmlWebServices.GetPageUrl(pageName);
        EndCall();
        return resultado;
    }

    public override string GetPageTitle(string pageName)
    {
        string resultado = _XmlWebServices.GetPageTitle(pageName);
        EndCall();
        return resultado;
    }

    public override string GetPageBody(string pageName)
    {
        string resultado = _XmlWebServices.GetPageBody(pageName);
        EndCall();
        return resultado;
    }

    public override string GetPageSummary(string pageName)
    {
        string resultado = _XmlWebServices.GetPageSummary(pageName);
        EndCall();
        return resultado;
    }

    public override string GetPageOwner(string pageName)
    {
        string resultado = _XmlWebServices.GetPageOwner(pageName);
        EndCall();
        return resultado;
    }

    public System.Data.DataSet LoadPageSet (
        string[] Params ,
        string connectionName,
        string sel,
        string tbls
        )
    {
        System.Data.DataSet dsResultado = _XmlWebServices.LoadPageSet(Params, connectionName, sel, tbls);
        EndCall();
        return dsResultado;
    }

    public System.Data.DataSet LoadPageSetById (
        int Param,
        string connectionName,
        string sel,
        string tbls
        )
    {
        System.Data.DataSet dsResultado = _XmlWebServices.LoadPageSetById(Param, connectionName, sel, tbls);
        EndCall();
        return dsResultado;
    }

    public string BuildPageKey(
        string connectionName,
        string sel,
        string tbls,
        string Order,
        string filter
        )
    {
        string resultado = _XmlWebServices.BuildPageKey(connectionName, sel, tbls, Order, filter);
        EndCall();
        return resultado;
    }

    public System.Data.DataSet LoadPageTable(
        string connectionName,
        string sel,
        string tbls
        )
    {
        System.Data.DataSet dsResultado = _XmlWebServices.LoadPageTable(connectionName, sel, tbls);
        EndCall();
        return dsResultado;
    }

    public bool CheckPageAccess(
        int Param, 
        string connectionName, 
        string sp, 
        string forma
        )
    {
        bool dsResultado = _XmlWebServices.CheckPageAccess(Param, connectionName, sp, forma);
        EndCall();
        return dsResultado;
    }

    public bool CheckPageLocked(
        int Param, 
        string connectionName, 
        string sp
        )
    {
        bool dsResultado = _XmlWebServices.CheckPageLocked(Param, connectionName, sp);
        EndCall();
        return dsResultado;
    }

}

public class EntryCache
{
    // Constant Variables
    private static SortedList slServices;                                                   // Tracks the entries stored by key
    private static int ItemIndex;                                                           // Used to index the entries added
    // Control
    public static bool Enabled = true;                                                      // Used to Control if the freshness check runs or is bypassed
    private const int copyResults = -1;                                                     // Key that stands for a new page entry
    private const int saveNewObject = -2;                                                   // Key that stands for an empty entry
    private const int searchError = -3;                                                     // Key that stands for an empty entry
    [NonSerialized]
    internal string Tag;

    static EntryCache()
    {
        // Iniciamos Variable
        slServices = null;
        ItemIndex = 0;
        Enabled = true;
        // Iniciamos Lista
        Initialize();
    }

    public static int NextKey()
        // This function just Increments the index to the Next entry to be added.
    {
        ItemIndex = ItemIndex + 1;
        return ItemIndex;
    }

    public static void Initialize()
    {
        // Iniciamos el Indice
        ItemIndex = 1;
        // Iniciamos Lista
        slServices = new SortedList();
    }

    public static void Register(int myTrackingNumber, ActionBase param_IServices)
    {
        slServices.Add(myTrackingNumber, param_IServices);
    }

    public static int Store(ActionBase myIServices)
    {
        // Obtenemos el Tracking Number
        int myTrackingNumber = EntryCache.NextKey();

        slServices.Add(myTrackingNumber, myIServices);

        // Regresamos Apuntador
        return myTrackingNumber;
    }

    public static ActionBase Lookup(int myTracking)
        // Returns the entry stored under the given key
    {
        if (myTracking == copyResults)
        {
            return new PageEntry();
        }
        if (myTracking == searchError || myTracking == saveNewObject)
        {
            return new NullPageEntry();
        }
        if (myTracking <= 0 || slServices == null)
        {
            return null;
        }
        int index = slServices.IndexOfKey(myTracking);
        if (index < 0)
        {
            return null;
        }
        object item = slServices.GetByIndex(index);
        if (item == null)
        {
            return null;
        }
        return (ActionBase)item;
    }

    public static bool IsFresh(object myTracking)
    {
        if (!Enabled)
        {
            return true;
        }
        DateTime now = DateTime.Now;
        ActionBase entry = null;
        bool result = false;
        try
        {
            if (myTracking != null)
            {
                int key = (int)myTracking;
                if (key == copyResults)
                {
                    entry = new PageEntry();
                }
                else if (key == searchError || key == saveNewObject)
                {
                    entry = new NullPageEntry();
                }
                else
                {
                    entry = Lookup(key);
                }
                if (entry != null)
                {
                    if (now <= entry.ValidFrom() || entry.ValidUntil() <= now)
                    {
                        result = true;
                    }
                    else
                    {
                        result = entry.CheckFresh();
                    }
                }
            }
        }
        catch
        {
        }
        return result;
    }
}
