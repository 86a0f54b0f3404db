/*
 * Holds one row of the restore-links dialog: the safety or standard link the row came from, its
 * mapping state, and the system manager path or tree item it is linked to. The builders fill it
 * through internal setters. The dialog then updates ObjectId, SysManPath, TreeItem and the alias
 * device as the user maps or clears the row. The Mapping methods build caret-separated paths under
 * a target system I/O path. Each one returns the extended path, or an empty string when the data
 * it needs is missing or nothing matches; the caller's path string itself is not changed.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
    using System.Collections.Generic;
    using TCatSysManagerLib;

    public class RestoreLinksWrapper
    {
        #region public properties

        public RestoreLinksTypeEnum RestoreLinksType
        {
            get;
            internal set;
        }

        public bool IsMapped
        {
            get;
            internal set;
        }

        public string TaskSysManString
        {
            get;
            internal set;
        }

        public string ParentModuleFSOEString
        {
            get;
            internal set;
        }

        public string ModuleFSOEString
        {
            get;
            internal set;
        }

        public string RestoreString
        {
            get;
            internal set;
        }

        /// <summary>
        /// Zero means no physical device is linked; the dialog only unlinks a safety link when this
        /// is above zero.
        /// </summary>
        public uint ObjectId
        {
            get;
            internal set;
        }

        public SafetyAliasDevice SafetyAliasDevice
        {
            get;
            internal set;
        }

        /// <summary>
        /// For safety rows, the chosen device's tree path; for standard rows, the mapping outputs
        /// joined by newlines. The dialog empties it when the row is cleared.
        /// </summary>
        public string SysManPath
        {
            get;
            internal set;
        }

        public Link Link
        {
            get;
            internal set;
        }

        public ITcSmTreeItem TreeItem
        {
            get;
            internal set;
        }

        /// <summary>
        /// For unmapped standard rows, the link's alias device I/O. After a successful mapping, the
        /// dialog replaces it with the matching I/O from the directory.
        /// </summary>
        public IAliasDeviceIO IAliasDeviceIOstd
        {
            get;
            internal set;
        }

        public bool IsInput
        {
            get;
            internal set;
        }

        public bool IsSubVar
        {
            get;
            internal set;
        }

        public Group Group
        {
            get;
            internal set;
        }

        public FBs Network
        {
            get;
            internal set;
        }

        public FB FunctionBlock
        {
            get;
            internal set;
        }

        public Connection Connection
        {
            get;
            internal set;
        }

        public SubVar SubVar
        {
            get;
            internal set;
        }

        #endregion

        #region public methods

        public string MappingStandardPath(int sdsId, string targetSystemIoPath)
        {
            // Needs a Link whose Direction is exactly Out or In. With path P and sdsId 3, Out
            // gives P^StandardOutputs^Standard In Var 3 and In gives P^StandardInputs^Standard Out
            // Var 3.
            if (Link != null)
            {
                if (Link.Direction.CompareTo("Out") == 0)
                {
                    return targetSystemIoPath = targetSystemIoPath + "^StandardOutputs^Standard In Var " + sdsId;
                }
                else if (Link.Direction.CompareTo("In") == 0)
                {
                    return targetSystemIoPath = targetSystemIoPath + "^StandardInputs^Standard Out Var " + sdsId;
                }
            }

            return string.Empty;
        }

        public string MappingExternalDevicePath(int sdsId, string targetSystemIoPath, bool isInPort)
        {
            // The port side decides which linked variable must have text. With path P and sdsId 5,
            // an in port gives P^ConnectionOutputs^Message_5 RxPDO and an out port gives
            // P^ConnectionInputs^Message_5 TxPDO. Connection must be set.
            if (isInPort == true)
            {
                if (!string.IsNullOrEmpty(Connection.LinkedInVar.Text))
                {
                    return targetSystemIoPath = targetSystemIoPath + "^ConnectionOutputs^Message_" + sdsId + " RxPDO";
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(Connection.LinkedOutVar.Text))
                {
                    return targetSystemIoPath = targetSystemIoPath + "^ConnectionInputs^Message_" + sdsId + " TxPDO";
                }
            }

            return string.Empty;
        }

        public string MappingDeviceInfoPath(string targetSystemIoPath)
        {
            if (!string.IsNullOrEmpty(ModuleFSOEString))
            {
                string DeviceInfoText = "^Device Info Data^";
                // A sub-variable is placed under its parent module: parent M and module S give
                // P^Device Info Data^M^S, and otherwise the result is P^Device Info Data^S.
                if (IsSubVar == true)
                {
                    DeviceInfoText = DeviceInfoText + ParentModuleFSOEString + "^" + ModuleFSOEString;
                }
                else
                {
                    DeviceInfoText = DeviceInfoText + ModuleFSOEString;
                }

                return targetSystemIoPath = targetSystemIoPath + DeviceInfoText;
            }

            return string.Empty;
        }

        public string MappingGroupInfoPath(string targetSystemIoPath)
        {
            if (!string.IsNullOrEmpty(ModuleFSOEString))
            {
                string groupInfoText = "^TwinSAFE Group Info Data^";
                // Group names go through MakeCCompliant. Group G gives P^TwinSAFE Group Info
                // Data^G Info Data, and a sub-variable adds ^ followed by the module name.
                if (IsSubVar == true)
                {
                    groupInfoText = groupInfoText + StringValidation.MakeCCompliant(this.Group.Name) + " Info Data^" + ModuleFSOEString;
                }
                else
                {
                    groupInfoText = groupInfoText + StringValidation.MakeCCompliant(this.Group.Name) + " Info Data";
                }

                return targetSystemIoPath = targetSystemIoPath + groupInfoText;
            }

            return string.Empty;
        }

        public string MappingFunctionBlockInfoPath(string targetSystemIoPath, string networkName)
        {
            if (!string.IsNullOrEmpty(ModuleFSOEString))
            {
                string functionBlockInfoText = "^Function Block Info Data^";
                // The entry name joins the group, network and function block names with dots, each
                // made C-compliant, for example G.N.F Info Data. Group and FunctionBlock must be
                // set.
                string name = StringValidation.MakeCCompliant(this.Group.Name) + "." + StringValidation.MakeCCompliant(networkName) + "." + StringValidation.MakeCCompliant(this.FunctionBlock.Name);
                if (IsSubVar == true)
                {
                    functionBlockInfoText = functionBlockInfoText + name + " Info Data^" + ModuleFSOEString;
                }
                else
                {
                    functionBlockInfoText = functionBlockInfoText + name + " Info Data";
                }

                return targetSystemIoPath = targetSystemIoPath + functionBlockInfoText;
            }

            return string.Empty;
        }

        public string MappingConnectionInfoPath(int sdsId, string targetSystemIoPath, List<System.Tuple<string, int, int>> newSubVar)
        {
            if (!string.IsNullOrEmpty(ModuleFSOEString))
            {
                if (IsSubVar == true)
                {
                    // The first tuple whose second and third items equal the sub-variable's
                    // BitSize and BitOffs wins. With (X, 8, 16) and sdsId 7, the result is
                    // P^Connection Info Data^Message_7 Info Data^X. If no tuple matches, an empty
                    // string is returned.
                    foreach (var item in newSubVar)
                    {
                        if (item.Item2 == this.SubVar.BitSize && item.Item3 == this.SubVar.BitOffs)
                        {
                            // Overwrites the row's module name with the tuple's name, so later
                            // calls to the other Mapping methods use the new name as well.
                            this.ModuleFSOEString = item.Item1;
                            return targetSystemIoPath = targetSystemIoPath + "^Connection Info Data^Message_" + sdsId + " Info Data^" + ModuleFSOEString;
                        }
                    }
                }
                else
                {
                    return targetSystemIoPath = targetSystemIoPath + "^Connection Info Data^Message_" + sdsId + " Info Data";
                }
            }

            return string.Empty;
        }

        #endregion
    }
}
