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
			if (this.IsLm130OrOlderSelected() || !this.IsAnyLmVersionSelected())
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
			if (this.IsLm130OrNewerSelected() || !this.IsAnyLmVersionSelected())
			{
				stringBuilder.AppendLine("License : ");
				stringBuilder.AppendLine("");
				stringBuilder.AppendLine("Company Name : ");
				stringBuilder.AppendLine("Type : ");
				stringBuilder.AppendLine("Remarks : ");
				stringBuilder.AppendLine("Machines Allocated : ");
				stringBuilder.AppendLine("");
			}
			if (this.IsLm142Selected() || !this.IsAnyLmVersionSelected())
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
			ShowError(null, ex.Message);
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
			ShowError(null, ex.Message);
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
		this.machinesGrid.Columns[0].ToolTipText = text;
		this.machinesGrid.Columns[1].ToolTipText = text2;
		this.machinesGrid.Columns[2].ToolTipText = text3;
	}
	
	private void InitializeGrid()
	{
		this.SetColumnToolTips();
		this.machinesGrid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.OnEditingControlShowing);
		this.machinesGrid.CurrentCellChanged += new EventHandler(this.LogCurrentCell);
		this.machinesGrid.CurrentCellDirtyStateChanged += new EventHandler(this.CommitCellEdit);
		this.machinesGrid.CellValueChanged += new DataGridViewCellEventHandler(this.OnCellValueChanged);
		this.machinesGrid.CellValidating += new DataGridViewCellValidatingEventHandler(this.ValidateCell);
		this.machinesGrid.RowLeave += new DataGridViewCellEventHandler(this.OnRowLeave);
		this.machinesGrid.RowValidating += new DataGridViewCellCancelEventHandler(this.OnRowValidating);
		this.machinesGrid.RowsAdded += new DataGridViewRowsAddedEventHandler(this.OnRowsAdded);
		this.machinesGrid.UserAddedRow += new DataGridViewRowEventHandler(this.OnUserAddedRow);
		this.machinesGrid.UserDeletedRow += new DataGridViewRowEventHandler(this.OnUserDeletedRow);
		this.machinesGrid.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
		this.machinesGrid.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
		this.machinesGrid.AllowUserToAddRows = false;
		this.machinesGrid.AllowUserToDeleteRows = false;
		this.ReloadGrid();
		this.RequiresValidation = false;
	}
}
