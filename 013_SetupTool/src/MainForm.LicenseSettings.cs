using System;
using System.Text;
using System.Windows.Forms;
using SetupTool;

public partial class MainForm : Form
{
	#region Event Hadlers
	private void OnRadioCheckedChanged(object sender, EventArgs e)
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

        lm125Radio.Checked = (LMVersion == eLMVersion.LM125);
        lm127Radio.Checked = (LMVersion == eLMVersion.LM127);
        lm128Radio.Checked = (LMVersion == eLMVersion.LM128);
        lm130Radio.Checked = (LMVersion == eLMVersion.LM130);
        lm142Radio.Checked = (LMVersion == eLMVersion.LM142);
	}


    private void EventSubscription()
    {
        lm125Radio.CheckedChanged += OnRadioCheckedChanged;
        lm127Radio.CheckedChanged += OnRadioCheckedChanged;
        lm128Radio.CheckedChanged += OnRadioCheckedChanged;
        lm130Radio.CheckedChanged += OnRadioCheckedChanged;
        lm142Radio.CheckedChanged += OnRadioCheckedChanged;
    }


    private bool CheckControlsState()
    {
        if (lm127Radio.Checked)
        {
            return true;
        }

        if (lm128Radio.Checked)
        {
            return true;
        }

        if (lm142Radio.Checked)
        {
            return true;
        }

        if (lm125Radio.Checked)
        {
            return true;
        }

        if (lm130Radio.Checked)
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
            ShowError(null, ee.Message);
        }
	}


    private void ShowSelectionMessage()
    {
        try
        {
            var outputMessageText = new StringBuilder();

            if (!IsAnyLmVersionSelected() || IsLm130OrOlderSelected())
            {
                for (int line = 0; line < 9; line++)
                {
                    outputMessageText.AppendLine(ScopeNames.DecodeText("", 4));
                    outputMessageText.AppendLine("");
                }
            }

            if (!IsAnyLmVersionSelected() || IsLm130OrNewerSelected())
            {
                for (int line = 0; line < 2; line++)
                {
                    outputMessageText.AppendLine(ScopeNames.DecodeText("", 4));
                    outputMessageText.AppendLine("");
                }
            }

            if (!IsAnyLmVersionSelected() || IsLm142Selected())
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
            ShowError(null, ee.Message);
        }
    }
    #endregion


    private void LicenseSettingsControl_Load_()
    {
        lm125Radio.Enabled = false;
        lm127Radio.Enabled = false;
        lm128Radio.Enabled = false;
        lm130Radio.Enabled = false;
        lm142Radio.Enabled = false;
    }
}
