/*
 * Holds the parameter ports of a user function block on top of UserFbPorts<UserFbParameterPort>.
 * The base class selects each Element child and hands it to LoadPort, which builds a
 * UserFbParameterPort, loads it and appends it to Items. Write checks that the version is at least
 * 0.30. It then wraps the port elements written by the base Write in a ParameterPorts element,
 * which the base does not write itself.
 */
using System;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class UserFbParameterPorts : UserFbPorts<UserFbParameterPort>
    {
        #region Definitions

        #region XML-Tags

        public const string XML_NAME = "ParameterPorts";

        #endregion

        #endregion

        #region Constructors

        public UserFbParameterPorts(UserFunctionBlock parent)
            : base(parent)
        {
        }

        #endregion

        #region Member-Functions

        #region Functions

        protected override void LoadPort(ConversionMessages result, XmlNode node)
        {
            if (XmlPortName != node.LocalName) {
                return;
            }

            UserFbParameterPort item = new UserFbParameterPort(this);
            item.Load(result, node);
            Items.Add(item);
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            if (version < new Version(0, 30)) {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }
            if (result.Failed) { return; }

            // Start-Element
            writer.WriteStartElement(XML_NAME);

            // Child-Nodes
            base.Write(result, writer, version);
            if (result.Failed) { return; }

            // End-Element
            writer.WriteEndElement();
        }

        #endregion

        #endregion
    }
}
