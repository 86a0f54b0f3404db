/*
 * Represents one output port as an Element entry in an Outports list, publishing the two
 * substitute values stored by FBPort and wrapping FBPort's output in its own Element tags.
 */
using System;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class OutPort : FBPort
    {
        #region Constants

        public const string XML_NAME = "Element";
        #endregion

        public Outports Outports { get { return this.Parent as Outports; } }

        public OutPort(Outports parent)
          : base(parent)
        {
        }


        #region Additional public properties

        /// <summary>
        /// The setters in this class are public, unlike the internal setters on InPort, so any
        /// caller can change these values before a write.
        /// </summary>
        public bool SubstituteValueSpecified
        {
            get {
                return this.SubstituteValueSpecifiedInternal;
            }
        }


        /// <summary>
        /// Returns 0 when unset; check SubstituteValueSpecified to tell an explicit 0 from a
        /// missing value.
        /// </summary>
        public long SubstituteValue
        {
            get {
                return this.SubstituteValueInternal;
            }
            set
            {
                this.SubstituteValueInternal = value;
            }
        }


        public bool SubstituteValueGroupNotInRunSpecified
        {
            get {
                return this.SubstituteValueGroupNotInRunSpecifiedInternal;
            }
        }


        public long SubstituteValueGroupNotInRun
        {
            get {
                return this.SubstituteValueGroupNotInRunInternal;
            }
            set
            {
                this.SubstituteValueGroupNotInRunInternal = value;
            }
        }
        #endregion

        #region Public methods

        #region Implementation of SerializationElement

        #region Write to XML node

        /// <summary>
        /// Same pattern as InPort.Write: version check, Element start tag, FBPort attributes and
        /// children, then the end tag; a failure inside leaves the element open.
        /// </summary>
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
