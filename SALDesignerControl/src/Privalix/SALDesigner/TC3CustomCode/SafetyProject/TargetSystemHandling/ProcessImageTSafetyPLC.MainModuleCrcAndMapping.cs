/*
 * Provides the safety PLC target system's handling of its parameter CRC and of the links between
 * alias devices and the system manager tree. GetMainModuleCodedSafetyPLCParameter collects the
 * main module parameters into a CodedSafetyPLCParameter and returns either the uncoded CRC or one
 * channel's coded CRC. The path, name, mapping and link-removal methods all find tree items the
 * same way, from the group caption through "<alias name> FSoE Stack" to the
 * "ConnectionInputs"/"ConnectionOutputs" RxPDO/TxPDO entries, or through
 * "StandardInputs"/"StandardOutputs" for standard devices. Every one of those leaf names comes
 * from ProcessImageAliasDeviceName, so the lookups only succeed while that naming matches the
 * items in the tree. Most lookup failures are caught and turned into false, null or empty results.
 * The last helpers read per-folder data from the last safety project build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Text.RegularExpressions;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Project;
using TCatSysManagerLib;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using System.Diagnostics;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {
        /// <summary>
        /// Gets the uncoded Main Module CodedSafetyPLCParameter .
        /// </summary>
        /// <param name="channel">0 .. Main Module ,1 .. Channel 1, 2 .. Channel 2</param>
        /// <returns></returns>
        public uint GetMainModuleCodedSafetyPLCParameter(int channel)
        {
            // Each parameter is registered under a caption with an index and a byte length, and
            // then its value is assigned under the same caption string. The caption is the only
            // key that joins the two calls, so both must use exactly the same text.
            CodedSafetyPLCParameter csp = new CodedSafetyPLCParameter(mTscSafetyPLC, mSafetyProjectNode.Caption);
            string caption = string.Empty;
            long val = 0;
            int indexBitIneTCCodedSafetyData = 0;

            // The caption comes from the property's display name attribute, so renaming that
            // attribute changes the parameter key. The value stored here is the constant 1 and is
            // not read from the property.
            caption = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, string>(t => t.SoftwareVersion).DisplayName;
            indexBitIneTCCodedSafetyData = 17;
            csp.SetIndexAndDataTypeByteLength(caption, indexBitIneTCCodedSafetyData, 2);
            val = 1;
            csp.SetUncodedValue(caption, val);

            caption = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, long>(t => t.Id).DisplayName;
            indexBitIneTCCodedSafetyData = 18;
            csp.SetIndexAndDataTypeByteLength(caption, indexBitIneTCCodedSafetyData, 4);
            // An Id of -1 is stored as 0. Every other Id, including other negative values, is
            // passed through unchanged.
            if (mTscSafetyPLC.Id != -1)
            {
                val = mTscSafetyPLC.Id;
            }
            else
            {
                val = 0;
            }
            csp.SetUncodedValue(caption, val);

            caption = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.VersionNumber).DisplayName;
            indexBitIneTCCodedSafetyData = 20;
            csp.SetIndexAndDataTypeByteLength(caption, indexBitIneTCCodedSafetyData, 2);
            val = mTscSafetyPLC.VersionNumber;
            csp.SetUncodedValue(caption, val);

            caption = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.FsoeAddress).DisplayName;
            indexBitIneTCCodedSafetyData = 21;
            csp.SetIndexAndDataTypeByteLength(caption, indexBitIneTCCodedSafetyData, 4);
            val = mTscSafetyPLC.FsoeAddress;
            csp.SetUncodedValue(caption, val);

            caption = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.MapId).DisplayName;
            indexBitIneTCCodedSafetyData = 22;
            csp.SetIndexAndDataTypeByteLength(caption, indexBitIneTCCodedSafetyData, 1);
            // Convert.ToInt64 on a bool gives 1 for true and 0 for false, which fits the one-byte
            // length registered above.
            val = Convert.ToInt64(mTscSafetyPLC.MapId);
            csp.SetUncodedValue(caption, val);

            caption = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.MapProjectCrc).DisplayName;
            indexBitIneTCCodedSafetyData = 23;
            csp.SetIndexAndDataTypeByteLength(caption, indexBitIneTCCodedSafetyData, 1);
            val = Convert.ToInt64(mTscSafetyPLC.MapProjectCrc);
            csp.SetUncodedValue(caption, val);

            caption = "Map Timer Value";
            indexBitIneTCCodedSafetyData = 24;
            csp.SetIndexAndDataTypeByteLength(caption, indexBitIneTCCodedSafetyData, 1);
            // Both map flags at indices 24 and 25 are always stored as 1, whatever the
            // configuration says.
            val = Convert.ToInt64(true);
            csp.SetUncodedValue(caption, val);

            caption = "Map Execution Time";
            indexBitIneTCCodedSafetyData = 25;
            csp.SetIndexAndDataTypeByteLength(caption, indexBitIneTCCodedSafetyData, 1);
            val = Convert.ToInt64(true);
            csp.SetUncodedValue(caption, val);

            // Only saved group configs count. Each internal input or output adds its whole bytes,
            // BitSize / 8 with integer division, to the uncoded size and a fixed 16 to the coded
            // size. For example, one 16-bit input and one 8-bit output give 2 + 1 = 3 uncoded and
            // 16 + 16 = 32 coded. An item narrower than 8 bits adds 0 bytes but still adds 16.
            long inputSizeBytes = 0;
            long inputSizeBitsCoded = 0;
            foreach (GroupConfig gc in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
            {
                foreach (var i in gc.InternalGroupInputs)
                {
                    inputSizeBytes += i.BitSize / 8;
                    inputSizeBitsCoded += 16;
                }
                foreach (var j in gc.InternalGroupOutputs)
                {
                    inputSizeBytes += j.BitSize / 8;
                    inputSizeBitsCoded += 16;
                }
            }

            caption = "TSG Exchange Data Size Uncoded";
            indexBitIneTCCodedSafetyData = 32;
            csp.SetIndexAndDataTypeByteLength(caption, indexBitIneTCCodedSafetyData, 4);
            val = inputSizeBytes;
            csp.SetUncodedValue(caption, val);

            caption = "TSG Exchange Data Size Coded";
            indexBitIneTCCodedSafetyData = 33;
            csp.SetIndexAndDataTypeByteLength(caption, indexBitIneTCCodedSafetyData, 4);
            val = inputSizeBitsCoded;
            csp.SetUncodedValue(caption, val);

            caption = "Number of Project CRC Slaves";
            indexBitIneTCCodedSafetyData = 34;
            csp.SetIndexAndDataTypeByteLength(caption, indexBitIneTCCodedSafetyData, 4);
            // The number of project CRC slaves is Needed only while the PLC is Activated, and 0
            // otherwise.
            if (mTscSafetyPLC.Activated)
                val = mTscSafetyPLC.Needed;
            else
                val = 0;
            csp.SetUncodedValue(caption, val);

            caption = "Number of Safety Project Name Bytes";
            // The length is the number of UTF-16 chars in the project caption. For example, "Demo"
            // gives 4.
            indexBitIneTCCodedSafetyData = 9;
            csp.SetIndexAndDataTypeByteLength(caption, indexBitIneTCCodedSafetyData, 2);
            val = mSafetyProjectNode.Caption.ToCharArray().Length;
            csp.SetUncodedValue(caption, val);

            // Every name byte is registered at the same index 16 and is told apart only by its
            // 1-based caption suffix, Byte_1 to Byte_n. An empty caption registers no bytes.
            indexBitIneTCCodedSafetyData = 16;
            for (int i = 1; i <= mSafetyProjectNode.Caption.ToCharArray().Count(); i++)
            {
                caption = "SafetyProjectName.Byte_" + i.ToString();
                csp.SetIndexAndDataTypeByteLength(caption, indexBitIneTCCodedSafetyData, 1);
            }
            // The counter starts at 1 so that each value lands on the caption registered for the
            // same position in the loop above.
            int count = 1;
            foreach (char c in mSafetyProjectNode.Caption.ToCharArray())
            {
                // The explicit cast keeps the low 8 bits of each char. For example, 'A' (65) is
                // stored as 65.
                byte b = (byte)c;
                caption = "SafetyProjectName.Byte_" + count.ToString();
                val = b;
                csp.SetUncodedValue(caption, val);
                count += 1;
            }

            // The CRC entry gets an index and a length but no uncoded value.
            caption = "CRC";
            indexBitIneTCCodedSafetyData = 35;
            csp.SetIndexAndDataTypeByteLength(caption, indexBitIneTCCodedSafetyData, 4);

            // Channel 0 returns the uncoded CRC, which is computed twice, once for the trace and
            // once for the result. Channels 1 and 2 return the coded CRC of that channel, and any
            // other channel returns 0.
            if (channel == 0) //Main Module
            {
                Trace.WriteLine("Main Module CRC: " + csp.CalculateUncodedParametersCrc().ToString());
                return csp.CalculateUncodedParametersCrc();
            }
            else if (channel == 1) //Channel 1
            {
                return csp.CalculateCodedChannel1ParametersCrc();
            }
            else if (channel == 2) //Channel 2
            {
                return csp.CalculateCodedChannel2ParametersCrc();
            }

            return 0;
        }

        protected override bool CanUpdateProcessImageTargetSystemDependent()
        {
            // Updating also requires the safety PLC to have a target system object. An id of -1
            // blocks it even when the base allows the update.
            return base.CanUpdateProcessImageTargetSystemDependent() &&
                !(mTscSafetyPLC.TargetSystemObjectId == -1);
        }

        protected override void UpdateProcessImageImpl(EventArgs e)
        {
            // All target-specific update work is done by UpdateSystemManagerTSafetyPLC.
            UpdateSystemManagerTSafetyPLC(e);
        }

        /// <summary>
        /// Method to determine the external path for a safety device
        /// </summary>
        /// <param name="alias">Tha safety alias to search for</param>
        /// <param name="direction">the IO direction</param>
        /// <returns>true on success, false on failure</returns>
        public override bool GetPath(AliasDevice alias, IoDirection direction, out string path)
        {
            // The path stays empty on every false result.
            path = string.Empty;

            ITcSmTreeItem FSoEStack = null;

            try
            {
                // An exception from either lookup, including a call made on a null intermediate
                // item, is caught and gives false.
                FSoEStack = TargetSystemObjectNode.LookupChild(alias.GroupNode.Caption).LookupChild(alias.Name + " FSoE Stack");
            }
            catch
            {
                return false;
            }

            // Only Esi, LegacyKL and CustomFSoE alias types have a path. Every other type returns
            // false.
            switch (alias.Type.Type)
            {
                case AliasDeviceTypeEnum.Esi:
                case AliasDeviceTypeEnum.LegacyKL:
                case AliasDeviceTypeEnum.CustomFSoE:
                    switch (direction)
                    {
                        case IoDirection.In:
                            try
                            {
                                // The input direction resolves to the RxPDO item under
                                // ConnectionInputs, and the output direction to the TxPDO item
                                // under ConnectionOutputs.
                                ITcSmTreeItem variableTSItem = FSoEStack.LookupChild("ConnectionInputs").LookupChild(ProcessImageAliasDeviceName(alias) + " RxPDO");
                                path = variableTSItem.PathName;
                                return true;
                            }
                            catch
                            {
                                return false;
                            }
                        case IoDirection.Out:
                            try
                            {
                                ITcSmTreeItem variableTSItem = FSoEStack.LookupChild("ConnectionOutputs").LookupChild(ProcessImageAliasDeviceName(alias) + " TxPDO");
                                path = variableTSItem.PathName;
                                return true;
                            }
                            catch
                            {
                                return false;
                            }
                        default:
                            return false;
                    }
                default:
                    return false;
            }

        }

        /// <summary>
        /// Method to determine the external path for a standard device IO
        /// </summary>
        /// <param name="io">the standard device IO</param>
        /// <returns>true on success, false on failure</returns>
        public override bool GetPath(IAliasDeviceIO io, out string path)
        {
            // The variable is named after the IO's alias device, not the IO. The path therefore
            // depends only on the device, its group and the direction.
            path = string.Empty;

            // Safety IOs are not handled by this overload and always give false.
            if (io.SafetyType == IoSafetyType.Standard)
            {
                switch (io.Direction)
                {
                    case IoDirection.In:
                        try
                        {
                            ITcSmTreeItem variableTSItem = TargetSystemObjectNode.LookupChild(io.AliasDevice.GroupNode.Caption).LookupChild("StandardInputs").LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
                            path = variableTSItem.PathName;
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                    case IoDirection.Out:
                        try
                        {
                            ITcSmTreeItem variableTSItem = TargetSystemObjectNode.LookupChild(io.AliasDevice.GroupNode.Caption).LookupChild("StandardOutputs").LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
                            path = variableTSItem.PathName;
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                    default:
                        return false;
                }
            }
            return false;
        }

        public override bool GetName(AliasDevice ad, out string name)
        {
            // Success requires either a safety alias that has both an RxPDO and a TxPDO entry, or
            // a standard alias with exactly one IO. Any other alias, or any lookup exception,
            // returns false.
            name = string.Empty;

            ITcSmTreeItem childItem = null;
            try
            {
                ITcSmTreeItem groupChild = TargetSystemObjectNode.LookupChild(ad.GroupNode.Caption);

                if (ad is SafetyAliasDevice)
                {
                    ITcSmTreeItem FSoEStack = groupChild.LookupChild(ad.Name + " FSoE Stack");
                    string adName = ProcessImageAliasDeviceName(ad);
                    childItem = FSoEStack.LookupChild("ConnectionInputs").LookupChild(adName + " RxPDO");
                    ITcSmTreeItem childItem2 = FSoEStack.LookupChild("ConnectionOutputs").LookupChild(adName + " TxPDO");
                    // Both items must carry exactly the expected names. For example, with adName
                    // "X" the items must be named "X RxPDO" and "X TxPDO" before "X" is returned.
                    if (childItem.Name == adName + " RxPDO" &&
                        childItem2.Name == adName + " TxPDO")
                    {
                        name = adName;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (ad is StandardAliasDevice)
                {
                    // A standard alias with zero or several IOs is rejected. Only a single IO
                    // decides which folder is searched, and the found tree item's Name becomes the
                    // result.
                    if (ad.IOs.Count == 1 && ad.IOs.First().Direction == IoDirection.In)
                    {
                        childItem = groupChild.LookupChild("StandardInputs").LookupChild(ProcessImageAliasDeviceName(ad));
                        name = childItem.Name;
                    }
                    else if (ad.IOs.Count == 1 && ad.IOs.First().Direction == IoDirection.Out)
                    {
                        childItem = groupChild.LookupChild("StandardOutputs").LookupChild(ProcessImageAliasDeviceName(ad));
                        name = childItem.Name;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                    return false;

                return true;
            }
            catch
            {
                return false;
            }
        }

        public override bool CanCreateMapping(AliasDevice alias, IoDirection direction)
        {
            // Both overloads always allow a mapping, whatever the alias, direction or IO.
            return true;
        }

        public override bool CanCreateMapping(IAliasDeviceIO io)
        {
            return true;
        }

        protected override void LinkRemovals(EventArgs e)
        {
            // Links are removed only when an alias is changed or reloaded and both the old and the
            // new value are safety aliases.
            AliasDeviceDirectoryChangedEventArgs aliasDirectoryChangedEventArgs = e as AliasDeviceDirectoryChangedEventArgs;
            if (aliasDirectoryChangedEventArgs != null)
            {
                if (aliasDirectoryChangedEventArgs.ChangedType == AliasDeviceDirectoryChangedType.AliasChanged ||
                    aliasDirectoryChangedEventArgs.ChangedType == AliasDeviceDirectoryChangedType.AliasReloaded)
                {
                    if (aliasDirectoryChangedEventArgs.NewValue is SafetyAliasDevice &&
                        aliasDirectoryChangedEventArgs.OldValue is SafetyAliasDevice)
                    {
                        //Get Linking Mode
                        SafetyAliasDevice safetyAliasNew = aliasDirectoryChangedEventArgs.NewValue as SafetyAliasDevice;
                        SafetyAliasDevice safetyAliasNOld = aliasDirectoryChangedEventArgs.OldValue as SafetyAliasDevice;


                        // Unlinking happens when the ObjectId changes or when the linking mode
                        // moves into or out of Automatic. A change between two non-automatic modes
                        // does not trigger it.
                        if (safetyAliasNew.ObjectId != safetyAliasNOld.ObjectId ||
                            (safetyAliasNew.LinkingMode == LinkingModeEnum.Automatic) != (safetyAliasNOld.LinkingMode == LinkingModeEnum.Automatic))
                        {
                            Tuple<string, string>[] LinkMode = new Tuple<string, string>[2];
                            // The variable names are built from the new alias, but the FSoE stack
                            // is looked up through the old alias's group and name. A stack that
                            // was renamed or moved is therefore reached at its old location.
                            LinkMode[0] = new Tuple<string, string>("ConnectionInputs", ProcessImageAliasDeviceName(aliasDirectoryChangedEventArgs.NewValue) + " RxPDO");
                            LinkMode[1] = new Tuple<string, string>("ConnectionOutputs", ProcessImageAliasDeviceName(aliasDirectoryChangedEventArgs.NewValue) + " TxPDO");
                            try
                            {
                                ITcSmTreeItem FSoEStack = TargetSystemObjectNode.LookupChild(safetyAliasNOld.GroupNode.Caption).
                                    LookupChild(safetyAliasNOld.Name + " FSoE Stack");

                                foreach (Tuple<string, string> LinkObj in LinkMode)
                                {
                                    // Null lookups are skipped. Any exception ends the loop
                                    // silently, so the outputs may stay linked if the inputs step
                                    // throws.
                                    ITcSmTreeItem connectionItem = FSoEStack.LookupChild(LinkObj.Item1);
                                    ITcSmTreeItem variableTSItem = null;
                                    if (connectionItem != null)
                                        variableTSItem = connectionItem.LookupChild(LinkObj.Item2);
                                    //unlink TC3 Variables from Process Image TC3 Variable
                                    if (variableTSItem != null)
                                        mSafetyProjectNode.GetSysManagerHierarchy().UnlinkVariables(variableTSItem.PathName, "");
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
        }

        protected string GroupObjectId(string groupName)
        {
            // Children of the target system node are indexed from 1. The first child whose Name
            // equals groupName supplies the ObjectId.
            ITcSmTreeItem device = TargetSystemObjectNode as ITcSmTreeItem;
            if (device == null)
                return string.Empty;

            for (int i = 1; i <= device.ChildCount; i++)
            {
                ITcSmTreeItem groupItem = device[i] as ITcSmTreeItem;
                if (groupItem.Name == groupName)
                {
                    XmlDocument xml = new XmlDocument();
                    // The group is serialized to XML and the inner XML of the first ObjectId
                    // element is returned. Exceptions are not caught here and reach the caller.
                    xml.LoadXml(groupItem.ProduceXml(true));
                    return (xml.GetElementsByTagName("ObjectId").Item(0) as XmlElement).InnerXml;
                }
            }

            // An unknown group name, or a node that is not a tree item, gives an empty string.
            return string.Empty;
        }

        protected ITcSmTreeItem GroupObjectTreeItem(string groupName)
        {
            // This is a linear scan by name that returns the first matching child, or null when
            // none matches.
            ITcSmTreeItem device = TargetSystemObjectNode as ITcSmTreeItem;
            ITcSmTreeItem result = null;

            if (device == null)
                return result;

            for (int i = 1; i <= device.ChildCount; i++)
            {
                ITcSmTreeItem groupItem = device[i] as ITcSmTreeItem;
                if (groupItem.Name == groupName)
                {
                    result = groupItem;
                    break;
                }
            }

            return result;
        }

        protected ITcSmTreeItem ConnectionObjectTreeItem(AliasDevice ad)
        {
            // The group is taken from the alias's own group caption.
            return ConnectionObjectTreeItem(ad.GroupNode.Caption, ad);
        }

        /// <summary>
        /// The first variables under the FSoE stack's ConnectionInputs (RxPDO) and ConnectionOutputs
        /// (TxPDO); each stays null when it is not found.
        /// </summary>
        public override void GetSafetyAliasDeviceCounterParts(SafetyAliasDevice sad, out ITcSmTreeItem rxpdo, out ITcSmTreeItem txpdo)
        {
            // Both outputs are reset first. A lookup that is set before an exception keeps its
            // value, so rxpdo can be non-null while txpdo stays null.
            rxpdo = null;
            txpdo = null;
            if (null == sad || null == sad.GroupNode)
                return;

            try
            {
                ITcSmTreeItem connectionObject = ConnectionObjectTreeItem(sad);
                if (null == connectionObject)
                    return;

                ITcSmTreeItem inputs = connectionObject.LookupChild("ConnectionInputs");
                if (null != inputs)
                    rxpdo = inputs[1];

                ITcSmTreeItem outputs = connectionObject.LookupChild("ConnectionOutputs");
                if (null != outputs)
                    txpdo = outputs[1];
            }
            catch { }
        }

        protected ITcSmTreeItem ConnectionObjectTreeItem(string groupName, AliasDevice ad)
        {
            // Children are scanned by name for "<alias name> FSoE Stack". A missing group or stack
            // gives null rather than an exception.
            ITcSmTreeItem groupItem = GroupObjectTreeItem(groupName);
            ITcSmTreeItem result = null;

            if (groupItem == null)
                return result;

            for (int i = 1; i <= groupItem.ChildCount; i++)
            {
                ITcSmTreeItem connectionItem = groupItem[i] as ITcSmTreeItem;
                if (connectionItem.Name == ad.Name + " FSoE Stack")
                {
                    result = connectionItem;
                    break;
                }
            }

            return result;
        }

        protected ITcSmTreeItem ConnectionObjectTreeItemWithOldAdName(string adOldName, AliasDevice ad)
        {
            // This matches the stack under the alias's current group but by the name passed in, so
            // a stack still named after a previous alias name can be found.
            ITcSmTreeItem groupItem = GroupObjectTreeItem(ad.GroupNode.Caption);
            ITcSmTreeItem result = null;

            if (groupItem == null)
                return result;

            for (int i = 1; i <= groupItem.ChildCount; i++)
            {
                ITcSmTreeItem connectionItem = groupItem[i] as ITcSmTreeItem;
                if (connectionItem.Name == adOldName + " FSoE Stack")
                {
                    result = connectionItem;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Implementation of CreateMapping for a certain alias device
        /// </summary>
        /// <param name="alias">the alias device for which an external input should be provided</param>
        /// <param name="linkTargets">the resulting paths</param>
        /// <returns>true on success, false on failure</returns>
        public override bool CreateMapping(AliasDevice alias, IoDirection direction, out List<string> linkTargets, out List<ITcSmTreeItem> treeItems)
        {
            linkTargets = new List<string>();
            treeItems = new List<ITcSmTreeItem>();

            // This lookup is outside every try block. A missing group or stack throws to the
            // caller here instead of returning false.
            ITcSmTreeItem FSoEStack = TargetSystemObjectNode.LookupChild(alias.GroupNode.Caption).LookupChild(alias.Name + " FSoE Stack");

            switch (alias.Type.Type)
            {
                case AliasDeviceTypeEnum.Esi:
                case AliasDeviceTypeEnum.LegacyKL:
                case AliasDeviceTypeEnum.CustomFSoE:
                    switch (direction)
                    {
                        case IoDirection.In:
                            try
                            {
                                ITcVariable2 variableTSItem = (ITcVariable2)FSoEStack.LookupChild("ConnectionInputs").LookupChild(ProcessImageAliasDeviceName(alias) + " RxPDO");
                                // The links are read only after this call returns, so the targets
                                // collected below reflect the state after it.
                                variableTSItem.OpenLinkToDialog(""); //Dirty workaround for 106196

                                // For each link index, the path and the tree item looked up from
                                // it are added together, so both lists keep the same order and
                                // length. A variable with no links still returns true with empty
                                // lists.
                                for (int i = 0; i < variableTSItem.LinkCount; i++)
                                {
                                    linkTargets.Add(variableTSItem.GetPathOfLinkedVariable(i));
                                    treeItems.Add(mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItem(variableTSItem.GetPathOfLinkedVariable(i)));
                                }
                                return true;
                            }
                            catch
                            {
                                return false;
                            }
                        case IoDirection.Out:
                            try
                            {
                                ITcVariable2 variableTSItem = (ITcVariable2)FSoEStack.LookupChild("ConnectionOutputs").LookupChild(ProcessImageAliasDeviceName(alias) + " TxPDO");
                                variableTSItem.OpenLinkToDialog(""); //Dirty workaround for 106196

                                for (int i = 0; i < variableTSItem.LinkCount; i++)
                                {
                                    linkTargets.Add(variableTSItem.GetPathOfLinkedVariable(i));
                                    treeItems.Add(mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItem(variableTSItem.GetPathOfLinkedVariable(i)));
                                }
                                return true;
                            }
                            catch
                            {
                                return false;
                            }
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Creates a standard mapping from a standard alias device
        /// </summary>
        /// <param name="io">the standard IO for which an external input should be provided</param>
        /// <param name="linkTargets">the resulting path to the target from the system tree</param>
        /// <returns>true on success, false on failure</returns>
        public override bool CreateMapping(IAliasDeviceIO io, out List<string> linkTargets, out List<ITcSmTreeItem> treeItems)
        {
            // The same pattern as the alias overload, except that the lookup sits inside the try
            // block, so a missing group or folder returns false.
            linkTargets = new List<string>();
            treeItems = new List<ITcSmTreeItem>();

            if (io.SafetyType == IoSafetyType.Standard)
            {
                switch (io.Direction)
                {
                    case IoDirection.In:
                        //get tree item
                        try
                        {
                            ITcVariable2 variableTSItem = (ITcVariable2)TargetSystemObjectNode.LookupChild(io.AliasDevice.GroupNode.Caption).LookupChild("StandardInputs").LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
                            variableTSItem.OpenLinkToDialog(""); //Dirty workaround for 106196

                            // Both lists are filled index by index, so entry i of treeItems is the
                            // item for entry i of linkTargets.
                            for (int i = 0; i < variableTSItem.LinkCount; i++)
                            {
                                linkTargets.Add(variableTSItem.GetPathOfLinkedVariable(i));
                                treeItems.Add(mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItem(variableTSItem.GetPathOfLinkedVariable(i)));
                            }
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                    case IoDirection.Out:
                        //get tree item
                        try
                        {
                            ITcVariable2 variableTSItem = (ITcVariable2)TargetSystemObjectNode.LookupChild(io.AliasDevice.GroupNode.Caption).LookupChild("StandardOutputs").LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
                            variableTSItem.OpenLinkToDialog(""); //Dirty workaround for 106196

                            for (int i = 0; i < variableTSItem.LinkCount; i++)
                            {
                                linkTargets.Add(variableTSItem.GetPathOfLinkedVariable(i));
                                treeItems.Add(mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItem(variableTSItem.GetPathOfLinkedVariable(i)));
                            }
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                    default:
                        return false;
                }
            }
            return false;
        }

        public override bool CreateMapping(IAliasDeviceIO io, List<string> linkTargets)
        {
            // Adds links instead of reading them. Only standard IOs are handled, and safety IOs
            // return false.
            if (io.SafetyType == IoSafetyType.Standard)
            {
                switch (io.Direction)
                {
                    case IoDirection.In:
                        //get tree item
                        try
                        {
                            ITcVariable2 variableTSItem = (ITcVariable2)TargetSystemObjectNode.LookupChild(io.AliasDevice.GroupNode.Caption).LookupChild("StandardInputs").LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
                            // A lookup that yields null fails the cast-free null check and returns
                            // false before any link is added.
                            if (variableTSItem == null)
                                return false;

                            // Null or empty targets are skipped. An empty list still returns true,
                            // and a null list throws inside the try block and gives false.
                            foreach (string linkTarget in linkTargets)
                            {
                                if (!string.IsNullOrEmpty(linkTarget))
                                    variableTSItem.AddLinkToVariable(linkTarget, 0, 0, 0);
                            }
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                    case IoDirection.Out:
                        //get tree item
                        try
                        {
                            ITcVariable2 variableTSItem = (ITcVariable2)TargetSystemObjectNode.LookupChild(io.AliasDevice.GroupNode.Caption).LookupChild("StandardOutputs").LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
                            if (variableTSItem == null)
                                return false;

                            // The output branch keeps the same rules: empty targets are skipped
                            // and success is reported even when nothing was linked.
                            foreach (string linkTarget in linkTargets)
                            {
                                if (!string.IsNullOrEmpty(linkTarget))
                                    variableTSItem.AddLinkToVariable(linkTarget, 0, 0, 0);
                            }
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                    default:
                        return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines the process image name to an alias device's input
        /// </summary>
        /// <param name="ad">the alias device handler</param>
        /// <returns>the created process image alias device name</returns>
        public override string ProcessImageAliasDeviceName(AliasDevice ad)
        {
            // The base name is the default and is kept unless the take-over flag for this alias
            // kind is set.
            string processImageAliasDeviceName = base.ProcessImageAliasDeviceName(ad);

            // A null alias, group node or safety file node always ends in the naming-failed
            // exception.
            if (ad == null || ad.GroupNode == null || ad.SafetyFileNode == null)
                throw new Exception(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.ProcessImage_AliasDeviceNamingFailed);

            try
            {
                if ((mTscSafetyPLC.TakeOverSafetyAliasDeviceNamesInProcessImage && ad is SafetyAliasDevice) ||
                    (mTscSafetyPLC.TakeOverStandardAliasDeviceNamesInProcessImage && ad is StandardAliasDevice))
                {
                    // The name is "<group caption>.<alias name>_<SdsId>", after which every run of
                    // two or more underscores is collapsed to one. For example, group "G1", alias
                    // "Door__A" and SdsId 5 give "G1.Door__A_5", which becomes "G1.Door_A_5". The
                    // collapse also applies inside the group caption.
                    processImageAliasDeviceName = ad.GroupNode.Caption;
                    processImageAliasDeviceName = processImageAliasDeviceName + '.' + ad.Name;
                    processImageAliasDeviceName = processImageAliasDeviceName + '_' + ad.SdsId.ToString();
                    processImageAliasDeviceName = Regex.Replace(processImageAliasDeviceName, @"_{2,}", "_");
                }
            }
            catch
            {
                throw new Exception(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.ProcessImage_AliasDeviceNamingFailed);
            }

            // Every tree lookup in this class depends on this name matching the item names in the
            // system manager. Changing the scheme changes which items GetPath, GetName,
            // CreateMapping and LinkRemovals can find.
            return processImageAliasDeviceName;
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private void SetDebugMode()
        {

        }

        byte[] GetDLLSHA256Checksum(SafetyFolderNode folderNode)
        {
            byte[] retVal = null;

            try
            {
                // Without exchange data from the last build, the result is null.
                if (mTscSafetyPLC.LastSafetyProjectBuildProcessExchangeData == null)
                {
                    return retVal;
                }

                // Only build groups for the given folder node that have exactly one transformation
                // bundle qualify. If several groups qualify, the last one with a coding object
                // wins.
                foreach (BuildGroupInfoCollection bgi in mTscSafetyPLC.LastSafetyProjectBuildProcessExchangeData.BuildGroupInfoCollection)
                {
                    if (bgi.FolderNode == folderNode && bgi.ListOfTransformationBundles.Count == 1)
                    {
                        if (bgi.ListOfTransformationBundles[0].CodingTransformationObject != null)
                        {
                            retVal = bgi.ListOfTransformationBundles[0].CodingTransformationObject.mDllSha256Checksum;
                        }
                    }
                }
            }
            catch
            {
                // Any exception during the scan gives null, the same result as when no group
                // matches.
                return null;
            }

            return retVal;
        }

        List<Tuple<string, string, int, int>> GetMemberDebugInformation(SafetyFolderNode folderNode)
        {
            List<Tuple<string, string, int, int>> retVal = null;

            try
            {
                // Follows the same rules as GetDLLSHA256Checksum: null without build data, no
                // match or an exception, and the last qualifying group supplies the result.
                if (mTscSafetyPLC.LastSafetyProjectBuildProcessExchangeData == null)
                {
                    return retVal;
                }

                foreach (BuildGroupInfoCollection bgi in mTscSafetyPLC.LastSafetyProjectBuildProcessExchangeData.BuildGroupInfoCollection)
                {
                    if (bgi.FolderNode == folderNode && bgi.ListOfTransformationBundles.Count == 1)
                    {
                        if (bgi.ListOfTransformationBundles[0].CodingTransformationObject != null)
                        {
                            // The tuples come straight from ComputeVariableOffsets with the
                            // argument 1. Their meaning is defined by the coding transformation
                            // object.
                            retVal = bgi.ListOfTransformationBundles[0].CodingTransformationObject.ComputeVariableOffsets(1);
                        }
                    }
                }
            }
            catch
            {
                return null;
            }

            return retVal;
        }
    }
}
