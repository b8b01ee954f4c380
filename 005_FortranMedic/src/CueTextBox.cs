/*
 * Displays placeholder text in an empty text box by passing the string held in the CueText
 * property to the native edit control as an EM_SETCUEBANNER message each time the property is
 * assigned.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

public class CueTextBox : TextBox
{
	private const uint EcmFirst = 5376U;

	private const uint EmSetCueBanner = 5377U;

	private string cueText;

	[DllImport("user32.dll", CharSet = CharSet.Auto)]
	private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, uint wParam, [MarshalAs(UnmanagedType.LPWStr)] string lParam);

	public string CueText
	{
		get
		{
			return this.cueText;
		}
		set
		{
			this.cueText = value;
			this.SetCueBanner(this.cueText);
		}
	}

	private void SetCueBanner(string text)
	{
		// A wParam of zero asks Windows to hide the cue while the control has focus.
		SendMessage(base.Handle, EmSetCueBanner, 0U, text);
	}
}
