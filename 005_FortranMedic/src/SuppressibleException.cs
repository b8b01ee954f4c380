/*
 * Exception marked hidden by its parameterless constructor; IsHidden can change only inside the
 * class, and contextText is not serialized.
 */
using System;

public class SuppressibleException : Exception
{
    private bool isHidden;

    [NonSerialized]
    internal string contextText;

    public SuppressibleException()
    {
        this.IsHidden = true;
    }

    public bool IsHidden
    {
        get
        {
            return this.isHidden;
        }
        private set
        {
            this.isHidden = value;
        }
    }
}
