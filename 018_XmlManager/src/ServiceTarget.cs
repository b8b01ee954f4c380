using System;
using System.ServiceProcess;

public class ServiceTarget
{
    public string Source;
    public string Destination;
    public ServiceController Service;
    public bool Running;
    [NonSerialized]
    internal string Cache;
    public ServiceTarget()
    {
        this.Source = @"";
        this.Destination = @"";
        this.Service = default(ServiceController);
        this.Running = false;
    }
}
