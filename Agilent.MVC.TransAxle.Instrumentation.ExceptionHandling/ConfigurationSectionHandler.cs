/*
 * Turns the XML of a configuration section into an ExceptionConfigSettings object holding the
 * publishing mode, the custom exception files keyed by id, and the output format and file. Mode
 * stays at the settings' default unless it is set to "off", or the publish element or its format
 * attribute is missing.
 */
using System.Configuration;
using System.Xml;
using System.Diagnostics;

namespace Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling
{
	public class ConfigurationSectionHandler : IConfigurationSectionHandler
	{
		public ConfigurationSectionHandler()
		{
		}

		#region IConfigurationSectionHandler Members

		public object Create(object parent, object configContext, System.Xml.XmlNode section)
		{
			ExceptionConfigSettings myExceptionSettings = new ExceptionConfigSettings();

            // check the mode node
			XmlAttribute attr = section.Attributes["mode"];
            if (  attr != null )
            { 
                // The match is exact and case-sensitive, so "Off" leaves the mode unchanged.
                if ( attr.InnerText == "off")
                    myExceptionSettings.Mode = ModeType.Off;
            }

			// get the custom exception files that are defined...
			XmlNodeList msgFilesNode = section.SelectNodes("//exceptionfile");
			foreach (XmlNode node in msgFilesNode)
			{
				attr= node.Attributes["id"];
                // Elements without an id are skipped; a repeated id adds a further value under the
                // same key in the NameValueCollection.
                if ( attr != null )
			        myExceptionSettings.CustomExceptionFiles.Add(attr.InnerText, node.InnerText);
			}

			// get the format node now...
			XmlNode publishNode= section.SelectSingleNode("publish");
			if ( publishNode == null )
			{
				Trace.WriteLine("ERROR: Failed to get any publish node in the config file");
                // The early return keeps the custom files already gathered but leaves FileName and
                // ExceptionFormat unset.
                myExceptionSettings.Mode = ModeType.Off;
				return myExceptionSettings;
			}

			XmlAttribute formatAttr= publishNode.Attributes["format"];
			if ( formatAttr == null )
			{
				Trace.WriteLine("ERROR: Failed to find the format node in the config file ");
                myExceptionSettings.Mode = ModeType.Off;
				return myExceptionSettings;
			}

			// Only an exact "xml" selects Xml; any other value, such as "XML", falls back to Text.
			if ( formatAttr.InnerText == "xml")
				myExceptionSettings.ExceptionFormat = Format.Xml;
			else
				myExceptionSettings.ExceptionFormat = Format.Text;

			myExceptionSettings.FileName = publishNode.InnerText;
			return (myExceptionSettings);
        }

		#endregion
	}
}
