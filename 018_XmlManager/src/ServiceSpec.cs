using System;

public class ServiceSpec
{
    private string label;
    private string summary;
    private string target;
    private string source;
    private string extra;
    private bool enabled;
    [NonSerialized]
    internal string Cache;

    public string GetLabel()
    {
        return this.label;
    }

    private void SetLabel(string value)
    {
        this.label = value;
    }

    public string GetSummary()
    {
        return this.summary;
    }

    private void SetSummary(string value)
    {
        this.summary = value;
    }

    public string GetTarget()
    {
        return this.target;
    }

    private void SetTarget(string value)
    {
        this.target = value;
    }

    public string GetSource()
    {
        return this.source;
    }

    private void SetSource(string value)
    {
        this.source = value;
    }

    public string GetExtra()
    {
        return this.extra;
    }

    private void SetExtra(string value)
    {
        this.extra = value;
    }

    public bool GetEnabled()
    {
        return this.enabled;
    }

    private void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    public ServiceSpec()
    {
        this.SetSummary("");
        this.SetTarget("");
        this.SetSource("");
        this.SetLabel(default(string));
        this.SetSummary(default(string));
        this.SetExtra(default(string));
        this.SetEnabled(false);
    }

    public static ServiceSpec FromNameMatcher(NameMatcher matcher)
    {
        ServiceSpec spec = new ServiceSpec();
        spec.SetLabel(SettingsFile.ConvertChars(@"", 3));
        if (matcher == null)
        {
            return spec;
        }
        spec.SetSummary(matcher.Prefix);
        spec.SetTarget(matcher.Compose());
        spec.SetSource(matcher.Suffix);
        spec.SetExtra(matcher.Alias);
        return spec;
    }

    public static ServiceSpec FromCriteria(Criteria criteria)
    {
        ServiceSpec spec = new ServiceSpec();
        spec.SetLabel(SettingsFile.ConvertChars(@"", 4));
        if (criteria == null)
        {
            return spec;
        }
        spec.SetSummary(criteria.Name);
        spec.SetTarget(criteria.Title);
        spec.SetExtra(criteria.Owner);
        spec.SetEnabled(true);
        return spec;
    }

    public static ServiceSpec FromServiceTarget(ServiceTarget serviceTarget)
    {
        ServiceSpec spec = new ServiceSpec();
        spec.SetLabel(SettingsFile.ConvertChars(@"", 18));
        if (serviceTarget == null)
        {
            return spec;
        }
        spec.SetSummary(serviceTarget.Destination);
        spec.SetTarget(serviceTarget.Source);
        spec.SetEnabled(serviceTarget.Running);
        return spec;
    }
}
