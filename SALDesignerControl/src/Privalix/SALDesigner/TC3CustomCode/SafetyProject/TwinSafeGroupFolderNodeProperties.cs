/*
 * Supplies the read-only Diagnostic values that the property grid shows for a TwinSAFE group
 * folder node. Each getter goes from Node.ProjectMgr to the project node, asks the alias device
 * directory or the application language handler for content belonging to this folder, and returns
 * the count as a string. If the needed project object is null, the getter returns the "n.a."
 * marker instead of a number. Nothing is cached, so every read of a property recounts from the
 * project's current data.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;

using EnvDTE;
using EnvDTE80;
using System.Xml.Serialization;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Will be displayed when selecting an TwinSAFE Group folder.
    /// Should return a class name that maches one of the Enum values in the EnvDTE.__PROPERTIESCATEGORYID enumeration.
    /// </summary>
    [CLSCompliant(false), ComVisible(true)]
    public class TwinSafeGroupFolderNodeProperties : FolderNodeProperties
    {
        /// <summary>
        /// Marker text shown in place of a count when the project object that supplies the data is
        /// null; the values are strings so the grid can show either.
        /// </summary>
        private const string NOT_AVAILABLE = "n.a.";

        /// <summary>
        /// AutomationBrowsable(false) keeps these diagnostic counts out of automation browsing
        /// while they still show in the grid's Diagnostic category.
        /// </summary>
        [SRCategory("Diagnostic")]
        [LocDisplayName("Number of Safety Alias Devices")]
        [Description("The number of Safety Alias Devices of the last saved group state.")]
        [AutomationBrowsable(false)]
        public string NumberOfSafetyAliasDevices
        {
            get
            {
                // The result starts as "n.a." and is replaced only if the alias device directory
                // exists.
                string result = NOT_AVAILABLE;

                // The directory is held by the owning project node, so the getter reaches it
                // through ProjectMgr rather than through the folder node itself.
                Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode projNode = Node.ProjectMgr as Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode;
                if (projNode.AliasDeviceDirectory != null)
                {
                    // This counts every safety alias device for this folder, whatever its
                    // connection type, so it should be at least the sum of the per-type counts
                    // below.
                    result =
                        projNode.AliasDeviceDirectory.GetSafetyAliasDevices(Node as SafetyFolderNode).Count()
                        .ToString();
                }

                return result;
            }
        }

        [SRCategory("Diagnostic")]
        [LocDisplayName("Number of FSoE Master Connections")]
        [Description("The number of FSoE Master connections of the last saved group state.")]
        [AutomationBrowsable(false)]
        public string NumberOfFsoeMasterConnections
        {
            get
            {
                // Same pattern as the other getters: "n.a." unless the directory is present.
                string result = NOT_AVAILABLE;

                Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode projNode = Node.ProjectMgr as Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode;
                if (projNode.AliasDeviceDirectory != null)
                {
                    // Only devices whose mode is exactly FSoE_master are counted. For example, a
                    // folder with two FSoE_master devices and one FSoE_slave device shows "2".
                    result =
                        projNode.AliasDeviceDirectory.GetSafetyAliasDevices(Node as SafetyFolderNode)
                        .Count(sad =>
                            sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.FSoE_master
                            )
                        .ToString();
                }

                return result;
            }
        }

        [SRCategory("Diagnostic")]
        [LocDisplayName("Number of FSoE Slave Connections")]
        [Description("The number of FSoE Slave connections of the last saved group state.")]
        [AutomationBrowsable(false)]
        public string NumberOfFsoeSlaveConnections
        {
            get
            {
                string result = NOT_AVAILABLE;

                Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode projNode = Node.ProjectMgr as Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode;
                if (projNode.AliasDeviceDirectory != null)
                {
                    // This mirrors the master count but keeps only FSoE_slave devices, so the two
                    // FSoE counts never include the same device.
                    result =
                        projNode.AliasDeviceDirectory.GetSafetyAliasDevices(Node as SafetyFolderNode)
                        .Count(sad =>
                            sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.FSoE_slave
                            )
                        .ToString();
                }

                return result;
            }
        }

        [SRCategory("Diagnostic")]
        [LocDisplayName("Number of TwinSAFE SC Master Connections")]
        [Description("The number of TwinSAFE SC Master connections of the last saved group state.")]
        [AutomationBrowsable(false)]
        public string NumberOfTwinsafeScMasterConnections
        {
            get
            {
                string result = NOT_AVAILABLE;

                Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode projNode = Node.ProjectMgr as Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode;
                if (projNode.AliasDeviceDirectory != null)
                {
                    // TwinSAFE SC masters are split across nine enum values, CRC1 through CRC8
                    // plus the custom CRC variant, and each one is listed here. For example,
                    // devices in modes TwinSafeScCrc2_master, TwinSafeScCustomCrc_master and
                    // FSoE_master give "2". A new SC master mode added to the enum would not be
                    // counted unless it is added to this list.
                    result =
                        projNode.AliasDeviceDirectory.GetSafetyAliasDevices(Node as SafetyFolderNode)
                        .Count(sad =>
                            sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc1_master
                            || sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc2_master
                            || sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc3_master
                            || sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc4_master
                            || sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc5_master
                            || sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc6_master
                            || sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc7_master
                            || sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc8_master
                            || sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master
                            )
                        .ToString();
                }

                return result;
            }
        }

        [SRCategory("Diagnostic")]
        [LocDisplayName("Number of PROFIsafe Master Connections")]
        [Description("The number of PROFIsafe Master connections of the last saved group state.")]
        [AutomationBrowsable(false)]
        public string NumberOfProfisafeMasterConnections
        {
            get
            {
                string result = NOT_AVAILABLE;

                Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode projNode = Node.ProjectMgr as Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode;
                if (projNode.AliasDeviceDirectory != null)
                {
                    // Only the PROFIsafe_master mode matches here; PROFIsafe slaves are counted by
                    // the next property.
                    result =
                        projNode.AliasDeviceDirectory.GetSafetyAliasDevices(Node as SafetyFolderNode)
                        .Count(sad =>
                            sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.PROFIsafe_master
                            )
                        .ToString();
                }

                return result;
            }
        }

        [SRCategory("Diagnostic")]
        [LocDisplayName("Number of PROFIsafe Slave Connections")]
        [Description("The number of PROFIsafe Slave connections of the last saved group state.")]
        [AutomationBrowsable(false)]
        public string NumberOfProfisafeSlaveConnections
        {
            get
            {
                string result = NOT_AVAILABLE;

                Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode projNode = Node.ProjectMgr as Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode;
                if (projNode.AliasDeviceDirectory != null)
                {
                    // Only the PROFIsafe_slave mode matches here, so this count and the master
                    // count never overlap.
                    result =
                        projNode.AliasDeviceDirectory.GetSafetyAliasDevices(Node as SafetyFolderNode)
                        .Count(sad =>
                            sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.PROFIsafe_slave
                            )
                        .ToString();
                }

                return result;
            }
        }

        [SRCategory("Diagnostic")]
        [LocDisplayName("Number of Standard Alias Devices")]
        [Description("The number of Standard Alias Devices of the last saved group state.")]
        [AutomationBrowsable(false)]
        public string NumberOfStandardAliasDevices
        {
            get
            {
                string result = NOT_AVAILABLE;

                Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode projNode = Node.ProjectMgr as Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode;
                if (projNode.AliasDeviceDirectory != null)
                {
                    // Standard alias devices come from a separate directory query,
                    // GetStandardAliasDevices, so they are never part of the safety alias device
                    // count above.
                    result =
                        projNode.AliasDeviceDirectory.GetStandardAliasDevices(Node as SafetyFolderNode).Count()
                        .ToString();
                }

                return result;
            }
        }
        
        [SRCategory("Diagnostic")]
        [LocDisplayName("Number of Functionblocks")]
        [Description("The number of Functionblocks of the last saved group state.")]
        [AutomationBrowsable(false)]
        public string NumberOfFunctionBlocks
        {
            get
            {
                // "n.a." stays when either handler is missing or when the target system type is
                // TSafetyPLC.
                string result = NOT_AVAILABLE;

                Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode projNode = (Node.ProjectMgr as Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode);
                // The null check on TargetSystemHandler comes first, so the short-circuit reaches
                // StoredTargetSystemConfig only when the handler exists.
                if (projNode.TargetSystemHandler != null && projNode.ApplicationLanguageHandler != null && projNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemType != TargetSystemHandling.TargetSystemTypeEnum.TSafetyPLC)
                {
                    // The application language is cast to SafetyDsl to get the model that belongs
                    // to this folder node.
                    FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplication = ((ApplicationLanguageHandling.SafetyDsl)projNode.ApplicationLanguageHandler.ApplicationLanguage).GetModel(Node as SafetyFolderNode);
                    // Starting at zero means that, once the handlers pass the check, a folder with
                    // no model shows "0" and not "n.a.".
                    int resultNumber = 0;
                    if (safetyApplication != null)
                    {
                        // The function blocks are gathered from the whole safety application model
                        // by the same SafetyDsl instance, and the count is read from the returned
                        // collection.
                        resultNumber = ((ApplicationLanguageHandling.SafetyDsl)projNode.ApplicationLanguageHandler.ApplicationLanguage).GetAllFunctionBlocksFromSafetyApp(safetyApplication).Count;
                    }

                    // This runs only inside the guarded branch, so the number replaces "n.a." only
                    // when both handlers exist and the target is not TSafetyPLC.
                    result = resultNumber.ToString();
                }

                return result;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TwinSafeGroupFolderNodeProperties"/> class.
        /// </summary>
        public TwinSafeGroupFolderNodeProperties(HierarchyNode node)
            : base(node)
        {
        }

        /// <summary>
        /// Returns the FolderProperties resource string in the current UI culture; the grid uses
        /// this as the class name shown for the selected group folder.
        /// </summary>
        public override string GetClassName()
        {
            return SR.GetString(SR.FolderProperties, CultureInfo.CurrentUICulture);
        }
    }
}
