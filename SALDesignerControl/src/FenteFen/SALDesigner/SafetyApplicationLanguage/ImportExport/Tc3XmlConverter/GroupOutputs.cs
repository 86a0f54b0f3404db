/*
 * Writes a group's port list inside a GroupOutputs element; loading and list handling come from
 * GroupPorts.
 */
using System;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class GroupOutputs : GroupPorts
    {
        public const String XML_NAME = "GroupOutputs";

        public GroupOutputs(TwinSafeGroup parent) : base(parent)
        {
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Checked before the opening tag, so an unsupported version writes nothing at all.
            if (version < new Version(0, 19))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (result.Failed)
                return;

            //GroupOutputs
            writer.WriteStartElement(XML_NAME);
            base.Write(result, writer, version);
            if (result.Failed)
                return;
            //->GroupOutputs
            writer.WriteEndElement();
        }
    }
}
