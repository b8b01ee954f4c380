using System;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
namespace Dialogs
{
	/// <summary>
	/// Shows a dialog that allows the user to select either a Windows folder or enter the name of a folder. Hook this into the Click event of your menu item or whatever else you happen to use to fire off the display of this dialog.
	/// 
	/// Note: If the OS is older than Vista, I am simply using the same FolderBrowserDialog with the limitations that it presents.
	/// </summary>
	public class FolderDialog : System.ComponentModel.Component
	{
		private static System.Type oDialogEventTypes = null;
		private static System.Reflection.MethodInfo oGetOptions = null;
		private static System.Reflection.MethodInfo oSetOptions = null;
		private static System.Reflection.MethodInfo oCreateVistaDialog = null;
		private static System.Reflection.MethodInfo oOnBeforeVistaDialog = null;
		private static System.Reflection.MethodInfo oAdvise = null;
		private static System.Reflection.MethodInfo oUnadvise = null;
		private static System.Reflection.MethodInfo oShow = null;
		private static uint FOS_PICKFOLDERS = 0;
		private static bool bIsSupported = false;
		
		
		private System.Windows.Forms.OpenFileDialog oOpenFileDialog;
		private System.Windows.Forms.FolderBrowserDialog oDefaultDialog;
		static FolderDialog()
		{
			//When running under Vista, the internal .NET code has the ability to allow the user to browse for folders, not files as normal. This is the code we use to run under Vista.
			//When running under pre-Vista OSes, we use the standard System.Windows.Forms.FolderBrowserDialog, which doesn't allow you to manually change the folder
			try
			{
				if (System.Environment.OSVersion.Version.Major >= 6)
				{
					//There could be situations when the mono libraries are installed on the PC, so we have to check to make sure GetReferencedAssemblies gave us a .NET assembly
					//Also, it's very important to note that if later versions of the .NET library otherit forms are released, they will need to be added in here.
					System.Reflection.Assembly oAssembly = null;
					foreach (System.Reflection.AssemblyName oAssemblyName in System.Reflection.Assembly.GetExecutingAssembly().GetReferencedAssemblies())
					{
						if (oAssemblyName.FullName.StartsWith("System.Windows.Forms"))
						{
							oAssembly = System.Reflection.Assembly.Load(oAssemblyName);
							break;
						}
					}
					if (oAssembly == null)
					{
						//If we couldn't find the .NET assembly that references forms
						return;
					}
					System.Type oFileDialogType = typeof(System.Windows.Forms.FileDialog);
					System.Type oDefaultDialogType = typeof(System.Windows.Forms.OpenFileDialog);
					System.Type oNativeDialogType = oAssembly.GetType("System.Windows.Forms.FileDialogNative");
					if (oNativeDialogType == null){ //If the native type is null, then something is wrong with the .NET framework within
						return;
					}
					System.Type oFileDialogInterfaceType = oNativeDialogType.GetNestedType("IFileDialog", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
					if (oFileDialogInterfaceType == null){
						return;
					}
					oDialogEventTypes = oFileDialogType.GetNestedType("VistaDialogEvents", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
					if (oDialogEventTypes == null){
						return;
					}
					//Need to get the FOS Options static field and obviously check if it exists
					System.Type oFOSOptionsType = oNativeDialogType.GetNestedType("FOS", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
					if (oFOSOptionsType == null){
						return;
					}
					System.Reflection.FieldInfo oFOSOptionsField = oFOSOptionsType.GetField("FOS_PICKFOLDERS");
					if (oFOSOptionsField == null){
						return;
					}
					FOS_PICKFOLDERS = (uint)oFOSOptionsField.GetValue(null);
					// Now get all the methods we need to call...
					System.Reflection.BindingFlags oFlags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance;
					oGetOptions = oFileDialogType.GetMethod("GetOptions", oFlags);
					oSetOptions = oFileDialogInterfaceType.GetMethod("SetOptions", oFlags);
					oCreateVistaDialog = oDefaultDialogType.GetMethod("CreateVistaDialog", oFlags);
					oOnBeforeVistaDialog = oDefaultDialogType.GetMethod("OnBeforeVistaDialog", oFlags);
					oAdvise = oFileDialogInterfaceType.GetMethod("Advise", oFlags);
					oUnadvise = oFileDialogInterfaceType.GetMethod("Unadvise", oFlags);
					oShow = oFileDialogInterfaceType.GetMethod("Show", oFlags);
					if (oGetOptions == null ||
						oSetOptions == null ||
						oSetOptions == null ||
						oCreateVistaDialog == null ||
						oOnBeforeVistaDialog == null ||
						oAdvise == null ||
						oUnadvise == null ||
						oShow == null)
					{
						return; //If any are null, we have to exit
					}
					bIsSupported = true; //All is success
				}
			}
			catch (System.Exception)
			{
				// no need to do anything, we got a null handle somewhere
			}
		}
		private static uint GetOptions(System.Windows.Forms.FileDialog dlg)
		{
			if (FolderDialog.oGetOptions != null)
			{
				return (uint)FolderDialog.oGetOptions.Invoke(dlg, new object[0]);
			}
			return 0;
		}
		private static void SetOptions(object dlg, uint options)
		{
			if (FolderDialog.oSetOptions != null)
			{
				FolderDialog.oSetOptions.Invoke(dlg, new object[] { options });
			}
		}
		private static object CreateVistaDialog(System.Windows.Forms.OpenFileDialog dlg)
		{
			if (FolderDialog.oCreateVistaDialog != null)
			{
				return FolderDialog.oCreateVistaDialog.Invoke(dlg, new object[0]);
			}
			return 0;
		}
		private static void OnBeforeVistaDialog(System.Windows.Forms.OpenFileDialog dlg, object vistaDialog)
		{
			if (FolderDialog.oOnBeforeVistaDialog != null)
			{
				FolderDialog.oOnBeforeVistaDialog.Invoke(dlg, new object[] { vistaDialog });
			}
		}
		private static uint Advise(object dlg, object events)
		{
			if (FolderDialog.oAdvise != null)
			{
				uint cookie = 0;
				object[] array = new object[]
				{
					events,
					cookie
				};
				FolderDialog.oAdvise.Invoke(dlg, array);
				return (uint)array[1];
			}
			return 0;
		}
		private static void Unadvise(object dlg, uint cookie)
		{
			if (FolderDialog.oUnadvise != null)
			{
				FolderDialog.oUnadvise.Invoke(dlg, new object[] { cookie });
			}
		} 
		private static System.Windows.Forms.DialogResult Show(object dlg)
		{
			if (FolderDialog.oShow != null)
			{
				int num = (int)FolderDialog.oShow.Invoke(dlg, new object[] { System.IntPtr.Zero });
				switch (num)
				{
					case 0:
						return System.Windows.Forms.DialogResult.OK;
					case 1:
						return System.Windows.Forms.DialogResult.Cancel;
					default:
						return System.Windows.Forms.DialogResult.None;
				}
			}
			return System.Windows.Forms.DialogResult.None;
		}
		/// <summary>
		/// Check each constructor until we find a non-null item and are able to generate an instance
		/// </summary>
		private static object Create(System.Type type, params object[] parameters)
		{
			foreach (System.Reflection.ConstructorInfo constructorInfo in type.GetConstructors())
			{
				try
				{
					return constructorInfo.Invoke(parameters);
				}
				catch
				{
					continue;
				}
			}
			return null;
		}
		/// <summary>
		/// Default constructor, sets the filename sample to Folder Selection, and allows you to browse a non-existent folder (since we are essentially browsing within a folder itself)
		/// </summary>
		public FolderDialog()
		{
			try
			{
				if (bIsSupported)
				{
					this.oOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
					this.oOpenFileDialog.Filter = "Folders|";
					this.oOpenFileDialog.InitialDirectory = System.Environment.CurrentDirectory;
					this.oOpenFileDialog.AddExtension = false;
					this.oOpenFileDialog.CheckFileExists = false; 
					this.oOpenFileDialog.DereferenceLinks = true;
					this.oOpenFileDialog.Multiselect = false;
				}
				else
				{
					this.oDefaultDialog = new System.Windows.Forms.FolderBrowserDialog();
				}
			}
			catch (System.Exception)
			{
				// no need to do anything, we got a null handle somewhere
			}
		}
		/// <summary>
		/// Initial directory of the dialog to show
		/// </summary>
		/// <param name="initial_directory">Initial directory, can be non-existent</param>
		public FolderDialog(string initial_directory) : this()
		{
			try
			{
				if (bIsSupported)
				{
					this.oOpenFileDialog.InitialDirectory = (System.IO.Directory.Exists(initial_directory)) ? initial_directory : System.Environment.CurrentDirectory;
				}
				else
				{
					this.oDefaultDialog = new System.Windows.Forms.FolderBrowserDialog();
				}
			}
			catch (Exception)
			{
				// no need to do anything, we got a null handle somewhere
			}
		}
		/// <summary>
		/// Runs the common dialog
		/// </summary>
		/// <returns>Standard DialogResult enumeration with the selected result from the user action</returns>
		public DialogResult ShowDialog()
		{
			// check if default dialog was created successfully
			if (this.oOpenFileDialog != null)
			{
				object dialog = FolderDialog.CreateVistaDialog(this.oOpenFileDialog);
				FolderDialog.OnBeforeVistaDialog(this.oOpenFileDialog, dialog);
				uint options = FolderDialog.GetOptions(this.oOpenFileDialog);
				options |= FolderDialog.FOS_PICKFOLDERS;
				FolderDialog.SetOptions(dialog, options);
				object objEvents = FolderDialog.Create(FolderDialog.oDialogEventTypes, oOpenFileDialog);
				uint cookie = FolderDialog.Advise(dialog, objEvents);
				System.Windows.Forms.DialogResult result = DialogResult.None;
				try
				{
					result = FolderDialog.Show(dialog);
				}
				finally
				{
					FolderDialog.Unadvise(dialog, cookie);
					GC.KeepAlive(objEvents);
				}
				return result;
			}
			// revert to the default dialog that does not support displaying folders through typing an invalid filepath
			if (this.oDefaultDialog != null)
			{
				return this.oDefaultDialog.ShowDialog();
			}
			return System.Windows.Forms.DialogResult.None;
		}
		/// <summary>
		/// Title of the dialog
		/// </summary>
		[Browsable(true)]
		[DisplayName("Title")]
		[Description("The title of the dialog")]
		[DefaultValue("Select a Folder")]
		public string Title
		{
			get
			{
				if (oOpenFileDialog != null)
				{
					return this.oOpenFileDialog.Title;
				}
				if (oDefaultDialog != null)
				{
					return this.oDefaultDialog.Description;
				}
				return "";
			}
			set
			{
				if (this.oOpenFileDialog != null)
				{
					this.oOpenFileDialog.Title = value;
				}
				if (this.oDefaultDialog != null)
				{
					this.oDefaultDialog.Description = value;
				}
			}
		}
		/// <summary>
		/// Path that is returned as the selected folder or what the user typed... 
		/// </summary>
		[Browsable(true)]
		[DisplayName("Folder Path")]
		[Description("The selected folder of the dialog")]
		[DefaultValue("")]
		public string Folder
		{
			get
			{
				if (oOpenFileDialog != null)
				{
					return this.oOpenFileDialog.FileName;
				}
				if (oDefaultDialog != null)
				{
					return this.oDefaultDialog.SelectedPath;
				}
				return "";
			}
			set
			{
				string s = value;
				if (!System.IO.Directory.Exists(s))
				{
					s = System.Environment.CurrentDirectory;
				}
				if (oOpenFileDialog != null)
				{
					this.oOpenFileDialog.FileName = s;
				}
				if (oDefaultDialog != null)
				{
					this.oDefaultDialog.SelectedPath = s;
				}
			}
		}
	}
}
