using System;
using System.Xml;

namespace XmlQuiet
{
	// Silences the change listeners of a document while a batch of edits is made
	// (using (new XmlQuiet.Quiet(doc)) { ... }); quiet periods nest.
	public class Quiet : IDisposable
	{
		private XmlDocumentEventHandler oHandler;

		public Quiet(XmlDocument doc)
		{
			oHandler = doc == null ? null : XmlDocumentEventHandler.getHandler(doc);
			if (oHandler != null) oHandler.PushQuiet();
		}

		public void Dispose()
		{
			if (oHandler != null) oHandler.PopQuiet();
			oHandler = null;
		}
	}
}
