public partial class DiagnosticReporter : ReportBase, IPipeline  {
	/// <summary>
	/// Runs a fixed series of checks; each failing check registers a message with Reporter and
	/// stores the returned id under a key in Writer.
	/// </summary>
	protected void Execute2() {
		TokenKind product;
		// Writer is replaced on every call, so entries from an earlier run are dropped, not
		// accumulated.
		this.Writer = new EntryCache();

		if(this.HasInvalidState()) {
			string key = TimestampForm.DecodeString("", 4);
			int id = Reporter.Register(new TextMessage(key + TimestampForm.DecodeString("", 4) + this.HostPath()));
			this.Writer.AddWithKey(id, key);
		}

		// The author comparison ignores case; product Value29 is checked for being allowed only on
		// a match.
		if(string.Compare(this.Author(), TimestampForm.DecodeString("", 4), true) == 0) {
			product = TokenKind.Value29;
			if(!InstallChecker2.IsAllowed(product)) {
				string key = TimestampForm.DecodeString("", 4) + SoftwareInventory.ProductName(product);
				// The navigator pairs the message text with the product's path.
				int id = Reporter.Register(new UrlNavigator(key + TimestampForm.DecodeString("", 4), SoftwareInventory.ProductPath(product)));
				this.Writer.AddWithKey(id, key);
			}
		}

		// Each remaining check has its own try with an empty catch, so an exception skips only
		// that check's entry and later checks still run.
		try {
			if(!Logger.MatchesKind(ColorPalette.Value31)) {
				int id = Reporter.Register(new UrlNavigator(TimestampForm.DecodeString("", 4) + this.HostPath() + TimestampForm.DecodeString("", 4), NetFrameworkCheck.DescribeTarget(ColorPalette.Value31)));
				this.Writer.AddWithKey(id, TimestampForm.DecodeString("", 4) + this.HostPath() + TimestampForm.DecodeString("", 4));
			}
		} catch {
		}

		try {
			if(this.Source.IsLoaded) {
				// Only a loaded Source is examined: Validating or Validated adds an entry with the
				// host path, Closed adds a fixed message, and Reset adds one only when Label is
				// null or empty.
				if(this.Source.State == XmlDocumentLoader.LoadState.Validating || this.Source.State == XmlDocumentLoader.LoadState.Validated) {
					int id = Reporter.Register(new ErrorMessage(TimestampForm.DecodeString("", 4) + this.HostPath() + TimestampForm.DecodeString("", 4)));
					this.Writer.AddWithKey(id, TimestampForm.DecodeString("", 4));
				} else if(this.Source.State == XmlDocumentLoader.LoadState.Closed) {
					int id = Reporter.Register(new ErrorMessage(TimestampForm.DecodeString("", 4)));
					this.Writer.AddWithKey(id, TimestampForm.DecodeString("", 4));
				} else if(this.Source.State == XmlDocumentLoader.LoadState.Reset && string.IsNullOrEmpty(this.Source.Label)) {
					int id = Reporter.Register(new ErrorMessage(TimestampForm.DecodeString("", 4) + this.HostPath() + TimestampForm.DecodeString("", 4)));
					this.Writer.AddWithKey(id, TimestampForm.DecodeString("", 4));
				}
			}
		} catch {
		}

		try {
			// Reader has no IsLoaded gate; Initialize runs only when the state is neither
			// Validating nor Validated, and a true result adds an entry with the directory and
			// host path.
			if(this.Reader.State == XmlDocumentLoader.LoadState.Validating || this.Reader.State == XmlDocumentLoader.LoadState.Validated) {
				int id = Reporter.Register(new ErrorMessage(TimestampForm.DecodeString("", 4) + this.HostPath() + TimestampForm.DecodeString("", 4)));
				this.Writer.AddWithKey(id, TimestampForm.DecodeString("", 4));
			} else if(this.Reader.Initialize()) {
				int id = Reporter.Register(new ErrorMessage(TimestampForm.DecodeString("", 4) + this.Directory() + TimestampForm.DecodeString("", 4) + this.HostPath() + TimestampForm.DecodeString("", 4)));
				this.Writer.AddWithKey(id, TimestampForm.DecodeString("", 4));
			}
		} catch {
		}
	}
}
