/*
 * Compares two XML node trees for equal content, recursing through IsEqual and calling
 * AreAttributesEqual for each element's attributes. Leading and trailing spaces in text and
 * comment values are ignored, SignificantWhitespace nodes are skipped, and attribute order does
 * not matter. CDATA and processing instructions must match exactly. For documents only the root
 * elements are compared. When both nodes share a type outside the handled set, IsEqual throws
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities
{
    /// <summary>
    /// Used to compare XML documents and their content.
    /// </summary>
    public static class XmlNodeEqualityTester
    {
        /// <summary>
        /// Test if the XmlNodes match.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>Returns true if the Xml content is equal.</returns>
        public static bool IsEqual(XmlNode a, XmlNode b)
        {
            // Two nulls count as equal, which also ends the comparison when skipping whitespace
            // runs past the last sibling on both sides.
            if (a == null && b == null)
            {
                return true;
            }

            if (a == null || b == null)
            {
                return false;
            }

            // Ignore SignificantWhitespace nodes.
            // They are irrelevant for content and occur inconsistently.
            if (a.NodeType == XmlNodeType.SignificantWhitespace)
            {
                // A SignificantWhitespace node is replaced by its next sibling and the comparison
                // repeats. When both nodes are whitespace, a is skipped first and b on the
                // following call. A whitespace node with no next sibling is compared as null.
                return IsEqual(a.NextSibling, b);
            }
            else if (b.NodeType == XmlNodeType.SignificantWhitespace)
            {
                return IsEqual(a, b.NextSibling);
            }

            if (a.NodeType != b.NodeType)
            {
                return false;
            }

            switch (a.NodeType)
            {
                case XmlNodeType.Text:
                    {
                        // Text does not take spaces into account.
                        string valueA = ((XmlText)a).Value;
                        string valueB = ((XmlText)b).Value;

                        // Trim removes only leading and trailing white space, so "  a b " equals
                        // "a b" but not "ab".
                        string trimmedValueA = valueA.Trim();
                        string trimmedValueB = valueB.Trim();

                        return trimmedValueA == trimmedValueB;
                    }
                case XmlNodeType.Element:
                    {
                        XmlElement elementA = (XmlElement)a;
                        XmlElement elementB = (XmlElement)b;

                        // Name is the qualified name, so the same element written with different
                        // prefixes compares unequal.
                        if (elementA.Name != elementB.Name)
                        {
                            return false;
                        }

                        if (!AreAttributesEqual(elementA, elementB))
                        {
                            return false;
                        }

                        // This check runs before any whitespace is skipped, so an element whose
                        // only child is a SignificantWhitespace node differs from an empty
                        // element.
                        if (elementA.HasChildNodes != elementB.HasChildNodes)
                        {
                            return false;
                        }

                        XmlNode childA = elementA.FirstChild;
                        XmlNode childB = elementB.FirstChild;

                        // Children are compared pairwise in document order after
                        // SignificantWhitespace is skipped on both sides. The loop exits as soon
                        // as either list runs out.
                        while (childA != null || childB != null)
                        {
                            // Jump over all SignificantWhitespace nodes.
                            while (childA != null && childA.NodeType == XmlNodeType.SignificantWhitespace)
                            {
                                childA = childA.NextSibling;
                            }

                            while (childB != null && childB.NodeType == XmlNodeType.SignificantWhitespace)
                            {
                                childB = childB.NextSibling;
                            }

                            if (childA == null || childB == null)
                            {
                                break;
                            }

                            if (!IsEqual(childA, childB))
                            {
                                return false;
                            }

                            childA = childA.NextSibling;
                            childB = childB.NextSibling;
                        }

                        // A non-whitespace child left over on one side means the two child lists
                        // differ in length.
                        if (childA != null || childB != null)
                        {
                            return false;
                        }

                        return true;
                    }
                case XmlNodeType.Document:
                    {
                        // Only the root elements are compared, so XML declarations, document types
                        // and comments outside the root do not affect the result.
                        return IsEqual(((XmlDocument)a).DocumentElement, ((XmlDocument)b).DocumentElement);
                    }
                case XmlNodeType.Comment:
                    {
                        // Comment content does not take spaces into account.
                        string commentValueA = ((XmlComment)a).Value;
                        string commentValueB = ((XmlComment)b).Value;

                        string trimmedCommentValueA = commentValueA.Trim();
                        string trimmedCommentValueB = commentValueB.Trim();

                        return trimmedCommentValueA == trimmedCommentValueB;
                    }
                case XmlNodeType.ProcessingInstruction:
                    {
                        XmlProcessingInstruction processingInstructionA = (XmlProcessingInstruction)a;
                        XmlProcessingInstruction processingInstructionB = (XmlProcessingInstruction)b;

                        if (processingInstructionA.Target != processingInstructionB.Target)
                        {
                            return false;
                        }

                        if (processingInstructionA.Data != processingInstructionB.Data)
                        {
                            return false;
                        }

                        return true;
                    }
                case XmlNodeType.CDATA:
                    {
                        string cdataValueA = ((XmlCDataSection)a).Value;
                        string cdataValueB = ((XmlCDataSection)b).Value;

                        // Unlike text, CDATA is compared exactly, with spaces included.
                        return cdataValueA == cdataValueB;
                    }
                default:
                    // Reached only when both nodes share an unhandled type, because differing
                    // types have already returned false.
                    throw new NotImplementedException(a.NodeType.ToString());
            }
        }

        /// <summary>
        /// Compares the XmlAttributes of two XmlElements.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>Returns true if the Xml content is equal.</returns>
        public static bool AreAttributesEqual(XmlElement a, XmlElement b)
        {
            if (a == null)
            {
                throw new ArgumentNullException("a");
            }

            if (b == null)
            {
                throw new ArgumentNullException("b");
            }

            // This check and the count check below are quick rejects. The equal counts also let
            // the intersection decide whether the two attribute sets are equal.
            if (a.HasAttributes != b.HasAttributes)
            {
                return false;
            }

            if (a.Attributes.Count != b.Attributes.Count)
            {
                return false;
            }

            Dictionary<string, string> attributesA = new Dictionary<string, string>();
            Dictionary<string, string> attributesB = new Dictionary<string, string>();

            foreach (XmlAttribute attributeXmlA in a.Attributes)
            {
                // Keys are the qualified attribute names, so xmlns declarations are compared as
                // attributes too.
                attributesA.Add(attributeXmlA.Name, attributeXmlA.Value);
            }

            foreach (XmlAttribute attributeXmlB in b.Attributes)
            {
                attributesB.Add(attributeXmlB.Name, attributeXmlB.Value);
            }

            // Intersect compares whole name-value pairs, so a pair counts only when both the name
            // and the value match. With x="1" y="2" against y="2" x="1", the count is 2, which
            // equals the size of attributesA, so order is ignored. With x="1" against x="2", the
            // count is 0.
            int matchingAttributesCount = attributesA.Intersect(attributesB).Count();

            if (matchingAttributesCount != attributesA.Count)
            {
                return false;
            }

            return true;
        }
    }
}
