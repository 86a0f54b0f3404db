/*
 * Merges a source XML document into a target document through XmlMergeProcessor, matching elements
 * by a Name child element and a GUID attribute. When built from file paths, Merge also writes the
 * merged target back to the target path. The XmlDocument constructor leaves saving to the caller.
 */
using System;
using System.Xml;

namespace WizardToolLibrary
{
    /// <summary>
    /// Simple class that derives from XmlMergeProcessor. It uses <code>Name</code> as a child element
    /// reference and <code>GUID</code> as an attribute reference.
    /// </summary>
    public class TmcMergeProcessor : XmlMergeProcessor
    {
        /// <summary>
        /// Stays null under the XmlDocument constructor, which is what keeps Merge from saving.
        /// </summary>
        private string _targetFileName = null;

        public TmcMergeProcessor(string targetFileName, string sourceFileNmae, bool overwrite) :
            base(targetFileName, sourceFileNmae, overwrite)
        {
            AddDistinctionRule(DistinctionElement.ChildElement, "Name");
            AddDistinctionRule(DistinctionElement.Attribute, "GUID");

            _targetFileName = targetFileName;
        }

        public TmcMergeProcessor(XmlDocument targetDoc, XmlDocument sourceDoc, bool overwrite) :
            base(targetDoc, sourceDoc, overwrite)
        {
            AddDistinctionRule(DistinctionElement.ChildElement, "Name");
            AddDistinctionRule(DistinctionElement.Attribute, "GUID");
        }

        public override void Merge()
        {
            base.Merge();

            if (_targetFileName != null)
            {
                _targetDoc.Save(_targetFileName);
            }
        }
    }
}
