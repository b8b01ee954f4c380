/*
 * Two SettingsStore2 implementations keep string values by key, one in a single XML file inside a
 * per-application folder and one in per-key registry subkeys under a per-application key. The file
 * store has no cached state: each call reloads the whole document, finds the element by an XPath
 * built from the key, and writes the whole document back after a change. The registry store picks
 * its base hive once in the constructor, in the 32-bit view, and every key becomes a subkey
 * holding one named string value. Read, list and most write failures are swallowed, so callers get
 * null, false or an empty array.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Security.Cryptography;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.Data.OleDb;
using System.Data.Odbc;
using System.IO;
using System.Data.SqlTypes;
using System.Management;

// the class to deal with XML files

#pragma warning disable

public sealed class FileSettingsStore : SettingsStore2
{
	private StorageLocation m_Location;

	private string m_FileName;

	private string m_DirectoryName;

	public static readonly string DefaultFileName;

	private string m_MainDocumentName;

	private static readonly string m_EmptyDocument;

	[NonSerialized]
	internal string LastValue;

	/// <summary>
	/// The static constructor runs before this, so DefaultFileName is already set when the path is
	/// built. For example, a location other than PublicFile with application name "App" gives the
	/// local application data folder, then "App", then DefaultFileName. FilePath gets the folder
	/// and Root gets the full document path.
	/// </summary>
	public FileSettingsStore(StorageLocation location, string applicationName)
	{
		m_Location = location;
		m_FileName = applicationName;
		if (m_Location == StorageLocation.PublicFile)
			m_DirectoryName = FolderLocator.ResolveKind(FolderLocator.FolderKind.CommonDocuments);
		else
			m_DirectoryName = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);


		m_DirectoryName = Path.Combine(m_DirectoryName, m_FileName);

		m_MainDocumentName = Path.Combine(m_DirectoryName, DefaultFileName);
		FilePath = m_DirectoryName;
		base.Root = m_MainDocumentName;
	}
	/// <summary>
	/// Returns the key unchanged, so the stored name is exactly the caller's key.
	/// </summary>
	private static string EncryptKey(string str1)
	{
		return str1;
	}

	/// <summary>
	/// The key is ignored. The result only says whether the document file exists, which is why
	/// Delete can still find no matching element afterwards.
	/// </summary>
	public override bool Exists(string strKey)
	{

		if (File.Exists(m_MainDocumentName))
			return true;

		return false;
	}

	/// <summary>
	/// Any load or XPath error ends in the empty catch, so a missing file, a missing element and a
	/// malformed document all give null.
	/// </summary>
	public override string Read(string strkey)
	{
		string result = null;

		try
		{
			if (File.Exists(m_MainDocumentName))
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.Load(m_MainDocumentName);
				string computedKey = EncryptKey(strkey);
				string xpath = _LitString.token_10 + computedKey + _LitString.token_14;
				XmlNode node = xmlDoc.DocumentElement.SelectSingleNode(xpath);
				if (node != null)
					result = XmlHelper.GetInnerText(node);
			}
		}
		catch
		{

		}
		return result;
	}


	public override bool Save(string strkey, string val)
	{
		return SaveText(strkey, val, null);
	}
	/// <summary>
	/// stores the value in the element of the given key, creating the element when missing
	/// </summary>
	/// <param name="strkey">the key of the element</param>
	/// <param name="val">the value to store</param>
	/// <param name="attributes">not used</param>
	/// <returns></returns>
	public override bool SaveText(string strkey, string val, string attributes)
	{


		bool result = false;
		// This runs before the try, so a failure to create the folder reaches the caller instead
		// of returning false.
		if (!Directory.Exists(m_DirectoryName))
		{
			Directory.CreateDirectory(m_DirectoryName);
		}
		try
		{
			XmlDocument xmlDoc = new XmlDocument();
			// Without a file, the store starts from the built-in empty document. The file only
			// appears once the first successful Save runs.
			if (File.Exists(m_MainDocumentName))
				xmlDoc.Load(m_MainDocumentName);
			else
				xmlDoc.LoadXml(m_EmptyDocument);

			XmlNode parentNode = xmlDoc.DocumentElement.SelectSingleNode(SettingsFile.Resolve("", 7));
			// The thrown exception is caught below, so a document lacking the container element
			// returns false and is not rewritten.
			if (parentNode == null)
				throw new Exception(_LitString.token_11);

			string computedKey = EncryptKey(strkey);
			string xpath = _LitString.token_10 + computedKey + _LitString.token_14;
			XmlNode node = parentNode.SelectSingleNode(xpath);

			// On a missing element, one is appended and marked with the key. An existing element
			// for the same key is reused, so repeated saves overwrite the value rather than
			// duplicating it.
			if (node == null)
			{
				node = XmlHelper.AppendElement(parentNode, SettingsFile.Resolve("", 7));
				XmlHelper.SetAttributeValue(node, SettingsFile.Resolve("", 7), computedKey);
			}

			XmlHelper.SetCDataText(node, val, true);
			xmlDoc.Save(m_MainDocumentName);

			result = true;
		}
		catch
		{
		}
		return result;

	}
	public override void Delete(string strKey)
	{
		string computedKey;
		XmlDocument xmlDoc;
		XmlNode node;
		XmlNode parent;
		try
		{
			// This only checks that the file exists. A missing element is handled by the null
			// check below.
			if (!Exists(strKey))
				return;

			computedKey = EncryptKey(strKey);
			string xpath = _LitString.token_10 + computedKey + _LitString.token_14;

			xmlDoc = new XmlDocument();
			xmlDoc.Load(m_MainDocumentName);

			node = xmlDoc.DocumentElement.SelectSingleNode(xpath);

			if (node == null)
				return;

			parent = node.ParentNode;
			if (parent == null)
				return;

			// Only the first matching element is removed. If the key was never stored, the file is
			// left untouched.
			parent.RemoveChild(node);
			xmlDoc.Save(m_MainDocumentName);
		}
		catch
		{
		}
	}
	/// <summary>
	/// Returns one entry per matching element, in document order. Each entry is the element's
	/// trimmed attribute value, or a fallback string when the attribute is missing or blank.
	/// </summary>
	public override string[] ListNames()
	{
		XmlNodeList nodes;
		int index;
		string str;
		XmlNode node;
		XmlAttributeCollection attC;
		XmlAttribute att;
		string attrVal;

		string[] result = new string[] { };

		try
		{
			if (!Exists(null))
				return result;

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(m_MainDocumentName);

			string xpath = _LitString.token_12;
			nodes = xmlDoc.DocumentElement.SelectNodes(xpath);
			if (nodes == null)
				return result;

			result = new string[nodes.Count];
			index = 0;
			while (index < nodes.Count)
			{
				// The fallback is reset on each pass, so a blank attribute never inherits the
				// previous element's name.
				str = _LitString.token_13;
				node = nodes[index];

				if (node != null)
				{
					attC = node.Attributes;
					if (attC != null)
					{
						att = attC[_LitString.token_16];
						if (att != null)
						{
							attrVal = att.Value;
							if (attrVal != null)
								attrVal = attrVal.Trim();

							if (!string.IsNullOrEmpty(attrVal))
								str = attrVal;
						}
					}
				}

				result[index] = str;
				index++;
			}
		}
		catch
		{

		}
		return result;
	}


	/// <summary>
	/// Assigns the static strings before any instance can build its paths from them.
	/// </summary>
	static FileSettingsStore()
	{
		DefaultFileName = _LitString.token_9;
		m_EmptyDocument = _LitString.token_15;
	}
}

public sealed class RegistrySettingsStore : SettingsStore2
{
	RegistryView _View = RegistryView.Registry32;
	RegistryKey root;
	StorageLocation m_XmlFileLocation;
	string m_ApplicationName;
	[NonSerialized]
	internal string LastValue;


	/// <summary>
	/// Only HKCU and HKLM open a hive. For any other location root stays null, so every read, save,
	/// delete and list returns early as a no-op.
	/// </summary>
	public RegistrySettingsStore(StorageLocation location, string applicationName)
	{
		IsActive = true;
		this.m_XmlFileLocation = location;
		this.m_ApplicationName = applicationName;

		root = null;
		if (this.m_XmlFileLocation == StorageLocation.HKCU)
		{
			root = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, _View);
		}
		else if (this.m_XmlFileLocation == StorageLocation.HKLM)
		{
			root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, _View);
		}

		FilePath = applicationName;
		base.Root = applicationName;
	}

	private static string EncryptKey(string str1)
	{
		return str1;
	}


	/// <summary>
	/// A key whose value is missing or stored as an empty string counts as absent, because Read
	/// returns "" for a missing value.
	/// </summary>
	public override bool Exists(string strKey)
	{
		if (string.IsNullOrEmpty(Read(strKey)))
			return false;
		else
			return true;
	}

	public override string Read(string RegPath)
	{
		RegistryKey Rgkey = null;
		RegistryKey ChildRgkey = null;
		string access = null;

		if (!IsActive)
			return null;

		if (root == null)
			return access;

		Rgkey = root.OpenSubKey(m_ApplicationName);
		if (Rgkey == null)
			return access;

		ChildRgkey = Rgkey.OpenSubKey(EncryptKey(RegPath));
		if (ChildRgkey == null)
			return access;

		// The "" default makes a subkey without this value read as an empty string, not null.
		access = (string)ChildRgkey.GetValue(_LitString.token_17, "", RegistryValueOptions.None);
		return access;
	}

	public override bool Save(string RegPath, string RgValue)
	{
		return SaveText(RegPath, RgValue, null);
	}

	public override bool SaveText(string RegPath, string RgValue, string attributes)
	{
		bool result = false;
		RegistryKey Rgkey = null;
		RegistryKey ChildRgkey = null;

		if (!IsActive)
			return false;

		if (root == null)
			return result;

		// CreateSubKey opens the key or creates it, so the first save builds the application key
		// and the per-key subkey.
		Rgkey = root.CreateSubKey(m_ApplicationName);
		if (Rgkey == null)
			return result;

		ChildRgkey = Rgkey.CreateSubKey(EncryptKey(RegPath));
		if (ChildRgkey == null)
			return result;

		ChildRgkey.SetValue(_LitString.token_17, RgValue, RegistryValueKind.String);
		result = true;
		return result;
	}
	public override void Delete(string RegPath)
	{
		RegistryKey Rgkey = null;

		if (!IsActive)
			return;

		if (root == null)
			return;

		Rgkey = root.OpenSubKey(m_ApplicationName, true);
		if (Rgkey == null)
			return;

		// Passing false means a missing subkey is ignored instead of throwing. Everything below
		// the subkey is removed with it.
		Rgkey.DeleteSubKeyTree(EncryptKey(RegPath), false);
	}
	public override string[] ListNames()
	{
		RegistryKey Rgkey = null;
		string[] retSubKeys = new string[] { };

		if (!IsActive)
			return retSubKeys;

		try
		{
			if (root == null)
				return retSubKeys;

			Rgkey = root.OpenSubKey(m_ApplicationName);
			if (Rgkey == null)
				return retSubKeys;

			// Every subkey name under the application key counts as a stored setting name.
			string[] subKeyNames = Rgkey.GetSubKeyNames();
			if (subKeyNames != null && subKeyNames.Length != 0)
				retSubKeys = subKeyNames;
		}
		catch { }
		return retSubKeys;
	}
}

#pragma warning restore
