using System;

public class SelectionForm: System.Windows.Forms.Form
{
    private System.ComponentModel.IContainer components = null;
    public string Localizer;
    public string FirstValue;
    public string SecondValue;
    public ZoomLevel Selected;
    public bool CanChangeSelection;

    System.Windows.Forms.GroupBox groupBox;
    System.Windows.Forms.Button okButton;
    System.Windows.Forms.Button cancelButton;
    System.Windows.Forms.RadioButton downloadRadioButton;
    System.Windows.Forms.RadioButton systemPathRadioButton;
    private System.Windows.Forms.RadioButton userPathRadioButton;
    private System.Windows.Forms.RadioButton settingsFileRadioButton;
    System.Windows.Forms.Label headerLabel;
    System.Windows.Forms.Label optionsLabel;
    System.Windows.Forms.Label pathLabel;
    System.Windows.Forms.Label pathValueLabel;
    System.Windows.Forms.Label commandValueLabel;
    System.Windows.Forms.Label otherSettingsLabel;
    [field: NonSerialized()]
    internal string Remark;

    private ZoomLevel GetSelection()
    {
        if (downloadRadioButton.Checked) return ZoomLevel.Value2;
        if (systemPathRadioButton.Checked) return ZoomLevel.Value0;
        if (userPathRadioButton.Checked) return ZoomLevel.Value1;
        return ZoomLevel.Value3;
    }

    private void SetSelection(ZoomLevel value)
    {
        switch (value)
        {
            case ZoomLevel.Value2:
                downloadRadioButton.Checked = true;
                break;
            case ZoomLevel.Value0:
                systemPathRadioButton.Checked = true;
                break;
            case ZoomLevel.Value1:
                userPathRadioButton.Checked = true;
                break;
            default:
                settingsFileRadioButton.Checked = true;
                break;
        }
    }

    public SelectionForm()
    {
        InitializeComponent();
        CenterToScreen();
    }

    public void RefreshView()
    {
        Text = Localizer;
        SetSelection(Selected);
        headerLabel.Text = TimestampForm.DecodeString("\0BC\0", 3);
        commandValueLabel.Text = FirstValue;
        pathValueLabel.Text = SecondValue;
        downloadRadioButton.Enabled = CanChangeSelection;
    }

    void OkButton_Click(object sender, EventArgs e)
    {

        Selected = GetSelection();
        DialogResult = System.Windows.Forms.DialogResult.OK;
        Close();
    }

    void CancelButton_Click(object sender, EventArgs e)
    {
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        groupBox = new System.Windows.Forms.GroupBox();
        pathValueLabel = new System.Windows.Forms.Label();
        commandValueLabel = new System.Windows.Forms.Label();
        otherSettingsLabel = new System.Windows.Forms.Label();
        pathLabel = new System.Windows.Forms.Label();
        optionsLabel = new System.Windows.Forms.Label();
        headerLabel = new System.Windows.Forms.Label();
        downloadRadioButton = new System.Windows.Forms.RadioButton();
        systemPathRadioButton = new System.Windows.Forms.RadioButton();
        userPathRadioButton = new System.Windows.Forms.RadioButton();
        settingsFileRadioButton = new System.Windows.Forms.RadioButton();
        okButton = new System.Windows.Forms.Button();
        cancelButton = new System.Windows.Forms.Button();
        groupBox.SuspendLayout();
        SuspendLayout();
        // 
        // groupBox1
        // 
        groupBox.Controls.Add(this.pathValueLabel);
        groupBox.Controls.Add(this.commandValueLabel);
        groupBox.Controls.Add(this.otherSettingsLabel);
        groupBox.Controls.Add(this.pathLabel);
        groupBox.Controls.Add(this.optionsLabel);
        groupBox.Controls.Add(this.headerLabel);
        groupBox.Controls.Add(this.downloadRadioButton);
        groupBox.Controls.Add(this.systemPathRadioButton);
        groupBox.Controls.Add(this.userPathRadioButton);
        groupBox.Controls.Add(this.settingsFileRadioButton);
        groupBox.Location = new System.Drawing.Point(19, 20);
        groupBox.Name = "groupBox1";
        groupBox.Size = new System.Drawing.Size(458, 241);
        groupBox.TabIndex = 0;
        groupBox.TabStop = false;
        groupBox.Text = "s:";
        // 
        // label7
        // 
        pathValueLabel.AutoSize = true;
        pathValueLabel.Location = new System.Drawing.Point(94, 76);
        pathValueLabel.Name = "label7";
        pathValueLabel.Size = new System.Drawing.Size(61, 13);
        pathValueLabel.TabIndex = 9;
        pathValueLabel.Text = "Compiler folder path";
        // 
        // label6
        // 
        commandValueLabel.AutoSize = true;
        commandValueLabel.Location = new System.Drawing.Point(94, 52);
        commandValueLabel.Name = "label6";
        commandValueLabel.Size = new System.Drawing.Size(58, 13);
        commandValueLabel.TabIndex = 8;
        commandValueLabel.Text = "Compiler command";
        // 
        // label5
        // 
        otherSettingsLabel.AutoSize = true;
        otherSettingsLabel.Location = new System.Drawing.Point(22, 109);
        otherSettingsLabel.Name = "label5";
        otherSettingsLabel.Size = new System.Drawing.Size(128, 13);
        otherSettingsLabel.TabIndex = 7;
        otherSettingsLabel.Text = "Other settings:";
        // 
        // label4
        // 
        pathLabel.AutoSize = true;
        pathLabel.Location = new System.Drawing.Point(39, 76);
        pathLabel.Name = "label4";
        pathLabel.Size = new System.Drawing.Size(37, 13);
        pathLabel.TabIndex = 6;
        pathLabel.Text = "Path:";
        pathLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // label3
        // 
        optionsLabel.AutoSize = true;
        optionsLabel.Location = new System.Drawing.Point(39, 52);
        optionsLabel.Name = "label3";
        optionsLabel.Size = new System.Drawing.Size(38, 13);
        optionsLabel.TabIndex = 5;
        optionsLabel.Text = "Options:";
        // 
        // label2
        // 
        headerLabel.AutoSize = true;
        headerLabel.Location = new System.Drawing.Point(22, 27);
        headerLabel.Name = "label2";
        headerLabel.Size = new System.Drawing.Size(225, 13);
        headerLabel.TabIndex = 4;
        headerLabel.Text = "Compiler needed to build executable but not found:";
        // 
        // radioButton4
        // 
        downloadRadioButton.AutoSize = true;
        downloadRadioButton.Location = new System.Drawing.Point(42, 206);
        downloadRadioButton.Name = "radioButton4";
        downloadRadioButton.Size = new System.Drawing.Size(275, 17);
        downloadRadioButton.TabIndex = 3;
        downloadRadioButton.Text = "Automatically attempt to download from compiler provider";
        downloadRadioButton.UseVisualStyleBackColor = true;
        // 
        // radioButton3
        // 
        systemPathRadioButton.AutoSize = true;
        systemPathRadioButton.Location = new System.Drawing.Point(42, 137);
        systemPathRadioButton.Name = "radioButton3";
        systemPathRadioButton.Size = new System.Drawing.Size(362, 17);
        systemPathRadioButton.TabIndex = 2;
        systemPathRadioButton.Text = "Add specified path to the system environment path system wide. (requires admin)";
        systemPathRadioButton.UseVisualStyleBackColor = true;
        // 
        // radioButton2
        // 
        userPathRadioButton.AutoSize = true;
        userPathRadioButton.Location = new System.Drawing.Point(42, 160);
        userPathRadioButton.Name = "radioButton2";
        userPathRadioButton.Size = new System.Drawing.Size(358, 17);
        userPathRadioButton.TabIndex = 1;
        userPathRadioButton.Text = "Add specified path to the system environment path for this user only.";
        userPathRadioButton.UseVisualStyleBackColor = true;
        // 
        // radioButton1
        // 
        settingsFileRadioButton.AutoSize = true;
        settingsFileRadioButton.Location = new System.Drawing.Point(42, 183);
        settingsFileRadioButton.Name = "radioButton1";
        settingsFileRadioButton.Size = new System.Drawing.Size(371, 17);
        settingsFileRadioButton.TabIndex = 0;
        settingsFileRadioButton.Text = "Locate the compiler on disk and edit the settings file to use the specified path.";
        settingsFileRadioButton.UseMnemonic = false;
        settingsFileRadioButton.UseVisualStyleBackColor = true;
        // 
        // button1
        // 
        okButton.Location = new System.Drawing.Point(106, 285);
        okButton.Name = "button1";
        okButton.Size = new System.Drawing.Size(75, 23);
        okButton.TabIndex = 1;
        okButton.Text = "OK";
        okButton.UseVisualStyleBackColor = true;
        okButton.Click += new System.EventHandler(OkButton_Click);
        //
        // button2
        // 
        cancelButton.Location = new System.Drawing.Point(298, 285);
        cancelButton.Name = "button2";
        cancelButton.Size = new System.Drawing.Size(75, 23);
        cancelButton.TabIndex = 2;
        cancelButton.Text = "Cancel";
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click += new System.EventHandler(CancelButton_Click);
        //
        // BuildConfiguration
        //
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(494, 333);
        Controls.Add(this.cancelButton);
        Controls.Add(this.okButton);
        Controls.Add(this.groupBox);
        Name = "BuildConfiguration";
        Text = "BuildConfiguration";
        groupBox.ResumeLayout(false);
        groupBox.PerformLayout();
        ResumeLayout(false);
    }
}
