/*
 * Extends an input port with one extra child, UserFbDefVarIdFromLib, read and written as a Guid.
 * Whether it is required depends on the owning user function block: when that block has a library
 * id, the element must appear exactly once on load and must be set on write, otherwise it is
 * optional on load. Both methods override InPort hooks and report problems into the shared
 * ConversionMessages result.
 */
using System;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class UserFbInPort : InPort
    {
        private const string XML_ELEMENT_NAME_USERFBDEFVARIDFROMLIB = "UserFbDefVarIdFromLib";


        #region Internal properties
        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public bool UserFbDefVarIdFromLibSpecified
        {
            get
            {
                // Null means the element was absent or its text failed to parse as a Guid.
                return UserFbDefVarIdFromLib != null;
            }
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public Guid? UserFbDefVarIdFromLib
        {
            get;
            internal set;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Represents the <InPort> element.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        public UserFbInPort(UserFbInports parent) : base(parent)
        {
            this.UserFbDefVarIdFromLib = null;
        }
        #endregion

        #region Check and Load
        protected override void LoadPortTypeSpecificElements(ConversionMessages result, XmlNode node)
        {
            // XmlConvert.ToGuid throws on text that is not a Guid; the catch turns that into a
            // parse report and leaves the value null, while the count check below still runs.
            XmlNodeList nodeList = node.SelectNodes(UserFbInPort.XML_ELEMENT_NAME_USERFBDEFVARIDFROMLIB);
            if (nodeList.Count > 0)
            {
                try
                {
                    this.UserFbDefVarIdFromLib = XmlConvert.ToGuid(nodeList[0].InnerText.Trim());
                }
                catch
                {
                    ImportMessages.ParsingElementValueFailed(result, UserFbInPort.XML_ELEMENT_NAME_USERFBDEFVARIDFROMLIB, nodeList[0].InnerText.Trim(), typeof(Guid));
                }
            }
            // The hard cast throws InvalidCastException if the block behind Inports is not a
            // UserFunctionBlock; its library id chooses bounds 1 and 1 or bounds 0 and 1.
            if (((UserFunctionBlock)Inports.FunctionBlock).UserFbLibIdSpecified)
            {
                CheckElementCount(result, node, UserFbInPort.XML_ELEMENT_NAME_USERFBDEFVARIDFROMLIB, nodeList, 1, 1);
            }
            else
            {
                CheckElementCount(result, node, UserFbInPort.XML_ELEMENT_NAME_USERFBDEFVARIDFROMLIB, nodeList, 0, 1);
            }
            if (result.Failed)
            {
                return;
            }
        }
        #endregion        

        protected override void WritePortTypeSpecificElements(ConversionMessages result, XmlTextWriter writer)
        {
            // With a library id on the block the Guid is required and written with XmlConvert;
            // without one, a set Guid is reported under the name UserFbLibId and nothing is
            // written.
            if (((UserFunctionBlock)Inports.FunctionBlock).UserFbLibIdSpecified)
            {
                if (!UserFbDefVarIdFromLibSpecified)
                {
                    ExportMessages.MissingNonOptionalSetting(result, this, UserFbInPort.XML_ELEMENT_NAME_USERFBDEFVARIDFROMLIB);
                }
                if (result.Failed)
                {
                    return;
                }
                writer.WriteElementString(UserFbInPort.XML_ELEMENT_NAME_USERFBDEFVARIDFROMLIB, XmlConvert.ToString((Guid)this.UserFbDefVarIdFromLib));
            }
            else
            {
                if (UserFbDefVarIdFromLibSpecified)
                {
                    ExportMessages.MissingNonOptionalSetting(result, this, "UserFbLibId");
                }
                if (result.Failed)
                {
                    return;
                }
            }
        }
    }
}
