/*
 * Wraps messages in LogRecords tagged Remove or Install and hands them to Publish, while the
 * static constructor sets shared static state before the type's first use.
 */
using System;

public partial class InstallChecker2 : IPipeline
{
    protected void NotifyPrimary(string message)
    {
        this.Publish(new LogRecord(ErrorCategory.Remove, message));
    }

    protected void NotifySecondary(string message)
    {
        this.Publish(new LogRecord(ErrorCategory.Install, message));
    }

    static InstallChecker2()
    {
        installedProducts = null;
        Enabled = true;
        // Math.Min returns the smaller argument, so attemptCount starts at 22.
        attemptCount = Math.Min(23, 22);
    }

    public delegate void ChangeHandler(object sender, LogRecord record);
}
