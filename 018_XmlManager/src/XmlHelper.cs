/*
 * Reads, creates and updates elements, attributes and CDATA sections below an XmlNode, finding
 * entries with XPath expressions built from strings returned by SettingsFile.ConvertChars. Lookups
 * such as FindNode and FindChildNode feed the writers: EnsureNode combines FindNode, AppendElement
 * and SetAttributeOrThrow, and the typed readers sit on ReadAttributeOrFallback. Most methods
 * answer a null node or an empty name with null, false or a fallback, and many catch exceptions
 * unless a throw flag is set. The only shared state is the three static readonly names below,
 * computed once when the type initializes.
 */
using System;
using System.Xml;


/// <summary>
/// Provides some of XMLMan's easy XML manipulation features.
/// </summary>
public static class XmlHelper
	{
	// =============== CONSTANTS ===============
	private static readonly string EntryElement = SettingsFile.ConvertChars("", 11);
	/// <summary>
	/// Attribute name used both in the key lookups and as the attribute that GetNodeTextOrNull
	/// reads and EnsureNode stamps onto new entries.
	/// </summary>
	private static readonly string KeyAttribute = SettingsFile.ConvertChars("", 11);
	/// <summary>
	/// Attribute name that ReadNodeValue reads and AddElement creates or overwrites.
	/// </summary>
	private static readonly string ValueAttribute = SettingsFile.ConvertChars("", 11);

	// =============== GET UNIQUE VALUES ===============
	public static XmlNode FindNode(XmlNode parent, string key)
		{
		// Returns the first match under parent, or null when parent is null or nothing matches; a
		// null or empty key drops the key filter, so the first entry element is returned whatever
		// its key.
		string xpath;
		XmlNode result;
		if (parent != null)
			{
			if (string.IsNullOrEmpty(key))
				{
				xpath = SettingsFile.ConvertChars("", 10) + EntryElement;
				}
			else
				{
				xpath = SettingsFile.ConvertChars("", 10) + EntryElement + SettingsFile.ConvertChars("", 10) + KeyAttribute + SettingsFile.ConvertChars("", 10) + key + SettingsFile.ConvertChars("", 10);
				}

			// SelectSingleNode yields only the first match in document order, so later entries
			// with the same key are never returned here.
			result = parent.SelectSingleNode(xpath);
			}
		else
			{
			result = null;
			}

		return result;
		}

	public static XmlNode FindNodeOrCreate(XmlNode parent, string key, bool searchAll)
		{
		// Same lookup shape as FindNode but with its own path prefix picked by searchAll; it only
		// selects, returning null when parent is null or nothing matches.
		string xpath;
		XmlNode result;
		if (parent != null)
			{
			string prefix;
			if (searchAll)
				{
				prefix = SettingsFile.ConvertChars("", 17);
				}
			else
				{
				prefix = SettingsFile.ConvertChars("", 17);
				}

			// The test is inverted relative to FindNode, but the outcome matches: a non-empty key
			// adds the key filter, an empty one selects the first entry element.
			if (!string.IsNullOrEmpty(key))
				{
				xpath = prefix + EntryElement + SettingsFile.ConvertChars("", 17) + KeyAttribute + SettingsFile.ConvertChars("", 17) + key + SettingsFile.ConvertChars("", 17);
				}
			else
				{
				xpath = prefix + EntryElement;
				}

			result = parent.SelectSingleNode(xpath);
			}
		else
			{
			result = null;
			}

		return result;
		}

	public static XmlNode EnsureNode(XmlNode parent, string key)
		{
		// Get-or-create: when no entry matches, a new entry element goes to the end of parent and
		// gets its key attribute. With a null parent every step yields null and nothing is
		// created; with key "" the attribute is written as "", with a null key it is left off.
		XmlNode result = FindNode(parent, key);
		if (result == null)
			{
			result = AppendElement(parent, EntryElement);
			SetAttributeOrThrow(result, KeyAttribute, key, true);
			}

		return result;
		}

	// =============== CHILD COUNT ===============
	public static int CountNodes(XmlNode parent, string key)
		{
		// A null parent or an unknown key gives 0, because FindNode returns null and
		// CountChildNodes treats null as empty.
		return CountChildNodes(FindNode(parent, key));
		}

	public static int CountChildNodes(XmlNode node)
		{
		int count;
		XmlNodeList nodes;
		if (node != null)
			{
			// The expression is built from the key and value attribute names and evaluated
			// relative to node; a null node or a null result counts as 0.
			string xpath = SettingsFile.ConvertChars("", 9) + KeyAttribute + SettingsFile.ConvertChars("", 9) + ValueAttribute + SettingsFile.ConvertChars("", 9);
			nodes = node.SelectNodes(xpath);
			if (nodes != null)
				{
				count = nodes.Count;
				}
			else
				{
				count = 0;
				}
			}
		else
			{
			count = 0;
			}

		return count;
		}

	// =============== GET XML ELEMENTS ===============
	public static XmlNode FindChildNode(XmlNode parent, string key)
		{
		XmlNode result;
		if (parent != null)
			{
			if (!string.IsNullOrEmpty(key))
				{
				// Unlike FindNode, an empty key returns null instead of the first entry, and the
				// expression does not include EntryElement.
				string xpath = SettingsFile.ConvertChars("", 13) + KeyAttribute + SettingsFile.ConvertChars("", 13) + key + SettingsFile.ConvertChars("", 13);
				result = parent.SelectSingleNode(xpath);
				}
			else
				{
				result = null;
				}
			}
		else
			{
			result = null;
			}

		return result;
		}

	// =============== GET ATTRIBUTE VALUES ===============
	public static string GetNodeText(XmlNode node)
		{
		// Throwing variant: a missing node or key attribute raises ArgumentNullException.
		return GetNodeTextOrNull(node, true);
		}

	public static string GetNodeTextOrNull(XmlNode node, bool throwIfMissing)
		{
		// Reads the key attribute trimmed. A null node, a node without an attributes collection or
		// a missing attribute all fall through to the flag check; a present but empty attribute
		// returns "" rather than null.
		XmlAttributeCollection attributes;
		XmlAttribute attribute;
		string value;
		if (node != null)
			{
			attributes = node.Attributes;
			if (attributes != null)
				{
				attribute = attributes[KeyAttribute];
				if (attribute != null)
					{
					value = attribute.Value;
					if (value != null)
						{
						value = value.Trim();
						}

					return value;
					}
				}
			}

		if (throwIfMissing == true)
			{
			throw new ArgumentNullException(SettingsFile.ConvertChars("", 13));
			}

		return null;
		}

	public static string GetNodeValue(XmlNode node)
		{
		return ReadNodeValue(node, true);
		}

	public static string ReadNodeValue(XmlNode node, bool throwIfMissing)
		{
		// Same shape as GetNodeTextOrNull but reads the value attribute, so value="  42 " comes
		// back as "42".
		XmlAttributeCollection attributes;
		XmlAttribute attribute;
		string value;
		if (node != null)
			{
			attributes = node.Attributes;
			if (attributes != null)
				{
				attribute = attributes[ValueAttribute];
				if (attribute != null)
					{
					value = attribute.Value;
					if (value != null)
						{
						value = value.Trim();
						}

					return value;
					}
				}
			}

		if (throwIfMissing == true)
			{
			throw new ArgumentNullException(SettingsFile.ConvertChars("", 11));
			}

		return null;
		}

	public static string GetValueOrDefault(XmlNode parent, string key, string defaultValue)
		{
		// defaultValue is returned for a null parent, an empty key, no matching entry or a missing
		// value attribute; a value attribute that is present but blank returns "" rather than the
		// default.
		XmlNode node = FindChildNode(parent, key);
		if (node != null)
			{
			string value = ReadNodeValue(node, false);
			if (value != null)
				{
				return value;
				}
			else
				{
				return defaultValue;
				}
			}
		else
			{
			return defaultValue;
			}
		}

	// =============== CHANGE ATTRIBUTE VALUES ===============
	public static XmlNode AddElementNode(XmlNode parent, string key, string value)
		{
		// Same as AddElement with append false, so a new entry becomes the first child of parent.
		return AddElement(parent, key, value, false);
		}

	public static XmlNode AddElement(XmlNode parent, string key, string value, bool append)
		{
		XmlNode result = null;
		string xpath;
		XmlDocument document;
		XmlNode found;
		XmlElement element;
		XmlAttribute keyAttribute, valueAttribute;
		// The element name comes from ConvertChars rather than from key; key only feeds the lookup
		// and the key attribute.
		string elementName = SettingsFile.ConvertChars("", 2);
		try
			{
			if (parent != null)
				{
				if (!string.IsNullOrEmpty(elementName))
					{
					if (!string.IsNullOrEmpty(key))
						{
						if (value != null)
							{
							// A null value returns null before this point without touching the
							// tree; an empty string value passes and is written.
							xpath = SettingsFile.ConvertChars("", 2) + KeyAttribute + SettingsFile.ConvertChars("", 2) + key + SettingsFile.ConvertChars("", 2);
							document = parent.OwnerDocument;
							found = parent.SelectSingleNode(xpath);
							// Only when no entry with this key exists is a new element created and
							// given its key attribute, so repeated calls update one entry instead
							// of adding duplicates.
							if (found == null)
								{
								element = document.CreateElement(elementName);
								if (append)
									{
									parent.AppendChild(element);
									}
								else
									{
									parent.PrependChild(element);
									}

								keyAttribute = document.CreateAttribute(KeyAttribute);
								keyAttribute.Value = key;
								element.SetAttributeNode(keyAttribute);
								// Re-runs the same expression so found is the node the XPath
								// matches; the steps below dereference it, and any resulting
								// exception is caught and turned into null.
								found = parent.SelectSingleNode(xpath);
								}

							// The value attribute is added only when missing, then overwritten in
							// either case.
							if (found.Attributes[ValueAttribute] == null)
								{
								valueAttribute = document.CreateAttribute(ValueAttribute);
								found.Attributes.Append(valueAttribute);
								}

							found.Attributes[ValueAttribute].Value = value;
							result = found;
							}
						else
							{
							result = null;
							}
						}
					else
						{
						result = null;
						}
					}
				else
					{
					result = null;
					}
				}
			else
				{
				result = null;
				}
			}
		catch
			{
			// Any exception, including one from CreateElement or the lookups, makes the method
			// return null.
			result = null;
			}

		return result;
		}

	// =============== CONVERSION FROM TEXT ELEMENT ===============
	public static string GetAttributeValueOrNull(XmlNode node, string name, bool nullIfMissing)
		{
		// Reads the named attribute trimmed. The flag is the reverse of GetNodeTextOrNull: true
		// returns null when missing, false throws ArgumentNullException.
		XmlAttributeCollection attributes;
		XmlAttribute attribute;
		string value;
		if (node != null)
			{
			attributes = node.Attributes;
			if (attributes != null)
				{
				attribute = attributes[name];
				if (attribute != null)
					{
					value = attribute.Value;
					if (value != null)
						{
						value = value.Trim();
						}

					return value;
					}
				}
			}

		if (nullIfMissing == true)
			{
			return null;
			}

		throw new ArgumentNullException(SettingsFile.ConvertChars("", 10));
		}

	// =============== CDATA ===============
	public static XmlNode GetOrCreateCData(XmlNode parent, string name, string text, bool throwOnError)
		{
		// Finds or appends the element named name, then reuses its CDATA section or appends a new
		// one holding text.
		XmlNode element, result = null;
		XmlCDataSection section;
		try
			{
			if (parent != null)
				{
				if (!string.IsNullOrEmpty(name))
					{
					element = SelectOrAppendElement(parent, name);
					// Only the first child is checked; when it is text or another element, a new
					// CDATA section is appended after existing children, so an element can end up
					// holding both.
					if (element.HasChildNodes && element.FirstChild.NodeType == XmlNodeType.CDATA)
						{
						section = (XmlCDataSection)element.FirstChild;
						section.Value = text;
						}
					else
						{
						section = element.OwnerDocument.CreateCDataSection(text);
						element.AppendChild(section);
						}

					result = element;
					}
				else
					{
					result = null;
					}
				}
			else
				{
				result = null;
				}
			}
		catch (Exception ex)
			{
			if (throwOnError)
				{
				// Only the original message is kept in the new exception; the caught exception is
				// not attached as its inner exception.
				throw new Exception(SettingsFile.ConvertChars("", 12) + name + SettingsFile.ConvertChars("", 12) + ex.Message);
				}

			result = null;
			}

		return result;
		}

	public static void SetCDataValue(XmlNode parent, string name, string text, bool throwOnError)
		{
		XmlNode element;
		XmlCDataSection section;
		try
			{
			if (parent != null)
				{
				if (!string.IsNullOrEmpty(name))
					{
					// Performs its own select-or-append with a different ConvertChars piece
					// instead of calling SelectOrAppendElement, and returns nothing.
					element = parent.SelectSingleNode(SettingsFile.ConvertChars("", 10) + name);
					if (element == null)
						{
						element = AppendElement(parent, name);
						}

					if (element.HasChildNodes && element.FirstChild.NodeType == XmlNodeType.CDATA)
						{
						section = (XmlCDataSection)element.FirstChild;
						section.Value = text;
						}
					else
						{
						section = element.OwnerDocument.CreateCDataSection(text);
						element.AppendChild(section);
						}
					}
				}
			}
		catch (Exception ex)
			{
			if (throwOnError)
				{
				throw new Exception(SettingsFile.ConvertChars("", 10) + name + SettingsFile.ConvertChars("", 10) + ex.Message);
				}
			}
		}

	public static void SetCDataText(XmlNode node, string text, bool throwOnError)
		{
		XmlCDataSection section;
		try
			{
			if (node != null)
				{
				// Works on node itself rather than on a named child; the same first-child CDATA
				// rule applies.
				if (node.HasChildNodes && node.FirstChild.NodeType == XmlNodeType.CDATA)
					{
					section = (XmlCDataSection)node.FirstChild;
					section.Value = text;
					}
				else
					{
					section = node.OwnerDocument.CreateCDataSection(text);
					node.AppendChild(section);
					}
				}
			}
		catch (Exception ex)
			{
			if (throwOnError)
				{
				throw new Exception(SettingsFile.ConvertChars("", 15) + ex.Message);
				}
			}
		}

	public static string GetAttributeValue(XmlNode parent, string name)
		{
		// Delegates to GetAttributeOrEmpty with throwOnError false, which passes allowEmpty false
		// to ReadAttributeValue, so blank content yields null.
		return GetAttributeOrEmpty(parent, name, false);
		}

	public static string GetAttributeOrEmpty(XmlNode parent, string name, bool throwOnError)
		{
		return ReadAttributeValue(parent, name, false, throwOnError);
		}

	public static string ReadAttributeValue(XmlNode parent, string name, bool allowEmpty, bool throwOnError)
		{
		XmlNode found;
		string text;
		string xpath;
		try
			{
			if (parent != null)
				{
				if (!string.IsNullOrEmpty(name))
					{
					// The node is found by an XPath built around name and its InnerText is
					// returned, not an attribute value.
					xpath = SettingsFile.ConvertChars("", 3) + name + SettingsFile.ConvertChars("", 3);
					found = parent.SelectSingleNode(xpath);
					if (found != null)
						{
						text = found.InnerText;
						if (!string.IsNullOrEmpty(text))
							{
							text = text.Trim();
							}

						// Whitespace-only text such as "   " trims to ""; without allowEmpty it
						// leaves this block and reaches the final check, giving null or an
						// exception.
						if (!string.IsNullOrEmpty(text) || allowEmpty)
							{
							return text;
							}
						}
					else
						{
						if (throwOnError == true)
							{
							throw new Exception(SettingsFile.ConvertChars("", 3));
							}

						return null;
						}
					}
				else
					{
					if (throwOnError == true)
						{
						throw new Exception(SettingsFile.ConvertChars("", 3));
						}

					return null;
					}
				}
			else
				{
				if (throwOnError == true)
					{
					throw new Exception(SettingsFile.ConvertChars("", 3));
					}

				return null;
				}
			}
		catch (Exception ex)
			{
			// The exceptions thrown inside the try also land here and are rethrown when
			// throwOnError is set; otherwise every failure becomes null.
			if (throwOnError == true)
				{
				throw ex;
				}
			else
				{
				return null;
				}
			}

		if (throwOnError == true)
			{
			throw new Exception(SettingsFile.ConvertChars("", 3));
			}

		return null;
		}

	public static string GetInnerText(XmlNode parent)
		{
		// Trimming variant of ReadInnerText.
		return ReadInnerText(parent, true);
		}

	public static string ReadInnerText(XmlNode parent, bool trim)
		{
		XmlNode found;
		string text;
		string xpath;
		try
			{
			if (parent != null)
				{
				// The expression is fixed and takes no parameters, so each call reads the same
				// relative node.
				xpath = SettingsFile.ConvertChars("", 0);
				found = parent.SelectSingleNode(xpath);
				if (found != null)
					{
					text = found.InnerText;
					if (!string.IsNullOrEmpty(text))
						{
						if (trim == true)
							{
							text = text.Trim();
							}

						// With trim false, whitespace-only text is returned as is; only null or
						// empty text falls through to null. Exceptions are swallowed into null.
						return text;
						}
					}
				}
			}
		catch
			{
			}

		return null;
		}

	public static void RemoveNode(XmlNode parent)
		{
		XmlNode found;
		string xpath;
		if (parent != null)
			{
			// Removes only the first match per call; it must be a direct child of parent, since
			// RemoveChild throws otherwise and nothing here catches it.
			xpath = SettingsFile.ConvertChars("", 10);
			found = parent.SelectSingleNode(xpath);
			if (found != null)
				{
				parent.RemoveChild(found);
				}
			}
		}

	// =============== ELEMENT OR ATTRIBUTE EXISTANCE ===============
	public static bool HasAttribute(XmlNode node, string name)
		{
		XmlAttributeCollection attributes;
		// True only when the named attribute exists; a null node, a null attributes collection, an
		// empty name or an exception all give false.
		bool result = default;
		try
			{
			if (node != null)
				{
				attributes = node.Attributes;
				if (attributes != null)
					{
					if (!string.IsNullOrEmpty(name))
						{
						if (attributes[name] != null)
							{
							result = true;
							}
						else
							{
							return false;
							}
						}
					else
						{
						return false;
						}
					}
				else
					{
					return false;
					}
				}
			else
				{
				return false;
				}
			}
		catch
			{
			}

		return result;
		}

	public static string ReadAttributeOrDefault(XmlNode node, string name)
		{
		// Passes throwIfMissing true, so a missing attribute throws rather than returning a
		// default.
		return ReadAttributeText(node, name, true);
		}

	public static string ReadAttributeText(XmlNode node, string name, bool throwIfMissing)
		{
		XmlAttributeCollection attributes;
		XmlAttribute attribute;
		string value;
		try
			{
			if (node != null)
				{
				attributes = node.Attributes;
				if (attributes != null)
					{
					attribute = attributes[name];
					if (attribute != null)
						{
						value = attribute.Value;
						// Trims only non-empty values, so a present but empty attribute returns
						// "".
						if (!string.IsNullOrEmpty(value))
							{
							value = value.Trim();
							}

						return value;
						}
					}
				}
			}
		catch
			{
			}

		// Exceptions from the lookup are swallowed and end up here, so with the flag set a failure
		// and a missing attribute both raise a generic Exception that includes name.
		if (throwIfMissing == true)
			{
			throw new Exception(SettingsFile.ConvertChars("", 17) + name);
			}

		return null;
		}

	public static bool RemoveAttribute(XmlNode node, string name)
		{
		// Every path without an exception returns true, including a null node, no attributes or an
		// empty name, so true does not mean an attribute was removed; false means an exception
		// occurred.
		bool result;
		try
			{
			if (node != null)
				{
				if (node.Attributes != null)
					{
					if (node.Attributes.Count != 0)
						{
						if (!string.IsNullOrEmpty(name))
							{
							node.Attributes.Remove(node.Attributes[name]);
							result = true;
							}
						else
							{
							result = true;
							}
						}
					else
						{
						result = true;
						}
					}
				else
					{
					result = true;
					}
				}
			else
				{
				result = true;
				}
			}
		catch (Exception)
			{
			result = false;
			}

		return result;
		}

	// =============== ELEMENT/ATTRIBUTE CREATION OR UPDATE ===============
	public static bool SetIntAttribute(XmlNode node, string name, int value)
		{
		// Writes the decimal text of value; ReadIntAttribute reads it back but rejects negatives.
		return SetAttributeValue(node, name, value.ToString());
		}

	public static bool SetNullableBoolAttribute(XmlNode node, string name, int? value)
		{
		// Takes an int? despite its name; null writes an empty attribute rather than removing it,
		// and ReadIntAttribute maps that empty text to its fallback.
		if (value != null)
			{
			return SetAttributeValue(node, name, value.Value.ToString());
			}
		else
			{
			return SetAttributeValue(node, name, string.Empty);
			}
		}

	public static bool SetBoolAttribute(XmlNode node, string name, bool value)
		{
		// bool.ToString writes "True" or "False", which ReadBoolAttribute parses back.
		return SetAttributeValue(node, name, value.ToString());
		}

	public static bool SetNullableBoolAttribute(XmlNode node, string name, bool? value)
		{
		if (value != null)
			{
			return SetAttributeValue(node, name, value.Value.ToString());
			}
		else
			{
			return SetAttributeValue(node, name, string.Empty);
			}
		}

	public static bool SetAttributeValue(XmlNode node, string name, string value)
		{
		// Creates the attribute when missing, then assigns; true means the write happened. A null
		// node, an empty name or any exception, such as a node with no attributes collection,
		// gives false.
		bool result;
		XmlAttribute attribute;
		try
			{
			if (node != null)
				{
				if (!string.IsNullOrEmpty(name))
					{
					if (node.Attributes[name] == null)
						{
						attribute = node.OwnerDocument.CreateAttribute(name);
						node.Attributes.Append(attribute);
						}

					node.Attributes[name].Value = value;
					result = true;
					}
				else
					{
					result = false;
					}
				}
			else
				{
				result = false;
				}
			}
		catch
			{
			result = false;
			}

		return result;
		}

	public static void SetAttributeOrThrow(XmlNode node, string name, string value, bool throwOnError)
		{
		// A null value leaves the node untouched without an error; only an exception during the
		// write triggers the throw, whose message carries name and value.
		XmlAttribute attribute;
		try
			{
			if (node != null)
				{
				if (!string.IsNullOrEmpty(name))
					{
					if (value != null)
						{
						if (node.Attributes[name] == null)
							{
							attribute = node.OwnerDocument.CreateAttribute(name);
							node.Attributes.Append(attribute);
							}

						node.Attributes[name].Value = value;
						}
					}
				}
			}
		catch
			{
			if (throwOnError == true)
				{
				throw new Exception(SettingsFile.ConvertChars("", 15) + name + SettingsFile.ConvertChars("", 15) + value + SettingsFile.ConvertChars("", 15));
				}
			}
		}

	public static void SetElementAttribute(XmlNode parent, string elementName, string key, string value)
		{
		// Works like AddElement, but the element name is a parameter, the key and value attribute
		// names come from ConvertChars, new elements are always prepended, and every failure is
		// swallowed without a result.
		string xpath;
		XmlDocument document;
		XmlNode found;
		XmlElement element;
		XmlAttribute keyAttribute, valueAttribute;
		try
			{
			if (parent != null)
				{
				if (!string.IsNullOrEmpty(elementName))
					{
					if (!string.IsNullOrEmpty(key))
						{
						if (value != null)
							{
							xpath = SettingsFile.ConvertChars("", 7) + elementName + SettingsFile.ConvertChars("", 7) + key + SettingsFile.ConvertChars("", 7);
							document = parent.OwnerDocument;
							found = parent.SelectSingleNode(xpath);
							if (found == null)
								{
								element = document.CreateElement(elementName);
								parent.PrependChild(element);
								keyAttribute = document.CreateAttribute(SettingsFile.ConvertChars("", 7));
								keyAttribute.Value = key;
								element.SetAttributeNode(keyAttribute);
								found = parent.SelectSingleNode(xpath);
								}

							if (found.Attributes[SettingsFile.ConvertChars("", 7)] == null)
								{
								valueAttribute = document.CreateAttribute(SettingsFile.ConvertChars("", 7));
								found.Attributes.Append(valueAttribute);
								}

							found.Attributes[SettingsFile.ConvertChars("", 7)].Value = value;
							}
						}
					}
				}
			}
		catch
			{
			}
		}

	// =============== ELEMENT CREATION ===============
	public static XmlNode AppendElement(XmlNode parent, string name)
		{
		// The element is created through parent.OwnerDocument; an XmlDocument passed as parent has
		// a null OwnerDocument, so the resulting exception is caught and null is returned.
		XmlNode result = default;
		XmlElement element;
		try
			{
			if (parent != null)
				{
				if (!string.IsNullOrEmpty(name))
					{
					element = parent.OwnerDocument.CreateElement(name);
					result = parent.AppendChild(element);
					}
				else
					{
					return null;
					}
				}
			else
				{
				return null;
				}
			}
		catch
			{
			return null;
			}

		return result;
		}

	public static XmlNode SelectOrAppendElement(XmlNode parent, string name)
		{
		// Get-or-create by name: the first match is reused, otherwise a new element is appended at
		// the end of parent.
		XmlNode found, result = default;
		XmlElement element;
		try
			{
			if (parent != null)
				{
				if (!string.IsNullOrEmpty(name))
					{
					found = parent.SelectSingleNode(SettingsFile.ConvertChars("", 2) + name);
					if (found != null)
						{
						result = found;
						}
					else
						{
						element = parent.OwnerDocument.CreateElement(name);
						result = parent.AppendChild(element);
						}
					}
				else
					{
					return null;
					}
				}
			else
				{
				return null;
				}
			}
		catch
			{
			return null;
			}

		return result;
		}

	public static XmlNode AppendNode(XmlNode parent, XmlNode child)
		{
		// AppendChild moves a child already in the tree to the end of parent; a child from another
		// document makes it throw, which gives null here.
		XmlNode result;
		try
			{
			if (parent != null)
				{
				if (child != null)
					{
					result = parent.AppendChild(child);
					}
				else
					{
					result = null;
					}
				}
			else
				{
				result = null;
				}
			}
		catch
			{
			return null;
			}

		return result;
		}

	public static XmlNode CreateElementNode(XmlDocument document, string name)
		{
		// The element is created detached; callers must insert it themselves, for example with
		// AppendNode.
		XmlNode result = default;
		try
			{
			if (document != null)
				{
				if (!string.IsNullOrEmpty(name))
					{
					result = document.CreateElement(name);
					}
				else
					{
					return null;
					}
				}
			else
				{
				return null;
				}
			}
		catch
			{
			return null;
			}

		return result;
		}

	// =============== DEFAULT XML SETTING ===============
	public static string ReadAttributeWithFallback(XmlNode node, string name, string fallback, string errorFallback)
		{
		// fallback covers a null node, an empty name and a missing attribute; a present but blank
		// attribute returns "", and errorFallback is used only when an exception occurs.
		XmlAttributeCollection attributes;
		XmlAttribute attribute;
		string value, result;
		try
			{
			if (node != null)
				{
				if (!string.IsNullOrEmpty(name))
					{
					attributes = node.Attributes;
					if (attributes != null)
						{
						attribute = attributes[name];
						if (attribute != null)
							{
							value = attribute.Value;
							if (value != null)
								{
								value = value.Trim();
								}

							result = value;
							}
						else
							{
							result = fallback;
							}
						}
					else
						{
						result = fallback;
						}
					}
				else
					{
					result = fallback;
					}
				}
			else
				{
				result = fallback;
				}
			}
		catch
			{
			result = errorFallback;
			}

		return result;
		}

	public static string ReadAttributeOrFallback(XmlNode node, string name, string fallback)
		{
		// Unlike ReadAttributeWithFallback, a value that trims to empty also gives fallback, so "
		// " returns fallback.
		XmlAttributeCollection attributes;
		XmlAttribute attribute;
		string value, result;
		try
			{
			if (node != null)
				{
				if (!string.IsNullOrEmpty(name))
					{
					attributes = node.Attributes;
					if (attributes != null)
						{
						attribute = attributes[name];
						if (attribute != null)
							{
							value = attribute.Value;
							if (value != null)
								{
								value = value.Trim();
								}

							if (!string.IsNullOrEmpty(value))
								{
								result = value;
								}
							else
								{
								result = fallback;
								}
							}
						else
							{
							result = fallback;
							}
						}
					else
						{
						result = fallback;
						}
					}
				else
					{
					result = fallback;
					}
				}
			else
				{
				result = fallback;
				}
			}
		catch
			{
			result = fallback;
			}

		return result;
		}

	// =============== TYPED ATTRIBUTE VALUES ===============
	public static int ReadIntAttribute(XmlNode node, string name, int fallback)
		{
		string text;
		int value;
		try
			{
			// Passing null as fallback makes a missing or blank attribute arrive as null and map
			// to the caller's fallback.
			text = ReadAttributeOrFallback(node, name, (string)null);
			if (!string.IsNullOrEmpty(text))
				{
				value = int.Parse(text);
				// Negative numbers are rejected: " 7 " gives 7, "-5" gives fallback, and "abc"
				// fails int.Parse and gives fallback through the catch.
				if (value >= 0)
					{
					return value;
					}
				else
					{
					return fallback;
					}
				}
			else
				{
				return fallback;
				}
			}
		catch
			{
			return fallback;
			}
		}

	public static bool ReadBoolAttribute(XmlNode node, string name, bool fallback)
		{
		bool value;
		string text;
		try
			{
			text = ReadAttributeOrFallback(node, name, (string)null);
			if (!string.IsNullOrEmpty(text))
				{
				// bool.Parse accepts "true" or "false" in any letter case; text such as "1" throws
				// and the catch returns fallback.
				value = bool.Parse(text);
				}
			else
				{
				return fallback;
				}
			}
		catch
			{
			return fallback;
			}

		return value;
		}

	public static Version ReadVersionAttribute(XmlNode node, string name, Version fallback)
		{
		Version parsed, result;
		string text;
		try
			{
			text = ReadAttributeOrFallback(node, name, (string)null);
			if (!string.IsNullOrEmpty(text))
				{
				// Version.TryParse needs at least major and minor: "1.2.3" parses, "2" fails and
				// returns fallback.
				if (Version.TryParse(text, out parsed))
					{
					if (parsed != null)
						{
						result = parsed;
						}
					else
						{
						return fallback;
						}
					}
				else
					{
					return fallback;
					}
				}
			else
				{
				return fallback;
				}
			}
		catch
			{
			return fallback;
			}

		return result;
		}
	}
