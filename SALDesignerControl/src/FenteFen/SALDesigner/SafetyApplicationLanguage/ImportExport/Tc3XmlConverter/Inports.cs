/*
 * Holds the input ports of a function block and moves them between the Inports XML element and
 * InPort objects. LoadPort builds one InPort for each Element node it is given and, when the
 * owning block is a FunctionBlock, checks the port's PortId against the block's type before adding
 * it. Write wraps the output of the FBPorts base class in Inports tags after the version check.
 */
using System;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    // <Inports>
    //   <Element Id="1">
    //     <PortId>2</PortId>
    //     <PortName>Safety_state_FB2_Channel_0</PortName>
    //     <Alias>Settings.Safety_state_FB2_Channel_0</Alias>
    //     <Type>BIT</Type>
    //     <Negated>false</Negated>
    //     <Active>true</Active>
    //     <SubstituteValue>0</SubstituteValue>
    //     <MaxDeviation>0</MaxDeviation>
    //     <DiscTime>0</DiscTime>
    //     <Comment />
    //   </Element>
    //   <Element Id="8">
    //     <PortId>9</PortId>
    //     <PortName>Safety_state_FB1_Channel_0</PortName>
    //     <Alias />
    //     <Type>BIT</Type>
    //     <Negated>false</Negated>
    //     <Active>true</Active>
    //     <SubstituteValue>0</SubstituteValue>
    //     <MaxDeviation>0</MaxDeviation>
    //     <DiscTime>100</DiscTime>
    //     <Comment />
    //   </Element>
    // </Inports>
    public class Inports : FBPorts<InPort>
    {
        #region Constants

        public const string XML_NAME = "Inports";
        #endregion

        #region Port names

        /// <summary>
        /// Tells the base class which child element name holds a port.
        /// </summary>
        protected override string XmlPortName
        {
            get {
                return InPort.XML_NAME;
            }
        }
        #endregion

        #region Constructors

        public Inports(FunctionBlockBase parent)
          : base(parent)
        {
        }


        #endregion


        #region Additional FBPorts methods

        protected override void LoadPort(ConversionMessages result, XmlNode node)
        {
            // Nodes with any other local name are skipped without a message.
            if (this.XmlPortName != node.LocalName)
            {
                return;
            }

            var inport = new InPort(this);
            inport.Load(result, node);

            // When the owning block is not a FunctionBlock no Failed check runs on this path, so
            // the port is added whatever its own load reported.
            if (this.FunctionBlock is FunctionBlock)
            { // these checks are really only valid for Output FunctionBlocks
                var fb = this.FunctionBlock as FunctionBlock;
                // Only the low 16 bits of PortId are compared: PortId 0x00020005 gives 5 and
                // passes for a block whose Type is 5, while PortId 2 fails against Type 5.
                if ((inport.PortId & 0xFFFF) != fb.Type)
                {
                    ImportMessages.PortIdDoesNotMatchFbType(result, node.LocalName, inport.PortId, fb.Type);
                }
                if (result.Failed)
                {
                    return;
                }
            }
            // For a FunctionBlock owner this is reached only when the port loaded and its id
            // matched, so such a list never holds a port that failed.
            this.Items.Add(inport);
        }
        #endregion


        #region Public methods

        #region Implementation of SerializationElement

        #region Write to XML node

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // version number
            if (version < new Version(0, 19))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (result.Failed)
            {
                return;
            }

            // Whatever the base Write emits lands between these tags; a failure inside leaves
            // Inports open.
            writer.WriteStartElement(XML_NAME);
            { // write child nodes
                base.Write(result, writer, version);

                if (result.Failed)
                {
                    return;
                }
            }
            writer.WriteEndElement();
        }


        #endregion
        #endregion
        #endregion
    }
}
