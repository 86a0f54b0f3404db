/*
 * Maps one FB XML element to an object and back, reporting problems in the shared
 * ConversionMessages instead of throwing. Load resets all state, then reads the scalar settings,
 * the ByteCubeData children, Vars and InfoDataVar from the node's child elements. Write reports
 * every missing mandatory setting and an unsupported version, writes nothing once the result has
 * failed, and otherwise emits the scalar elements followed by elements chosen by the Type string
 * and the Flags value. Integer settings are held in nullable fields, so an absent element can be
 * told apart from an explicit zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Utilities = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public class FB
        : SerializationElement, IList<ByteCubeData>
    {
        #region "Construction and Destruction"

        /// <summary>
        /// The parent FBs is handed to the base element; Initialize then marks every setting absent
        /// and creates an empty item list plus fresh Vars and InfoDataVar owned by this FB.
        /// </summary>
        public FB(FBs parent)
            : base(parent)
        {
            Initialize();
        }

        /// <summary>
        /// Load calls this first, so reloading an instance discards the previous values. Vars and
        /// InfoDataVar are assigned through their fields rather than their setters, so
        /// VarsSpecified and InfoDataVarSpecified are not set here.
        /// </summary>
        private void Initialize()
        {
            Name = null;
            mId = null;
            mModRef = null;
            mFlags = null;
            Type = null;
            mItems = new List<ByteCubeData>();
            mVars = new Vars(this);
            mInfoDataVar = new InfoDataVar(this);
            mDelayTime = null;
            mDiscTime = null;
            mFunctionTest = null;
        }
        #endregion

        #region "Public Fields, Properties and Methods"
        /// <summary>
        /// An empty or whitespace-only name counts as not specified, and Write reports that as a
        /// missing mandatory setting.
        /// </summary>
        public bool NameSpecified => !string.IsNullOrWhiteSpace(Name);

        public string Name
        {
            get;
            internal set;
        }

        public bool IdSpecified => mId != null;

        public int Id
        {
            // Reads as 0 when unset; use IdSpecified to tell an absent Id from an explicit 0.
            // ModRef, Flags, DelayTime, DiscTime and FunctionTest follow the same pattern.
            get { return mId == null ? (int)(0) : (int)mId; }
            internal set { mId = value; }
        }

        public bool ModRefSpecified => mModRef != null;

        public int ModRef
        {
            get { return mModRef == null ? (int)(0) : (int)mModRef; }
            internal set { mModRef = value; }
        }

        public bool FlagsSpecified => mFlags != null;

        public int Flags
        {
            get { return mFlags == null ? (int)(0) : (int)mFlags; }
            internal set { mFlags = value; }
        }

        public bool TypeSpecified => !string.IsNullOrWhiteSpace(Type);
        
        public string Type
        {
            get;
            internal set;
        }
        public bool DelayTimeSpecified => mDelayTime != null;

        public int DelayTime
        {
            get { return mDelayTime == null ? (int)(0) : (int)mDelayTime; }
            internal set { mDelayTime = value; }
        }
        public bool DiscTimeSpecified => mDiscTime != null;

        public int DiscTime
        {
            get { return mDiscTime == null ? (int)(0) : (int)mDiscTime; }
            internal set { mDiscTime = value; }
        }
        public bool FunctionTestSpecified => mFunctionTest != null;

        public int FunctionTest
        {
            get { return mFunctionTest == null ? (int)(0) : (int)mFunctionTest; }
            internal set { mFunctionTest = value; }
        }
        /// <summary>
        /// Becomes true only through the Vars setter, which LoadChildNodes uses when a Vars element
        /// is present.
        /// </summary>
        public bool VarsSpecified
        {
            get;
            private set;
        }
        public Vars Vars
        {
            get { return mVars; }
            internal set { mVars = value; VarsSpecified = true; }
        }

        public bool InfoDataVarSpecified
        {
            get;
            private set;
        }

        public InfoDataVar InfoDataVar
        {
            get { return mInfoDataVar; }
            internal set { mInfoDataVar = value; InfoDataVarSpecified = true; }
        }

        /// <summary>
        /// Builds a new list on each call, in the order ByteCubeData items, then Vars, then
        /// InfoDataVar; Vars or InfoDataVar is skipped only when it is null.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                List<SerializationElement> children = new List<SerializationElement>();

                if (mItems != null)
                {
                    children.AddRange(mItems);
                }

                if (Vars != null)
                {
                    children.Add(Vars);
                }

                if (InfoDataVar != null)
                {
                    children.Add(InfoDataVar);
                }

                return children;
            }
        }

        /// <summary>
        /// Initialize runs before the null check, so the element is reset even when loading is
        /// rejected; child nodes are read only if the result has not failed by then.
        /// </summary>
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            // check the input
            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }

            // check for error state
            if (result.Failed) { return; }

            // load the child nodes
            LoadChildNodes(result, node);

            // check for error state
            if (result.Failed) { return; }
        }

        /// <summary>
        /// Each setting is read from the first child element matching its name, so element order in
        /// the input does not matter. After Name, Id, ModRef, Flags, Type, ByteCubeData and Vars,
        /// the element count is checked and the method stops at the first failed result. A failed
        /// parse leaves the setting unset but still lets the count check run.
        /// </summary>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // Name
            XmlNodeList nodeList = node.SelectNodes(XML_ELEMENT_NAME_NAME);
            if (nodeList.Count > 0)
            {
                Name = nodeList[0].InnerText.Trim();
            }
            // Name is checked with bounds 0 and 1, while Id, ModRef and Flags below use 1 and 1.
            SerializationElement.CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, nodeList, 0, 1);
            if (result.Failed) { return; }

            // ID
            nodeList = node.SelectNodes(XML_ELEMENT_NAME_ID);
            if (nodeList.Count > 0)
            {
                // The text is trimmed both before TryParseHexDecValue and in the error message. On
                // failure Id stays null, so IdSpecified remains false.
                int value; if (Utilities.StringUtils.StringParsing.TryParseHexDecValue(nodeList[0].InnerText.Trim(), out value))
                    Id = value;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_ID,
                                                             nodeList[0].InnerText.Trim(), typeof(int));
            }
            SerializationElement.CheckElementCount(result, node, XML_ELEMENT_NAME_ID, nodeList, 1, 1);
            if (result.Failed) { return; }

            // ModRef
            nodeList = node.SelectNodes(XML_ELEMENT_NAME_MODREF);
            if (nodeList.Count > 0)
            {
                int value;
                if (Utilities.StringUtils.StringParsing.TryParseHexDecValue(nodeList[0].InnerText.Trim(), out value))
                    ModRef = value;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MODREF,
                                                             nodeList[0].InnerText.Trim(), typeof(int));
            }
            SerializationElement.CheckElementCount(result, node, XML_ELEMENT_NAME_MODREF, nodeList, 1, 1);
            if (result.Failed) { return; }

            // Flags
            nodeList = node.SelectNodes(XML_ELEMENT_NAME_FLAGS);
            if (nodeList.Count > 0)
            {
                int value; if (Utilities.StringUtils.StringParsing.TryParseHexDecValue(nodeList[0].InnerText.Trim(), out value))
                    Flags = value;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_FLAGS,
                                                             nodeList[0].InnerText.Trim(), typeof(int));
            }
            SerializationElement.CheckElementCount(result, node, XML_ELEMENT_NAME_FLAGS, nodeList, 1, 1);
            if (result.Failed) { return; }

            // Type
            nodeList = node.SelectNodes(XML_ELEMENT_NAME_TYPE);
            if (nodeList.Count > 0)
            {
                Type = nodeList[0].InnerText.Trim();
            }
            SerializationElement.CheckElementCount(result, node, XML_ELEMENT_NAME_TYPE, nodeList, 0, 1);
            if (result.Failed) { return; }

            // DelayTime
            nodeList = node.SelectNodes(XML_ELEMENT_NAME_DELAYTIME);
            // DelayTime, DiscTime and FunctionTest get no count check and no early return, so a
            // parse failure here is recorded but loading continues into the ByteCubeData children.
            if (nodeList.Count > 0)
            {
                int value; if (Utilities.StringUtils.StringParsing.TryParseHexDecValue(nodeList[0].InnerText.Trim(), out value))
                    DelayTime = value;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_DELAYTIME,
                                                             nodeList[0].InnerText.Trim(), typeof(int));
            }

            // DiscTime
            nodeList = node.SelectNodes(XML_ELEMENT_NAME_DISCTIME);
            if (nodeList.Count > 0)
            {
                int value; if (Utilities.StringUtils.StringParsing.TryParseHexDecValue(nodeList[0].InnerText.Trim(), out value))
                    DiscTime = value;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_DISCTIME,
                                                             nodeList[0].InnerText.Trim(), typeof(int));
            }

            // FunctionTest
            nodeList = node.SelectNodes(XML_ELEMENT_NAME_FUNCTIONTEST);
            if (nodeList.Count > 0)
            {
                int value; if (Utilities.StringUtils.StringParsing.TryParseHexDecValue(nodeList[0].InnerText.Trim(), out value))
                    FunctionTest = value;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_FUNCTIONTEST,
                                                             nodeList[0].InnerText.Trim(), typeof(int));
            }

            // ByteCubeData
            nodeList = node.SelectNodes(ByteCubeData.XML_NAME);
            // Each ByteCubeData gets this FB as parent and is added even when its own Load reports
            // a problem. The result is checked only after the loop, so every matching node is
            // loaded.
            foreach (XmlNode subNode in nodeList)
            {
                ByteCubeData child = new ByteCubeData(this);
                child.Load(result, subNode);
                mItems.Add(child);
            }
            SerializationElement.CheckElementCount(result, node, Link.XML_NAME, nodeList, 0);
            if (result.Failed) { return; }

            // Vars
            nodeList = node.SelectNodes(Vars.XML_NAME);
            // Only the first Vars element is loaded; assigning through the setter replaces the
            // default from Initialize and marks VarsSpecified.
            if (nodeList.Count > 0)
            {
                Vars = new Vars(this);
                Vars.Load(result, nodeList[0]);
            }
            SerializationElement.CheckElementCount(result, node, Vars.XML_NAME, nodeList, 0, 1);
            if (result.Failed) { return; }

            // InfoDataVar
            nodeList = node.SelectNodes(InfoDataVar.XML_NAME);
            // InfoDataVar has no count check here; Load tests the result after this method
            // returns.
            if (nodeList.Count > 0)
            {
                InfoDataVar = new InfoDataVar(this);
                InfoDataVar.Load(result, nodeList[0]);
            }
        }

        /// <summary>
        /// All checks run before anything is written, so a failed result leaves the writer
        /// untouched rather than holding a half-written FB element. For example, version 1203.9 is
        /// reported as unsupported, while 1204.0 passes.
        /// </summary>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // check for the minimum version number
            if (version < new Version(1204, 0))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            // check whether all mandatory XML elements are specified
            if (!NameSpecified)
            {
                // Each missing setting is reported separately, so one call can list several
                // problems before the result is checked.
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_NAME);
            }
            if (!IdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_ID);
            }
            if (!ModRefSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_MODREF);
            }
            if (!FlagsSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_FLAGS);
            }
            if (!TypeSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_TYPE);
            }
            if (!ModRefSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_DELAYTIME);
            }
            if (!FlagsSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_DISCTIME);
            }
            if (!TypeSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_FUNCTIONTEST);
            }


            // check for error state
            if (result.Failed) { return; }

            // write the XML element
            writer.WriteStartElement(XML_NAME);

            // write the XML sub elements
            writer.WriteElementString(XML_ELEMENT_NAME_NAME, Name);
            // XmlConvert.ToString writes the integer in culture-invariant decimal form. Vars is
            // written between Id and ModRef, which differs from the load order; LoadChildNodes
            // selects elements by name, so it reads either order.
            writer.WriteElementString(XML_ELEMENT_NAME_ID, XmlConvert.ToString(Id));
            Vars.Write(result, writer, version);
            writer.WriteElementString(XML_ELEMENT_NAME_MODREF, XmlConvert.ToString(ModRef));
            writer.WriteElementString(XML_ELEMENT_NAME_FLAGS, XmlConvert.ToString(Flags));
            writer.WriteElementString(XML_ELEMENT_NAME_TYPE, Type);
            // Type comparisons are exact and case-sensitive against the trimmed text. For example,
            // Machine Monitoring writes DelayTime and FunctionTest, Emergency Stop writes only
            // DelayTime, Operation Mode writes DiscTime, and any other type writes none of the
            // three.
            if (Type == "Emergency Stop" || Type == "Machine Monitoring")
            { 
                writer.WriteElementString(XML_ELEMENT_NAME_DELAYTIME, XmlConvert.ToString(DelayTime));
            }
            if (Type == "Machine Monitoring")
            {
                writer.WriteElementString(XML_ELEMENT_NAME_FUNCTIONTEST, XmlConvert.ToString(FunctionTest));
            }
            if(Type == "Operation Mode")
            {
                writer.WriteElementString(XML_ELEMENT_NAME_DISCTIME, XmlConvert.ToString(DiscTime));
            }
            // ByteCubeData children are written only for these eight types; for any other Type
            // they stay in the list but are left out of the output. The first failed child stops
            // the write before the closing element.
            if (Type == "Two Hand" || Type == "EDM" || Type == "Muting" || Type == "Connection Shutdown"
                    || Type == "RS" || Type == "SR" || Type == "TOF" || Type == "TON")
            {
                foreach (ByteCubeData child in this)
                {
                    child.Write(result, writer, version);
                    if (result.Failed) { return; }
                }
            }
            // InfoDataVar is written only for a positive Flags value: Flags 0 or a negative value
            // omits it, and Flags 1 writes it.
            if(Flags > 0)
            {
                InfoDataVar.Write(result, writer, version);
            }
            
            // write closing element
            writer.WriteEndElement();
        }
        #endregion
        #region IList<ByteCubeData> Members

        public int IndexOf(ByteCubeData item)
        {
            return mItems.IndexOf(item);
        }

        /// <summary>
        /// IsReadOnly always returns false, so the read-only guards in these list members never
        /// throw and each call goes straight to the private list.
        /// </summary>
        public void Insert(int index, ByteCubeData item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<ByteCubeData>"));
            }

            mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<ByteCubeData>"));
            }

            mItems.RemoveAt(index);
        }

        public ByteCubeData this[int index]
        {
            get
            {
                return mItems[index];
            }
            set
            {
                if (IsReadOnly)
                {
                    throw new NotSupportedException(string.Format(Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<ByteCubeData>"));
                }
                mItems[index] = value;
            }
        }

        #endregion
        #region ICollection<ByteCubeData> Members

        public void Add(ByteCubeData item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<ByteCubeData>"));
            }
            mItems.Add(item);
        }

        public void Clear()
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<FB>"));
            }
            mItems.Clear();
        }

        public bool Contains(ByteCubeData item)
        {
            return mItems.Contains(item);
        }

        public void CopyTo(ByteCubeData[] array, int arrayIndex)
        {
            mItems.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Counts only the ByteCubeData items; Vars and InfoDataVar are not included.
        /// </summary>
        public int Count
        {
            get { return mItems.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(ByteCubeData item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<ByteCubeData>"));
            }
            return mItems.Remove(item);
        }

        #endregion
        #region IEnumerable<ByteCubeData> Members

        public IEnumerator<ByteCubeData> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        #endregion
        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        #endregion

        #region "Public Constants"

        public const string XML_NAME = "FB";
        #endregion

        #region "Private Constants"

        private const string XML_ELEMENT_NAME_NAME = "Name";
        private const string XML_ELEMENT_NAME_ID = "Id";
        private const string XML_ELEMENT_NAME_MODREF = "ModRef";
        private const string XML_ELEMENT_NAME_FLAGS = "Flags";
        private const string XML_ELEMENT_NAME_TYPE = "Type";
        private const string XML_ELEMENT_NAME_DELAYTIME = "DelayTime";
        private const string XML_ELEMENT_NAME_DISCTIME = "DiscTime";
        private const string XML_ELEMENT_NAME_FUNCTIONTEST = "FunctionTest";

        #endregion

        #region "Private Fields"
        /// <summary>
        /// Holds the ByteCubeData children in load or insertion order, which is also the order
        /// Write uses.
        /// </summary>
        private List<ByteCubeData> mItems;

        private Vars mVars;

        private InfoDataVar mInfoDataVar;

        /// <summary>
        /// Null means the element was absent on load or was never set; the public properties read
        /// these fields as 0.
        /// </summary>
        private int? mId;
        private int? mModRef;
        private int? mFlags;
        private int? mDelayTime;
        private int? mDiscTime;
        private int? mFunctionTest;

        #endregion
    }
}
