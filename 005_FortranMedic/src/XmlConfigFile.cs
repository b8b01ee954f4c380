using System;
using System.IO;
using System.Xml;
using System.Text;

public class XmlConfigFile : LoggingBase
{
	public                    const   string                      EmptyDocumentXml = "<?xml version='1.0' encoding='utf-8'?>" + "<Main Version='1.00'><Groups></Groups></Main>";
	
	private                             string                      filePath;
	
    private                             XmlDocument                 document;
	
    private                             XmlNode                     groupsNode;
	
    private                             Boolean                     isModified;
	
    [NonSerialized]                     internal        String      scratchText;
	
    public String GetFilePath() {
        return this.filePath;
    }
	
    private void SetFilePath(String path) {
        this.filePath = path;
    }
	
    public XmlConfigFile()
    {
        this.SetFilePath(null);
        this.document = null;
        this.groupsNode = null;
        this.isModified = false;
    }

    public Boolean LoadFile(String path)
    {
        if (String.IsNullOrEmpty(path))
        {
            throw (new ArgumentException("InvalidArgument"));
        }

        this.SetFilePath(path);

        if (this.EnsureFileExists(this.GetFilePath()) == false)
        {
            return (false);
        }
        
        FileStream stream = (new FileStream(this.GetFilePath(), FileMode.OpenOrCreate));
        
        return (this.LoadStream(stream));
    }

    public Boolean LoadStream(Stream stream)
    {
        Boolean result = false;
        
        if (stream != null)
        {
            this.document = null;

            try
            {
                this.document = (new XmlDocument());
                this.document.XmlResolver = null;
                this.document.Load(stream);
                this.groupsNode = this.document.DocumentElement.SelectSingleNode("Groups");

                result = (this.groupsNode != null);
            }
            catch (Exception ex)
            {
                this.WriteError(null, "ANormalExceptionOccurred");
                this.WriteError(null, LoggingBase.Indent + "AErrorOccurredWhileOpeningOrParsingTheFileOr" + this.GetFilePath());
                this.WriteError(null, LoggingBase.Indent + "AErrorOccurredWhileOpeningOrParsingTheFileOr" + ex.Message);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }
        else
        {
            throw (new ArgumentException("InvalidArgument"));
        }
        
        return (result);
    }

    public Boolean LoadXml(String xml)
    {
        Boolean result = false;

        if (!String.IsNullOrEmpty(xml))
        {
            this.document = null;
            
            try
            {
                this.document = (new XmlDocument());
                this.document.XmlResolver = null;
                this.document.LoadXml(xml);
                this.groupsNode = this.document.DocumentElement.SelectSingleNode("Groups");

                result = (this.groupsNode != null);
            }
            catch (Exception ex)
            {
                this.WriteError(null, "ANormalExceptionOccurred");
                this.WriteError(null, LoggingBase.Indent + "AErrorOccurredWhileOpeningOrParsingTheFileOr" + this.GetFilePath());
                this.WriteError(null, LoggingBase.Indent + "AErrorOccurredWhileOpeningOrParsingTheFileOr" + ex.Message);
            }
        }
        else
        {
            throw (new ArgumentException("InvalidArgument"));
        }
        
        return (result);
    }
	
    private Boolean EnsureFileExists(String path)
    {
        if (String.IsNullOrEmpty(path))
        {
            return (true);
        }
        else if (System.IO.File.Exists(path) == false)
        {
            try
            {
                XmlDocument emptyDocument = (new XmlDocument());
                emptyDocument.LoadXml("<?xml version='1.0' encoding='utf-8'?>" + "<Main Version='1.00'><Groups></Groups></Main>");
                emptyDocument.Save(path);
            }
            catch (Exception ex)
            {
                this.WriteError(null, "ANormalExceptionOccurred");
                this.WriteError(null, LoggingBase.Indent + "ErrorOccurredWhileSavingTheFile" + path);
                this.WriteError(null, LoggingBase.Indent + "ErrorOccurredWhileSavingTheFile" + ex.Message);
                
                return (false);
            }
        }
        
        return (true);
    }
	
    public Boolean HasNode(String version)
    {
        if (String.IsNullOrEmpty(version))
        {
            throw (new ArgumentNullException("InvalidArgument"));
        }
        else
        {
            try
            {
                XmlNodeList nodes = this.groupsNode.SelectNodes("Group" + version + "Version");

                if (nodes != null)
                {
                    if (nodes.Count == 1)
                    {
                        return (true);
                    }
                    else if (nodes.Count == 0)
                    {
                        return (false);
                    }
                    else
                    {
                        return (false);
                    }
                }
                else
                {
                    return (false);
                }
            }
            catch
            {
                return (false);
            }
        }
    }

    public Boolean HasVersionNode(Version version)
    {
        String versionText = null;
        Boolean found = false;

        if (version != ((Version) null))
        {
            versionText = XmlConfigFile.FormatVersion(version);
        }
        else
        {
            throw (new ArgumentNullException("InvalidArgument"));
        }

        try
        {
            XmlNodeList nodes = this.groupsNode.SelectNodes("Group" + versionText + "Version");
            
            if (nodes != null)
            {
                if (nodes.Count != 0)
                {
                    found = true;
                }
            }
        }
        catch
        {
            return (false);
        }

        return (found);
    }
	
    private static String FormatVersion(Version version)
    {
        if (version == ((Version) null))
        {
            version = new Version(0, 0, 0);
        }

        return (version.Major + "." + version.Minor + "." + version.Build);
    }

    private static Version ParseVersion(String text)
    {
        if (String.IsNullOrEmpty(text))
        {
            text = "0.0.0";
        }

        return (new Version(text));
    }

    public Boolean CheckVersion(String version, PlatformTarget platform, String server)
    {
        if (String.Compare(version, "server", true) == 0)
        {
            return (true);
        }
        else if (String.Compare(version, "a", true) == 0)
        {
            return (true);
        }
        else if (String.Compare(version, "b", true) == 0)
        {
            return (true);
        }
        else if (String.Compare(version, "c", true) == 0)
        {
            return (true);
        }

        Version parsedVersion = new Version(version);
        
        return (this.MatchesVersion(parsedVersion, platform, server));
    }
    
    private Boolean MatchesVersion(Version version, PlatformTarget platform, String server)
    {
        if (version == ((Version) null))
        {
            return (false);
        }
        else if (String.IsNullOrEmpty(server))
        {
            return (false);
        }
        else if (this.groupsNode == null)
        {
            return (false);
        }
        else if (this.HasVersionNode(version) == false)
        {
            return (true);
        }

		Int32 major = version.Major;
        Int32 minor = version.Minor;
        Version lowerBound = new Version(major, minor, 0);
        Version upperBound = new Version(major, minor, 10);
		XmlNodeList nodes = this.groupsNode.SelectNodes("Group" + "Version");
        
        if (nodes == null)
        {
            return (false);
        }
        else if (nodes.Count == 0)
        {
            return (false);
        }
        
        bool found = false;
        
        foreach (Object node in nodes)
        {
            XmlVersionReader reader = new XmlVersionReader(((XmlNode) node));

            if (!(lowerBound <= reader.ParseVersion())) { continue; }
            if (!(reader.ParseVersion() <= upperBound)) { continue; }
            if (reader.ParseArchitecture() != platform) { continue; }
            if (reader.ReadNodeValue() != server) { continue; }

            found = true;
            
            break;
        } /* END FOREACH */
		
		return (found);
	}
	
	public Boolean UpdateVersionEntry(Version version, PlatformTarget platform, String server, String domain, String operatingSystem)
	{
		Boolean result = false;
		
		try
		{
			String platformText = PlatformExtensions.PlatformLabel(platform);
			XmlNode groupNode = XmlConfigHelper.AppendElement(this.groupsNode, "Group");
			String versionText = XmlConfigFile.FormatVersion(version);
			
			XmlConfigHelper.WriteAttribute(groupNode, "Version", versionText, false);
			XmlConfigHelper.WriteAttribute(groupNode, "Platform", platformText, false);
			XmlConfigHelper.WriteAttribute(groupNode, "Server", server, false);
			XmlConfigHelper.WriteAttribute(groupNode, "Domain", domain, false);

			if (String.IsNullOrEmpty(operatingSystem) == false)
			{
				XmlConfigHelper.WriteAttribute(groupNode, "OS", operatingSystem, false);
			}
			
			this.isModified = true;
			result = true;
		} catch (Exception ex) {
			this.WriteError(null, "ANormalExceptionOccurred");
			this.WriteError(null, LoggingBase.Indent + "AFileWasNotSaved" + this.GetFilePath());
			this.WriteError(null, LoggingBase.Indent + "AFileWasNotSaved" + ex.Message);
			
			result = false;
		}
		
		return (result);
	}
	
    public Boolean Save()
    {
        try
        {
			if ((String.IsNullOrEmpty(this.GetFilePath()) == false) && (this.document != null) && (this.isModified == true))
			{
				this.document.Save(this.GetFilePath());
			}
		}
		catch (Exception ex) {
            this.WriteError(null, "ANormalExceptionOccurred");
            this.WriteError(null, LoggingBase.Indent + "AFileWasNotSaved" + this.GetFilePath());
            this.WriteError(null, LoggingBase.Indent + "AFileWasNotSaved" + ex.Message);

			return (false);
		}
        
        return (true);
    }
	
    public void WriteSummary(String path, String firstLine, String secondLine, String thirdLine)
    {
        if (String.IsNullOrEmpty(path))
        {
            throw (new Exception("InvalidArgument"));
        }
        else if (String.IsNullOrEmpty(firstLine))
        {
            throw (new Exception("InvalidArgument"));
        }
        else if (String.IsNullOrEmpty(secondLine))
        {
            throw (new Exception("InvalidArgument"));
        }
        else if (String.IsNullOrEmpty(thirdLine))
        {
            throw (new Exception("InvalidArgument"));
        }
        else if (this.document == null)
        {
            throw (new Exception("InvalidArgument"));
        }

        if (System.IO.File.Exists(path) == true)
        {
            System.IO.File.Delete(path);
        }

        StringBuilder builder = new StringBuilder();
        String newLine = Environment.NewLine;

        try
        {
            builder.AppendLine(String.Empty);
            builder.AppendLine(String.Empty);
            builder.AppendLine(String.Empty);
            builder.AppendFormat("{0}{1}", firstLine, newLine);

            builder.AppendLine(String.Empty);
            builder.AppendFormat("{0}{1}", secondLine, newLine);

            builder.AppendLine(String.Empty);
            builder.AppendFormat("{0}{1}", thirdLine, newLine);

            String[] parts = this.document.InnerXml.Replace(" ", "").Replace('\"', '\'').Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries);

            for (Int32 index = 0; index < parts.Length; index++)
            {
                builder.AppendFormat("{0}{1}", parts[index], newLine);
            } /* END LOOP */

            builder.AppendLine(String.Empty);
            builder.AppendLine(String.Empty);
            
            base.WriteBlankLine();
            base.WriteWarning(builder.ToString());
            base.WriteBlankLine();

            System.IO.StreamWriter writer = null;

            try
            {
                writer = (new System.IO.StreamWriter(path));
                
                writer.Write(builder.ToString());
            }
            finally
            {
                try
                {
                    if (writer != null)
                    {
                        writer.Flush();
                        writer.Close();
                    }
                }
                catch
                {
                }
            }
        } catch (Exception ex) {
            base.WriteWarning(String.Empty + ex.Message);
        }
	}
}
