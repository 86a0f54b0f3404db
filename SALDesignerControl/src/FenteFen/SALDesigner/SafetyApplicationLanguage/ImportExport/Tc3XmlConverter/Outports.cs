/*
 * Loads and writes a function block's output ports under an Outports element, reading each port
 * from an Element child node. On load, when the parent is a FunctionBlock, the low 16 bits of each
 * port's PortId are checked against that block's Type, and a mismatch is reported in result.
 */
using System;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class Outports : FBPorts<OutPort>
    {
        public const string XML_NAME = "Outports";

        protected override string XmlPortName
        {
            get { return "Element"; }
        }

        public Outports(FunctionBlockBase parent)
            : base(parent) { }

        #region Import methods

        /// <summary>
        /// Called by the base for each selected node; nodes whose local name differs are skipped
        /// without a message.
        /// </summary>
        protected override void LoadPort(ConversionMessages result, XmlNode node)
        {
            if (XmlPortName != node.LocalName)
                return;

            OutPort port = new OutPort(this);
            port.Load(result, node);

            // For parents that are another kind of FunctionBlockBase, the check is skipped and the
            // port is added whatever result holds.
            if (this.FunctionBlock is FunctionBlock)
            {
                FunctionBlock functionBlock = this.FunctionBlock as FunctionBlock;

                // Only the low 16 bits are compared: a PortId of 0x00030007 passes when Type is 7.
                if ((port.PortId & 0xFFFF) != functionBlock.Type)
                {
                    ImportMessages.PortIdDoesNotMatchFbType(result, node.LocalName, port.PortId, functionBlock.Type);
                }

                if (result.Failed)
                    return;
            }

            Items.Add(port);
        }

        #endregion // Import methods

        #region Export methods

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            if (version < new Version(0, 19))
                ExportMessages.NotSupportedVersionNumber(result, this, version);

            if (result.Failed)
                return;
            
            // The base writes each port inside this element; if a port fails, the end element is
            // not written.
            writer.WriteStartElement(XML_NAME);

            base.Write(result, writer, version);

            if (result.Failed)
                return;

            writer.WriteEndElement();
        }

        #endregion // Export methods
    }
}
