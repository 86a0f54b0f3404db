/*
 * Models a standard alias device that holds one IO in one channel, and saves it to and loads it
 * from XML. The constructor sets the type from a subtype number, starts in Manual linking mode and
 * calls InitializeIO, which rebuilds the channel and IO lists into a single channel with id 0
 * holding one IO at data bit offset 0, reusing old objects where it finds them. Load lets the base
 * class read first, then picks a Load_1_x method by the loaded version; each of these calls the
 * one before it, so later formats repeat the earlier parsing. Array subtypes also read and write
 * three element counts. WriteXmlStart opens the device element and writes its content, and
 * WriteXmlEnd closes it before the base end runs.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Microsoft.VisualStudio.Project;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public class StandardAliasDevice : AliasDevice
    {
        /// <summary>
        /// The numeric values are what Type.SubType holds; CreateTemplateFilename maps each one to
        /// a template name, and 11 and 12 also turn on the ArrayDefinition handling in Load and
        /// WriteXmlStart.
        /// </summary>
        public enum StandardAliasDeviceSubType : int
        {
            In_1 = 1,
            Out_1 = 2,
            In_Analog = 7,
            Out_Analog = 8,
            In_Float = 9,
            Out_Float = 10,
            In_Array = 11,
            Out_Array = 12,
        }
        /// <summary>
        /// Element name that WriteXmlStart opens and WriteXmlEnd closes; XPath appends it to the
        /// base path when loading.
        /// </summary>
        private const string XML_ROOT = "StandardAliasDevice";

        /// <summary>
        /// Derived only from IsOutput: output devices send and input devices receive.
        /// </summary>
        public StandardExchangeModes ExchangeMode
        {
            get { return IsOutput ? StandardExchangeModes.Send : StandardExchangeModes.Receive; }
        }

        private const string XML_ROOT_ARRAY = "ArrayDefinition";
        private const string XML_LINKINGMODE = "LinkingMode";
        private const string XML_NUMBERELEMENTS_DIM1 = "NumberOfElementsDim1";
        private const string XML_NUMBERELEMENTS_DIM2 = "NumberOfElementsDim2";
        private const string XML_NUMBERELEMENTS_DIM3 = "NumberOfElementsDim3";
        /// <summary>
        /// The dimensions stay 0 unless they are set, copied or loaded from an ArrayDefinition
        /// element, and Write_ArrayDefinition writes them as they are.
        /// </summary>
        private UInt32 mNumberOfElementsDim1 =0;
        private UInt32 mNumberOfElementsDim2 =0;
        private UInt32 mNumberOfElementsDim3=0;
        #region add support for arrays
        /// <summary>
        /// Returns the stored count in both branches, so an unset or unloaded dimension reads as 0.
        /// </summary>
        public UInt32 NumberOfElementsDim1
        {
            get
            {
                if (mNumberOfElementsDim1 == 0)
                {
                    return 0;
                }
                else
                {
                    return mNumberOfElementsDim1;
                }
                
            }
            set { mNumberOfElementsDim1 = value; }
        }

        public UInt32 NumberOfElementsDim2
        {
            get
            {
                if (mNumberOfElementsDim2 == 0)
                {
                    return 0;
                }
                else
                {
                    return mNumberOfElementsDim2;
                }

            }
            set { mNumberOfElementsDim2 = value; }
        }

        public UInt32 NumberOfElementsDim3
        {
            get
            {
                if (mNumberOfElementsDim3 == 0)
                {
                    return 0;
                }
                else
                {
                    return mNumberOfElementsDim3;
                }

            }
            set { mNumberOfElementsDim3 = value; }
        }

        #endregion
        /// <summary>
        /// Owned lists; after InitializeIO they hold one channel and one IO, and that IO is also in
        /// the channel's own IOs list.
        /// </summary>
        private List<StandardAliasDeviceChannel> mChannels;
        private List<StandardAliasDeviceIO> mIOs;
        /// <summary>
        /// In this class it is assigned only by CopyFrom.
        /// </summary>
        private string mLastTimeMappedTo;
        /// <summary>
        /// Created on first read of DataType and kept afterwards.
        /// </summary>
        private StandardAliasDeviceDataType mDataType;
        private LinkingModeEnum mLinkingMode;

        #region AliasDevice implementation
        /// <summary>
        /// True only when the file is older than 1.5 and the base also asks for an upgrade. For
        /// example, a 1.4 file with base true gives true, while a 1.5 file gives false whatever the
        /// base says.
        /// </summary>
        internal override bool IsUpgradeNecessary
        {
            get
            {
                // Internal migration to version 1.5 just adds the internal linking mode enum,
                // as we can guarantee that the Standards AD was always manually linked.
                // --> No upgrade necessary, as long as we add functionality that can automatically resolve
                // and init LinkingMode correctly from version 1.0 - 1.4
                return VersionLoaded < new Version(1, 5) && base.IsUpgradeNecessary;
            }
        }

        public string LastTimeMappedTo
        {
            get { return mLastTimeMappedTo; }
            private set { mLastTimeMappedTo = value; }
        }

        /// <summary>
        /// Each read builds a new list, so adding to or removing from it leaves mIOs unchanged,
        /// although the items are the same IO objects.
        /// </summary>
        public override List<IAliasDeviceIO> IOs
        {
            get { return new List<IAliasDeviceIO>(mIOs); }
        }

        public override List<IAliasDeviceChannel> Channels
        {
            get { return new List<IAliasDeviceChannel>(mChannels); }
        }

        /// <summary>
        /// Always a fresh empty list, matching CanHaveInternalIOs returning false.
        /// </summary>
        public override List<IAliasDeviceIO> InternalIOs => new List<IAliasDeviceIO>();

        public override List<IAliasDeviceChannel> InternalChannels => new List<IAliasDeviceChannel>();

        public override bool CanHaveInternalIOs
        {
            get { return false; }
        }

        public override AliasDeviceDataType DataType
        {
            get
            {
                if (mDataType == null)
                {
                    mDataType = new StandardAliasDeviceDataType(this);
                }
                return mDataType;
            }
        }

        public override IoSafetyType SafetyType
        {
            get { return IoSafetyType.Standard; }
        }

        /// <summary>
        /// Used by the Load methods to find the device node through the owner document rather than
        /// relative to the node passed in.
        /// </summary>
        protected string XPath
        { get { return string.Format("{0}/{1}", base.XPath, XML_ROOT); } }

        /// <summary>
        /// A stored Manual is returned as is. A stored Local becomes Manual only when the
        /// directory, its target system config and that config's local IO list all exist and the
        /// list says this Type cannot be local; if any of them is null, Local is kept. Any other
        /// value is returned as stored.
        /// </summary>
        public override LinkingModeEnum LinkingMode
        {
            get
            {
                if (mLinkingMode == LinkingModeEnum.Manual)
                {
                    return LinkingModeEnum.Manual;
                }

                if (LinkingModeEnum.Local == mLinkingMode)
                {
                    // Confirm AD can be local with given Target System
                    if (AliasDeviceDirectory != null &&
                        AliasDeviceDirectory.TargetSystemConfig != null &&
                        ((AliasDeviceDirectory.TargetSystemConfig.SupportedLocalIOAliasDeviceConfigurations != null &&
                        !AliasDeviceDirectory.TargetSystemConfig.SupportedLocalIOAliasDeviceConfigurations.CanBeLocal(Type))))
                    {
                        return LinkingModeEnum.Manual;
                    }
                }
                return mLinkingMode;
            }
            set
            {
                mLinkingMode = value;
            }
        }

        /// <summary>
        /// Vendor id 0 is what CreateTemplateFilename needs to produce a name. The lists are
        /// created before InitializeIO because it reads and replaces them.
        /// </summary>
        public StandardAliasDevice(int subType)
        {
            Type = new AliasDeviceType(AliasDeviceTypeEnum.Standard, subType, 0);
            LinkingMode = LinkingModeEnum.Manual;
            mChannels = new List<StandardAliasDeviceChannel>();
            mIOs = new List<StandardAliasDeviceIO>();
            InitializeIO();
        }

        /// <summary>
        /// Counts named IOs that have the Standard safety bit set, split by direction. Both counts
        /// always get a number decorator, each rectangle is added only when its count is above
        /// zero, and the CRC mismatch decorator comes last. Example: one named input and no outputs
        /// gives number decorators for 1 and 0 plus the inputs rectangle only.
        /// </summary>
        internal override AliasDeviceIconSettings GetIconSettings()
        {
            AliasDeviceIconSettings icon_settings = new AliasDeviceIconSettings();
            icon_settings.Icon = AliasDeviceIconGenerator.IconBase.Standard;

            // This query is lazy, so each of the two Count calls below enumerates IOs again.
            IEnumerable<IAliasDeviceIO> safetyIOs = IOs.Where((io) => { return (io.SafetyType & IoSafetyType.Standard) != 0 && !string.IsNullOrWhiteSpace(io.Name); });
            int number_of_inputs = safetyIOs.Where((io) => { return io.Direction == IoDirection.In; }).Count();
            int number_of_outputs = safetyIOs.Where((io) => { return io.Direction == IoDirection.Out; }).Count();
            icon_settings.Decorators.Add(AliasDeviceIconGenerator.GetInputsNumberIconDecorator(number_of_inputs));
            icon_settings.Decorators.Add(AliasDeviceIconGenerator.GetOutputsNumberIconDecorator(number_of_outputs));
            if (number_of_inputs > 0)
            {
                icon_settings.Decorators.Add(AliasDeviceIconGenerator.IconDecorator.InputsIconRectangle);
            }
            if (number_of_outputs > 0)
            {
                icon_settings.Decorators.Add(AliasDeviceIconGenerator.IconDecorator.OutputsIconRectangle);
            }

            if (FileCrcMismatch)
            {
                icon_settings.Decorators.Add(AliasDeviceIconGenerator.IconDecorator.CrcMismatch);
            }

            return icon_settings;
        }

        /// <summary>
        /// Builds &lt;templateSearchFolder&gt;/Standard/&lt;name&gt;.sds and passes it to the
        /// overload with console output turned off. It returns false when no name can be built or
        /// when anything throws, including the NotImplementedException for an unknown subtype.
        /// Example: subtype 2 gives "Standard/1 digital output (Standard).sds".
        /// </summary>
        internal override bool TryCreateTemplate(string templateSearchFolder, out string templateFilename, string vsdirItemName = null, string vsdirItemDescription = null, uint vsdirItemPriority = 99)
        {
            bool ret = false;
            templateFilename = null;
            try
            {
                string standardTemplateSubdir = Path.Combine(templateSearchFolder, "Standard");

                string localTemplateFilename = CreateTemplateFilename();
                if (string.IsNullOrWhiteSpace(localTemplateFilename))
                {
                    return false;
                }
                localTemplateFilename = Path.Combine(standardTemplateSubdir, localTemplateFilename);
                #region no console output
                bool doConsoleOutput = false;
                ret = TryCreateTemplate(localTemplateFilename, doConsoleOutput, out templateFilename, vsdirItemName, vsdirItemDescription, vsdirItemPriority);
                #endregion
            }
            catch (Exception e)
            {
                string msg = e?.Message ?? string.Empty;
            }
            return ret;
        }

        /// <summary>
        /// Returns null for a non-Standard type or a nonzero vendor id, throws for a subtype that
        /// has no case, and otherwise returns the template name with ".sds" appended.
        /// </summary>
        private string CreateTemplateFilename()
        {
            string filename = string.Empty;
            if (this.Type.Type != AliasDeviceTypeEnum.Standard)
            {
                return null;
            }

            if (this.Type.VendorId == 0)
            {
                switch ((StandardAliasDeviceSubType)Type.SubType)
                {
                    case StandardAliasDeviceSubType.In_1:
                        filename = "1 digital input (Standard)";
                        break;
                    case StandardAliasDeviceSubType.Out_1:
                        filename = "1 digital output (Standard)";
                        break;
                    case StandardAliasDeviceSubType.In_Analog:
                        filename = "1 analog input (Standard)";
                        break;
                    case StandardAliasDeviceSubType.Out_Analog:
                        filename = "1 analog output (Standard)";
                        break;
                    case StandardAliasDeviceSubType.In_Float:
                        filename = "1 float input (Standard)";
                        break;
                    case StandardAliasDeviceSubType.Out_Float:
                        filename = "1 float output (Standard)";
                        break;
                    case StandardAliasDeviceSubType.In_Array:
                        filename = "1 array input (Standard)";
                        break;
                    case StandardAliasDeviceSubType.Out_Array:
                        filename = "1 array output (Standard)";
                        break;

                    default:
                        throw new NotImplementedException(((StandardAliasDeviceSubType)Type.SubType).ToString());
                }
            }
            else
            {
                return null;
            }

            // just in case some illegal characters are in the file name
            if (Utilities.IsFileNameInvalid(filename))
            {
                // The name is rewritten only when the check flags it, using an empty replacement
                // string.
                filename = StringValidation.MakeValidFilePart(filename, "");
            }
            return filename + ".sds";
        }

        /// <summary>
        /// The constructor first builds the default single IO, and CopyFrom then replaces it with
        /// copies of the source's channels and IOs.
        /// </summary>
        public override object Clone()
        {
            StandardAliasDevice a = new StandardAliasDevice(this.Type.SubType);
            a.CopyFrom(this);
            return a;
        }

        protected override void CopyFrom(AliasDevice copyFrom)
        {
            // The type check throws before any state is touched, so a failed call leaves this
            // device unchanged.
            if (!(copyFrom is StandardAliasDevice))
            {
                throw new ArgumentException("\"copyFrom\" has to be a StandardAliasDevice");
            }

            base.CopyFrom(copyFrom);

            StandardAliasDevice copyFromStandard = copyFrom as StandardAliasDevice;
            this.LastTimeMappedTo = copyFromStandard.LastTimeMappedTo;
            // Reading the source through its getter copies its effective mode, so a Local that the
            // target system rejects arrives here as Manual.
            LinkingMode = copyFromStandard.LinkingMode;

            // IOs and channels are rebuilt as new objects bound to this device, and each IO is
            // linked to its copied channel in both directions. An IO in the source's mIOs that
            // sits in none of its channels is not copied.
            mIOs.Clear();
            mChannels.Clear();
            foreach (StandardAliasDeviceChannel oldChannel in copyFromStandard.mChannels)
            {
                StandardAliasDeviceChannel a_c = new StandardAliasDeviceChannel(this, oldChannel);
                mChannels.Add(a_c);
                foreach (StandardAliasDeviceIO oldIO in oldChannel.IOs)
                {
                    StandardAliasDeviceIO a_io = new StandardAliasDeviceIO(this, oldIO);
                    mIOs.Add(a_io);
                    a_io.Channel = a_c;
                    a_c.IOs.Add(a_io);
                }
            }
            //support arrays
            this.NumberOfElementsDim1= copyFromStandard.NumberOfElementsDim1;
            this.NumberOfElementsDim2 = copyFromStandard.NumberOfElementsDim2;
            this.NumberOfElementsDim3 = copyFromStandard.NumberOfElementsDim3;
        }

        protected override void Initialize()
        {
            // Rebuilding the layout is all this device needs when the base asks it to initialize.
            InitializeIO();
        }

        /// <summary>
        /// Keeps at most one old channel and one old IO and drops everything else. The channel with
        /// Id 0 is reused with its IO list cleared, or else a new one is made. The IO chosen is the
        /// first one, in ascending BitOffsMessage order, with BitOffsData 0, or else a new one.
        /// Example: two old IOs, both at data offset 0, with message offsets 8 and 0: the one at
        /// message offset 0 is kept.
        /// </summary>
        private void InitializeIO()
        {
            List<StandardAliasDeviceIO> oldIOs = mIOs;

            List<StandardAliasDeviceChannel> oldChannels = mChannels;

            mIOs = new List<StandardAliasDeviceIO>();
            mChannels = new List<StandardAliasDeviceChannel>();

            // OrderBy is a stable sort, so IOs with equal message offsets keep their old relative
            // order.
            List<StandardAliasDeviceIO> oldIOsOrderedByMessageBitOffsets = oldIOs.
                                                                            OrderBy((x) => { return x.BitOffsMessage; }).
                                                                            ToList();
            oldChannels = oldChannels.OrderBy((c) => { return c.Id; }).ToList();

            StandardAliasDeviceChannel newChannel = oldChannels.FirstOrDefault((x) => { return x.Id == 0; });
            if (newChannel == null)
            {
                newChannel = new StandardAliasDeviceChannel(this, 0);
            }
            else
            {
                newChannel.IOs.Clear();
            }

            StandardAliasDeviceIO presetIO = oldIOsOrderedByMessageBitOffsets.FirstOrDefault((x) => { return x.BitOffsData == 0; });
            if (presetIO == null)
            {
                presetIO = new StandardAliasDeviceIO(this, 0, null);
            }

            // The IO and the channel are linked both ways, as CopyFrom does.
            presetIO.Channel = newChannel;
            newChannel.IOs.Add(presetIO);

            mChannels.Add(newChannel);
            mIOs.Add(presetIO);
        }

        /// <summary>
        /// VersionLoaded is read only after base.Load has run. Version 1.1 has no case, so it and
        /// any other unlisted version throw NotImplementedException unless it equals
        /// VersionWriting. The array element counts are read after the version chain and only for
        /// the array subtypes.
        /// </summary>
        protected override void Load(XmlNode xnode)
        {
            base.Load(xnode);

            if (VersionLoaded == new Version(1, 0))
            {
                Load_1_0(xnode);
            }
            else if (VersionLoaded == new Version(1, 2))
            {
                Load_1_2(xnode);
            }
            else if (VersionLoaded == new Version(1, 3))
            {
                Load_1_3(xnode);
            }
            else if (VersionLoaded == new Version(1, 4))
            {
                Load_1_4(xnode);
            }
            else if (VersionLoaded == new Version(1, 5))
            {
                Load_1_5(xnode);
            }
            else if (VersionLoaded == new Version(1, 6))
            {
                Load_1_6(xnode);
            }
            else if (VersionLoaded == new Version(1, 7))
            {
                Load_1_7(xnode);
            }
            else if (VersionLoaded == new Version(1, 8))
            {
                Load_1_8(xnode);
            }
            else if (VersionLoaded == new Version(1, 9))
            {
                Load_1_9(xnode);
            }
            else if (VersionLoaded == VersionWriting)
            {
                Load_VersionWriting(xnode);
            }
            else
            {
                throw new NotImplementedException();
            }
            if (this.Type.SubType == (int)StandardAliasDeviceSubType.In_Array || this.Type.SubType == (int)StandardAliasDeviceSubType.Out_Array)
            {
                this.Load_ArrayDefinition(xnode);
            }
                
        }
        /// <summary>
        /// Searches from the owner document under XPath, not under the given node. Each dimension
        /// changes only when its element exists and its text parses as UInt32; for example "-1" or
        /// "abc" fails and the old value stays.
        /// </summary>
        private void Load_ArrayDefinition(XmlNode node)
        {
            XmlNode arrayNode = node.OwnerDocument.SelectSingleNode(string.Format("{0}/{1}", XPath, XML_ROOT_ARRAY));
            if (arrayNode != null)
            {
                //load number of elements:
                UInt32 tempValue;
             
                XmlNode dim1 = arrayNode.SelectSingleNode(XML_NUMBERELEMENTS_DIM1);
                if (dim1 != null && UInt32.TryParse(dim1.InnerText, out tempValue))
                {
                    this.NumberOfElementsDim1 = tempValue;
                }
                XmlNode dim2 = arrayNode.SelectSingleNode(XML_NUMBERELEMENTS_DIM2);
                if (dim2 != null && UInt32.TryParse(dim2.InnerText, out tempValue))
                {
                    this.NumberOfElementsDim2 = tempValue;
                }
                XmlNode dim3 = arrayNode.SelectSingleNode(XML_NUMBERELEMENTS_DIM3);
                if (dim3 != null && UInt32.TryParse(dim3.InnerText, out tempValue))
                {
                    this.NumberOfElementsDim3 = tempValue;
                }
            }
        }
        /// <summary>
        /// The current format is read exactly like 1.9.
        /// </summary>
        private void Load_VersionWriting(XmlNode xnode)
        {
            Load_1_9(xnode);
        }

        /// <summary>
        /// A missing SDSID node makes xValue null, and that exception, like a parse failure, is
        /// swallowed here, leaving SdsId as it was.
        /// </summary>
        private void Load_1_0(XmlNode xnode)
        {
            // Linking Mode fixing:
            //      1.0 was only manually, wired by hand and without any info in the SDS
            LinkingMode = LinkingModeEnum.Manual;

            // SDSID
            string genericXPath = "/SafetyDeviceDesc/Values/Param[Name/text() = '{0}']/Value/text()";
            try
            {
                string xPath = String.Format(genericXPath, "SDSID");
                XmlText xValue = xnode.SelectSingleNode(xPath) as XmlText;
                SdsId = int.Parse(xValue.Value);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Specific for (1.1 --) &lt; 1.5 ( --> &lt; 1.3.4.x)
        /// 
        /// Load both Process and Message IOs from XML
        /// </summary>
        /// <param name="xnode"></param>
        public void Load_1_2(XmlNode xnode)
        {
            // Linking Mode fixing:
            //      1.0 - 1.4(.x)(which is) only manually, wired by hand and without any info
            LinkingMode = LinkingModeEnum.Manual;
            
            // Only direct children named "IO" are read. mIOs is cleared just before the first IO
            // is added, so when the file has no IO nodes the old IOs survive. InitializeIO runs
            // only when the device node is found.
            XmlNode standardAliasDeviceNode = xnode.OwnerDocument.SelectSingleNode(XPath);
            if (standardAliasDeviceNode != null)
            {
                bool addedIOs = false;
                foreach (XmlNode aliasDeviceDescriptionChildNode in standardAliasDeviceNode.ChildNodes)
                {
                    if (aliasDeviceDescriptionChildNode.Name == "IO")
                    {
                        if (!addedIOs)
                        {
                            mIOs.Clear();
                        }
                        StandardAliasDeviceIO io = StandardAliasDeviceIO.FromXml(this, aliasDeviceDescriptionChildNode);
                        mIOs.Add(io);
                        addedIOs = true;
                    }
                }

                // During creation of this, the LinkingTypeUsed is already known 
                // and no means to transfer this information in the IOs is available
                // Hence, we initialize them correctly via InitializeIO
                InitializeIO();
            }
        }

        /// <summary>
        /// 1.3 has the same layout as 1.2.
        /// </summary>
        private void Load_1_3(XmlNode xnode)
        {
            Load_1_2(xnode);
        }

        /// <summary>
        /// Manual is set first so that it stays the result when the LinkingMode element is missing
        /// or cannot be parsed. Enum.TryParse also accepts numeric text.
        /// </summary>
        private void Load_1_4(XmlNode xnode)
        {
            Load_1_3(xnode);
            LinkingMode = LinkingModeEnum.Manual;
            XmlNode standardAliasDeviceNode = xnode.OwnerDocument.SelectSingleNode(XPath);
            if (standardAliasDeviceNode != null)
            {
                XmlElement xLinkingMode = standardAliasDeviceNode.SelectSingleNode(XML_LINKINGMODE) as XmlElement;
                LinkingModeEnum temp;
                if (xLinkingMode != null && Enum.TryParse(xLinkingMode.InnerText, out temp))
                {
                    LinkingMode = temp;
                }
            }
        }

        /// <summary>
        /// From 1.5 to 1.9 the device content is read like 1.4.
        /// </summary>
        private void Load_1_5(XmlNode xnode)
        {
            Load_1_4(xnode);
        }

        private void Load_1_6(XmlNode xnode)
        {
            Load_1_5(xnode);
        }

        private void Load_1_7(XmlNode xnode)
        {
            Load_1_6(xnode);
        }
        
        private void Load_1_8(XmlNode xnode)
        {
            Load_1_7(xnode);
        }

        private void Load_1_9(XmlNode xnode)
        {
            Load_1_8(xnode);
        }

        /// <summary>
        /// The base runs first. An exception here turns the result into false; otherwise the base's
        /// result is returned. The XML_ROOT element is left open for WriteXmlEnd.
        /// </summary>
        protected override bool WriteXmlStart(XmlWriter xmlWriter)
        {
            bool ret = base.WriteXmlStart(xmlWriter);
            try
            {
                // Standard alias device specific start writing

                xmlWriter.WriteStartElement(XML_ROOT);

                // The getter's effective value is saved, so a stored Local that the target system
                // rejects is written as Manual.
                xmlWriter.WriteElementString(XML_LINKINGMODE, LinkingMode.ToString());

                // Iterates a copy from the IOs property, and items that are not
                // StandardAliasDeviceIO are skipped.
                foreach(IAliasDeviceIO ioIterator in this.IOs)
                {
                    StandardAliasDeviceIO standardIO = ioIterator as StandardAliasDeviceIO;
                    if(standardIO != null)
                    {
                        standardIO.WriteXml(xmlWriter);
                    }
                }
                //write the array specific information
                if (Type.SubType == (int)StandardAliasDeviceSubType.In_Array || Type.SubType == (int)StandardAliasDeviceSubType.Out_Array)
                {
                    this.Write_ArrayDefinition(xmlWriter);
                }
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Writes the raw fields with XmlConvert, which does not depend on culture, and returns
        /// false if any write throws.
        /// </summary>
        private bool Write_ArrayDefinition(XmlWriter xmlWriter)
        {
            try
            {
                xmlWriter.WriteStartElement(XML_ROOT_ARRAY);
                xmlWriter.WriteElementString(XML_NUMBERELEMENTS_DIM1, XmlConvert.ToString(this.mNumberOfElementsDim1));
                xmlWriter.WriteElementString(XML_NUMBERELEMENTS_DIM2, XmlConvert.ToString(this.mNumberOfElementsDim2));
                xmlWriter.WriteElementString(XML_NUMBERELEMENTS_DIM3, XmlConvert.ToString(this.mNumberOfElementsDim3));
                //End: ArrayDefinition
                xmlWriter.WriteEndElement();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The device element is closed before the base end is written, so it sits inside whatever
        /// the base opened. Any exception gives false.
        /// </summary>
        protected override bool WriteXmlEnd(XmlWriter xmlWriter)
        {
            bool ret = true;
            try
            {
                // Standard alias device specific end writing

                xmlWriter.WriteEndElement();

                ret = base.WriteXmlEnd(xmlWriter);
            }
            catch
            {
                ret = false;
            }

            return ret;
        }
        #endregion
    }
}
