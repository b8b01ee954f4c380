/*
 * A modal WinForms dialog that asks, for each of two slots, whether to keep that slot's existing
 * name or switch it to the current name. The constructor stores the inputs, presets the results,
 * builds the controls and centers the form. Callers then call UpdateOptions to label and enable
 * the radio pairs. The OK handler copies the radio choices into firstResult and secondResult,
 * which the caller reads once the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public class ConflictDialog : Form
{
	private bool firstAvailable;

	public string firstName;

	public string firstPath;

	private bool secondAvailable;

	public string secondName;

	public string secondPath;

	public string currentName;

	public string sourceLabel;

	/// <summary>
	/// Per-slot outcome: true keeps the existing name, false takes currentName, and null means the
	/// slot had no name and nothing was chosen.
	/// </summary>
	public bool? firstResult = null;

	public bool? secondResult = null;

	private IContainer components = null;

	private GroupBox firstGroup;

	private RadioButton firstCurrentRadio;

	private RadioButton firstExistingRadio;

	private GroupBox secondGroup;

	private RadioButton secondCurrentRadio;

	private RadioButton secondExistingRadio;

	private Button okButton;

	private Button cancelButton;

	[NonSerialized]
	internal string savedName;

	public ConflictDialog(bool firstAvailable, string firstName, string firstPath, bool secondAvailable, string secondName, string secondPath, string currentName, string sourceLabel)
	{
		this.firstAvailable = firstAvailable;
		this.firstName = firstName;
		this.firstPath = firstPath;
		this.secondAvailable = secondAvailable;
		this.secondName = secondName;
		this.secondPath = secondPath;
		this.currentName = currentName;
		this.sourceLabel = sourceLabel;
		// Any slot that has a name defaults to "keep existing", so Cancel or an unchecked pair
		// still reports true for it.
		if (!string.IsNullOrEmpty(this.firstName))
		{
			this.firstResult = new bool?(true);
		}
		if (!string.IsNullOrEmpty(this.secondName))
		{
			this.secondResult = new bool?(true);
		}
		// The radio fields stay null until this runs, so UpdateOptions is only usable after
		// construction.
		this.InitializeComponent();
		this.CenterToScreen();
	}

	public void UpdateOptions()
	{
		// The comparison ignores case, so "Main" and "MAIN" count as the same name. Two null names
		// also compare equal.
		bool firstIsCurrent = string.Compare(this.firstName, this.currentName, true) == 0;
		string text = null;
		if (!string.IsNullOrEmpty(this.firstName))
		{
			text = string.Format(TimestampForm.DecodeString("", 14), this.firstName);
			// Adds a suffix only when a path was given and no file exists at it. An empty path
			// skips the check.
			if (!string.IsNullOrEmpty(this.firstPath) && !File.Exists(this.firstPath))
			{
				text += TimestampForm.DecodeString("", 14);
			}
		}
		else
		{
			text = TimestampForm.DecodeString("", 14);
		}
		this.firstExistingRadio.Text = text;
		this.firstExistingRadio.Visible = true;
		// The existing choice is preselected only for a named, available slot. Otherwise neither
		// radio is checked and OK leaves the preset result alone.
		this.firstExistingRadio.Checked = (!string.IsNullOrEmpty(this.firstName) && this.firstAvailable);
		this.firstExistingRadio.Enabled = (!string.IsNullOrEmpty(this.firstName) && this.firstAvailable);
		this.firstCurrentRadio.Text = string.Format(TimestampForm.DecodeString("", 14), this.currentName);
		this.firstCurrentRadio.Visible = this.firstAvailable;
		this.firstCurrentRadio.Checked = false;
		// Switching is blocked when the slot already holds currentName, because that choice would
		// change nothing.
		this.firstCurrentRadio.Enabled = (this.firstAvailable && !firstIsCurrent);

		bool secondIsCurrent = string.Compare(this.secondName, this.currentName, true) == 0;
		text = null;
		if (!string.IsNullOrEmpty(this.secondName))
		{
			text = string.Format(TimestampForm.DecodeString("", 14), this.secondName);
			if (!string.IsNullOrEmpty(this.secondPath) && !File.Exists(this.secondPath))
			{
				text += TimestampForm.DecodeString("", 14);
			}
		}
		else
		{
			text = TimestampForm.DecodeString("", 14);
		}
		this.secondExistingRadio.Text = text;
		this.secondExistingRadio.Visible = true;
		this.secondExistingRadio.Checked = (!string.IsNullOrEmpty(this.secondName) && this.secondAvailable);
		this.secondExistingRadio.Enabled = (!string.IsNullOrEmpty(this.secondName) && this.secondAvailable);
		this.secondCurrentRadio.Text = string.Format(TimestampForm.DecodeString("", 14), this.currentName);
		this.secondCurrentRadio.Visible = this.secondAvailable;
		this.secondCurrentRadio.Checked = false;
		this.secondCurrentRadio.Enabled = (this.secondAvailable && !secondIsCurrent);
	}

	private void okButton_Click(object sender, EventArgs e)
	{
		// When neither radio is checked, for example a hidden pair, the result keeps its earlier
		// value.
		if (this.firstExistingRadio.Checked)
		{
			this.firstResult = new bool?(true);
		}
		else if (this.firstCurrentRadio.Checked)
		{
			this.firstResult = new bool?(false);
		}
		if (this.secondExistingRadio.Checked)
		{
			this.secondResult = new bool?(true);
		}
		else if (this.secondCurrentRadio.Checked)
		{
			this.secondResult = new bool?(false);
		}
		DialogResult = DialogResult.OK;
		base.Close();
	}

	/// <summary>
	/// Closes without touching the results, so callers see the constructor presets.
	/// </summary>
	private void cancelButton_Click(object sender, EventArgs e)
	{
		base.Close();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.firstGroup = new GroupBox();
		this.firstCurrentRadio = new RadioButton();
		this.firstExistingRadio = new RadioButton();
		this.secondGroup = new GroupBox();
		this.secondCurrentRadio = new RadioButton();
		this.secondExistingRadio = new RadioButton();
		this.okButton = new Button();
		this.cancelButton = new Button();
		this.firstGroup.SuspendLayout();
		this.secondGroup.SuspendLayout();
		base.SuspendLayout();
		this.firstGroup.Controls.Add(this.firstCurrentRadio);
		this.firstGroup.Controls.Add(this.firstExistingRadio);
		this.firstGroup.Location = new Point(12, 29);
		this.firstGroup.Name = TimestampForm.DecodeString("", 6);
		this.firstGroup.Size = new Size(307, 88);
		this.firstGroup.TabIndex = 0;
		this.firstGroup.TabStop = false;
		this.firstGroup.Text = TimestampForm.DecodeString("", 6);
		this.firstCurrentRadio.AutoSize = true;
		this.firstCurrentRadio.Location = new Point(28, 51);
		this.firstCurrentRadio.Name = TimestampForm.DecodeString("", 6);
		this.firstCurrentRadio.Size = new Size(140, 17);
		this.firstCurrentRadio.TabIndex = 1;
		this.firstCurrentRadio.TabStop = true;
		this.firstCurrentRadio.Text = TimestampForm.DecodeString("", 6);
		this.firstCurrentRadio.UseVisualStyleBackColor = true;
		this.firstExistingRadio.AutoSize = true;
		this.firstExistingRadio.Location = new Point(28, 28);
		this.firstExistingRadio.Name = TimestampForm.DecodeString("", 6);
		this.firstExistingRadio.Size = new Size(140, 17);
		this.firstExistingRadio.TabIndex = 0;
		this.firstExistingRadio.TabStop = true;
		this.firstExistingRadio.Text = TimestampForm.DecodeString("", 6);
		this.firstExistingRadio.UseVisualStyleBackColor = true;
		this.secondGroup.Controls.Add(this.secondCurrentRadio);
		this.secondGroup.Controls.Add(this.secondExistingRadio);
		this.secondGroup.Location = new Point(12, 123);
		this.secondGroup.Name = TimestampForm.DecodeString("", 6);
		this.secondGroup.Size = new Size(307, 77);
		this.secondGroup.TabIndex = 1;
		this.secondGroup.TabStop = false;
		this.secondGroup.Text = TimestampForm.DecodeString("", 6);
		this.secondCurrentRadio.AutoSize = true;
		this.secondCurrentRadio.Location = new Point(28, 42);
		this.secondCurrentRadio.Name = TimestampForm.DecodeString("", 6);
		this.secondCurrentRadio.Size = new Size(140, 17);
		this.secondCurrentRadio.TabIndex = 1;
		this.secondCurrentRadio.TabStop = true;
		this.secondCurrentRadio.Text = TimestampForm.DecodeString("", 6);
		this.secondCurrentRadio.UseVisualStyleBackColor = true;
		this.secondExistingRadio.AutoSize = true;
		this.secondExistingRadio.Location = new Point(28, 19);
		this.secondExistingRadio.Name = TimestampForm.DecodeString("", 6);
		this.secondExistingRadio.Size = new Size(140, 17);
		this.secondExistingRadio.TabIndex = 0;
		this.secondExistingRadio.TabStop = true;
		this.secondExistingRadio.Text = TimestampForm.DecodeString("", 6);
		this.secondExistingRadio.UseVisualStyleBackColor = true;
		this.okButton.Location = new Point(57, 220);
		this.okButton.Name = TimestampForm.DecodeString("", 6);
		this.okButton.Size = new Size(75, 23);
		this.okButton.TabIndex = 2;
		this.okButton.Text = TimestampForm.DecodeString("", 6);
		this.okButton.UseVisualStyleBackColor = true;
		this.okButton.Click += this.okButton_Click;
		this.cancelButton.Location = new Point(204, 220);
		this.cancelButton.Name = TimestampForm.DecodeString("", 6);
		this.cancelButton.Size = new Size(75, 23);
		this.cancelButton.TabIndex = 3;
		this.cancelButton.Text = TimestampForm.DecodeString("", 6);
		this.cancelButton.UseVisualStyleBackColor = true;
		this.cancelButton.Click += this.cancelButton_Click;
		base.AutoScaleDimensions = new SizeF(6f, 13f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.ClientSize = new Size(335, 260);
		base.Controls.Add(this.cancelButton);
		base.Controls.Add(this.okButton);
		base.Controls.Add(this.secondGroup);
		base.Controls.Add(this.firstGroup);
		base.Name = TimestampForm.DecodeString("", 6);
		this.Text = TimestampForm.DecodeString("", 6);
		this.firstGroup.ResumeLayout(false);
		this.firstGroup.PerformLayout();
		this.secondGroup.ResumeLayout(false);
		this.secondGroup.PerformLayout();
		base.ResumeLayout(false);
	}
}
