/*
 * Extends an output port with two children, ObjectIndex as an integer and UserFbDefVarIdFromLib as
 * a Guid. ObjectIndex is required in every case, while the Guid is required only when the owning
 * user function block has a library id. Loading reads ObjectIndex first and stops if that failed,
 * then reads the Guid; writing follows the same order, so the elements appear as ObjectIndex then
 * UserFbDefVarIdFromLib.
 */
using System;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class UserFbOutPort : OutPort
    {
        private const string XML_ELEMENT_NAME_USERFBDEFVARIDFROMLIB = "UserFbDefVarIdFromLib";
        private const string XML_ELEMENT_NAME_OBJECTINDEX = "ObjectIndex";


        #region Internal properties
        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public bool ObjectIndexSpecified
        {
            get
            {
                // Stays null until a valid integer is read or set, which also covers text that
                // failed to parse.
                return ObjectIndex != null;
            }
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public int? ObjectIndex
        {
            get;
            internal set;
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public bool UserFbDefVarIdFromLibSpecified
        {
            get
            {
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
        /// Represents the <OutPort> element.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        public UserFbOutPort(UserFbOutports parent) : base(parent)
        {
            this.UserFbDefVarIdFromLib = null;
            this.ObjectIndex = null;
        }
        #endregion

        #region Check and Load
        protected override void LoadPortTypeSpecificElements(ConversionMessages result, XmlNode node)
        {
            XmlNodeList nodeList = node.SelectNodes(XML_ELEMENT_NAME_OBJECTINDEX);
            if (nodeList.Count > 0)
            {
                int val;
                // int.TryParse accepts surrounding whitespace and a sign: "7" gives 7, while "7.5"
                // or "2147483648", which exceeds Int32.MaxValue, fails and is reported without
                // setting ObjectIndex.
                if (int.TryParse(nodeList[0].InnerText.Trim(), out val))
                {
                    ObjectIndex = val;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, UserFbOutPort.XML_ELEMENT_NAME_OBJECTINDEX, nodeList[0].InnerText.Trim(), typeof(int));
                }
            }
            // The count check still runs after a parse failure, because the element itself was
            // present.
            CheckElementCount(result, node, UserFbOutPort.XML_ELEMENT_NAME_OBJECTINDEX, nodeList, 1, 1);
            if (result.Failed)
            {
                return;
            }

            nodeList = node.SelectNodes(UserFbOutPort.XML_ELEMENT_NAME_USERFBDEFVARIDFROMLIB);
            if (nodeList.Count > 0)
            {
                try
                {
                    // Text that is not a Guid makes ToGuid throw; the catch reports it and leaves
                    // the value null.
                    this.UserFbDefVarIdFromLib = XmlConvert.ToGuid(nodeList[0].InnerText.Trim());
                }
                catch
                {
                    ImportMessages.ParsingElementValueFailed(result, UserFbOutPort.XML_ELEMENT_NAME_USERFBDEFVARIDFROMLIB, nodeList[0].InnerText.Trim(), typeof(Guid));
                }
            }
            // The cast requires the block behind Outports to be a UserFunctionBlock; its library
            // id decides between bounds 1 and 1 and bounds 0 and 1.
            if (((UserFunctionBlock)Outports.FunctionBlock).UserFbLibIdSpecified)
            {
                CheckElementCount(result, node, UserFbOutPort.XML_ELEMENT_NAME_USERFBDEFVARIDFROMLIB, nodeList, 1, 1);
            }
            else
            {
                CheckElementCount(result, node, UserFbOutPort.XML_ELEMENT_NAME_USERFBDEFVARIDFROMLIB, nodeList, 0, 1);
            }
            if (result.Failed)
            {
                return;
            }
        }
        #endregion


        protected override void WritePortTypeSpecificElements(ConversionMessages result, XmlTextWriter writer)
        {
            // ObjectIndex is validated and written first; the Guid checks below run only after it
            // is already in the writer.
            if (!ObjectIndexSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_OBJECTINDEX);
            }
            if (result.Failed)
            {
                return;
            }
            // XmlConvert.ToString writes the integer without culture formatting, so 1000 becomes
            // "1000" with no group separator.
            writer.WriteElementString(XML_ELEMENT_NAME_OBJECTINDEX, XmlConvert.ToString((int)this.ObjectIndex));

            if (((UserFunctionBlock)Outports.FunctionBlock).UserFbLibIdSpecified)
            {
                if (!UserFbDefVarIdFromLibSpecified)
                {
                    ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_USERFBDEFVARIDFROMLIB);
                }
                if (result.Failed)
                {
                    return;
                }
                writer.WriteElementString(XML_ELEMENT_NAME_USERFBDEFVARIDFROMLIB, XmlConvert.ToString((Guid)this.UserFbDefVarIdFromLib));
            }
            else
            {
                // Without a library id on the block, a set Guid is reported under the name
                // UserFbLibId instead of being written.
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
