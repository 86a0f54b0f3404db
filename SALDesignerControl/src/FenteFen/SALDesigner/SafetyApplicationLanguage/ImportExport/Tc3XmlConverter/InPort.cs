/*
 * Represents one input port of a function block as an Element entry in an Inports list. It
 * publishes the Active, Negated, DiscTime, MaxDeviation and ResetTime settings that FBPort stores,
 * and wraps the shared FBPort output in its own Element start and end tags.
 */
using System;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class InPort : FBPort
    {
        #region Constants

        /// <summary>
        /// Same element name as OutPort; the list the element sits in tells inputs from outputs.
        /// </summary>
        public const string XML_NAME = "Element";
        #endregion

        /// <summary>
        /// Parent cast; null when the parent is not an Inports.
        /// </summary>
        public Inports Inports { get { return this.Parent as Inports; } }

        public InPort(Inports parent)
          : base(parent)
        {
        }


        #region Additional public properties

        /// <summary>
        /// Only these settings are published, yet FBPort still loads and writes SubstituteValue and
        /// the other fields, so an input loaded with them keeps them and writes them back.
        /// </summary>
        public bool ActiveSpecified
        {
            get {
                return this.ActiveSpecifiedInternal;
            }
        }


        public bool Active
        {
            get {
                return this.ActiveInternal;
            }
            internal set {
                this.ActiveInternal = value;
            }
        }


        public bool NegatedSpecified
        {
            get {
                return this.NegatedSpecifiedInternal;
            }
        }


        public bool Negated
        {
            get {
                return this.NegatedInternal;
            }
            internal set {
                this.NegatedInternal = value;
            }
        }


        public bool DiscTimeSpecified
        {
            get {
                return this.DiscTimeSpecifiedInternal;
            }
        }


        public int DiscTime
        {
            get {
                return this.DiscTimeInternal;
            }
            internal set {
                this.DiscTimeInternal = value;
            }
        }


        public bool MaxDeviationSpecified
        {
            get {
                return this.MaxDeviationSpecifiedInternal;
            }
        }


        public long MaxDeviation
        {
            get {
                return this.MaxDeviationInternal;
            }
            internal set {
                this.MaxDeviationInternal = value;
            }
        }


        public bool ResetTimeSpecified
        {
            get {
                return this.ResetTimeSpecifiedInternal;
            }
        }


        public ushort ResetTime
        {
            get {
                return this.ResetTimeInternal;
            }
            internal set {
                this.ResetTimeInternal = value;
            }
        }
        #endregion


        #region Public methods

        #region Implementation of SerializationElement

        #region Write to XML node

        /// <summary>
        /// Opens Element, lets FBPort.Write add the Id attribute and child elements, then closes
        /// it; the version check runs first, so an unsupported version writes nothing.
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
                    // Returning here leaves Element open; result.Failed is the sign that the
                    // output is incomplete.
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
