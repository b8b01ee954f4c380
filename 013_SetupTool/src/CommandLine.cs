using System;

/// <summary>
/// Helpers for command line arguments.
/// </summary>
public static class CommandLine
{
    /// <summary>
    /// Checks whether no arguments were passed.
    /// </summary>
    /// <param name="values">The arguments, may be null.</param>
    public static Boolean HasNoArguments(String[] values)
    {                
        if (values == null || values.Length == 0)
        {
            return true;
        }
        return false;                    
    }
}
