/*
 * Reads and writes a group's TwinSAFEGroupOptions element: eight optional leaf values, seven of
 * them flags and one an unsigned 16-bit timeout. Each value sits in a nullable field where null
 * means the element was absent. The public getter returns false or 0 for an absent value, and the
 * matching Specified property shows whether it is present. Load clears all fields through
 * Initialize, then reads each child element in a fixed order and stops at the first failure
 * recorded in the shared ConversionMessages. Write emits only specified values, so a load followed
 * by a write keeps absent elements absent.
 */
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class TwinSafeGroupOptions : SerializationElement
    {
        public const string XML_NAME = "TwinSAFEGroupOptions";
        
        private const string XML_ELEMENT_NAME_MAPDIAG                     = "MapDiag";
        private const string XML_ELEMENT_NAME_MAPSTATE                    = "MapState";
        private const string XML_ELEMENT_NAME_PASSIFICATIONALLOWED        = "PassificationAllowed";
        private const string XML_ELEMENT_NAME_PASSIFICATIONALLOWED_TIMEOUT= "TimeOutPassificationAllowed";

        private const string XML_ELEMENT_NAME_DEACTIVATIONALLOWED_TEMPORARY = "TemporaryDeactivationAllowed";
        private const string XML_ELEMENT_NAME_DEACTIVATIONALLOWED_PERMANENT = "PermanentDeactivationAllowed";
        private const string XML_ELEMENT_NAME_VERIFY_ANALOG_FB_INPUTS_BY_STARTUP = "VerifyAnalogFBInputsByStartup";
        private const string XML_ELEMENT_NAME_ANALOG_FB_OUTPUT_CUSTOM_REPLACEMENTVALUES = "AnalogFBOutputCustomReplacementValues";


        /// <summary>
        /// All fields start null through Initialize. Only the internal setters or a successful
        /// parse in LoadChildNodes give them a value.
        /// </summary>
        private bool? mMapDiag;
        private bool? mMapState;
        private bool? mPassificationAllowed;
        /// <summary>
        /// A nullable ushort holds the timeout in the range 0 to 65535. It is assigned only from a
        /// successful ushort parse or the internal setter.
        /// </summary>
        private ushort? mPassificationTimeOut;
        private bool? mDeactivationAllowedTemporary;
        private bool? mDeactivationAllowedPermanent;
        private bool? mVerifyAnalogFBInputsByStartup;
        private bool? mAnalogFBOutputCustomReplacementValues;

        /// <summary>
        /// Parent element
        /// </summary>
        public TwinSafeGroup TwinSafeGroup
        {
            // Returns Parent cast with as; the constructor accepts only a TwinSafeGroup as parent.
            get { return Parent as TwinSafeGroup; }
        }



        /// <summary>
        /// Like every Specified property here, this reports whether the element was read or a value
        /// was set. That matters because the getter below returns false both when the element is
        /// absent and when it is explicitly false.
        /// </summary>
        public bool MapDiagSpecified
        {
            get { return mMapDiag != null; }
        }
        /// <summary>
        /// Can this group be shown on external devices?
        /// </summary>
        public bool MapDiag
        {
            get { return mMapDiag != null ? mMapDiag.Value : false; }
            internal set { mMapDiag = value; }
        }

        public bool MapStateSpecified
        {
            get { return mMapState != null; }
        }
        /// <summary>
        /// Can the state of this group be shown on external devices?
        /// </summary>
        public bool MapState
        {
            get { return mMapState != null ? mMapState.Value : false; }
            internal set { mMapState = value; }
        }

        public bool PassificationAllowedSpecified
        {
            get { return mPassificationAllowed != null; }
        }
        /// <summary>
        /// Can this group change into passivation state?
        /// </summary>
        public bool PassificationAllowed
        {
            get { return mPassificationAllowed != null ? mPassificationAllowed.Value : false; }
            internal set { mPassificationAllowed = value; }
        }

        /// <summary>
        /// Separates an explicit timeout of 0 from an absent one. With no element,
        /// PassificationTimeOut reads 0 and nothing is written; an element holding 0 loads as
        /// specified and is written back as 0.
        /// </summary>
        public bool PassificationTimeOutSpecified
        {
            get { return mPassificationTimeOut != null; }
        }
        /// <summary>
        /// What is the required response time of the safety application in cycles?
        /// </summary>
        public ushort PassificationTimeOut
        {
            // The cast is needed because the literal 0 is an int, and both branches of the
            // conditional must be ushort.
            get { return mPassificationTimeOut != null ? mPassificationTimeOut.Value : (ushort)0; }
            internal set { mPassificationTimeOut = value; }
        }

        public bool DeactivationAllowedTemporarySpecified
        {
            get { return mDeactivationAllowedTemporary != null; }
        }
        /// <summary>
        /// Can this group temporarily be deactivated by FSOE
        /// </summary>
        public bool DeactivationAllowedTemporary
        {
            get { return mDeactivationAllowedTemporary != null ? mDeactivationAllowedTemporary.Value : false; }
            internal set { mDeactivationAllowedTemporary = value; }
        }

        public bool DeactivationAllowedPermanentSpecified
        {
            get { return mDeactivationAllowedPermanent != null; }
        }
        /// <summary>
        /// Can this group permanently be deactivated by FSOE?
        /// </summary>
        public bool DeactivationAllowedPermanent
        {
            get { return mDeactivationAllowedPermanent != null ? mDeactivationAllowedPermanent.Value : false; }
            internal set { mDeactivationAllowedPermanent = value; }
        }

        public bool VerifyAnalogFBInputsByStartupSpecified
        {
            get { return mVerifyAnalogFBInputsByStartup != null; }
        }
        /// <summary>
        /// An internal FB for input verification will be added to this safety group. VerifyAnalogFBInputsByStartup triggers monitoring independent form a PROFIsafe connection. Therefore, the FB will be executed as long as the safety application is not in passivation state.
        /// </summary>
        public bool VerifyAnalogFBInputsByStartup
        {
            get { return mVerifyAnalogFBInputsByStartup != null ? mVerifyAnalogFBInputsByStartup.Value : false; }
            internal set { mVerifyAnalogFBInputsByStartup = value; }
        }

        public bool AnalogFBOutputCustomReplacementValuesSpecified
        {
            get { return mAnalogFBOutputCustomReplacementValues != null; }
        }
        /// <summary>
        /// Safe values will be used as substitute for all analog outputs in this group which support this setting if the PROFIsafe connection is down.
        /// </summary>
        public bool AnalogFBOutputCustomReplacementValues
        {
            get { return mAnalogFBOutputCustomReplacementValues != null ? mAnalogFBOutputCustomReplacementValues.Value : false; }
            internal set { mAnalogFBOutputCustomReplacementValues = value; }
        }

        /// <summary>
        /// Always a fresh empty list, because the options hold only scalar values, which Write
        /// emits itself rather than through child elements.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get { return new List<SerializationElement>(); }
        }


        public TwinSafeGroupOptions(TwinSafeGroup parent)
            :base(parent)
        {
            Initialize();
        }


        /// <summary>
        /// Sets every field to null so all the Specified properties read false. Load calls this
        /// before parsing so values from an earlier load do not survive.
        /// </summary>
        private void Initialize()
        {
            mMapDiag = null;
            mMapState = null;
            mPassificationAllowed = null;
            mPassificationTimeOut = null;
            mDeactivationAllowedTemporary = null;
            mDeactivationAllowedPermanent = null;
            mVerifyAnalogFBInputsByStartup = null;
            mAnalogFBOutputCustomReplacementValues = null;
        }


        /// <summary>
        /// Unlike TwinSafeGroup, this element has no attributes to read, so after the null check it
        /// goes straight to the child elements.
        /// </summary>
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            if (node == null)
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            // Returns before node is used when the null check has failed the result.
            if (result.Failed)
                return;

            LoadChildNodes(result, node);
        }

        /// <summary>
        /// Each block selects the direct child elements with one name, parses the trimmed text of
        /// the first match, and assigns the value only when parsing succeeds. On failure it reports
        /// the element name, the text and the expected type, and the field stays null.
        /// CheckElementCount then allows 0 or 1 occurrences, so a second copy is reported after the
        /// first has already been applied.
        /// </summary>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList nodeList;

            nodeList = node.SelectNodes(XML_ELEMENT_NAME_MAPDIAG);
            if (nodeList.Count > 0)
            {
                bool mapDiag;
                // The text is trimmed before StringParsing.TryParseBool sees it, so whitespace
                // around the value does not affect the result.
                if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out mapDiag))
                {
                    MapDiag = mapDiag;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAPDIAG, nodeList[0].InnerText.Trim(), typeof(bool));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_MAPDIAG, nodeList, 0, 1);

            // The load stops here, and at each later Failed check, as soon as an element has
            // failed; the options after it stay unread and null.
            if (result.Failed)
                return;

            nodeList = node.SelectNodes(XML_ELEMENT_NAME_MAPSTATE);
            if (nodeList.Count > 0)
            {
                bool mapState;
                if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out mapState))
                {
                    MapState = mapState;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAPSTATE, nodeList[0].InnerText.Trim(), typeof(bool));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_MAPSTATE, nodeList, 0, 1);

            if (result.Failed)
                return;

            nodeList = node.SelectNodes(XML_ELEMENT_NAME_PASSIFICATIONALLOWED);
            if (nodeList.Count > 0)
            {
                bool passificationAllowed;
                if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out passificationAllowed))
                {
                    PassificationAllowed = passificationAllowed;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_PASSIFICATIONALLOWED, nodeList[0].InnerText.Trim(), typeof(bool));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_PASSIFICATIONALLOWED, nodeList, 0, 1);

            if (result.Failed)
                return;

            // The timeout element is named TimeOutPassificationAllowed. It is read into a ushort
            // through StringParsing.TryParseHexDecValue, unlike the flags, which all use
            // TryParseBool.
            nodeList = node.SelectNodes(XML_ELEMENT_NAME_PASSIFICATIONALLOWED_TIMEOUT);
            if (nodeList.Count > 0)
            {
                ushort passificationTimeOut;
                if (StringParsing.TryParseHexDecValue(nodeList[0].InnerText.Trim(), out passificationTimeOut))
                {
                    PassificationTimeOut = passificationTimeOut;
                }
                else
                {
                    // The failure message names ushort as the expected type, matching the field.
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_PASSIFICATIONALLOWED_TIMEOUT, nodeList[0].InnerText.Trim(), typeof(ushort));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_PASSIFICATIONALLOWED_TIMEOUT, nodeList, 0, 1);

            if (result.Failed)
                return;

            // Temporary and permanent deactivation are read independently; nothing here checks how
            // the two flags combine.
            nodeList = node.SelectNodes(XML_ELEMENT_NAME_DEACTIVATIONALLOWED_TEMPORARY);
            if (nodeList.Count > 0)
            {
                bool deactivationAllowedTemporary;
                if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out deactivationAllowedTemporary))
                {
                    DeactivationAllowedTemporary = deactivationAllowedTemporary;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_DEACTIVATIONALLOWED_TEMPORARY, nodeList[0].InnerText.Trim(), typeof(bool));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_DEACTIVATIONALLOWED_TEMPORARY, nodeList, 0, 1);

            if (result.Failed)
                return;

            nodeList = node.SelectNodes(XML_ELEMENT_NAME_DEACTIVATIONALLOWED_PERMANENT);
            if (nodeList.Count > 0)
            {
                bool deactivationAllowedPermanent;
                if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out deactivationAllowedPermanent))
                {
                    DeactivationAllowedPermanent = deactivationAllowedPermanent;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_DEACTIVATIONALLOWED_PERMANENT, nodeList[0].InnerText.Trim(), typeof(bool));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_DEACTIVATIONALLOWED_PERMANENT, nodeList, 0, 1);

            if (result.Failed)
                return;

            nodeList = node.SelectNodes(XML_ELEMENT_NAME_VERIFY_ANALOG_FB_INPUTS_BY_STARTUP);
            if (nodeList.Count > 0)
            {
                bool verifyAnalogFbInputsByStartup;
                if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out verifyAnalogFbInputsByStartup))
                {
                    VerifyAnalogFBInputsByStartup = verifyAnalogFbInputsByStartup;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_VERIFY_ANALOG_FB_INPUTS_BY_STARTUP, nodeList[0].InnerText.Trim(), typeof(bool));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_VERIFY_ANALOG_FB_INPUTS_BY_STARTUP, nodeList, 0, 1);

            if (result.Failed)
                return;

            nodeList = node.SelectNodes(XML_ELEMENT_NAME_ANALOG_FB_OUTPUT_CUSTOM_REPLACEMENTVALUES);
            if (nodeList.Count > 0)
            {
                bool analogFbOutputCustomReplacementValues;
                if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out analogFbOutputCustomReplacementValues))
                {
                    AnalogFBOutputCustomReplacementValues = analogFbOutputCustomReplacementValues;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_ANALOG_FB_OUTPUT_CUSTOM_REPLACEMENTVALUES, nodeList[0].InnerText.Trim(), typeof(bool));
                }
            }
            // Each check in this method uses the same 0 to 1 bounds, so every option is optional
            // and may appear only once.
            CheckElementCount(result, node, XML_ELEMENT_NAME_ANALOG_FB_OUTPUT_CUSTOM_REPLACEMENTVALUES, nodeList, 0, 1);

            if (result.Failed)
                return;
        }

        /// <summary>
        /// A version below 0.19 is reported and stops the write before any output. Otherwise the
        /// element is always opened and closed, and with no specified options it is written empty.
        /// </summary>
        public override void Write(ConversionMessages result, XmlTextWriter writer, System.Version version)
        {
            if (version < new System.Version(0, 19))
                ExportMessages.NotSupportedVersionNumber(result, this, version);

            if (result.Failed)
                return;


            writer.WriteStartElement(XML_NAME);


            // XmlConvert.ToString writes a bool as lowercase true or false, the xs:boolean form.
            if (MapDiagSpecified)
                writer.WriteElementString(XML_ELEMENT_NAME_MAPDIAG, XmlConvert.ToString(MapDiag));

            if (MapStateSpecified)
                writer.WriteElementString(XML_ELEMENT_NAME_MAPSTATE, XmlConvert.ToString(MapState));

            if (PassificationAllowedSpecified)
                writer.WriteElementString(XML_ELEMENT_NAME_PASSIFICATIONALLOWED, XmlConvert.ToString(PassificationAllowed));

            if (DeactivationAllowedTemporarySpecified)
                writer.WriteElementString(XML_ELEMENT_NAME_DEACTIVATIONALLOWED_TEMPORARY, XmlConvert.ToString(DeactivationAllowedTemporary));

            if (DeactivationAllowedPermanentSpecified)
                writer.WriteElementString(XML_ELEMENT_NAME_DEACTIVATIONALLOWED_PERMANENT, XmlConvert.ToString(DeactivationAllowedPermanent));

            // The timeout is written after the two deactivation flags, a different position from
            // where it is read. XmlConvert.ToString of a ushort gives its decimal text; for
            // example, 100 becomes "100".
            if (PassificationTimeOutSpecified)
                writer.WriteElementString(XML_ELEMENT_NAME_PASSIFICATIONALLOWED_TIMEOUT, XmlConvert.ToString(PassificationTimeOut));

            if (VerifyAnalogFBInputsByStartupSpecified)
                writer.WriteElementString(XML_ELEMENT_NAME_VERIFY_ANALOG_FB_INPUTS_BY_STARTUP, XmlConvert.ToString(VerifyAnalogFBInputsByStartup));

            if (AnalogFBOutputCustomReplacementValuesSpecified)
                writer.WriteElementString(XML_ELEMENT_NAME_ANALOG_FB_OUTPUT_CUSTOM_REPLACEMENTVALUES, XmlConvert.ToString(AnalogFBOutputCustomReplacementValues));


            writer.WriteEndElement();
        }
    }
}
