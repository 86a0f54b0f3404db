/*
 * Reads and writes the input ports of a user function block, reusing the Inports base for
 * everything except creating each port and checking the export version. LoadPort skips any node
 * whose local name differs from XmlPortName. Each matching node becomes a UserFbInPort that is
 * loaded and appended to Items.
 */
using System;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class UserFbInports : Inports
    {
        #region Constructors

        public UserFbInports(UserFunctionBlock parent)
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

            UserFbInPort item = new UserFbInPort(this);
            item.Load(result, node);
            Items.Add(item);
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Below 0.30, for example 0.29, the message is recorded and the base Write is not
            // reached.
            if (version < new Version(0, 30)) {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }
            if (result.Failed) { return; }

            // Call-Implementation in the class Inports
            base.Write(result, writer, version);
        }

        #endregion

        #endregion
    }
}
