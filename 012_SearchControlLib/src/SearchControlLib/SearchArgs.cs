/*
 * Defines the event-argument classes that the search control hands to its handlers, plus an XSLT
 * context that lets XPath queries call custom matching predicates. Most argument classes have
 * internal or protected setters, so only library code fills them, while handlers outside the
 * library only read them. NeedCachedDataSourceArgs is the exception, since handlers write Source
 * back. SearchContext resolves two search-prefixed functions to MatchFunction objects, each
 * wrapping a caller-supplied predicate with the same id-filtering flag.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace SearchControlLib
{
	public class BasicSearchArgs: System.EventArgs {
		internal BasicSearchArgs() { }
		public string SearchTerm { get; internal set; }
		public LookIn LookIn { get; internal set; }
		public bool MatchWord { get; internal set; }
		public bool MatchCase { get; internal set; }
		public string XPath { get; internal set; }
		public XmlNamespaceManager NamespaceManager { get; internal set; }
	}
	public class NodeSearchArgs: System.EventArgs {
		internal NodeSearchArgs(bool global, int? node, int? subsystem, LookIn lookin) {
			this.Global = global;
			// An absent node id sets UseNode false and Node to 0, so handlers must check UseNode
			// instead of treating 0 as a real id. For example, a null node with subsystem 3 gives
			// UseNode false, Node 0, UseSubSystem true and SubSystem 3.
			this.UseNode = node.HasValue ? true : false;
			this.Node = UseNode ? node.Value : 0;
			this.UseSubSystem = subsystem.HasValue ? true : false;
			this.SubSystem = UseSubSystem ? subsystem.Value : 0;
			this.LookIn = lookin;
		}
		public bool Global { get; protected set; }
		public int Node { get; protected set; }
		public int SubSystem { get; protected set; }
		public bool UseNode { get; protected set; }
		public bool UseSubSystem { get; protected set; }
		public LookIn LookIn { get; protected set; }
	}
	public class BranchSearchArgs: System.EventArgs {
		internal BranchSearchArgs(int? branch, int? subsystem) {
            // Same pattern as NodeSearchArgs: a null branch gives UseBranch false and Branch 0.
            this.UseBranch = branch.HasValue ? true : false;
			this.Branch = UseBranch? branch.Value : 0;
			this.UseSubSystem = subsystem.HasValue ? true : false;
			this.SubSystem = UseSubSystem ? subsystem.Value : 0;
		}
		public int Branch { get; protected set; }
		public bool UseBranch { get; protected set; }
		public int SubSystem { get; protected set; }
		public bool UseSubSystem { get; protected set; }
	}
	public class FindReplaceArgs: BasicSearchArgs {
		internal FindReplaceArgs() { }
		
		public string ReplaceWith { get; internal set; }
		public bool CriteriaChanged {get;internal set;}
	}
	public class SearchHelpArgs: System.EventArgs {
		internal SearchHelpArgs(HelpContext context) {
			this.Context = context;
		}
		public HelpContext Context { get; protected set; }
	}
	public class NeedCachedDataSourceArgs: EventArgs {
		internal NeedCachedDataSourceArgs() {
			// Starts empty; the public setter lets a handler supply the element.
			this.Source = null;
		}
		public XmlElement Source { get; set; }
	}
} // end namespace SearchControlLib

namespace SearchControlLib {
	using System.Xml.Xsl;
	using System.Xml.XPath;
	public class SearchContext: XsltContext {
		private MatchFunction oMatchFunction;
		private MatchFunction oTextMatchFunction;
		public SearchContext(Func<string, bool> match_function,Func<string,bool> textmatch_function,bool include_id) {
			oMatchFunction = new MatchFunction(match_function,include_id);
			oTextMatchFunction = new MatchFunction(textmatch_function, include_id);
		}
		/// <summary>
		/// Only the exact, case-sensitive pairs search:match and search:textmatch resolve. ArgTypes
		/// is ignored here, and any other function name gets null.
		/// </summary>
		public override IXsltContextFunction ResolveFunction(string prefix, string name, XPathResultType[] ArgTypes) {
			if(prefix=="search" && name=="match") {
				return oMatchFunction;
			} else if(prefix=="search" && name=="textmatch") {
				return oTextMatchFunction;
			}
			return null;
		}
		/// <summary>
		/// No XPath variables are supported; every variable reference resolves to null.
		/// </summary>
		public override IXsltContextVariable ResolveVariable(string prefix, string name) {
			return null;
		}
		public XsltArgumentList ArgList { get { return null; } }
		public override int CompareDocument(string baseUri, string nextbaseUri) {return 0;}
		public override  Boolean PreserveWhitespace(XPathNavigator node) {return true;}
		public override Boolean Whitespace { get { return true;} }
	}
	internal class MatchFunction: IXsltContextFunction {
		Func<string, bool> fnMatch;
		bool bMatchId;
		public MatchFunction(Func<string,bool> match_function,bool include_id) {
			fnMatch = match_function;
			bMatchId = include_id;
		}
		/// <summary>
		/// Only a node-set first argument is tested, using the value of the iterator's Current
		/// node. A non-node-set argument or any exception yields false. When ids are excluded, a
		/// node named id or link also yields false: a node id with value 42 returns false without
		/// calling the predicate.
		/// </summary>
		public object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext) {
			try {
				XPathNodeIterator oIterator = args[0] as XPathNodeIterator;
				if(oIterator != null) {
					if(bMatchId) {
						return fnMatch(oIterator.Current.Value);
					} else {
						if(oIterator.Current.Name!="id" && oIterator.Current.Name!="link") {
							return fnMatch(oIterator.Current.Value);
						}
					}
				}
			} catch(Exception) { }
			return false;
		}
		/// <summary>
		/// Minargs and Maxargs are both 1, so each function takes exactly one argument.
		/// </summary>
		public int Maxargs {get {return 1;}}
		public int Minargs {get {return 1;}}
		public XPathResultType ReturnType {get { return XPathResultType.Boolean; }}
		/// <summary>
		/// Declares the one argument as a string type; the array is shared by every instance.
		/// </summary>
		private static readonly XPathResultType[] m_ArgTypes = { XPathResultType.String };
		public XPathResultType[] ArgTypes { get { return m_ArgTypes; } }
	}
}// end namespace
