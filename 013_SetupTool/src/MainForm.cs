using System;
using System.IO;
using System.Text;
using System.Windows.Forms;


public partial class MainForm : Form
{
	private void ShowReport()
	{
		try
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (this.HasSecondOptionChecked() || !this.IsThirdOptionChecked())
			{
				stringBuilder.AppendLine("Country Number Version : ");
				stringBuilder.AppendLine("");
				if (string.IsNullOrEmpty(this.lastArgument))
				{
					stringBuilder.AppendLine("Arguments : None");
				}
				else
				{
					stringBuilder.AppendLine("Arguments : Supplied");
				}
				stringBuilder.AppendLine("Company Name : ");
				stringBuilder.AppendLine("Type : ");
				stringBuilder.AppendLine("Remarks : ");
				stringBuilder.AppendLine("Machines Available : ");
				stringBuilder.AppendLine("");
			}
			if (this.IsLegacyModeSelected() || !this.IsThirdOptionChecked())
			{
				stringBuilder.AppendLine("License : ");
				stringBuilder.AppendLine("");
				stringBuilder.AppendLine("Company Name : ");
				stringBuilder.AppendLine("Type : ");
				stringBuilder.AppendLine("Remarks : ");
				stringBuilder.AppendLine("Machines Allocated : ");
				stringBuilder.AppendLine("");
			}
			if (this.IsSixthOptionChecked() || !this.IsThirdOptionChecked())
			{
				stringBuilder.AppendLine("Configuration : ");
				stringBuilder.AppendLine("");
				stringBuilder.AppendLine("Type : ");
				stringBuilder.AppendLine("Remarks : ");
				stringBuilder.AppendLine("Machines Allocated : ");
				stringBuilder.AppendLine("Machines Available : ");
				stringBuilder.AppendLine("");
			}
			stringBuilder.AppendLine("Updated Version : ");
			stringBuilder.AppendLine("");
			MessageBox.Show(stringBuilder.ToString(), "About Setup Tool", MessageBoxButtons.OK);
		}
		catch (Exception ex)
		{
			ShowValue(null, ex.Message);
		}
	}
	
	private void ShowSummary()
	{
		try
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("Upgrade is not required, because all files are already up to date.");
			stringBuilder.AppendLine("");
			stringBuilder.AppendLine("Setup upgrades all configuration files to the latest version.");
			stringBuilder.AppendLine("This cannot be undone.");
			stringBuilder.AppendLine("To update configuration file, use:");
			stringBuilder.AppendLine("Configuration | Configuration Files Update");
			MessageBox.Show(stringBuilder.ToString(), "Upgrade Configuration File", MessageBoxButtons.OK);
		}
		catch (Exception ex)
		{
			ShowValue(null, ex.Message);
		}
	}
	
	private static string CacheFolder()
	{
		return Path.Combine(FolderPaths.ResolveFolderPath(FolderPaths.FolderKind.CommonDocuments), "Master Torrovio");
	}
	
	private static string CacheFilePath()
	{
		return Path.Combine(MainForm.CacheFolder(), "Version Update");
	}
	
	private void SetColumnToolTips()
	{
		string text = "Machine Number";
		string text2 = "Description";
		string text3 = "";
		this.dataGrid2.Columns[0].ToolTipText = text;
		this.dataGrid2.Columns[1].ToolTipText = text2;
		this.dataGrid2.Columns[2].ToolTipText = text3;
	}
	
	private void InitializeGrid()
	{
		this.SetColumnToolTips();
		this.dataGrid2.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.OnEditingControlShowing);
		this.dataGrid2.CurrentCellChanged += new EventHandler(this.LogCurrentCell);
		this.dataGrid2.CurrentCellDirtyStateChanged += new EventHandler(this.CommitCellEdit);
		this.dataGrid2.CellValueChanged += new DataGridViewCellEventHandler(this.HandleCellEnter);
		this.dataGrid2.CellValidating += new DataGridViewCellValidatingEventHandler(this.ValidateCell);
		this.dataGrid2.RowLeave += new DataGridViewCellEventHandler(this.OnCellClick);
		this.dataGrid2.RowValidating += new DataGridViewCellCancelEventHandler(this.OnCellEditCancel);
		this.dataGrid2.RowsAdded += new DataGridViewRowsAddedEventHandler(this.OnRowsAdded);
		this.dataGrid2.UserAddedRow += new DataGridViewRowEventHandler(this.OnRowValidated);
		this.dataGrid2.UserDeletedRow += new DataGridViewRowEventHandler(this.OnRowChanged);
		this.dataGrid2.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
		this.dataGrid2.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
		this.dataGrid2.AllowUserToAddRows = false;
		this.dataGrid2.AllowUserToDeleteRows = false;
		this.ReloadGrid();
		this.RequiresValidation = false;
	}
}
