/*
 * Reads the settings of one safe drive axis function from an XML element. The caller supplies the
 * owning axis and the function type, and the constructor scans the element's direct children once,
 * mapping each of eight known tags to a nullable uint property. Every value goes through
 * StringParsing.TryParseHexDecValue, and a property is assigned only when that call returns true,
 * so null means the tag was absent or never parsed. Unknown children are skipped, and the
 * element's attributes are not read.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
    using System.Xml;

    internal class SafeDriveAxisFunction
    {
        #region Constant and Readonly Declarations

        #region Xml Tags
        /// <summary>
        /// Compared case-sensitively with XmlNode.Name, so a child must carry exactly these names,
        /// with no namespace prefix, to be read.
        /// </summary>
        private const string XML_PROFILENO = @"ProfileNo";

        private const string XML_INPUTAREA = @"InputArea";

        private const string XML_OUTPUTAREA = @"OutputArea";

        private const string XML_SETTINGAREA = @"SettingArea";

        private const string XML_INFOAREA = @"InfoArea";

        private const string XML_DIAGAREA = @"DiagArea";

        private const string XML_OCTSUPPORT = @"OctSupport";

        private const string XML_ENDATSUPPORT = @"EndatSupport";
        #endregion // Xml Tags
        #endregion // Constant and Readonly Declarations


        #region Properties
        /// <summary>
        /// Set before any child is read. For a function built by SafeDriveAxis, this points at an
        /// axis whose own parsing is still in progress.
        /// </summary>
        public SafeDriveAxis SafeDriveAxis { get; private set; }
        /// <summary>
        /// Comes from the constructor argument rather than from the element, so it reflects
        /// whichever tag the caller matched.
        /// </summary>
        internal SafeDriveAxisFunctionType FunctionType { get; private set; }
        /// <summary>
        /// Null when the tag is missing or unparsable. With several children of the same tag, the
        /// last one that parses wins, because each success overwrites the earlier value.
        /// </summary>
        internal uint? ProfileNo { get; private set; }
        internal uint? InputArea { get; private set; }
        internal uint? OutputArea { get; private set; }
        internal uint? SettingArea { get; private set; }
        internal uint? InfoArea { get; private set; }
        internal uint? DiagArea { get; private set; }
        /// <summary>
        /// Parsed the same way as the area values, and null when unset.
        /// </summary>
        internal uint? OCTSupportedVersion { get; private set; }
        internal uint? EnDatSupportedVersion {get; private set;}
        #endregion Properties



        #region Construction

        public SafeDriveAxisFunction(SafeDriveAxis parent, XmlNode node, SafeDriveAxisFunctionType functionType)
        {
            // Both assignments come before the null check, so a null or childless element still
            // yields an object with its parent and type set and every value null.
            this.SafeDriveAxis = parent;
            this.FunctionType = functionType;

            if (node != null && node.HasChildNodes)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    // Each case opens its own braced block, so every case can declare a local
                    // named output without clashing.
                    switch (child.Name)
                    {
                        case XML_PROFILENO:
                                {
                                    uint output;
                                    // The out value is used only after a true return. A false
                                    // return leaves ProfileNo as it was, null or an earlier parsed
                                    // value.
                                    if (StringParsing.TryParseHexDecValue(child.InnerText, out output))
                                    {
                                        ProfileNo = output;
                                    }
                                }
                                break;
                        case XML_INPUTAREA:
                                {
                                    uint output;
                                    // For children "8" then "abc", if "8" parses to 8, InputArea
                                    // becomes 8 and the failed second parse leaves it at 8, so a
                                    // bad later duplicate never clears a good earlier value.
                                    if (StringParsing.TryParseHexDecValue(child.InnerText, out output))
                                    {
                                        InputArea = output;
                                    }
                                }
                                break;
                        case XML_OUTPUTAREA:
                                {
                                    uint output;
                                    if (StringParsing.TryParseHexDecValue(child.InnerText, out output))
                                    {
                                        OutputArea = output;
                                    }
                                }
                                break;
                        case XML_SETTINGAREA:
                                {
                                    uint output;
                                    if (StringParsing.TryParseHexDecValue(child.InnerText, out output))
                                    {
                                        SettingArea = output;
                                    }
                                }
                                break;
                        case XML_INFOAREA:
                                {
                                    uint output;
                                    if (StringParsing.TryParseHexDecValue(child.InnerText, out output))
                                    {
                                        InfoArea = output;
                                    }
                                }
                                break;
                        case XML_DIAGAREA:
                                {
                                    uint output;
                                    if (StringParsing.TryParseHexDecValue(child.InnerText, out output))
                                    {
                                        DiagArea = output;
                                    }
                                }
                                break;
                        case XML_OCTSUPPORT:
                                {
                                    uint output;
                                    if (StringParsing.TryParseHexDecValue(child.InnerText, out output))
                                    {
                                        OCTSupportedVersion = output;
                                    }
                                }
                                break;
                        case XML_ENDATSUPPORT:
                                {
                                    uint output;
                                    // Last case of the switch. Any other child name matches
                                    // nothing and is ignored.
                                    if (StringParsing.TryParseHexDecValue(child.InnerText, out output))
                                    {
                                        EnDatSupportedVersion = output;
                                    }
                                }
                                break;
                    }
                }
            }
        }

        #endregion Construction
    }
}
