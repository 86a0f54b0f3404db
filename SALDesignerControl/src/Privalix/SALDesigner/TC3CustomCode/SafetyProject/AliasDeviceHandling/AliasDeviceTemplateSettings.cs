/*
 * Collects alias device template settings from one or more XML files into a collection keyed by
 * each setting's device type. The constructor builds a schema set from the given schema files,
 * skipping any that fail to load, and that set is attached to every document loaded later.
 * AddAliasDeviceTemplateSettingsFile checks the root element name and the file format version,
 * then Load turns each setting element into an AliasDeviceTemplateSetting, keeping only the first
 * setting for any type. TryGetConversionSources answers the reverse question: which stored types
 * list a given type as a conversion target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using System.Xml;
using System.Diagnostics;
using System.Collections.ObjectModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
	public class AliasDeviceTemplateSettings : KeyedCollection<AliasDeviceType, AliasDeviceTemplateSetting>
	{
		const string XML_ELEMENT_ROOT = "AliasDeviceTemplateSettings";
		const string XML_ELEMENT_SETTING = "AliasDeviceTemplateSetting";

		protected XmlSchemaSet XmlSchemas { get; set; }

		public AliasDeviceTemplateSettings(string schemaFile)
			: this(new List<string>(new string[] { schemaFile }))
		{ }

		public AliasDeviceTemplateSettings(IEnumerable<string> schemaFiles)
		{
			XmlSchemaSet schemas = new XmlSchemaSet();

			foreach(string schemaFile in schemaFiles)
			{
				try
				{
					// A null namespace argument makes the set take the namespace from the schema's
					// own targetNamespace. A failing file is only traced, so the set may end up
					// empty.
					schemas.Add(null, schemaFile);
				}
				catch(Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(string.Format("Failed to add the schema from file {0} with message: {1}", schemaFile, ex.Message));
				}
			}

			XmlSchemas = schemas;
		}

		/// <summary>
		/// With the default comparer, keys match through AliasDeviceType's Equals and GetHashCode.
		/// </summary>
		protected override AliasDeviceType GetKeyForItem(AliasDeviceTemplateSetting item)
		{
			return item.Type;
		}

		public void AddAliasDeviceTemplateSettingsFile(string path) 
		{
			XmlDocument xDoc = new XmlDocument();
			// A null resolver stops the document from fetching external resources such as DTDs or
			// external entities while loading.
			xDoc.XmlResolver = null;
			xDoc.Schemas = XmlSchemas;
			xDoc.Load(path);

			XmlElement root = xDoc.DocumentElement;
			
			if(root.Name != XML_ELEMENT_ROOT)
			{
				throw new FormatException(string.Format("The root element of '{0}' is not named correctly, expected: {1}, read: {2}", path, XML_ELEMENT_ROOT, root.Name));
			}

			// The FileFormatVersion attribute is required; without it the cast yields null and
			// Value throws. Version.Parse("1.0") gives 1.0, which fails the four-part comparison
			// below, so files must state all four parts.
			Version fileFormatVersion = Version.Parse(((XmlAttribute)root.Attributes.GetNamedItem("FileFormatVersion")).Value);

			if (fileFormatVersion == new Version(1, 0, 0, 0))
			{
				Load(root, fileFormatVersion);
			}
			else
			{
				throw new NotImplementedException(string.Format("Loading files with version '{0}' not implemented yet.", fileFormatVersion));
			}
		}

        private void Load(XmlElement root, Version fileFormatVersion)
        {
            foreach(XmlNode child in root.ChildNodes)
            {
                // Errors are caught per setting, so one malformed element is traced and skipped
                // while the rest of the file still loads. Root and version errors above are not
                // caught here and reach the caller.
                if(child.Name == XML_ELEMENT_SETTING)
                {
                    try
                    {
                        var setting = new AliasDeviceTemplateSetting(child, fileFormatVersion);
                        // The first element to supply a given type wins, even across files, so the
                        // order in which files are added decides which duplicate is kept.
                        if (!Contains(setting.Type))
                        {
                            Add(setting);
                        }
                        else
                        {
                            Trace.WriteLine(string.Format("Type {0} was already inserted before", setting.Type));
                        }
                    }
                    catch (Exception ex)
                    {
                        string msg = "Failed to create AliasDeviceTemplateSetting object";
                        if (null != ex && null != ex.Message)
                        {
                            msg += string.Format("with message:{0}{1}", Environment.NewLine, ex.Message);
                        }
                        System.Diagnostics.Trace.WriteLine(msg);
                    }
                }
                else
                {
            	    Trace.WriteLine(string.Format("Ignoring unexpected element '{0}'", child.Name));
                }
            }
        }

        /// <summary>
        /// Returns false both when no setting lists the target and when the query throws. On false,
        /// sources is an empty list or null. Example: if settings A and B both list T in
        /// CanConvertTo, sources is [A.Type, B.Type] in collection order and the method returns
        /// true.
        /// </summary>
        public bool TryGetConversionSources(AliasDeviceType target, out List<AliasDeviceType> sources)
        {
            sources = null;
            bool success = false;

            try
            {
                sources = (
                    from s in this
                    where
                        s.CanConvertTo.Contains(target)
                    select
                        s.Type
                    ).ToList();

                success = (0 < sources.Count);
            }
            catch
            {
                success = false;
            }

            return success;
        }
    }
}
