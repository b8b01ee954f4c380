/*
 * Checks three parallel path arrays and, once the user confirms in a dialog, copies each file from
 * the source array chosen by the toggle state (listA for Value0, listB otherwise) onto the
 * matching entry of targetList, overwriting what is there. When restoreMissing is set and the
 * state is Value1, it first copies each target file back to its listA path wherever that path does
 * not yet exist. Execute stops at the first failed check or copy, shows a message box and returns
 * false. Only a full run returns true, after reporting how many files were copied.
 */
using System;
using System.IO;
using System.Windows.Forms;

public class FileCopyJob : IMessage
{
    bool restoreMissing = default(bool);
    bool secondOption = default(bool);
    ToggleState state = default(ToggleState);
    string[] listA = default(string[]);
    string[] listB = default(string[]);
    string[] targetList = default(string[]);
    /// <summary>
    /// LastMessage is neither read nor written by Execute.
    /// </summary>
    [NonSerialized] internal string LastMessage = default(string);
    public FileCopyJob(bool restoreMissing, bool secondOption, ToggleState state, string[] listA, string[] listB, string[] targetList)
    {
        this.restoreMissing = restoreMissing;
        this.secondOption = secondOption;
        this.state = state;
        this.listA = listA;
        this.listB = listB;
        this.targetList = targetList;
    }
    public override bool Execute()
    {
        int stringKey = 5;
        try
        {
			// These guards return false silently, before any dialog is shown.
			if(StringArrayUtils.IsEmptyArray(this.targetList))
			{
				return false;
			}
			
			if(this.state == ToggleState.Value0)
			{
				if(StringArrayUtils.IsEmptyArray(this.listA))
				{
					return false;
				}
				
				// Source and target lists are paired index by index, so three sources with two
				// targets aborts here.
				if(this.listA.Length != this.targetList.Length)
				{
					return false;
				}
			}
			
			if(this.state == ToggleState.Value1)
			{
				if(StringArrayUtils.IsEmptyArray(this.listB))
				{
					return false;
				}
				
				if(this.listB.Length != this.targetList.Length)
				{
					return false;
				}
			}
			
			// The restore step reads listA even when the state is Value1, so restoreMissing
			// requires listA to be non-empty.
			if(this.restoreMissing && StringArrayUtils.IsEmptyArray(this.listA))
			{
				return false;
			}
			
			string modeText;
			
			if(this.state == ToggleState.Value0)
			{
				modeText = TimestampForm.DecodeString("", stringKey);
			}
			else
			{
				modeText = TimestampForm.DecodeString("", stringKey);
			}
			
			// Only OK continues. Cancel or closing the dialog returns false with nothing copied.
			if(System.Windows.Forms.MessageBox.Show(TimestampForm.DecodeString("", stringKey) + modeText + TimestampForm.DecodeString("", stringKey) + modeText + TimestampForm.DecodeString("", stringKey), TimestampForm.DecodeString("", stringKey), MessageBoxButtons.OKCancel) != DialogResult.OK)
			{
				return false;
			}
			
			if(this.restoreMissing && this.state == ToggleState.Value1)
			{
				bool restored = true;
				string restoreMessage = null;
				string restoreFile = null;
				
				// Pairs with a null or empty path on either side are skipped, and an existing
				// listA file is never overwritten. The first exception stops the loop and records
				// the failing path and message for the dialog below.
				for(int a = 0; a < this.listA.Length; a++)
				{
					try
					{
						if(!(string.IsNullOrEmpty(this.targetList[a])))
						{
							if(!(string.IsNullOrEmpty(this.listA[a])))
							{
								if(!(System.IO.File.Exists(this.listA[a])))
								{
									System.IO.File.Copy(this.targetList[a], this.listA[a], true);
								}
							}
						}
					}
					catch(System.Exception errorMessage)
					{
						restored = false;
						restoreFile = this.listA[a];
						restoreMessage = errorMessage.Message;
						break;
					}
				}
				
				if(!restored)
				{
					System.Windows.Forms.MessageBox.Show(TimestampForm.DecodeString("", stringKey) + modeText + TimestampForm.DecodeString("", stringKey) + restoreFile + TimestampForm.DecodeString("", stringKey) + restoreMessage, TimestampForm.DecodeString("", stringKey), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
			}
			
			string[] fileNames;
			
			if(this.state == ToggleState.Value0)
			{
				fileNames = this.listA;
			}
			else
			{
				fileNames = this.listB;
			}
			
			bool flag2 = false;
			string errorText = null;
			string errorFile = null;
			
			// This pass checks every pair before any copy starts. An empty source paired with a
			// non-empty target, or a source that does not exist, aborts the run. An empty source
			// with an empty target is allowed.
			for(int b = 0; b < fileNames.Length; b++)
			{
				if(string.IsNullOrEmpty(fileNames[b]))
				{
					if(!(string.IsNullOrEmpty(this.targetList[b])))
					{
						flag2 = true;
						errorText = TimestampForm.DecodeString("", stringKey);
						errorFile = TimestampForm.DecodeString("", stringKey);
					}
				}
				else if(!(System.IO.File.Exists(fileNames[b])))
				{
					flag2 = true;
					errorText = TimestampForm.DecodeString("", stringKey);
					errorFile = fileNames[b];
				}
				
				if(flag2)
				{
					System.Windows.Forms.MessageBox.Show(TimestampForm.DecodeString("", stringKey) + modeText + TimestampForm.DecodeString("", stringKey) + errorText + TimestampForm.DecodeString("", stringKey) + errorFile, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
			}
			
			int count = 0;
			
			// The count includes only pairs where both paths are non-empty, so four pairs with one
			// blank target reports 3. A failure partway leaves the earlier copies in place.
			for(int d = 0; d < fileNames.Length; d++)
			{
				try
				{
					if(!(string.IsNullOrEmpty(fileNames[d])))
					{
						if(!(string.IsNullOrEmpty(this.targetList[d])))
						{
							System.IO.File.Copy(fileNames[d], this.targetList[d], true);
							count++;
						}
					}
				}
				catch(System.UnauthorizedAccessException errorMessage)
				{
					// Access-denied failures, such as a file held open by another program, get
					// their own prompt. Any other exception falls through to the general handler
					// below.
					string message = errorMessage.Message;
					string sourceFileName = fileNames[d];
					
					System.Windows.Forms.MessageBox.Show(string.Format("Please close Excel and copy/paste the file manually.{0}{1} Folder Directory: {2}", modeText, message, sourceFileName), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				catch(System.Exception errorMessage)
				{
					string message = errorMessage.Message;
					string sourceFileName = fileNames[d];
					
					System.Windows.Forms.MessageBox.Show("Please copy/paste the file manually." + modeText + "Error Message: " + modeText + TimestampForm.DecodeString("", stringKey) + message + TimestampForm.DecodeString("", stringKey) + sourceFileName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
			}
			
			System.Windows.Forms.MessageBox.Show("File Copied Successfully" + modeText + "Total: " + count.ToString() + " file/files copied", "Message", MessageBoxButtons.OK);
			return true;
        }
        catch (System.Exception exc)
        {
            // Any exception the inner handlers do not catch ends up here, and Execute then returns
            // false.
            MessageBox.Show("Error: " + exc.Message, "Error");
        }

		return false;
    }
}
