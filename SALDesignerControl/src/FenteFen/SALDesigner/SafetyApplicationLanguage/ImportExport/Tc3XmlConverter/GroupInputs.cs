/*
 * Wraps a group's port list in a GroupInputs element when writing. Reading is left to
 * GroupPorts.Load, which fills the list from the Element children of the node it is given.
 */
using System;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class GroupInputs : GroupPorts
    {
        public const String XML_NAME = "GroupInputs";

        public GroupInputs(TwinSafeGroup parent) : base(parent)
        {
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Checked here as well as in base.Write, so an unsupported version stops before the
            // opening tag is written.
            if (version < new Version(0, 19))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (result.Failed)
                return;

            //GroupInputs
            writer.WriteStartElement(XML_NAME);
            base.Write(result, writer, version);
            if (result.Failed)
                return;
            //->GroupInputs
            writer.WriteEndElement();
        }
    }
}
