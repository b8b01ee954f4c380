/*
 * Handles closing the form, parsing the command line and the menu clicks of MainForm. Closing
 * depends on the Accepted and Cancelled flags. When neither flag is set, the user gets a
 * yes/no/cancel prompt, and a Yes answer lets the form close only if ValidateInput passes;
 * otherwise the tab most likely holding the problem is selected again. OnOkClicked sets Accepted
 * before calling Close, so the closing handler lets it through without asking. The other handlers
 * pass menu clicks on to methods of the form.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

public partial class MainForm : Form
{
    #region Закрытие формы
    private void HandleFormClosing(object sender, FormClosingEventArgs e)
    {
        // If either flag is set, the outcome is already decided, so the form closes without a
        // prompt.
        if (Accepted)
            return;

        if (Cancelled)
            return;

        DialogResult result = MessageBox.Show(ScopeNames.DecodeText("", 15), ScopeNames.DecodeText("", 15), MessageBoxButtons.YesNoCancel);

        if (result == DialogResult.No)
        {
            // A No answer closes the form without validating the input.
            e.Cancel = false;
            return;
        }

        if (result == DialogResult.Cancel)
        {
            e.Cancel = true;
            ShowText(ScopeNames.DecodeText("", 15));
            return;
        }

        if (result != DialogResult.Yes)
            return;

        if (ValidateInput())
        {
            e.Cancel = false;
            return;
        }

        // Validation failed, so the form stays open and moves to a tab that depends on which model
        // is selected.
        e.Cancel = true;

        // вернуть пользователя на страницу с ошибкой
        if (IsLm142Selected())
        {
            // A result of -1 means no such page was found, and the current tab then stays
            // selected.
            int index = FindPreviousPageIndex(machinesTab, -1);
            if (index != -1)
                tabControl.SelectedIndex = index;
            return;
        }

        if (!IsLm130OrOlderSelected())
            return;

        // The network tab is selected only if it is still among the pages.
        if (FindPageIndex(networkTab, -1) == -1)
            return;

        tabControl.SelectedTab = networkTab;
    }
    #endregion

    #region Командная строка
    public bool ParseArguments(string[] args)
    {
        // This is reset first, so a call with no matching argument leaves it empty rather than
        // holding an earlier value.
        lastArgument = "";

        if (args == null || args.Length < 1)
        {
            ShowWarning(ScopeNames.DecodeText("", 8));
            return false;
        }

        // Index 0 is skipped; the loop starts at the second element.
        for (int i = 1; i < args.Length; i++)
        {
            string argument = args[i].Trim();
            ShowText(ScopeNames.DecodeText("", 8) + argument + ScopeNames.DecodeText("", 8));

            string[] parts = argument.Split(new char[] { '=' }, StringSplitOptions.None);

            // When an '=' is present, a suffix is added to the name so that it matches the names
            // that take a value; any text after a second '=' is dropped.
            string name = parts.Length > 1 ? parts[0] + ScopeNames.DecodeText("", 8) : parts[0];
            string value = parts.Length > 1 ? parts[1] : "";
            value = StripQuotes(value);

            bool recognized = false;

            if (string.Compare(name, ScopeNames.DecodeText("", 8), true) == 0)
            {
                if (string.Compare(value, ScopeNames.DecodeText("", 8), true) == 0)
                    value = ScopeNames.DecodeText("", 8);

                lastArgument = value;
                recognized = true;
            }
            else if (string.Compare(name, PlatformChecks.NoPlatformCheckSwitch, true) == 0)
            {
                // The platform-check switch is accepted here, but this method does nothing else
                // with it.
                recognized = true;
            }

            if (!recognized)
                ShowWarning(ScopeNames.DecodeText("", 8) + args[i] + ScopeNames.DecodeText("", 8));
        }

        // Unrecognized arguments only raise warnings; false is returned only when args is null or
        // empty.
        return true;
    }

    private static string StripQuotes(string value)
    {
        if (string.IsNullOrEmpty(value))
            return value;

        // Every occurrence is removed, not just those at the ends.
        if (value.Contains(ScopeNames.DecodeText("", 5)))
            value = value.Replace(ScopeNames.DecodeText("", 5), "");

        return value;
    }
    #endregion

    #region Пункты меню
    private void OnFinishLoad(object sender, EventArgs e)
    {
        // Adapters are loaded before they are shown, and the pages are dumped last.
        this.LoadAdapters();
        this.ShowAdapters();
        this.DumpPages();
    }

    private void OnOpenProgramFolder(object sender, EventArgs e)
    {
        ShellIntegration.OpenProgramFolder();
    }

    private void OnCreateDataFolder(object sender, EventArgs e)
    {
        InitializeLocalDataFolder();
    }

    private void OnBrowseForFolder(object sender, EventArgs e)
    {
        BrowseForFolder();
    }

    private void OnOkClicked(object sender, EventArgs e)
    {
        ShowDefaultNotice();
        ShowText(ScopeNames.DecodeText("", 2));

        if (!this.ValidateInput())
            return;

        // This is set before Close so that HandleFormClosing returns at once instead of prompting.
        Accepted = true;
        DialogResult = DialogResult.OK;
        Close();
    }

    private void ShowTimestamp(object sender, EventArgs e)
    {
        // This repaints the form before the modal message box blocks the UI thread.
        this.Update();
        try
        {
            // The time is formatted with the invariant culture, so the output does not depend on
            // the user's locale.
            MessageBox.Show(ScopeNames.DecodeText("", 19) + GetBuildStamp() + ScopeNames.DecodeText("", 19)
                + DateTime.Now.ToString(dateFormat, DateTimeFormatInfo.InvariantInfo),
                ScopeNames.DecodeText("", 19), MessageBoxButtons.OK);
        }
        catch
        {
        }
    }

    private void OnShowSelectionMessage(object sender, EventArgs e)
    {
        ShowSelectionMessage();
    }

    private void OnShowReport(object sender, EventArgs e)
    {
        ShowReport();
    }

    private void OnReloadAdapters(object sender, EventArgs e)
    {
        this.ReloadAdapters();
    }

    private void OnShowHelp(object sender, EventArgs e)
    {
        this.ShowHelp();
    }

    private void OnBuildReport(object sender, EventArgs e)
    {
        BuildReport();
    }

    private void OnBuildReportAndShow(object sender, EventArgs e)
    {
        this.BuildReportAndShow();
    }

    private void OnReloadMachineList(object sender, EventArgs e)
    {
        this.ReloadMachineList();
    }

    private void OnShowReport3(object sender, EventArgs e)
    {
        ShowReport3();
    }

    private void OnShowSummary(object sender, EventArgs e)
    {
        ShowSummary();
    }
    #endregion
}
