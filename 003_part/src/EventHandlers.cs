using System.Collections.Generic;
using System.Data;
using System.Xml;

// Other half of the change-listener handlers: Enable hooks the handlers to, or unhooks them from,
// the DataTable / XmlDocument they are registered for (quiet periods unhook them).
internal partial class DataTableEventHandler
{
	private void Enable(bool enable)
	{
		DataTable table = null;
		foreach (KeyValuePair<DataTable, DataTableEventHandler> pair in oDictionary)
			if (pair.Value == this) table = pair.Key;
		if (table == null || enable == bIsListening || (enable && !bStarted)) return;
		if (enable)
		{
			table.ColumnChanged += hColumnChanged; table.ColumnChanging += hColumnChanging;
			table.RowChanged += hRowChanged; table.RowChanging += hRowChanging;
			table.RowDeleted += hRowDeleted; table.RowDeleting += hRowDeleting;
			table.TableCleared += hTableCleared; table.TableClearing += hTableClearing;
			table.TableNewRow += hTableNewRow;
		}
		else
		{
			table.ColumnChanged -= hColumnChanged; table.ColumnChanging -= hColumnChanging;
			table.RowChanged -= hRowChanged; table.RowChanging -= hRowChanging;
			table.RowDeleted -= hRowDeleted; table.RowDeleting -= hRowDeleting;
			table.TableCleared -= hTableCleared; table.TableClearing -= hTableClearing;
			table.TableNewRow -= hTableNewRow;
		}
		bIsListening = enable;
	}
}

internal partial class XmlDocumentEventHandler
{
	private void Enable(bool enable)
	{
		XmlDocument doc = null;
		foreach (KeyValuePair<XmlDocument, XmlDocumentEventHandler> pair in oDictionary)
			if (pair.Value == this) doc = pair.Key;
		if (doc == null || enable == bIsListening || (enable && !bStarted)) return;
		if (enable)
		{
			doc.NodeChanged += hNodeChanged; doc.NodeChanging += hNodeChanging;
			doc.NodeInserted += hNodeInserted; doc.NodeInserting += hNodeInserting;
			doc.NodeRemoved += hNodeRemoved; doc.NodeRemoving += hNodeRemoving;
		}
		else
		{
			doc.NodeChanged -= hNodeChanged; doc.NodeChanging -= hNodeChanging;
			doc.NodeInserted -= hNodeInserted; doc.NodeInserting -= hNodeInserting;
			doc.NodeRemoved -= hNodeRemoved; doc.NodeRemoving -= hNodeRemoving;
		}
		bIsListening = enable;
	}
}
