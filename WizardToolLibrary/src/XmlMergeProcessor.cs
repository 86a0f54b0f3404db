/*
 * Merges one XML document into another in memory. The source root's child elements are walked
 * recursively, and each is either merged into a matching target element or deep-copied and
 * appended, while source text replaces target text only when overwrite is set. Which same-named
 * target element matches is decided by distinction rules, added by subclasses, that compare an
 * attribute or a child element's text. Nothing in this class saves the changed target document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace WizardToolLibrary
{
    /// <summary>
    /// This class can be used to merge two XML files or XML documents.
    /// The merge is done in place, this means the target will contain
    /// the modified version after processing.
    /// </summary>
    public class XmlMergeProcessor
    {
        /// <summary>
        /// Indicates if element already defined in the target
        /// have to overwritten by the source.
        /// </summary>
        private bool _overwrite;

        /// <summary>
        /// List of distinction rules defined for this instance.
        /// </summary>
        private List<DistinctionRule> _distinctionRules;

        /// <summary>
        /// The document containing the files that have to be modified.
        /// </summary>
        protected XmlDocument _targetDoc;

        /// <summary>
        /// The document containing the source for the merge.
        /// </summary>
        protected XmlDocument _sourceDoc;

        /// <summary>
        /// The root element of the target document.
        /// </summary>
        protected XmlElement _targetRoot;

        /// <summary>
        /// The root element of the source document.
        /// </summary>
        protected XmlElement _sourceRoot;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlMergeProcessor"/> class.
        /// </summary>
        /// <param name="targetFile">The file that has to be modified.</param>
        /// <param name="sourceFile">The file containing the source for the merge.</param>
        public XmlMergeProcessor(string targetFile, string sourceFile, bool overwrite)
        {
            XmlDocument target = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities referenced by the
            // file.
            target.XmlResolver = null;
            target.Load(targetFile);

            XmlDocument source = new XmlDocument();
            source.XmlResolver = null;
            source.Load(sourceFile);

            Init(target, source, overwrite);
        }

        public XmlMergeProcessor(XmlDocument targetDoc, XmlDocument sourceDoc, bool overwrite)
        {
            Init(targetDoc, sourceDoc, overwrite);
        }

        #region Properties
        public bool IsOverwrite
        {
            get
            {
                return _overwrite;
            }
        }
        #endregion

        #region Virtual Method Implementations

        public virtual void Merge()
        {
            // Merge root elements
            MergeAttributes(_targetRoot, _sourceRoot);
            // Children are merged starting at the roots; Init has already checked that both roots
            // have the same name.
            MergeChildElements(_targetRoot, _sourceRoot);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Rules are tried in the order added, and the first that reports a match decides.
        /// </summary>
        protected void AddDistinctionRule(DistinctionElement element, string name)
        {
            _distinctionRules.Add(new DistinctionRule(element, name));
        }

        protected void MergeAttributes(XmlElement targetElement, XmlElement sourceElement)
        {
        }

        protected void MergeChildElements(XmlElement targetElement, XmlElement sourceElement)
        {
            XmlElement definedElement = null;
            bool foundText = false;

            foreach (XmlNode node in sourceElement.ChildNodes)
            {
                // Merge child elements
                if (node is XmlElement)
                {
                    definedElement = IsDefinedInTarget(targetElement, (XmlElement)node);
                    if (definedElement != null)
                    {
                        // A matched element is merged recursively, so nested elements follow the
                        // same matching and text rules at every level.
                        MergeChildElements(definedElement, (XmlElement)node);
                    }
                    else
                    {
                        // Insert node in target element
                        XmlNode insert = targetElement.OwnerDocument.ImportNode(node, true);
                        targetElement.AppendChild(insert);
                    }
                }
                // Merge text
                else if (node is XmlText)
                {
                    if (IsOverwrite)
                    {
                        // Setting InnerText to empty removes all existing children of the target
                        // element, elements included, but only before the first source text node;
                        // later text nodes are appended after it. Without overwrite, source text
                        // is skipped and the target keeps its own.
                        if (!foundText)
                        {
                            targetElement.InnerText = String.Empty;
                            foundText = true;
                        }
                        XmlText overwrite = targetElement.OwnerDocument.CreateTextNode(node.Value);
                        targetElement.AppendChild(overwrite);
                    }
                }

            }
        }

        protected XmlElement IsDefinedInTarget(XmlElement targetElement, XmlElement childOfSource)
        {
            // Candidates are the target's direct children with the same name, found by using the
            // name as an XPath expression.
            XmlNodeList foundNodes = targetElement.SelectNodes(childOfSource.Name);

            if (foundNodes != null && foundNodes.Count > 0)
            {
                int noRuleAppliedCount = 0;
                foreach (XmlNode foundNode in foundNodes)
                {
                    try
                    {
                        if (MatchesByDistinctionRule(foundNode, childOfSource))
                        {
                            return (XmlElement)foundNode;
                        }
                    }
                    catch (ArgumentException)
                    {
                        // An ArgumentException here means no rule could compare this candidate,
                        // which differs from rules comparing it and finding no match.
                        noRuleAppliedCount++;
                    }
                }
                // If no distinction rule can be applied
                // we decide that the node is matching.
                if (noRuleAppliedCount == foundNodes.Count)
                {
                    return (XmlElement)foundNodes[0];
                }
            }

            return null;
        }

        protected bool MatchesByDistinctionRule(XmlNode targetNode, XmlNode childNode)
        {
            int inapplicableRuleCount = 0;

            // Throws rather than returning false, so a name mismatch is counted by
            // IsDefinedInTarget as an inapplicable candidate.
            if (targetNode.Name != childNode.Name)
            {
                throw new ArgumentException("Nodes must have the same name.");
            }
        
            foreach (DistinctionRule rule in _distinctionRules)
            {
                try
                {
                    // A rule that throws for missing attributes or children is skipped and
                    // counted, so a later rule can still decide.
                    if (rule.AreElementsMatching(targetNode, childNode))
                    {
                        return true;
                    }
                }
                catch (ArgumentException)
                {
                    inapplicableRuleCount++;
                }
                
            }

            // Throws when every rule was inapplicable, including an empty rule list where both
            // counts are zero; returns false only if at least one rule compared the nodes and none
            // matched.
            if (inapplicableRuleCount == _distinctionRules.Count)
            {
                throw new ArgumentException("No rule could be applied!");
            }

            return false;
        }
        #endregion

        #region Private Types

        protected enum DistinctionElement
        {
            Attribute,
            ChildElement
        }

        protected class DistinctionRule
        {
            /// <summary>
            /// Indicates if the rule has to use an attribute or a child element.
            /// </summary>
            private DistinctionElement _distinctionElement;

            /// <summary>
            /// The name of the attribute or element.
            /// </summary>
            private string _elementName;

            #region CTOR
            public DistinctionRule(DistinctionElement element, string name)
            {
                _distinctionElement = element;
                _elementName = name;
            }
            #endregion

            #region Properties
            public DistinctionElement DistinctionElement
            {
                get { return _distinctionElement; }
            }

            public string ElementName
            {
                get { return _elementName; }
            }
            #endregion

            #region Public Methods
            /// <summary>
            /// Both nodes must carry the named attribute or child element, otherwise
            /// ArgumentException is thrown; attribute values are compared with ordinal string
            /// equality, and for child elements the first child of that name on each side is
            /// compared by InnerText.
            /// </summary>
            public bool AreElementsMatching(XmlNode node1, XmlNode node2)
            {
                switch (_distinctionElement)
                {
                    case DistinctionElement.Attribute:
                        XmlNode attrNode1 = node1.Attributes.GetNamedItem(_elementName);
                        XmlNode attrNode2 = node2.Attributes.GetNamedItem(_elementName);
                        if (attrNode1 != null && attrNode2 != null)
                        {
                            return attrNode1.Value == attrNode2.Value;
                        }
                        else
                        {
                            throw new ArgumentException("Not all defined nodes have a attribute with the specified name.");
                        }
                    case DistinctionElement.ChildElement:
                        XmlNode childNode1 = node1.SelectSingleNode(_elementName);
                        XmlNode childNode2 = node2.SelectSingleNode(_elementName);
                        if (childNode1 != null && childNode2 != null)
                        {
                            return childNode1.InnerText == childNode2.InnerText;
                        }
                        else
                        {
                            throw new ArgumentException("Not all defined nodes have a child with the specified name.");
                        }
                }
                // Reached only for a value outside the two enum members.
                return false;
            }
            #endregion

        }
        #endregion

        #region Private Methods
        private void Init(XmlDocument targetDoc, XmlDocument sourceDoc, bool overwrite)
        {
            _overwrite = overwrite;
            _distinctionRules = new List<DistinctionRule>();

            _targetDoc = targetDoc;
            _sourceDoc = sourceDoc;

            // DocumentElement is null for a document without a root element, so the name
            // comparison below would then throw NullReferenceException.
            _targetRoot = targetDoc.DocumentElement;
            _sourceRoot = sourceDoc.DocumentElement;

            if (_targetRoot.Name != _sourceRoot.Name)
            {
                throw new ArgumentException("The root elements of the XML documents must have the same name.");
            }
        }
        #endregion

    }
}
