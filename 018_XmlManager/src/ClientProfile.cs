using System;

public class ClientProfile {
	[NonSerialized]
	internal string Marker;

	public string Name { get; private set; }

	public string Version { get; private set; }

	public string Locale { get; private set; }

	public string BuildType { get; private set; }

	public string Branch { get; private set; }

	public string OS { get; private set; }

	public string Architecture { get; private set; }

	public string Legend { get; private set; }

	public string Date { get; private set; }

	public string Time { get; private set; }

	/// <summary>
	/// Initializes a new instance of the <see cref="ClientProfile"/> class.
	/// </summary>
	public ClientProfile()
	{
		this.Name = null;
		this.Version = null;
		this.Locale = null;
		this.BuildType = null;
		this.Branch = null;
		this.OS = null;
		this.Architecture = null;
		this.Legend = null;
		this.Date = null;
		this.Time = null;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ClientProfile"/> class.
	/// </summary>
	/// <param name="name"></param>
	/// <param name="version"></param>
	/// <param name="locale"></param>
	/// <param name="buildtype"></param>
	/// <param name="branch"></param>
	/// <param name="os"></param>
	/// <param name="arch"></param>
	/// <param name="legend"></param>
	/// <param name="date"></param>
	/// <param name="time"></param>
	public ClientProfile(string name,
		string version,
		string locale,
		string buildtype,
		string branch,
		string os,
		string arch,
		string legend,
		string date,
		string time)
	{
		this.Name = name;
		this.Version = version;
		this.Locale = locale;
		this.BuildType = buildtype;
		this.Branch = branch;
		this.OS = os;
		this.Architecture = arch;
		this.Legend = legend;
		this.Date = date;
		this.Time = time;
	}
}
