using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using StringUtils = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System.Diagnostics;
using System.Collections.ObjectModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
	[DebuggerDisplay("Type = ({Type.Type} | {Type.SubType} | {Type.VendorId}), Suppress = {SuppressTemplateGeneration}, CanConvertTo.Count = {CanConvertTo.Count}")]
	public class AliasDeviceTemplateSetting
	{
		const string XML_ATTRIBUTE_TYPE						= "Type";
		const string XML_ATTRIBUTE_SUBTYPE					= "SubType";
		const string XML_ATTRIBUTE_VENDORID					= "VendorId";
		const string XML_ATTRIBUTE_SUPPRESSTEMPLATEGENERATION	= "SuppressTemplateGeneration";

		const string XML_ELEMENT_VSDIRSETTING = "VsDirSetting";
		const string XML_ELEMENT_CANCONVERTTO = "CanConvertTo";

		/// <summary>
		/// Filled only in the constructor. CanConvertTo wraps it lazily in a read-only view over
		/// this same list.
		/// </summary>
		private List<AliasDeviceType> mCanConvertTo;

		public AliasDeviceType Type { get; private set; }
		public bool SuppressTemplateGeneration { get; private set; }
		public VsDirSetting VsDirSetting { get; private set; }

        private ReadOnlyCollection<AliasDeviceType> mCanConvertToReadOnly;
        public ReadOnlyCollection<AliasDeviceType> CanConvertTo 
        {
            get
            {
                if(null == mCanConvertToReadOnly)
                {
                    mCanConvertToReadOnly = new ReadOnlyCollection<AliasDeviceType>(mCanConvertTo);
                }

                return mCanConvertToReadOnly;
            }
        }
        
		public AliasDeviceTemplateSetting(XmlNode node, Version fileFormatVersion)
		{
			if(fileFormatVersion != new Version(1, 0, 0, 0))
			{
				throw new NotImplementedException(string.Format("Creating AliasDeviceTemplateSetting object loaded from file with FileFormatVersion='{0}' is not implemented yet", fileFormatVersion));
			}

			Type = GetAliasDeviceType(node, fileFormatVersion);

			// A missing attribute, or a value that TryParseBool rejects, leaves the flag false
			// instead of failing the whole setting.
			SuppressTemplateGeneration = false;
			bool suppress = false;
			XmlAttribute suppressAttr = node.Attributes.GetNamedItem(XML_ATTRIBUTE_SUPPRESSTEMPLATEGENERATION) as XmlAttribute;
			if(null != suppressAttr && StringUtils.StringParsing.TryParseBool(suppressAttr.Value, out suppress))
			{
				SuppressTemplateGeneration = suppress;
			}

			mCanConvertTo = new List<AliasDeviceType>();

			foreach(XmlNode child in node.ChildNodes)
			{
				switch(child.Name)
				{
					// If several VsDirSetting children appear, the last one wins. If none appear,
					// VsDirSetting stays null.
					case XML_ELEMENT_VSDIRSETTING:
						VsDirSetting = new VsDirSetting(child, fileFormatVersion);
						break;
						
					// A CanConvertTo child carries the same three attributes as the setting
					// element itself and goes through the same parser. Duplicate targets are kept.
					case XML_ELEMENT_CANCONVERTTO:
						AliasDeviceType convertibleTo = GetAliasDeviceType(child, fileFormatVersion);
						mCanConvertTo.Add(convertibleTo);
						break;

					// Non-element children such as comments also reach this branch and are traced
					// under their node names, for example "#comment".
					default:
						Trace.WriteLine(string.Format("Ignoring unexpected element '{0}'", child.Name));
						break;
				}
			}
		}

		private AliasDeviceType GetAliasDeviceType(XmlNode node, Version fileFormatVersion)
		{
			if(fileFormatVersion != new Version(1, 0, 0, 0))
			{
				throw new NotImplementedException(string.Format("Extracting AliasDeviceType from node loaded from file with FileFormatVersion='{0}' is not implemented yet", fileFormatVersion));
			}

			int subType = 0;
			uint vendorId = 0;
			// All three attributes are required. A missing one yields null and a
			// NullReferenceException on Value. Enum.Parse is case-sensitive and also accepts
			// numeric text, and int.Parse and uint.Parse use the current culture.
			XmlAttribute attr = node.Attributes.GetNamedItem(XML_ATTRIBUTE_TYPE) as XmlAttribute;
			AliasDeviceTypeEnum type = (AliasDeviceTypeEnum)Enum.Parse(typeof(AliasDeviceTypeEnum), attr.Value);

			attr = node.Attributes.GetNamedItem(XML_ATTRIBUTE_SUBTYPE) as XmlAttribute;
			subType = int.Parse(attr.Value);

			attr = node.Attributes.GetNamedItem(XML_ATTRIBUTE_VENDORID) as XmlAttribute;
			vendorId = uint.Parse(attr.Value);

			return new AliasDeviceType(type, subType, vendorId);
		}
	}
}
