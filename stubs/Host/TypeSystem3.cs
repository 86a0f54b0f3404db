// Stand-in for the automation host's type system as the safety project's type system (part 003,
// TypeSystem) reaches it: a data type found by GUID is a full type instance that exports its XML.
// The host holds no types hidden behind others. Written from the callers of part 002's interfaces.
using System;
using System.Xml;
using TCatSysManagerLib;

namespace Host
{
    public partial class TypeSystem : ITcTypeSystem3
    {
        public ITcTypeInstance2 CreateTemporaryDataType(string xml) { return TypeInstance.FromXml(xml); }

        public bool CreateAlignedDataType(string xml, int alignmentSizeInBytes, out ITcTypeInstance2 pipType, out string pErrorMessage)
        {
            pipType = (ITcTypeInstance2)CreateType(xml);
            pErrorMessage = null;
            return true;
        }

        /// <summary>Creates each DataType of a TMC file; the number created.</summary>
        public int ImportDataTypesFromTmcFile(string filePath, out string pErrorMessage)
        {
            var doc = new XmlDocument();
            doc.Load(filePath);
            XmlNodeList dataTypes = doc.SelectNodes("//DataTypes/DataType");
            foreach (XmlNode dataType in dataTypes)
                CreateType(dataType.OuterXml);
            pErrorMessage = null;
            return dataTypes.Count;
        }

        public ITcEnumTypeGuid QueryHiddenThroughTypes(Guid Guid) { return new NoHiddenTypes(); }

        private class NoHiddenTypes : ITcEnumTypeGuid
        {
            public void Next(uint celt, out Guid rgVar, out uint pCeltFetched)
            {
                rgVar = Guid.Empty;
                pCeltFetched = 0;
            }
        }
    }

    public partial class TypeInstance : ITcTypeInstance8
    {
        internal static TypeInstance FromXml(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement name = (XmlElement)doc.SelectSingleNode("//Name");
            return new TypeInstance(name.InnerText, name.HasAttribute("GUID") ? new Guid(name.GetAttribute("GUID")) : Guid.NewGuid(), xml);
        }

        public string ExportXml(bool bRecursive = true) { return Xml; }

        public string CDeclaration { get { return Name; } }

        public int ChildItemCount { get { return Document().SelectNodes("//DataType[1]/SubItem").Count; } }

        /// <summary>The type's BitSize in bytes (rounded up).</summary>
        public uint ByteSize
        {
            get
            {
                XmlNode bitSize = Document().SelectSingleNode("//DataType[1]/BitSize");
                return bitSize == null ? 0 : (uint.Parse(bitSize.InnerText) + 7) / 8;
            }
        }

        private XmlDocument Document()
        {
            var doc = new XmlDocument();
            doc.LoadXml(Xml);
            return doc;
        }
    }
}
