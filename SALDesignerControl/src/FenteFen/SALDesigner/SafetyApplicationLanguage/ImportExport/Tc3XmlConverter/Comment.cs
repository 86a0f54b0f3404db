/*
 * Holds one comment entry, made of a text and the AssignedComponents it refers to, and moves it to
 * and from a Comment XML element. Load resets both fields, then LoadChildNodes reads the Text
 * element and the AssignedComponents child, each required exactly once, and hands the latter to an
 * AssignedComponents object whose parent is this comment. Write rejects versions below 0.19 and
 * emits nothing unless both parts are present. Problems are reported into the shared
 * ConversionMessages instead of being thrown, and each step checks result.Failed before going on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    //   <Comment>
    //       <Text>Deutsche Umlaute und andere Sonderzeichen</Text>
    //       <AssignedComponents>
    //         <ItemId>U414.Input1</ItemId>
    //         <ItemId>U414.Input3</ItemId>
    //         <ItemId>U414.Output1</ItemId>
    //         <ItemId>U414.Output2</ItemId>
    //       </AssignedComponents>
    //     </Comment>
    public class Comment : SerializationElement
    {

        #region XML Constants

        public const string XML_NAME = "Comment";
        private const string XML_ELEMENT_NAME_TEXT = "Text";
        #endregion


        #region Additional public properties

        public Comments Comments { get { return this.Parent as Comments; } }

        /// <summary>
        /// Uses IsNullOrEmpty on text that Load has already trimmed, so a Text element holding only
        /// spaces loads as "" and later fails the check in Write.
        /// </summary>
        public bool TextSpecified { get { return !String.IsNullOrEmpty(this.Text); } }

        public String Text { get; internal set; }

        public bool AssignedComponentsSpecified { get { return this.AssignedComponents != null; } }

        public AssignedComponents AssignedComponents { get; internal set; }

        #endregion


        #region Additional SerializationElement properties

        /// <summary>
        /// Built fresh on each get; only AssignedComponents is listed, since the text is a plain
        /// string rather than a SerializationElement.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get {
                var children = new List<SerializationElement>();

                if (this.AssignedComponentsSpecified)
                {
                    children.Add(this.AssignedComponents);
                }

                return children;
            }
        }
        #endregion


        #region Constructors

        public Comment(Comments parent)
          : base(parent)
        {
            this.Initialize();
        }


        #endregion


        #region Public methods

        #region Implementation of SerializationElement

        #region Load from XML node

        /// <summary>
        /// Called by both the constructor and Load, so loading twice into one instance never keeps
        /// data from the earlier XML.
        /// </summary>
        private void Initialize()
        {
            this.Text = null;
            this.AssignedComponents = null;
        }


        public override void Load(ConversionMessages result, XmlNode node)
        {
            this.Initialize();

            // node
            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }

            // we do not need XML attributes

            // child nodes
            if (result.Failed)
            {
                return;
            }
            this.LoadChildNodes(result, node);
            if (result.Failed)
            {
                return;
            }
        }


        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            var nodes = node.SelectNodes(XML_ELEMENT_NAME_TEXT);
            if (nodes.Count > 0)
            {
                // Only the first Text element is read; a second one is still caught by the count
                // check below, which demands exactly one.
                this.Text = nodes[0].InnerText.Trim();
            }

            CheckElementCount(result, node, XML_ELEMENT_NAME_TEXT, nodes, 1, 1);
            if (result.Failed)
            {
                return;
            }

            nodes = node.SelectNodes("AssignedComponents");
            if (nodes.Count > 0)
            {
                // The child is created and loaded before the count check, so its own load messages
                // are recorded first; its parent is this comment.
                this.AssignedComponents = new AssignedComponents(this);
                this.AssignedComponents.Load(result, nodes[0]);
            }

            CheckElementCount(result, node, "AssignedComponents", nodes, 1, 1);
            if (result.Failed)
            {
                return;
            }
        }

        #endregion


        #region Write to XML node

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // version number
            if (version < new Version(0, 19))
            {
                // Version compares numerically by component, so 0.2 is below 0.19 and is rejected,
                // while 0.19.1 passes.
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            // sanity check
            if (!this.TextSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_TEXT);
            }

            if (!this.AssignedComponentsSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, "AssignedComponents");
            }

            // All checks run before this, so one export attempt reports a bad version and every
            // missing part together, and nothing has been written yet when it stops.
            if (result.Failed)
            {
                return;
            }

            writer.WriteStartElement(XML_NAME);

            // main comment text
            writer.WriteElementString(XML_ELEMENT_NAME_TEXT, this.Text);

            // assigned components
            this.AssignedComponents.Write(result, writer, version);

            writer.WriteEndElement();
        }


        #endregion

        #endregion
        #endregion
    }
}
