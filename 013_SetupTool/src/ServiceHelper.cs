/*
 * Restarts a Windows service by finding it, stopping it, starting it again and polling its status
 * between steps, returning a ControlResult. Every step is reported as a status message that flows
 * from LogInfo or LogException through Notify to OnStatusChanged, which raises the static
 * StatusChanged event. The two prefix fields are shared static state set once by the static
 * constructor and prepended to many messages. All calls block the calling thread while they poll,
 * and can show message boxes.
 */
using System;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Threading;


/// <summary>
/// Restarts Windows services and reports progress through <see cref="StatusChanged"/>.
/// </summary>
public static class ServiceHelper
{
    private static string MessagePrefix;
    private static string DetailPrefix;

    /// <summary>
    /// Raised for every progress or error message.
    /// </summary>
    public static event StatusChangedHandler StatusChanged;

    /// <summary>
    /// Runs once before any member is used, so both prefixes are set before the first message is
    /// built.
    /// </summary>
    static ServiceHelper()
    {
        MessagePrefix = ScopeNames.DecodeText("", 5);
        DetailPrefix = ScopeNames.DecodeText("", 5);
    }

    /// <summary> 
    /// Restarts the specified service.
    /// </summary>
    /// <param name="serviceName">The name of the service.</param>
    /// <param name="displayName">The name used in messages.</param>
    /// <param name="showMessages">Whether to show the outcome in a message box.</param>
    public static ControlResult RestartService(string serviceName, string displayName, bool showMessages)
    {
        // Passing true for isRestart makes a service that is already stopped count as Failed
        // instead of being started.
        return RestartService(serviceName, displayName, true, showMessages);
    }

    /// <summary>
    /// Picks the outcome in a fixed order: an empty name gives Success without touching any
    /// service, an uninstalled service gives Skipped, a stopped service gives Failed, and otherwise
    /// stop and start run, giving Success or, on any exception, Failed.
    /// </summary>
    private static ControlResult RestartService(string serviceName, string displayName, bool isRestart, bool showMessages)
    {
        ServiceController controller;
        ControlResult result;
        string message;

        LogInfo("Restarting " + displayName + " service...");
        if (string.IsNullOrEmpty(serviceName))
        {
            LogInfo(MessagePrefix + "Service name is empty.");
            return ControlResult.Success;
        }

        controller = FindService(serviceName);
        if (controller == null)
        {
            LogInfo(MessagePrefix + "Service was not found on this machine.");
            return ControlResult.Skipped;
        }

        // The check runs before the try block, so a stopped service is never started here.
        if (isRestart && controller.Status == ServiceControllerStatus.Stopped)
        {
            LogInfo(MessagePrefix + "Service: " + displayName + " is stopped.");
            LogInfo(MessagePrefix + "Restart was not performed.");
            return ControlResult.Failed;
        }

        try
        {
            // Stop must finish before start is requested, and each helper throws TimeoutException
            // when its wait runs out.
            WaitForServiceStopState(controller, displayName);
            WaitForServiceStartingState(controller, displayName);

            message = "Service: " + displayName + " started.";
            LogInfo(message);

            if (showMessages)
            {
                MessageBox.Show(message, "", MessageBoxButtons.OK);
            }

            result = ControlResult.Success;
        }
        catch (Exception ex)
        {
            // Catches any exception from the stop, start or wait steps, logs it with its inner
            // message, and turns it into Failed instead of rethrowing.
            LogException(null, "Error during WaitForServiceRunningState: " + displayName);
            LogException(null, MessagePrefix + "Details: " + ex.Message);

            if (ex.InnerException != null)
            {
                if (ex.InnerException.Message != null) LogException(null, DetailPrefix + ex.InnerException.Message);
            }

            if (showMessages)
            {
                message = "Error during WaitForServiceRunningState: " + displayName;
                message = message + "\n\r" + "Details: " + ex.Message;
                MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            result = ControlResult.Failed;
        }

        return result;
    }

    /// <summary>
    /// Finds an installed service by name, ignoring case.
    /// </summary>
    /// <param name="serviceName">The name of the service.</param>
    /// <returns>The service, or null when it is not installed.</returns>
    public static ServiceController FindService(string serviceName)
    {
        try
        {
            // Each lookup lists all installed services and returns the first whose name matches,
            // ignoring case.
            var foundServices = ServiceController.GetServices();
            for (var i = 0; i < foundServices.Length; i++)
            {
                var service = foundServices[i];
                if (string.Compare(service.ServiceName, serviceName, true) == 0)
                {
                    return service;
                }
            }
        }
        catch
        {
            // A failure while listing services is treated the same as the service not being
            // installed.
            return null;
        }
        return null;
    }

    private static void WaitForServiceStopState(ServiceController controller , string serviceName)
    {
        int secondCounter;
        int serviceStopWaitTime;

        LogInfo(MessagePrefix + "Waiting for Windows Service [" + serviceName + "] to stop.");
        if (controller == null) return;

        if (controller.Status == ServiceControllerStatus.Stopped)
        {
            LogInfo(DetailPrefix + "Windows Service is already stopped.");
            return;
        }

        // Status on a ServiceController is a snapshot, so the loop calls Refresh before each
        // recheck.
        controller.Stop();
        secondCounter = 0;
        // The limit counts polls, not seconds: 40 polls of 250 ms give about 10 seconds before the
        // timeout.
        serviceStopWaitTime = 40;
        while (controller.Status != ServiceControllerStatus.Stopped && secondCounter < serviceStopWaitTime)
        {
            Thread.Sleep(250);
            controller.Refresh();
            secondCounter++;
        }

        if (secondCounter >= serviceStopWaitTime)
        {
            throw new System.TimeoutException("Windows Service did not stop before timing out.");
        }
    }


    private static void WaitForServiceStartingState(ServiceController controller, string serviceName)
    {
        int secondCounter;
        int serviceStopWaitTime;

        LogInfo(MessagePrefix + "Waiting for Windows Service [" + serviceName + "] to start.");
        if (controller == null) return;

        controller.Start();
        secondCounter = 0;
        serviceStopWaitTime = 40;
        // The wait ends as soon as the status leaves Stopped, so a service that is still starting
        // counts as started, and it does not wait for Running.
        while (controller.Status == ServiceControllerStatus.Stopped && secondCounter < serviceStopWaitTime)
        {
            Thread.Sleep(250);
            controller.Refresh();
            secondCounter++;
        }

        if (secondCounter >= serviceStopWaitTime)
        {
            throw new System.TimeoutException("Windows Service did not start before timing out.");
        }
    }

    private static void OnStatusChanged(StatusMessage entry)
    {
        try
        {
            // Copying the event into a local keeps the null check and the call on the same handler
            // list even if subscribers change in between.
            StatusChangedHandler handler = StatusChanged;
            if (handler != null && entry != null)
            {
                // The sender is null because the class is static, and any handler exception is
                // swallowed so reporting can never abort a restart.
                handler(null, entry);
            }
        }
        catch
        {
        }
    }

    private static void Notify(StatusMessage entry)
    {
        OnStatusChanged(entry);
    }

    private static void LogInfo(string message)
    {
        Notify(new StatusMessage(MessageKind.Information, message));
    }

    private static void LogException(object source, string message)
    {
        // Error messages carry the source object, while information messages built by LogInfo do
        // not.
        Notify(new StatusMessage(source, MessageKind.Error, message));
    }

    /// <summary>
    /// The result of restarting a service.
    /// </summary>
    public enum ControlResult
    {
        Success = 0,
        Skipped = 1,
        Failed = 2,
        Pending = 3
    }

    /// <summary>
    /// Receives progress and error messages.
    /// </summary>
    public delegate void StatusChangedHandler(object sender, StatusMessage entry);
}
