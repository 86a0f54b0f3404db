/*
 * Serves as the base for data types that can be rendered as XML type declarations or C
 * declarations for a chosen conversion target. Each GetX method has a paired CanGetX query: the
 * base answers false and the getter throws NotImplementedException, so callers check CanGetX first
 * and subclasses override both together. The protected helpers write XML through an XmlWriter.
 * StartXmlDataType opens a DataType element that EndXmlDataType must close, and AddXmlSubItem and
 * AddXmlArray write children in between. Overloads given only a type name or only a GUID look up
 * the other in a TcTypeDictionary.
 */
using System;
using System.Text;
using System.Xml;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling
{
    public abstract class DataType
    {
        const string XML_ATTR_GUID = "GUID";
        const string XML_ELEM_BITOFFS = "BitOffs";
        const string XML_ELEM_BITSIZE = "BitSize";
        const string XML_ELEM_DATATYPE = "DataType";
        const string XML_ELEM_NAME = "Name";
        const string XML_ELEM_SUBITEM = "SubItem";
        const string XML_ELEM_TYPE = "Type";

        const string XML_ELEM_BASETYPE = "BaseType";
        const string XML_ELEM_ARRAYINFO = "ArrayInfo";
        const string XML_ELEM_LBOUND = "LBound";
        const string XML_ELEM_ELEMENTS = "Elements";

        public abstract object Object { get; }

        protected XmlWriterSettings XmlWriterSettings { get; private set; }

        /// <summary>
        /// Fragment conformance lets a writer emit several top-level elements, such as consecutive
        /// SubItem elements, without a single root element; the settings are exposed to subclasses
        /// through XmlWriterSettings.
        /// </summary>
        protected DataType()
        {
            // Destination is xml fragment
            var xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.Encoding = Encoding.UTF8;
            xmlWriterSettings.ConformanceLevel = ConformanceLevel.Fragment;

            XmlWriterSettings = xmlWriterSettings;
        }

        public virtual bool CanGetBitSize(DataTypeConversionTarget target)
        {
            return false;
        }

        public virtual uint GetBitSize(DataTypeConversionTarget target)
        {
            // The message carries the target's name, so the exception shows which conversion
            // target has no implementation.
            throw new NotImplementedException(target.ToString());
        }

        public virtual bool CanGetXmlName(DataTypeConversionTarget target)
        {
            return false;
        }

        public virtual string GetXmlName(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            throw new NotImplementedException(target.ToString());
        }

        public virtual bool CanGetXmlDecl(DataTypeConversionTarget target)
        {
            return false;
        }

        public virtual string GetXmlDecl(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            throw new NotImplementedException(target.ToString());
        }

        public virtual bool CanGetCName(DataTypeConversionTarget target)
        {
            return false;
        }

        public virtual string GetCName(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            throw new NotImplementedException(target.ToString());
        }

        public virtual bool CanGetCDecl(DataTypeConversionTarget target)
        {
            return false;
        }

        public virtual string GetCDecl(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            throw new NotImplementedException(target.ToString());
        }

        protected void StartXmlDataType(XmlWriter xmlWriter, string name)
        {
            StartXmlDataType(xmlWriter, name, null);
        }

        /// <summary>
        /// Leaves the DataType element open so that children can be appended. BitSize is written
        /// only when bitSize has a value, e.g. 16 gives &lt;BitSize&gt;16&lt;/BitSize&gt; right
        /// after Name.
        /// </summary>
        protected void StartXmlDataType(XmlWriter xmlWriter, string name, int? bitSize)
        {
            xmlWriter.WriteStartElement(XML_ELEM_DATATYPE);
            xmlWriter.WriteElementString(XML_ELEM_NAME, name);
            if (bitSize.HasValue) xmlWriter.WriteElementString(XML_ELEM_BITSIZE, XmlConvert.ToString(bitSize.Value));
        }

        protected void EndXmlDataType(XmlWriter xmlWriter)
        {
            xmlWriter.WriteEndElement();
        }

        protected void AddXmlSubItem(XmlWriter xmlWriter, string name, string dataTypeName, TcTypeDictionary tcTypeDictionary)
        {
            Guid dataTypeGuid = Guid.Empty;
            // The boolean result is ignored. When the name is unknown or shared by several GUIDs,
            // dataTypeGuid stays Guid.Empty and the sub-item is still written with it.
            tcTypeDictionary.GetTypeGuid(dataTypeName, ref dataTypeGuid);
            AddXmlSubItem(xmlWriter, name, dataTypeName, dataTypeGuid);
        }

        protected void AddXmlSubItem(XmlWriter xmlWriter, string name, Guid dataTypeGuid, TcTypeDictionary tcTypeDictionary)
        {
            string dataTypeName = string.Empty;
            // An unknown GUID leaves dataTypeName empty, so the Type element then carries the GUID
            // attribute and no text.
            tcTypeDictionary.GetTypeName(dataTypeGuid, out dataTypeName);
            AddXmlSubItem(xmlWriter, name, dataTypeName, dataTypeGuid);
        }

        protected void AddXmlSubItem(XmlWriter xmlWriter, string name, string dataTypeName, Guid dataTypeGuid)
        {
            AddXmlSubItem(xmlWriter, name, dataTypeName, dataTypeGuid, null, null);
        }

        protected void AddXmlSubItem(XmlWriter xmlWriter, string name, string dataTypeName, TcTypeDictionary tcTypeDictionary, int? bitSize, int? bitOffs)
        {
            Guid dataTypeGuid = Guid.Empty;
            tcTypeDictionary.GetTypeGuid(dataTypeName, ref dataTypeGuid);
            AddXmlSubItem(xmlWriter, name, dataTypeName, dataTypeGuid, bitSize, bitOffs);
        }

        protected void AddXmlSubItem(XmlWriter xmlWriter, string name, Guid dataTypeGuid, TcTypeDictionary tcTypeDictionary, int? bitSize, int? bitOffs)
        {
            string dataTypeName = string.Empty;
            tcTypeDictionary.GetTypeName(dataTypeGuid, out dataTypeName);
            AddXmlSubItem(xmlWriter, name, dataTypeName, dataTypeGuid, bitSize, bitOffs);
        }

        /// <summary>
        /// Writes SubItem containing, in this order, Name, then Type (the GUID as an attribute and
        /// the type name as text), then the optional BitSize and BitOffs. Unlike AddXmlArray, this
        /// method writes the GUID attribute even when it is Guid.Empty.
        /// </summary>
        protected void AddXmlSubItem(XmlWriter xmlWriter, string name, string dataTypeName, Guid dataTypeGuid, int? bitSize, int? bitOffs)
        {
            xmlWriter.WriteStartElement(XML_ELEM_SUBITEM);
            xmlWriter.WriteElementString(XML_ELEM_NAME, name);
            xmlWriter.WriteStartElement(XML_ELEM_TYPE);
            xmlWriter.WriteAttributeString(XML_ATTR_GUID, XmlConvert.ToString(dataTypeGuid));
            // According to "TC_TypeFormat.doc" file layout must be followed and name must be a string content.
            xmlWriter.WriteString(dataTypeName);
            xmlWriter.WriteEndElement();
            if (bitSize.HasValue) xmlWriter.WriteElementString(XML_ELEM_BITSIZE, XmlConvert.ToString(bitSize.Value));
            if (bitOffs.HasValue) xmlWriter.WriteElementString(XML_ELEM_BITOFFS, XmlConvert.ToString(bitOffs.Value));
            xmlWriter.WriteEndElement();
        }

        protected void AddXmlArray(XmlWriter xmlWriter, string dataTypeName, TcTypeDictionary tcTypeDictionary, int lowerBound, int elementCount)
        {
            Guid dataTypeGuid = Guid.Empty;
            tcTypeDictionary.GetTypeGuid(dataTypeName, ref dataTypeGuid);
            AddXmlArray(xmlWriter, dataTypeName, dataTypeGuid, lowerBound, elementCount);
        }

        protected void AddXmlArray(XmlWriter xmlWriter, Guid dataTypeGuid, TcTypeDictionary tcTypeDictionary, int lowerBound, int elementCount)
        {
            string dataTypeName = string.Empty;
            tcTypeDictionary.GetTypeName(dataTypeGuid, out dataTypeName);
            AddXmlArray(xmlWriter, dataTypeName, dataTypeGuid, lowerBound, elementCount);
        }

        protected void AddXmlArray(XmlWriter xmlWriter, string dataTypeName, Guid dataTypeGuid, int lowerBound, int elementCount)
        {
            xmlWriter.WriteStartElement(XML_ELEM_BASETYPE);
            // The GUID attribute is left out for Guid.Empty, which the name-based overload passes
            // when the dictionary lookup fails or is ambiguous.
            if(!Guid.Empty.Equals(dataTypeGuid)) xmlWriter.WriteAttributeString(XML_ATTR_GUID, XmlConvert.ToString(dataTypeGuid));
            // According to "TC_TypeFormat.doc" file layout must be followed and name must be a string content.
            xmlWriter.WriteString(dataTypeName);
            xmlWriter.WriteEndElement();

            // BaseType and ArrayInfo are written as siblings inside whatever element is currently
            // open on the writer. For example, lowerBound 0 and elementCount 8 give
            // <LBound>0</LBound><Elements>8</Elements>.
            xmlWriter.WriteStartElement(XML_ELEM_ARRAYINFO);
            xmlWriter.WriteElementString(XML_ELEM_LBOUND, XmlConvert.ToString(lowerBound));
            xmlWriter.WriteElementString(XML_ELEM_ELEMENTS, XmlConvert.ToString(elementCount));
            xmlWriter.WriteEndElement();
        }
    }
}
