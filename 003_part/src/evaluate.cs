/*
 * Declares managed views of native objects and the lifetime plumbing around them. Most types are
 * opaque fixed-size structs: the size in StructLayout sets how many bytes the runtime reserves,
 * and the single private field only gives each struct a body. The wrappers hold raw pointers and
 * free them through Module1 routines. The two event-handler classes keep one handler per DataTable
 * or XmlDocument in a static dictionary and gate Enable calls through a nesting quiet counter.
 * UEvaluate owns one native evaluator and frees it on Dispose. ModuleUninitializer collects
 * cleanup delegates and runs them when the application domain unloads or the process exits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using c;

namespace ATL
{
	/// <summary>
	/// Opaque 8-byte native handle; its only behaviour is handing a pointer to itself to
	/// Module1.DestroyHandle.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
	internal struct NativeHandle
	{
		private long data;

		/// <summary>
		/// Takes the struct by pointer, so it does not copy the handle; the pointer must still be
		/// valid when this is called.
		/// </summary>
		[SpecialName]
		public unsafe static void ReleaseNative(NativeHandle* handle)
		{
			Module1.DestroyHandle(handle);
		}
	}
}

/// <summary>
/// The release methods for node, attribute, element and row all cast to MObject* and share
/// Module1.DestroyObject, so these structs are handled through one common destroy routine.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct MXmlNode
{
	private long data;

	[SpecialName]
	public unsafe static void ReleaseNode(MXmlNode* node)
	{
		Module1.DestroyObject((MObject*)node);
	}
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct MXmlAttribute
{
	private long data;

	[SpecialName]
	public unsafe static void ReleaseAttribute(MXmlAttribute* attribute)
	{
		Module1.DestroyObject((MObject*)attribute);
	}
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct MXmlElement
{
	private long data;

	[SpecialName]
	public unsafe static void ReleaseElement(MXmlElement* element)
	{
		Module1.DestroyObject((MObject*)element);
	}
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct MDataRow
{
	private long data;

	[SpecialName]
	public unsafe static void ReleaseRow(MDataRow* row)
	{
		Module1.DestroyObject((MObject*)row);
	}
}

/// <summary>
/// Unlike the other XML and row wrappers, this 24-byte table goes through its own DestroyDataTable
/// call rather than the shared MObject routine.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=24), NativeCppClass]
internal struct MDataTable
{
	private long data;

	[SpecialName]
	public unsafe static void ReleaseTable(MDataTable* table)
	{
		Module1.DestroyDataTable(table);
	}
}

/// <summary>
/// Managed holder for a CObject pointer; it never frees the pointer, so whoever created the native
/// object must outlive and release it.
/// </summary>
public class UObject
{
	private unsafe CObject* obj;

	public unsafe UObject(CObject* obj)
	{
		this.obj = obj;
	}

	/// <summary>
	/// Leaves obj null, so getCppObject returns null for instances made this way.
	/// </summary>
	public unsafe UObject()
	{
		this.obj = null;
	}

	public unsafe CObject* getCppObject()
	{
		return this.obj;
	}
}

internal partial class DataTableEventHandler
{
	/// <summary>
	/// Maps each DataTable to at most one handler; getHandler only reads it, so entries are added
	/// and removed elsewhere.
	/// </summary>
	private static Dictionary<DataTable, DataTableEventHandler> oDictionary;

	private unsafe MDataTable* mDataTable;

	private bool bIsListening;

	/// <summary>
	/// Nesting depth of PushQuiet calls; Enable is called only when the depth moves between 0 and
	/// 1.
	/// </summary>
	private int iQuietCount;

	/// <summary>
	/// Records that Start ran, even if Enable was deferred because the handler was quiet at the
	/// time.
	/// </summary>
	private bool bStarted;

	private DataColumnChangeEventHandler hColumnChanged;

	private DataColumnChangeEventHandler hColumnChanging;

	private DataRowChangeEventHandler hRowChanged;

	private DataRowChangeEventHandler hRowChanging;

	private DataRowChangeEventHandler hRowDeleted;

	private DataRowChangeEventHandler hRowDeleting;

	private DataTableClearEventHandler hTableCleared;

	private DataTableClearEventHandler hTableClearing;

	private DataTableNewRowEventHandler hTableNewRow;

	/// <summary>
	/// Native collection of listeners for this table; its 56-byte layout matches
	/// NodeListenerCollection.
	/// </summary>
	public unsafe DataTableListenerCollection* pListeners;

	/// <summary>
	/// Returns null when the table has no registered handler; a null table makes
	/// Dictionary.ContainsKey throw ArgumentNullException.
	/// </summary>
	public static DataTableEventHandler getHandler(DataTable doc)
	{
		if (DataTableEventHandler.oDictionary.ContainsKey(doc))
		{
			return DataTableEventHandler.oDictionary[doc];
		}
		return null;
	}

	static DataTableEventHandler()
	{
		DataTableEventHandler.oDictionary = new Dictionary<DataTable, DataTableEventHandler>();
	}

	/// <summary>
	/// Nested quieting: two pushes call Enable(false) once and leave the count at 2. Each push must
	/// be matched by a PopQuiet.
	/// </summary>
	public void PushQuiet()
	{
		if (this.iQuietCount == 0)
		{
			this.Enable(false);
		}
		this.iQuietCount++;
	}

	/// <summary>
	/// Only the pop that brings the count back to 0 calls Enable(true). For example, with pushes at
	/// 2, the first pop leaves 1 and does nothing. Unbalanced pops drive the count below 0, after
	/// which no pop reaches 0 again.
	/// </summary>
	public void PopQuiet()
	{
		this.iQuietCount--;
		if (this.iQuietCount == 0)
		{
			this.Enable(true);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public bool IsEnabled()
	{
		return this.bIsListening;
	}

	/// <summary>
	/// If Start runs while quieted, Enable(true) is skipped here and happens on the PopQuiet that
	/// returns the count to 0.
	/// </summary>
	public void Start()
	{
		this.bStarted = true;
		if (this.iQuietCount == 0)
		{
			this.Enable(true);
		}
	}
}

internal partial class XmlDocumentEventHandler
{
	/// <summary>
	/// Same one-handler-per-object registry as DataTableEventHandler, keyed by XmlDocument.
	/// </summary>
	private static Dictionary<XmlDocument, XmlDocumentEventHandler> oDictionary;

	private unsafe MXmlDocument* mXmlDocument;

	private bool bIsListening;

	private int iQuietCount;

	private bool bStarted;

	private XmlNodeChangedEventHandler hNodeChanged;

	private XmlNodeChangedEventHandler hNodeChanging;

	private XmlNodeChangedEventHandler hNodeInserted;

	private XmlNodeChangedEventHandler hNodeInserting;

	private XmlNodeChangedEventHandler hNodeRemoved;

	private XmlNodeChangedEventHandler hNodeRemoving;

	public unsafe NodeListenerCollection* pListeners;

	/// <summary>
	/// Null when the document has no handler; a null document throws ArgumentNullException from the
	/// dictionary.
	/// </summary>
	public static XmlDocumentEventHandler getHandler(XmlDocument doc)
	{
		if (XmlDocumentEventHandler.oDictionary.ContainsKey(doc))
		{
			return XmlDocumentEventHandler.oDictionary[doc];
		}
		return null;
	}

	static XmlDocumentEventHandler()
	{
		XmlDocumentEventHandler.oDictionary = new Dictionary<XmlDocument, XmlDocumentEventHandler>();
	}

	/// <summary>
	/// Same counting rule as the table handler: only the first push calls Enable(false).
	/// </summary>
	public void PushQuiet()
	{
		if (this.iQuietCount == 0)
		{
			this.Enable(false);
		}
		this.iQuietCount++;
	}

	public void PopQuiet()
	{
		this.iQuietCount--;
		if (this.iQuietCount == 0)
		{
			this.Enable(true);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public bool IsEnabled()
	{
		return this.bIsListening;
	}

	/// <summary>
	/// Sets bStarted before testing the quiet count, so a deferred start is still recorded.
	/// </summary>
	public void Start()
	{
		this.bStarted = true;
		if (this.iQuietCount == 0)
		{
			this.Enable(true);
		}
	}
}

namespace EvaluateLib
{
public partial class UEvaluate : IDisposable
{
	/// <summary>
	/// Owned native evaluator; null once released.
	/// </summary>
	private unsafe WEvaluate* pEv;

	/// <summary>
	/// Copies the pointer first, tears down the evaluator, then frees its 16 bytes, which match
	/// WEvaluate's declared size.
	/// </summary>
	private unsafe void ReleaseEvaluator()
	{
		WEvaluate* ptr = this.pEv;
		if (ptr != null)
		{
			Module1.DestroyEvaluator(ptr);
			Module1.delete(ptr, 16UL);
		}
		// Clearing the field makes a second release do nothing, so Dispose may be called more than
		// once.
		this.pEv = null;
	}

	/// <summary>
	/// Both paths release the evaluator, so the native object is freed whether disposal comes from
	/// Dispose() or from a finalization path.
	/// </summary>
	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			this.ReleaseEvaluator();
			return;
		}
		this.ReleaseEvaluator();
	}

	/// <summary>
	/// Standard dispose pattern: release now, then tell the GC that finalization is no longer
	/// needed.
	/// </summary>
	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
		// Keeps this instance reachable until SuppressFinalize has returned.
		GC.KeepAlive(this);
	}
}
}

namespace c
{
	/// <summary>
	/// Exception for failures while loading the module; the serialization constructor lets it cross
	/// remoting or serialization boundaries.
	/// </summary>
	[Serializable]
	internal class ModuleLoadException : Exception
	{
		/// <summary>
		/// Fixed text describing a second failure that occurs while the first is being handled.
		/// </summary>
		public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

		protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public ModuleLoadException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public ModuleLoadException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Carries two failures: InnerException holds the primary one, and NestedException holds the
	/// one raised while handling it.
	/// </summary>
	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

		private Exception oException;

		public Exception NestedException
		{
			get
			{
				return this.oException;
			}
			set
			{
				this.oException = value;
			}
		}

		/// <summary>
		/// Reads back the value that GetObjectData stored under "NestedException"; the two keys
		/// must match or deserialization throws.
		/// </summary>
		protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			this.oException = (Exception)info.GetValue("NestedException", typeof(Exception));
			GC.KeepAlive(this);
		}

		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
		{
			this.NestedException = nestedException;
		}

		/// <summary>
		/// Builds the message from the format string with four slots: type, message, primary text
		/// and nested text. Any null part becomes an empty string, so the output always has both
		/// start and end markers.
		/// </summary>
		public override string ToString()
		{
			string nestedText;
			string innerText;
			if (base.InnerException != null)
			{
				innerText = base.InnerException.ToString();
			}
			else
			{
				innerText = string.Empty;
			}
			if (this.NestedException != null)
			{
				nestedText = this.NestedException.ToString();
			}
			else
			{
				nestedText = string.Empty;
			}
			// Slot order must follow the {0} to {3} placeholders in formatString.
			object[] objArray = new object[] { base.GetType(), null, null, null };
			objArray[0] = base.GetType();
			string message = base.Message;
			if (message == null)
			{
				message = string.Empty;
			}
			objArray[1] = message;
			if (innerText == null)
			{
				innerText = string.Empty;
			}
			objArray[2] = innerText;
			if (nestedText == null)
			{
				nestedText = string.Empty;
			}
			objArray[3] = nestedText;
			string text = string.Format(formatString, objArray);
			GC.KeepAlive(this);
			return text;
		}

		/// <summary>
		/// Stores the nested exception next to the base fields so the protected constructor can
		/// rebuild it.
		/// </summary>
		[SecurityCritical]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("NestedException", this.NestedException, typeof(Exception));
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// A Stack of EventHandler delegates run at shutdown. Pushing and running share one static
	/// lock.
	/// </summary>
	internal class ModuleUninitializer : Stack
	{
		/// <summary>
		/// Created in the static constructor before the singleton, so it exists before any
		/// AddHandler call.
		/// </summary>
		private static object _lock;

		internal static ModuleUninitializer _ModuleUninitializer;

		/// <summary>
		/// Takes the lock with the lockTaken pattern, so Exit runs only if Enter actually
		/// succeeded, even when an exception interrupts the lock.
		/// </summary>
		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(ModuleUninitializer._lock, ref lockTaken);
				// Prepares the delegate ahead of time so it can run inside the constrained region
				// at exit without first needing JIT compilation.
				RuntimeHelpers.PrepareDelegate(handler);
				this.Push(handler);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(ModuleUninitializer._lock);
				}
			}
		}

		/// <summary>
		/// Creates the lock, then the single instance; the private constructor subscribes the
		/// instance to the exit events.
		/// </summary>
		[SecurityCritical]
		static ModuleUninitializer()
		{
			ModuleUninitializer._lock = new object();
			ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
		}

		/// <summary>
		/// Subscribes one delegate to both DomainUnload and ProcessExit, so the registered handlers
		/// run on whichever of these events is raised.
		/// </summary>
		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			EventHandler handler = new EventHandler(this.OnProcessExit);
			AppDomain.CurrentDomain.DomainUnload += handler;
			AppDomain.CurrentDomain.ProcessExit += handler;
		}

		/// <summary>
		/// Runs every registered handler while holding the lock. Stack enumeration goes from newest
		/// to oldest, so handlers run in the reverse order of AddHandler.
		/// </summary>
		[SecurityCritical]
		[PrePrepareMethod]
		private void OnProcessExit(object source, EventArgs arguments)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(ModuleUninitializer._lock, ref lockTaken);
				IEnumerator enumerator = this.GetEnumerator();
				try
				{
					// Each handler receives the event's own source and arguments.
					while (enumerator.MoveNext())
					{
						((EventHandler)enumerator.Current)(source, arguments);
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(ModuleUninitializer._lock);
				}
			}
		}
	}
}

/// <summary>
/// Raw native buffers of fixed byte counts; Size fixes the layout even though the declared field is
/// only 8 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=30), NativeCppClass, UnsafeValueType]
internal struct NativeBuffer30
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=33), NativeCppClass, UnsafeValueType]
internal struct NativeBuffer33
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=36), NativeCppClass, UnsafeValueType]
internal struct NativeBuffer36
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=38), NativeCppClass, UnsafeValueType]
internal struct NativeBuffer38
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=41), NativeCppClass, UnsafeValueType]
internal struct NativeBuffer41
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=47), NativeCppClass, UnsafeValueType]
internal struct NativeBuffer47
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=22), NativeCppClass, UnsafeValueType]
internal struct NativeBuffer22
{
	private long data;
}

/// <summary>
/// Int-aligned native records whose size comes only from the StructLayout attribute.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=20), NativeCppClass]
internal struct NativeRecord20
{
	private int data;
}

[StructLayout(LayoutKind.Sequential, Size=28), NativeCppClass]
internal struct NativeRecord28
{
	private int data;
}

[StructLayout(LayoutKind.Sequential, Size=20), NativeCppClass]
internal struct NativeRecord20B
{
	private int data;
}

[StructLayout(LayoutKind.Sequential, Size=28), NativeCppClass]
internal struct NativeRecord28B
{
	private int data;
}

[StructLayout(LayoutKind.Sequential, Size=12), NativeCppClass]
internal struct NativeRecord12
{
	private int data;
}

/// <summary>
/// Public so that UObject can expose CObject pointers from its public members.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
public struct CObject
{
	private long data;
}

/// <summary>
/// Listener storage pointed to by DataTableEventHandler.pListeners.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=56), NativeCppClass]
internal struct DataTableListenerCollection
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=64), NativeCppClass]
internal struct EHExceptionRecord
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=4), NativeCppClass]
internal struct HINSTANCE__
{
	private int data;
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct ICLRRuntimeHost
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct ICorRuntimeHost
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct IUnknown
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct MArgumentException
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct MDataColumnChangeEventArgs
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct MDataRowChangeEventArgs
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct MDataTableListener
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct MException
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct MExceptionDelegate
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct MObject
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct MRegex
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct MXPathException
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=24), NativeCppClass]
internal struct MXmlDocument
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct MXmlNodeList
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct MXmlNodeListener
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=56), NativeCppClass]
internal struct NodeListenerCollection
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=16), NativeCppClass]
internal struct PostDllMain
{
	private long data;
}

/// <summary>
/// Native evaluator layout; its 16-byte size matches the delete size used in ReleaseEvaluator.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=16), NativeCppClass]
internal struct WEvaluate
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=16), NativeCppClass]
internal struct _EXCEPTION_POINTERS
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=16), NativeCppClass, UnsafeValueType]
internal struct _GUID
{
	private int data;
}

[StructLayout(LayoutKind.Sequential, Size=64), NativeCppClass, UnsafeValueType]
internal struct _IMAGE_DOS_HEADER
{
	private short data;
}

[StructLayout(LayoutKind.Sequential, Size=40), NativeCppClass]
internal struct _RTL_CRITICAL_SECTION
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=16), NativeCppClass, UnsafeValueType]
internal struct __s_GUID
{
	private int data;
}

[StructLayout(LayoutKind.Sequential, Size=16), NativeCppClass]
internal struct __std_exception_data
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size=36), NativeCppClass, UnsafeValueType]
internal struct _s__CatchableType
{
	private int data;
}

[StructLayout(LayoutKind.Sequential, Size=36), NativeCppClass, UnsafeValueType]
internal struct _s__RTTIBaseClassDescriptor
{
	private int data;
}

[StructLayout(LayoutKind.Sequential, Size=20), NativeCppClass]
internal struct _s__RTTIClassHierarchyDescriptor
{
	private int data;
}

[StructLayout(LayoutKind.Sequential, Size=36), NativeCppClass]
internal struct _s__RTTICompleteObjectLocator2
{
	private int data;
}

[StructLayout(LayoutKind.Sequential, Size=28), NativeCppClass]
internal struct _s__ThrowInfo
{
	private int data;
}

[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct NativeHandle8B
{
	private long data;
}

namespace c
{
	/// <summary>
	/// Opaque 8-byte native type in the c namespace, alongside the module-load exceptions.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
	internal struct LanguageSupport
	{
		private long data;
	}
}

namespace ATL
{
	/// <summary>
	/// Opaque ATL module structures of fixed size; managed code only passes them around by pointer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size=96), NativeCppClass]
	internal struct CAtlBaseModule
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size=72), NativeCppClass]
	internal struct CAtlComModule
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
	internal struct ModuleHandle8
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
	internal struct IAtlStringMgr
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size=64), NativeCppClass]
	internal struct _ATL_OBJMAP_ENTRY110
	{
		private long data;
	}
}

namespace std
{
	/// <summary>
	/// Fixed-size opaque types in the std namespace; their layout is taken from the StructLayout
	/// size.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size=16), NativeCppClass]
	internal struct StdBuffer16
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size=24), NativeCppClass]
	internal struct StdBuffer24
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size=48), NativeCppClass]
	internal struct StdBuffer48
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size=16), NativeCppClass]
	internal struct StdBuffer16B
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
	internal struct StdHandle8
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
	internal struct StdHandle8B
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size=24), NativeCppClass]
	internal struct StdBuffer24B
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size=24), NativeCppClass]
	internal struct StdBuffer24C
	{
		private long data;
	}

	/// <summary>
	/// The exception types share a 24-byte layout, each declared with the same size.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size=24), NativeCppClass]
	internal struct bad_alloc
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size=24), NativeCppClass]
	internal struct bad_array_new_length
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size=24), NativeCppClass]
	internal struct exception
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size=16), NativeCppClass]
	internal struct StdBuffer16C
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size=24), NativeCppClass]
	internal struct StdBuffer24D
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size=24), NativeCppClass]
	internal struct StdBuffer24E
	{
		private long data;
	}
}
