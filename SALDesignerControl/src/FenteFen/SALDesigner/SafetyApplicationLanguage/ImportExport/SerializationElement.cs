/*
 * Base types and shared checks for elements of a tree that is read from and written to XML. Each
 * element keeps a link to its Parent and lists its Children, and subclasses do the actual Load and
 * Write. The static Check helpers turn missing or extra attributes and elements into error
 * messages through ImportMessages, keyed by an XPath built from the node being checked.
 * FindSuccessorRefId walks the Children tree to find an element by its Id.
 */
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport
{
    using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists;

    public abstract class SerializationElement
    {
        public SerializationElement Parent
        {
            get;
            internal set;
        }
        public abstract IEnumerable<SerializationElement> Children
        {
            get;
        }

        protected SerializationElement(SerializationElement parent)
        {
            Parent = parent;
        }
        public abstract void Load(ConversionMessages result, XmlNode node);
        public abstract void Write(ConversionMessages result, XmlTextWriter writer, System.Version version);
        protected static void CheckAttributeCount(ConversionMessages result, XmlNode where, string attributeName, XmlAttribute attribute, bool isOptional)
        {
            string path = string.Format("{0}/@{1}", where.GetXPath(), attributeName);
            if (attribute == null && (!isOptional))
            {
                ImportMessages.MissingNonOptionalAttribute(result, path);
            }
        }
        /// <summary>
        /// A minCount of 0 never reports anything. With minCount 1 and no nodes the error is a
        /// missing element. With minCount 2 and one node it is "not often enough".
        /// </summary>
        protected static void CheckElementCount(ConversionMessages result, XmlNode where, string elementName, XmlNodeList nodes, int minCount)
        {
            string path = string.Format("{0}/{1}", where.GetXPath(), elementName);
            if (nodes.Count < minCount)
            {
                if (minCount == 1)
                {
                    ImportMessages.MissingNonOptionalElement(result, path);
                }
                else
                {
                    ImportMessages.ElementsSpecifiedNotOftenEnough(result, path);
                }
            }
        }
        /// <summary>
        /// Runs the minimum check first and then the maximum check. For example, 2 nodes with
        /// maxCount 1 report an element that is already specified, and 3 nodes with maxCount 2
        /// report too many. When minCount is not above maxCount, at most one of the two fires.
        /// </summary>
        protected static void CheckElementCount(ConversionMessages result, XmlNode where, string elementName, XmlNodeList nodes, int minCount, int maxCount)
        {
            CheckElementCount(result, where, elementName, nodes, minCount);
            string path = string.Format("{0}/{1}", where.GetXPath(), elementName);
            if (nodes.Count > maxCount)
            {
                if (maxCount == 1)
                {
                    ImportMessages.AlreadySpecifiedElement(result, path);
                }
                else
                {
                    ImportMessages.ElementsSpecifiedTooOften(result, path);
                }
            }
        }
        /// <summary>
        /// Depth-first, pre-order search of the descendants only, since the element's own Id is
        /// never compared. The first match in Children order wins. An element whose Id is null or
        /// empty never matches, even when refId is empty.
        /// </summary>
        protected SerializationIdElement FindSuccessorRefId(string refId)
        {
            foreach (SerializationElement serializationElement in Children)
            {
                SerializationIdElement result = null;
                SerializationIdElement serializationIdElement = serializationElement as SerializationIdElement;
                if ((serializationIdElement != null) && (serializationIdElement.IdSpecified) && (serializationIdElement.Id == refId))
                {
                    result = serializationIdElement;
                    return result;
                }
                result = serializationElement.FindSuccessorRefId(refId);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }
    }
    public abstract class SerializationIdElement : SerializationElement
    {
        /// <summary>
        /// True for any non-empty Id, including one made only of whitespace.
        /// </summary>
        public bool IdSpecified
        {
            get
            {
                return !string.IsNullOrEmpty(Id);
            }
        }
        public string Id
        {
            get;
            internal set;
        }
        protected SerializationIdElement(SerializationElement parent) : base(parent)
        {
        }
    }
    /// <summary>
    /// Each helper formats a resource string with the given path. It then adds an Error message
    /// under that same path to result, which may make result.Failed true for the caller's later
    /// checks.
    /// </summary>
    public static class ImportMessages
    {
        public static void AlreadySpecifiedElement(ConversionMessages result, string elementName)
        {
            string message = string.Format(Resources.SerializationElement_AlreadySpecifiedElement, elementName);
            result.AddMessage(ConversionMessageKind.Error, elementName, message);
        }
        public static void MissingNonOptionalAttribute(ConversionMessages result, string attributeName)
        {
            string message = string.Format(Resources.SerializationElement_MissingNonOptionalAttribute, attributeName);
            result.AddMessage(ConversionMessageKind.Error, attributeName, message);
        }
        public static void MissingNonOptionalElement(ConversionMessages result, string elementName)
        {
            string message = string.Format(Resources.GeneralString_MissingNonOptionalElement, elementName);
            result.AddMessage(ConversionMessageKind.Error, elementName, message);
        }
        public static void ElementsSpecifiedNotOftenEnough(ConversionMessages result, string elementName)
        {
            string message = string.Format(Resources.SerializationElement_ElementsSpecifiedNotOftenEnough, elementName);
            result.AddMessage(ConversionMessageKind.Error, elementName, message);
        }
        public static void ElementsSpecifiedTooOften(ConversionMessages result, string elementName)
        {
            string message = string.Format(Resources.SerializationElement_ElementsSpecifiedTooOften, elementName);
            result.AddMessage(ConversionMessageKind.Error, elementName, message);
        }
    }
}
