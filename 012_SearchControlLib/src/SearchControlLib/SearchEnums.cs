namespace SearchControlLib
{
	/// <summary> Where a search looks: the page being viewed, its project, or every open project </summary>
	public enum LookIn {
		CurrentPage,
		CurrentProject,
		AllProjects
	}

	/// <summary> The help topic asked for: one per kind of search the control offers </summary>
	public enum HelpContext {
		Text,
		Node,
		Branch,
		SubSystem
	}
}
