/*
 * Maps one Reference XML element to typed properties and writes it back. Load resets all values,
 * reads the Id attribute, then reads the child elements Path, Company, Name, Version, Id and Crc
 * in that order. It stops at the first step after which the shared ConversionMessages reports
 * failure. Write first checks that every value is set, and only then emits the element. Each
 * "Specified" property is what both the checks and callers use to tell a missing value from a
 * present one.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    #region Reference

    public class Reference : SerializationIdElement
	{
		#region Constants

		public const string XML_NAME = "Reference";

		private const string XML_ATTRIBUTE_NAME_ID = "Id";
		private const string XML_ELEMENT_NAME_PATH = "Path";
		private const string XML_ELEMENT_NAME_COMPANY = "Company";
		private const string XML_ELEMENT_NAME_NAME = "Name";
		private const string XML_ELEMENT_NAME_VERSION = "Version";
		private const string XML_ELEMENT_NAME_ID = "Id";
		private const string XML_ELEMENT_NAME_CRC = "Crc";

		#endregion

		#region Fields

		/// <summary>
		/// Null means no Crc was read or set. This lets CrcSpecified tell an absent Crc apart from
		/// a Crc of 0.
		/// </summary>
		private uint? mCrc;

		#endregion

		#region Parent-Properties

		public References References
		{
			// Yields null when the parent is not a References instance.
			get { return Parent as References; }
		}

		#endregion

		#region Properties

		public bool PathSpecified
		{
			get { return !string.IsNullOrWhiteSpace(Path); }
		}

		public string Path { get; internal set; }

		public bool CompanySpecified
		{
			get { return !string.IsNullOrWhiteSpace(Company); }
		}

		public string Company { get; internal set; }

		public bool NameSpecified
		{
			get { return !string.IsNullOrWhiteSpace(Name); }
		}

		public string Name { get; internal set; }

		public bool VersionSpecified
		{
			get { return !string.IsNullOrWhiteSpace(Version); }
		}

		public string Version { get; internal set; }

		public bool IDSpecified
		{
			// Guid.Empty counts as unset, so an Id element that failed to parse leaves IDSpecified
			// false.
			get { return (ID != Guid.Empty); }
		}

		public Guid ID { get; internal set; }

		public bool CrcSpecified
		{
			get { return (mCrc.HasValue); }
		}

		public uint Crc
		{
			// Reads as 0 while unset; check CrcSpecified to tell that apart from a real 0.
			get { return (mCrc.HasValue) ? mCrc.Value : 0; }
			internal set { mCrc = value; }
		}

		public override IEnumerable<SerializationElement> Children
		{
			// A Reference has no child serialization elements, so a new empty list is returned on
			// each call.
			get { return new List<SerializationElement>(); }
		}

		#endregion

		#region Constructors

		public Reference(References parent)
			:base(parent)
		{
			Initialize();
		}

		private void Initialize()
		{
			// Clears every value, so a second Load on the same instance keeps nothing from the
			// first.
			Id = null;
		    Path = Company = Name = Version = null;
		    ID = Guid.Empty;
		    mCrc = null;
        }

		#endregion

		#region Methods

		#region Load

		public override void Load(ConversionMessages result, XmlNode node)
		{
			// Resets before validating, so even a failed load leaves no stale values behind.
			Initialize();

			if (node == null)
				ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");

			if (result.Failed)
				return;

			LoadAttributes(result, node);

			if (result.Failed)
				return;

			LoadChildNodes(result, node);

            if (result.Failed)
                return;
		}

		private void LoadAttributes(ConversionMessages result, XmlNode node)
		{
			// GetNamedItem returns null when the attribute is absent; then Id stays null from
			// Initialize.
			XmlAttribute attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ID) as XmlAttribute;
			if (attribute != null)
				Id = attribute.Value.Trim();

			CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ID, attribute, false);

            if (result.Failed)
                return;
		}

		private void LoadChildNodes(ConversionMessages result, XmlNode node)
		{
			XmlNodeList list = node.SelectNodes(XML_ELEMENT_NAME_PATH);

			// Only the first matching child is read; the count check below runs afterwards, so a
			// value that was read stays set even if the count is rejected.
			if (list.Count > 0)
				Path = list[0].InnerText.Trim();

			CheckElementCount(result, node, XML_ELEMENT_NAME_PATH, list, 1, 1);

			if (result.Failed)
				return;

			list = node.SelectNodes(XML_ELEMENT_NAME_COMPANY);
			if (list.Count > 0)
				Company = list[0].InnerText.Trim();

			CheckElementCount(result, node, XML_ELEMENT_NAME_COMPANY, list, 1, 1);

			if (result.Failed)
				return;

			list = node.SelectNodes(XML_ELEMENT_NAME_NAME);
			if (list.Count > 0)
				Name = list[0].InnerText.Trim();

			CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, list, 1, 1);

            if (result.Failed)
                return;

            list = node.SelectNodes(XML_ELEMENT_NAME_VERSION);
			if (list.Count > 0)
			{
				Version version = null;

				string strVersion = list[0].InnerText.Trim();
				// The trimmed text is kept as the original string only if it parses as
				// System.Version. For example, "3.1.2" is stored, while "3.1.x" is reported and
				// leaves Version null.
				if (System.Version.TryParse(strVersion, out version))
					Version = strVersion;
				else
				{
					// Builds a label such as "(Reference) Version" that the parse-failure message
					// uses to locate the bad value.
					var xpath = string.Format("({0}) {1}", XML_NAME, XML_ELEMENT_NAME_VERSION);
					ImportMessages.ParsingElementValueFailed(result, xpath, strVersion, typeof(Version));
				}
			}

			CheckElementCount(result, node, XML_ELEMENT_NAME_VERSION, list, 1, 1);

			if (result.Failed)
				return;

			list = node.SelectNodes(XML_ELEMENT_NAME_ID);
			if (list.Count > 0)
			{
				Guid id = Guid.Empty;

				string strID = list[0].InnerText.Trim();
				// On a parse failure ID stays Guid.Empty, so Write later also reports it as
				// missing.
				if (Guid.TryParse(strID, out id))
					ID = id;
				else
				{
					var xpath = string.Format("({0}) {1}", XML_NAME, XML_ELEMENT_NAME_ID);
					ImportMessages.ParsingElementValueFailed(result, xpath, strID, typeof(Guid));
				}
			}

			CheckElementCount(result, node, XML_ELEMENT_NAME_ID, list, 1, 1);

			if (result.Failed)
				return;

			list = node.SelectNodes(XML_ELEMENT_NAME_CRC);
			if (list.Count > 0)
			{
				uint crc = 0;

				string strCrc = list[0].InnerText.Trim();
				// uint.TryParse rejects negative values, values above 4294967295 and hex text, so
				// for example "-1" is reported and mCrc stays null.
				if (uint.TryParse(strCrc, out crc))
					Crc = crc;
				else
				{
					var xpath = string.Format("({0}) {1}", XML_NAME, XML_ELEMENT_NAME_CRC);
					ImportMessages.ParsingElementValueFailed(result, xpath, strCrc, typeof(uint));
				}
			}

			CheckElementCount(result, node, XML_ELEMENT_NAME_CRC, list, 1, 1);

            if (result.Failed)
                return;
		}

		#endregion

		#region Write

		public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
		{
			// Versions below 0.30 are reported, but validation still goes on so that all problems
			// are collected together.
			if (version < new Version(0, 30))
				ExportMessages.NotSupportedVersionNumber(result, this, version);

			// Every missing value is reported before the single failure check below, so one call
			// lists all the gaps.
			if (!IdSpecified)
				ExportMessages.MissingNonOptionalSetting(result, this, "Id");
			if (!PathSpecified)
				ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_PATH);
			if (!CompanySpecified)
				ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_COMPANY);
			if (!NameSpecified)
				ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_NAME);
			if (!VersionSpecified)
				ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_VERSION);
			if (!IDSpecified)
				ExportMessages.MissingNonOptionalSetting(result, this, "Reference Id");
			if (!CrcSpecified)
				ExportMessages.MissingNonOptionalSetting(result, this, "Cr");

            if (result.Failed)
                return;

			// The output has the same layout that LoadAttributes and LoadChildNodes read.
			writer.WriteStartElement(XML_NAME);
			writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ID, Id);
			writer.WriteElementString(XML_ELEMENT_NAME_PATH, Path);
			writer.WriteElementString(XML_ELEMENT_NAME_COMPANY, Company);
			writer.WriteElementString(XML_ELEMENT_NAME_NAME, Name);
			writer.WriteElementString(XML_ELEMENT_NAME_VERSION, Version);
			// XmlConvert gives culture-independent text, so the Guid and Crc values written here
			// parse again on Load.
			writer.WriteElementString(XML_ELEMENT_NAME_ID, XmlConvert.ToString(ID));
			writer.WriteElementString(XML_ELEMENT_NAME_CRC, XmlConvert.ToString(Crc));
			writer.WriteEndElement();
		}

		#endregion

		#endregion
	}
	#endregion
}
