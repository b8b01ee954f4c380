/*
 * Turns the license manager version chosen by radio buttons into form state. ApplyLmVersion stores
 * the choice in RegistryConfig.LmVersion. RefreshTabLayout rebuilds the tab set, loads a
 * version-specific XML file and adjusts the filter radios and largerNetworkCheck. The four
 * Is…Selected predicates group the versions, and BuildReportAndShow uses them to pick which report
 * sections to show. LoadAdapters fills the adapters field that ShowAdapters later passes to the
 * grid, so it must run first.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.Security;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.ServiceProcess;
using SetupTool;

public partial class MainForm : Form
{
    /// <summary>
    /// Checks the radios in a fixed order and stores the first checked one; with no version radio
    /// checked the stored value is eLMVersion.None.
    /// </summary>
    private void ApplyLmVersion()
    {
        if (lm125Radio.Checked == true)
        {
            global::RegistryConfig.LmVersion = eLMVersion.LM125;
        }
        else if (lm127Radio.Checked == true)
        {
            global::RegistryConfig.LmVersion = eLMVersion.LM127;
        }
        else if (lm128Radio.Checked == true)
        {
            global::RegistryConfig.LmVersion = eLMVersion.LM128;
        }
        else if (lm130Radio.Checked == true)
        {
            global::RegistryConfig.LmVersion = eLMVersion.LM130;
        }
        else if (lm142Radio.Checked == true)
        {
            global::RegistryConfig.LmVersion = eLMVersion.LM142;
        }
        else
        {
            global::RegistryConfig.LmVersion = eLMVersion.None;
        }
    }

    private void RefreshTabLayout()
    {
        int tabsCount;

        // Under LM 1.25 the three message-filter radios are unchecked and locked. Other versions
        // only re-enable them and leave them unchecked, so the user must choose again after
        // switching away from 1.25.
        if (lm125Radio.Checked)
        {
            allMessagesRadio.Checked = false;
            allMessagesRadio.Enabled = false;
            filterWarningsRadio.Checked = false;
            filterWarningsRadio.Enabled = false;
            filterErrorsRadio.Checked = false;
            filterErrorsRadio.Enabled = false;
        }
        else
        {
            allMessagesRadio.Enabled = true;
            filterWarningsRadio.Enabled = true;
            filterErrorsRadio.Enabled = true;
        }

        #region LM Version
        if (lm125Radio.Checked)
        {
            // Each branch loads its own XML from BasePath\Installer, for example
            // BasePath\Installer\LicenseManager128-32bit.xml for the 1.28 choice.
            ShowText(BasePath + "\\"
               + "Installer"
               + "\\" + "LicenseManager125-64bit.xml");
            RemoveTab(listenScopeTab);
            RemoveTab(machinesTab);
            // Later tabs are inserted at consecutive offsets from the index returned for radioTab.
            // For example, a result of 2 puts adapters, filter and network at 3, 4 and 5.
            tabsCount = GetTabIndex(radioTab, 1);
            InsertTab(adaptersTab, tabsCount + 1);
            InsertTab(filterTab, tabsCount + 2);
            InsertTab(networkTab, tabsCount + 3);

            largerNetworkCheck.Checked = true;

            RemoveTab(machinesTab);
        }
        else if (lm127Radio.Checked == true)
        {
            ShowText(BasePath + "\\"
                + "Installer"
                + "\\" + "LicenseManager125-32bit.xml");
            RemoveTab(listenScopeTab);
            RemoveTab(machinesTab);
            tabsCount = GetTabIndex(radioTab, 1);
            InsertTab(adaptersTab, tabsCount + 1);
            InsertTab(filterTab, tabsCount + 2);
            InsertTab(networkTab, tabsCount + 3);

            // Only the 1.27 choice clears largerNetworkCheck. The 1.25, 1.28 and 1.30 choices set
            // it, and 1.42 or no choice leave it as it was.
            largerNetworkCheck.Checked = false;

            RemoveTab(machinesTab);
        }
        else if (lm128Radio.Checked)
        {
            ShowText(BasePath + "\\"
               + "Installer"
               + "\\" + "LicenseManager128-32bit.xml");

            RemoveTab(listenScopeTab);
            RemoveTab(machinesTab);
            tabsCount = GetTabIndex(radioTab, 1);
            InsertTab(adaptersTab, tabsCount + 1);
            InsertTab(filterTab, tabsCount + 2);
            InsertTab(networkTab, tabsCount + 3);

            largerNetworkCheck.Checked = true;

            RemoveTab(machinesTab);
        }
        else if (lm130Radio.Checked)
        {
            ShowText(BasePath + "\\"
                + "Installer"
                + "\\" + "LicenseManager130-32bit.xml");
            RemoveTab(listenScopeTab);
            tabsCount = GetTabIndex(radioTab, 1);
            // 1.30 is the only pre-1.42 choice that keeps machinesTab, placed directly after
            // radioTab and ahead of the adapters, filter and network tabs.
            InsertTab(machinesTab, tabsCount + 1);
            InsertTab(adaptersTab, tabsCount + 2);
            InsertTab(filterTab, tabsCount + 3);
            InsertTab(networkTab, tabsCount + 4);

            largerNetworkCheck.Checked = true;
        }
        else if (lm142Radio.Checked == true)
        {
            ShowText(BasePath + "\\"
               + "Installer"
               + "\\" + "LicenseManager142-32bit.xml");

            // 1.42 swaps the adapters, filter and network tabs for listenScopeTab. machinesTab
            // appears only when ExpandedRadio is checked.
            RemoveTab(adaptersTab);
            RemoveTab(filterTab);
            RemoveTab(networkTab);

            tabsCount = GetTabIndex(radioTab, 1);
            InsertTab(listenScopeTab, tabsCount + 1);

            if (ExpandedRadio.Checked == true)
            {
                InsertTab(machinesTab, tabsCount + 2);
            }
            else
            {
                RemoveTab(machinesTab);
            }
        }
        else
        {
            // With no version chosen, all five version-dependent tabs are removed.
            RemoveTab(listenScopeTab);
            RemoveTab(machinesTab);
            RemoveTab(adaptersTab);
            RemoveTab(filterTab);
            RemoveTab(networkTab);
        }
        #endregion
    }

    /// <summary>
    /// True for 1.25, 1.27, 1.28 and 1.30. The version radios are tested before ExpandedRadio, so a
    /// checked pre-1.42 version wins even if ExpandedRadio is also checked.
    /// </summary>
    bool IsLm130OrOlderSelected()
    {
        if (lm128Radio.Checked)
        {
            return true;
        }
        else if (lm125Radio.Checked)
        {
            return true;
        }
        else if (lm130Radio.Checked)
        {
            return true;
        }
        else if (lm127Radio.Checked == true)
        {
            return true;
        }
        else if (ExpandedRadio.Checked == true)
        {
            return false;
        }
        else if (lm142Radio.Checked == true)
        {
            return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True for 1.30 and 1.42. It overlaps with IsLm130OrOlderSelected at 1.30, so both groups of
    /// report sections appear for that choice.
    /// </summary>
    bool IsLm130OrNewerSelected()
    {
        if (lm130Radio.Checked)
        {
            return true;
        }
        else if (lm142Radio.Checked == true)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    bool IsLm142Selected()
    {
        if (lm142Radio.Checked)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// False only when none of the five version radios is checked. BuildReportAndShow then includes
    /// every report section.
    /// </summary>
    bool IsAnyLmVersionSelected()
    {
        if (lm128Radio.Checked)
        {
            return true;
        }
        else if (lm125Radio.Checked)
        {
            return true;
        }
        else if (lm130Radio.Checked)
        {
            return true;
        }
        else if (lm127Radio.Checked == true)
        {
            return true;
        }
        else if (lm142Radio.Checked == true)
        {
            return true;
        }

        return false;
    }

    private void BuildReportAndShow()
    {
        try
        {
            StringBuilder stg = new StringBuilder();

            // Each section title has "#" inserted after its first character and is wrapped in
            // quotes. For example, "Installer" becomes "I#nstaller" inside quotes. The Air Message
            // title gets the "#" but no quotes.
            if (!IsAnyLmVersionSelected() || IsLm130OrOlderSelected())
            {
                //Installer
                stg.AppendLine("\"" + "Installer".Insert(1, "#") + "\"");
                stg.AppendLine("");
                //Installer Windows Requirements
                stg.AppendLine("\"" + "Installer Windows Requirements".Insert(1, "#") + "\"");
                stg.AppendLine("");
                //License Manager
                stg.AppendLine("\"" + "License Manager".Insert(1, "#") + "\"");
                stg.AppendLine("\"" + "NEX10_MSI_Install_NT_x86.exe".Insert(1, "#") + "\"");
                stg.AppendLine("\"" + "NEX130_MSI_Install_NT_x64.exe".Insert(1, "#") + "\"");
                stg.AppendLine("");
                //Certificates for Spectrum Core 11.2.1
                stg.AppendLine("\"" + "Certificates for Spectrum Core 11.2.1".Insert(1, "#") + "\"");
                stg.AppendLine("");
                //AirMessage
                stg.AppendLine("Air Message".Insert(1, "#"));
                stg.AppendLine("");
            }

            // Section selection traced by choice: 1.25, 1.27 and 1.28 get only the first group.
            // 1.30 gets the first and second groups. 1.42 gets the second and third groups. No
            // choice gets all three groups.
            if (!IsAnyLmVersionSelected() || IsLm130OrNewerSelected())
            {
                //Spectrum Core Dynamic Reconfiguration
                stg.AppendLine("\"" + "Spectrum Core Dynamic Reconfiguration".Insert(1, "#") + "\"");
                stg.AppendLine("");
                //Upgrade to version 12.5
                stg.AppendLine("\"" + "Upgrade to version 12.5".Insert(1, "#") + "\"");
                stg.AppendLine("");
            }

            if (!IsAnyLmVersionSelected() || IsLm142Selected())
            {
                //Spectrum Core
                stg.AppendLine("\"" + "Spectrum Core".Insert(1, "#") + "\"");
                stg.AppendLine("");
                //Dalvotra Desktop Configurator
                stg.AppendLine("\"" + "Dalvotra Desktop Configurator".Insert(1, "#") + "\"");
                stg.AppendLine("");
            }

            // The report is shown in a modal box titled "f", and the method returns only after it
            // is dismissed.
            MessageBox.Show(stg.ToString(), "f", MessageBoxButtons.OK);
        }
        catch (Exception ex) 
        {
            // Any exception while building or showing the report goes to ShowError with a null
            // first argument and only the exception message.
            ShowError(null, ex.Message);
        }
    }

    private void LoadAdapters()
    {
        // Reads the adapters first, then keeps the endpoint list in the adapters field for
        // ShowAdapters.
        adapterList.ReadAdapters();
        adapters = adapterList.GetEndpoints();
    }

    private void ShowAdapters()
    {
        // Renders the adapters field as it is, so the grid shows whatever the last LoadAdapters
        // call stored.
        gridPresenter.FillRows(adapters);
    }
}
