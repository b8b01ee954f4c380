/*
 * Runs a confirmed, step-by-step update of machine-level environment settings for a runtime chosen
 * by a NotificationType. Execute resolves a RuntimeLocator through EntryStore and asks the user to
 * confirm. It checks the locator's machine value as a directory and calls WriteSettingsFile to
 * write a file from the locator's paths. It then rewrites two machine environment variables by
 * splitting on ';', filtering through PathSplitter.Apply and re-joining. Every failure shows a
 * message box captioned with the decoded title and makes Execute return false.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;

public class SystemPathUpdater : IMessage
{
    /// <summary>
    /// Selects which runtime EntryStore looks up and which version code appears in messages.
    /// </summary>
    private NotificationType kind;
    /// <summary>
    /// Caption for the error and status message boxes, decoded once in the constructor.
    /// </summary>
    private string title;
    [NonSerialized]
    internal string description;

    public SystemPathUpdater(NotificationType type)
    {
        // Every decode in the constructor uses this key, while Execute and WriteSettingsFile each
        // use their own fixed key.
        System.Int32 key = 2;
        this.title = TimestampForm.DecodeString("", key);
        kind = type;
    }

    /// <summary>
    /// Returns true only when every step succeeds; each guard ends at the first failure, shows one
    /// message and skips all later steps.
    /// </summary>
    public override Boolean Execute()
    {
        System.Int32 key = 10;
        RuntimeLocator locator;
        System.String machineValue;
        String currentValue, joined;
        String[] entries, systemEntries;
        String newValue, systemValue;
        Boolean result;

        try
        {
            locator = null;
            machineValue = null;

            // Value0 is rejected before any lookup, so it never reaches EntryStore.
            if (kind == NotificationType.Value0)
            {
                MessageBox.Show(TimestampForm.DecodeString("", key), this.title);
                result = false;
            }
            else
            {
                locator = EntryStore.FindByKind(kind);
                if (locator == null)
                {
                    MessageBox.Show(string.Format(TimestampForm.DecodeString("", key), PlatformExtensions.ProductVersionCode(kind)), this.title);
                    result = false;
                }
                else
                {
                    // The install path is placed between two decoded strings in the prompt, and
                    // anything other than OK, including closing the dialog, cancels with no
                    // message.
                    if (MessageBox.Show(TimestampForm.DecodeString("", key) + locator.GetInstallPath() + TimestampForm.DecodeString("", key), TimestampForm.DecodeString("", key), MessageBoxButtons.OKCancel) != DialogResult.OK)
                    {
                        result = false;
                    }
                    else
                    {
                        machineValue = locator.GetMachineValue();
                        // A null and an empty machine value are handled the same way.
                        if (string.IsNullOrEmpty(machineValue))
                        {
                            MessageBox.Show(string.Format(TimestampForm.DecodeString("", key), PlatformExtensions.ProductVersionCode(kind)), this.title);
                            result = false;
                        }
                        else
                        {
                            if (!System.IO.Directory.Exists(machineValue))
                            {
                                MessageBox.Show(string.Format(TimestampForm.DecodeString("", key), PlatformExtensions.ProductVersionCode(kind)), this.title);
                                result = false;
                            }
                            else
                            {
                                // WriteSettingsFile shows its own error, so no message is added
                                // here.
                                if (!this.WriteSettingsFile(locator))
                                {
                                    result = false;
                                }
                                else
                                {
                                    try
                                    {
                                        currentValue = Environment.GetEnvironmentVariable(TimestampForm.DecodeString("", key), EnvironmentVariableTarget.Machine);
                                        // If the variable is not set at the machine level,
                                        // currentValue is null and this block writes nothing.
                                        entries = new String[0];

                                        if (currentValue != null)
                                        {
                                            // RemoveEmptyEntries drops gaps such as ";;" or a
                                            // trailing ';' before filtering.
                                            entries = currentValue.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                                            entries = PathSplitter.Apply(entries, TimestampForm.DecodeString("", key));

                                            // A null or empty result from Apply sets the value to
                                            // an empty string, which for the machine target
                                            // removes the variable.
                                            if (entries == null || entries.Length == 0)
                                            {
                                                joined = "";
                                            }
                                            else
                                            {
                                                joined = String.Join(TimestampForm.DecodeString("", key), entries);
                                            }

                                            newValue = joined;
                                            Environment.SetEnvironmentVariable(TimestampForm.DecodeString("", key), newValue, EnvironmentVariableTarget.Machine);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        System.Windows.Forms.MessageBox.Show(TimestampForm.DecodeString("", key) + ex.Message, this.title);
                                        // Returning here skips the outer catch and the second
                                        // update.
                                        return false;
                                    }

                                    try
                                    {
                                        // If this variable is unset, Split is called on null and
                                        // throws; the catch below reports it and returns false.
                                        systemEntries = Environment.GetEnvironmentVariable(TimestampForm.DecodeString("", key), EnvironmentVariableTarget.Machine).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                                        systemEntries = PathSplitter.Apply(systemEntries, TimestampForm.DecodeString("", key));
                                        systemValue = String.Join(TimestampForm.DecodeString("", key), systemEntries);
                                        Environment.SetEnvironmentVariable(TimestampForm.DecodeString("", key), systemValue, EnvironmentVariableTarget.Machine);
                                    }
                                    catch (Exception ex)
                                    {
                                        System.Windows.Forms.MessageBox.Show(TimestampForm.DecodeString("", key) + ex.Message, this.title);
                                        return false;
                                    }

                                    // Reached only after both writes succeed, so true is returned
                                    // only with the success message.
                                    MessageBox.Show(string.Format(TimestampForm.DecodeString("", key), PlatformExtensions.ProductVersionCode(kind)), TimestampForm.DecodeString("", key));
                                    result = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Catches failures from the lookup, the prompt, the directory check and the locator
            // calls that are not handled by the inner catches.
            System.Windows.Forms.MessageBox.Show(TimestampForm.DecodeString("", key) + ex.Message, this.title);
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Overwrites the file with two fixed lines, an optional library line and an archive line. It
    /// returns false after showing the path and the exception message.
    /// </summary>
    private Boolean WriteSettingsFile(RuntimeLocator locator)
    {
        System.Int32 key = 12;
        System.IO.StreamWriter writer;
        System.String line, filePath;
        Boolean result;

        writer = null;
        // Set before the try so the catch message still has a path if Path.Combine or the locator
        // throws.
        filePath = locator.GetInstallPath();

        try
        {
            // Path.Combine returns the install path unchanged when it is rooted, so the base path
            // is used only for relative install paths.
            filePath = System.IO.Path.Combine(locator.GetBasePath(), locator.GetInstallPath());
            writer = new System.IO.StreamWriter(filePath);
            line = TimestampForm.DecodeString("", key);
            writer.WriteLine(line);
            line = TimestampForm.DecodeString("", key);
            writer.WriteLine(line);

            // The library line is written only for a detected locator, so the file has three or
            // four lines.
            if (locator.IsDetected())
            {
                line = TimestampForm.DecodeString("", key) + locator.GetLibraryName();
                writer.WriteLine(line);
            }

            line = TimestampForm.DecodeString("", key) + locator.GetArchive() + TimestampForm.DecodeString("", key);
            writer.WriteLine(line);
            result = true;
        }
        catch (Exception ex)
        {
            System.Windows.Forms.MessageBox.Show(TimestampForm.DecodeString("", key) + filePath + TimestampForm.DecodeString("", key) + ex.Message, this.title);
            result = false;
        }
        finally
        {
            // Errors while flushing or closing are ignored, so result keeps the value set in the
            // try.
            try
            {
                if (writer != null)
                {
                    writer.Flush();
                    writer.Close();
                }
            }
            catch
            {
            }
        }
        return result;
    }
}
