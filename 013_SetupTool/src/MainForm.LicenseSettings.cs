using System;
using System.Text;
using System.Windows.Forms;
using SetupTool;

public partial class MainForm : Form
{
	#region Event Hadlers
	private void RenderItems(object sender, EventArgs e)
	{
		var rb = (RadioButton) sender;
		if (rb == null)
		{
			return;
		}

		if (!rb.Checked)
		{
			return;
		}

		RefreshTabLayout();
	}
	#endregion Event Hadlers

    #region Private Methods

    private void LicenseSettingsControl_Load()
    {
        PreSelectionFunction();
    }


    private void ApplyLicenseVersion()
    {
        ApplyLmVersion();
    }


    private void PreSelectionFunction()
    {
        var LMVersion = RegistryConfig.LmVersion;

        radioAutoRadio.Checked = (LMVersion == eLMVersion.LM125);
        radioLargeRadio.Checked = (LMVersion == eLMVersion.LM127);
        radioLm128.Checked = (LMVersion == eLMVersion.LM128);
        plainRadio.Checked = (LMVersion == eLMVersion.LM130);
        AlternateOptionRadio.Checked = (LMVersion == eLMVersion.LM142);
	}


    private void EventSubscription()
    {
        radioAutoRadio.CheckedChanged += RenderItems;
        radioLargeRadio.CheckedChanged += RenderItems;
        radioLm128.CheckedChanged += RenderItems;
        plainRadio.CheckedChanged += RenderItems;
        AlternateOptionRadio.CheckedChanged += RenderItems;
    }


    private bool CheckControlsState()
    {
        if (radioLargeRadio.Checked)
        {
            return true;
        }

        if (radioLm128.Checked)
        {
            return true;
        }

        if (AlternateOptionRadio.Checked)
        {
            return true;
        }

        if (radioAutoRadio.Checked)
        {
            return true;
        }

        if (plainRadio.Checked)
                return true;
        return false;
    }


    private void ShowErrorMessage()
    {
        try
        {
            var outputMessageText = new StringBuilder();
            outputMessageText.AppendLine("Can't change License Manager version while registered protection is enabled!");
            outputMessageText.AppendLine("");
            outputMessageText.AppendLine("Please disable the current protection and try again.");
            outputMessageText.AppendLine("");
            outputMessageText.AppendLine("If you have already disabled the current protection,");
            outputMessageText.AppendLine("please contact IxraRix support!");
            outputMessageText.AppendLine(ScopeNames.DecodeText("", 11));
            outputMessageText.AppendLine("");
            outputMessageText.AppendLine(ScopeNames.DecodeText("", 11));
            outputMessageText.AppendLine(ScopeNames.DecodeText("", 11));
            outputMessageText.AppendLine(ScopeNames.DecodeText("", 11));
            outputMessageText.AppendLine(ScopeNames.DecodeText("", 11));
            outputMessageText.AppendLine(ScopeNames.DecodeText("", 11));

            MessageBox.Show(outputMessageText.ToString(), "IxraRix Setup", MessageBoxButtons.OK);
        }
        catch (Exception ee)
        {
            ShowValue(null, ee.Message);
        }
	}


    private void ShowSelectionMessage()
    {
        try
        {
            var outputMessageText = new StringBuilder();

            if (!IsThirdOptionChecked() || HasSecondOptionChecked())
            {
                for (int line = 0; line < 9; line++)
                {
                    outputMessageText.AppendLine(ScopeNames.DecodeText("", 4));
                    outputMessageText.AppendLine("");
                }
            }

            if (!IsThirdOptionChecked() || IsLegacyModeSelected())
            {
                for (int line = 0; line < 2; line++)
                {
                    outputMessageText.AppendLine(ScopeNames.DecodeText("", 4));
                    outputMessageText.AppendLine("");
                }
            }

            if (!IsThirdOptionChecked() || IsSixthOptionChecked())
            {
                for (int line = 0; line < 2; line++)
                {
                    outputMessageText.AppendLine(ScopeNames.DecodeText("", 4));
                    outputMessageText.AppendLine("");
                }
            }

            MessageBox.Show(outputMessageText.ToString(), ScopeNames.DecodeText("", 4), MessageBoxButtons.OK);
        }
        catch (Exception ee)
        {
            ShowValue(null, ee.Message);
        }
    }
    #endregion


    private void LicenseSettingsControl_Load_()
    {
        radioAutoRadio.Enabled = false;
        radioLargeRadio.Enabled = false;
        radioLm128.Enabled = false;
        plainRadio.Enabled = false;
        AlternateOptionRadio.Enabled = false;
    }
}
