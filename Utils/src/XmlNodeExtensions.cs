/*
 * Builds an XPath-like string for a node by walking up through its parents and adding one step per
 * level. Elements get their local name, plus a one-based index only when siblings share the same
 * name. Attributes get @name under their owner element. Other nodes get node()[n] by position
 * among all children. Documents and fragments end the walk with an empty string, so every path
 * starts with "/".
 */
using System;
using System.Xml;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities
{
    public static class XmlNodeExtensions
    {
        /// <summary>
        /// Tracks the XmlNode by XPath. PathPart indicies are one-index based.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static string GetXPath(this XmlNode node)
        {
            if (node == null)
            {
                return string.Empty;
            }

            XmlNodeType nodeType = node.NodeType;

            switch (nodeType)
            {
                case XmlNodeType.Element:
                    // The cast selects the element overload, which counts only same-named sibling
                    // elements. Other node types use the overload below, which counts all
                    // children.
                    int index = GetXPathIndex(node as XmlElement);
                    string localName = node.LocalName;
                    // An index of 0 means the element has no parent or is the only sibling with
                    // its name, so no [n] is added. For <r><a/><b/><a/></r> the last a gives
                    // "/r/a[2]".
                    if (index > 0)
                    {
                        localName += $"[{index}]";
                    }
                    return $"{GetXPath(node.ParentNode)}/{localName}";
                case XmlNodeType.Attribute:
                    string pathPart = $"@{node.LocalName}";
                    // OwnerElement is used because, in the DOM, an attribute is not a child of its
                    // element.
                    return $"{GetXPath(((XmlAttribute)node).OwnerElement)}/{pathPart}";
                case XmlNodeType.Document:
                case XmlNodeType.DocumentFragment:
                    return string.Empty;
                default:
                    int position = GetXPathIndex(node);
                    return $"{GetXPath(node.ParentNode)}/node()[{position}]";
            }
        }

        private static int GetXPathIndex(XmlElement element)
        {
            int index = 0;
            XmlNode parentNode = element.ParentNode;

            if (parentNode == null)
            {
                return index;
            }

            // SelectNodes compares name() with the qualified name relative to the parent,
            // so it finds only child elements with that name.
            XmlNodeList parentsChildren = parentNode.SelectNodes($"*[name()='{element.Name}']");

            // A single match is the element itself, so no index is needed.
            if (parentsChildren.Count == 1 && parentsChildren[0] == element)
            {
                return index;
            }

            if (parentsChildren.Count == 1 && parentsChildren[0] != element)
            {
                throw new Exception(
                    "'element' is somehow not a children of its own parent.");
            }

            foreach (XmlNode child in parentsChildren)
            {
                if (child is XmlElement)
                {
                    index++;

                    if (child == element)
                    {
                        return index;
                    }
                }
            }

            throw new Exception("'element' is somehow not a children of its own parent.");
        }

        private static int GetXPathIndex(XmlNode node)
        {
            int index = 0;
            XmlNode parentNode = node.ParentNode;

            if (parentNode == null)
            {
                return index;
            }

            // Position counts every child node, text and comments included. A text node that is
            // the second child of r gives "/r/node()[2]".
            foreach (XmlNode child in parentNode.ChildNodes)
            {
                index++;

                if (node == child)
                {
                    return index;
                }
            }

            throw new Exception("'element' is somehow not a children of its own parent.");
        }
    }
}
