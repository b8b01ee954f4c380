using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CurveFileNet;

namespace OutputConverterGUI
{
	/// <summary>
	/// The call tree of a .psout file: one checkable node a call, labelled as the settings say.
	/// Calls that record a trace in the open run are the trace nodes.
	/// </summary>
	internal class CallNodeTreeView : TreeView
	{
		internal GUI_Components.Settings.Settings Settings { get; set; }
		private Run run;

		public CallNodeTreeView()
		{
			CheckBoxes = true;
			HideSelection = false;
			Dock = DockStyle.Fill;
			AfterCheck += (s, e) => { foreach (TreeNode child in e.Node.Nodes) child.Checked = e.Node.Checked; };
		}

		internal void LoadCalls(CallNode root, Run run)
		{
			this.run = run;
			BeginUpdate();
			Nodes.Clear();
			AddCall(Nodes, root).Expand();
			labelCallTree();
			EndUpdate();
		}

		private TreeNode AddCall(TreeNodeCollection nodes, CallNode call)
		{
			TreeNode node = nodes.Add(string.Empty);
			node.Tag = call;
			node.Checked = Settings.CheckAllTraces;
			for (int i = 0; i < call.GetCount(); i++) AddCall(node.Nodes, call.GetCall(i));
			return node;
		}

		internal void labelCallTree()
		{
			foreach (TreeNode node in All(Nodes)) node.Text = Label((CallNode)node.Tag);
		}

		private string Label(CallNode call)
		{
			Trace trace = run?.FetchTrace(call);
			string text = trace == null
				? (Settings.ShowCallIDs ? call.GetID().ToString() : Settings.ShowCallDescriptions ? call.GetDescription() : call.GetName())
				: (Settings.ShowTraceIDs ? trace.GetID().ToString() : Settings.ShowTraceNames ? trace.GetDataName() : trace.GetDescription());
			return string.IsNullOrEmpty(text) ? (trace == null ? Settings.CallPlaceholder : Settings.TracePlaceholder) : text;
		}

		/// <summary>The traces recorded under a node (itself included), all of them or the checked ones.</summary>
		internal IEnumerable<Trace> TracesUnder(IEnumerable<TreeNode> nodes, bool checked_only) =>
			All(nodes).Where(n => !checked_only || n.Checked).Select(n => run?.FetchTrace((CallNode)n.Tag)).Where(t => t != null);

		private static IEnumerable<TreeNode> All(IEnumerable<TreeNode> nodes) => nodes.SelectMany(n => new[] { n }.Concat(All(n.Nodes)));

		private static IEnumerable<TreeNode> All(TreeNodeCollection nodes) => All(nodes.Cast<TreeNode>());
	}
}
