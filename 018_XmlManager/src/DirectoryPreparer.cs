/*
 * Makes sure a directory exists and passes it to FileAccessGranter.GrantDataAccess, returning true
 * only when no exception occurs. Each Run first calls a(false) and clears ErrorMessage, so both
 * reflect only the latest run. A user cancel calls a(true) instead. Failure text is kept in
 * ErrorMessage even in silent mode, where it and the false result are the only report.
 */
using System;
using System.IO;
using System.Windows.Forms;

public partial class DirectoryPreparer : ActionBase
{
	private string prompt;

	private string path;

	private bool silent;

	/// <summary>
	/// Empty after construction and at the start of each Run. It is filled only when a run fails
	/// with an exception.
	/// </summary>
	private string errorMessage;

	public string ErrorMessage
	{
		get
		{
			return errorMessage;
		}
		private set
		{
			errorMessage = value;
		}
	}

	public DirectoryPreparer(string prompt, string path)
	{
		this.prompt = prompt;
		this.path = path;
		silent = false;
		a(false);
		ErrorMessage = "";
	}

	public DirectoryPreparer(string prompt, string path, bool silent)
	{
		this.prompt = prompt;
		this.path = path;
		this.silent = silent;
		a(false);
		ErrorMessage = "";
	}

	public override bool Run()
	{
		bool result = false;
		a(false);
		ErrorMessage = "";
		try
		{
			if (!silent && MessageBox.Show(prompt, SettingsFile.Resolve("灭獯楴汩敜饭", 13), MessageBoxButtons.OKCancel) != DialogResult.OK)
			{
				// Cancel is the only path in Run that calls a(true). It returns false with
				// ErrorMessage still empty.
				a(true);
				return result;
			}
			if (string.IsNullOrEmpty(path))
			{
				throw new Exception(SettingsFile.Resolve("灭獯楴汩敜穧⁴瑮祡渠畯ⱶ礠楮⁴猠潦畣楲档杩⤠ૺ", 13));
			}
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			FileAccessGranter.GrantDataAccess(path, true);
			result = true;
		}
		catch (UnauthorizedAccessException ex)
		{
			ErrorMessage = string.Format(SettingsFile.Resolve("灭獯楴汩敜穧⁴瑮祡渠畯ⱶ礠楮⁴猠潦畣楲档杩⤠噔Ⱪⴺ␊␊洠瑩敫⁬桴⁥潣慍慎㱤牦湯瑩⁲牯歡汣潣氠獯 楳朠潮Ⱐ档瑥晲浡瑩 牯摥慴⁴畦灲汯灯 潣⁲慴严猠癡㩥砠慲數牥⁲摥瑩瑰摥琠⁥潪⹢湩湩湩畯ⱶ⁰氠正爠楥湤整 湡⁤畯ⱶ⁰最⹡湩汢摥渠慲摯人⹩湩湩湩畯ⱶ 瑭牡敭⁳潃敭 慢泠慮⹴獶9㤺", 13), ex.Message);
			// The extra resolved text is appended only for access failures, and only when
			// AccessGuard.c() returns false.
			if (!AccessGuard.c())
			{
				ErrorMessage = ErrorMessage + SettingsFile.Resolve("灭獯楴汩敜穧⁴瑮祡渠畯ⱶ礠楮⁴猠潦畣楲档杩⤠噔Ⱪⴺ␊␊洠瑩敫⁬桴⁥潣慍慎㱤牦湯瑩⁲牯歡汣潣氠獯 楳朠潮Ⱐ档瑥晲浡瑩 牯摥慴⁴畦灲汯灯 潣⁲慴严猠癡㩥砠慲數牥⁲摥瑩瑰摥琠⁥潪⹢湩湩湩畯ⱶ⁰氠正爠楥湤整 湡⁤畯ⱶ⁰最⹡湩汢摥渠慲摯人⹩湩湩湩畯ⱶ 瑭牡敭⁳潃敭 慢泠慮⹴獶9㤺", 13);
			}
			if (!silent)
			{
				MessageBox.Show(ErrorMessage, SettingsFile.Resolve("灭獯楴汩敜穧⁴瑮祡渠畯ⱶ礠楮⁴猠潦畣楲档杩⤠噔Ⱪⴺ␊␊洠瑩敫⁬桴⁥潣慍慎㱤牦湯瑩⁲牯歡汣潣氠獯 楳朠潮Ⱐ档瑥晲浡瑩 牯摥慴⁴畦灲汯灯 潣⁲慴严猠癡㩥砠慲數牥⁲摥瑩瑰摥琠⁥潪⹢湩湩湩畯ⱶ⁰氠正爠楥湤整 湡⁤畯ⱶ⁰最⹡湩汢摥渠慲摯人⹩湩湩湩畯ⱶ 瑭牡敭⁳潃敭 慢泠慮⹴獶9㤺", 13), MessageBoxButtons.OK);
			}
		}
		catch (Exception ex)
		{
			ErrorMessage = string.Format(SettingsFile.Resolve("灭獯楴汩敜穧⁴瑮祡渠畯ⱶ礠楮⁴猠潦畣楲档杩⤠噔Ⱪⴺ␊␊朠湥牥氠潴Ⱐ戠略戠略戠略Ⱐ畨畨畨歁 敭⹮礠楮⁴猠湯携晵潧普湯乫蟐␊␊", 13), ex.Message);
			if (!silent)
			{
				MessageBox.Show(ErrorMessage, SettingsFile.Resolve("灭獯楴汩敜穧⁴瑮祡渠畯ⱶ礠楮⁴猠潦畣楲档杩⤠噔Ⱪⴺ␊␊洠瑩敫⁬桴⁥潣慍慎㱤牦湯瑩⁲牯歡汣潣氠獯 楳朠潮Ⱐ档瑥晲浡瑩 牯摥慴⁴畦灲汯灯 潣⁲慴严猠癡㩥砠慲數牥⁲摥瑩瑰摥琠⁥潪⹢湩湩湩畯ⱶ⁰氠正爠楥湤整 湡⁤畯ⱶ⁰最⹡湩汢摥渠慲摯人⹩湩湩湩畯ⱶ 瑭牡敭⁳潃敭 慢泠慮⹴獶9㤺", 13), MessageBoxButtons.OK);
			}
		}
		return result;
	}
}
