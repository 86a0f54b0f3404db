/*
 * Holds one selectable target device for the safe motion wizard: its place in the TwinCAT system
 * manager tree, its channels with their safety functions, and the safe address, software version
 * and serial number values read from or set for it. GetProjectKey turns the identity and the
 * selected functions into a key. GetSafeAddress, GetSoftwareVersion and GetSerialNumber share one
 * guard: each needs a target subtype and a tree item with an AMS address, reaches the system
 * manager through that tree item and asks a new TargetSystemHandler, and otherwise returns -1 or
 * null. Assigning MasterLogicProject also renews CustomFsoeConnectionGuid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using static Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemTemplateSettings;
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
  /// <summary>
  /// A master logic CPU can support multiple multi-setting settings.
  /// Each has its own safety address parameter and thus its own HdSafetyIPs.
  /// The reason for only one entry is to reduce the amount of user interaction.
  /// </summary>
  public class DeviceModel
  {
    /// <summary>
    /// Backing field for MasterLogicProject, written only through its setter so that the connection
    /// GUID stays in step with it.
    /// </summary>
    private ProjectModel mMasterLogicProject;

    public bool IsSelected { get; set; }

    /// <summary>
    /// True if this device has been selected to have its settings backed up or restored,
    /// </summary>
    public bool BackupRestoreIsSelected { get; set; }

    public int ModuleIdent { get; set; }

    public TargetSystemTemplateSettings.TargetSystemSubType TargetSystemSubType { get; set; }

    public int? Tc2ConnectionType { get; set; }

    public string SystemManagerKey { get; set; }

    public TcTreeItemXml TcTreeItemXml { get; set; }

    public string Name { get; set; }

    public string AdditionalInfo { get; set; }

    /// <summary>
    /// The Master logic hardware model.
    /// </summary>
    public ProjectModel MasterLogicProject
    {
      get { return mMasterLogicProject; }
      set
      {
        // Reassigning the same project keeps the existing GUID; a change to another non-null
        // project draws a new one, and clearing the project resets the GUID to Guid.Empty.
        if (value != mMasterLogicProject)
        {
          mMasterLogicProject = value;
          CustomFsoeConnectionGuid = value != null ? Guid.NewGuid() : Guid.Empty;
        }
      }
    }

    public ProjectModel SafemotionProject { get; set; }

    public IList<Channel> Channels { get; set; }

    public UInt32 ExternalSafeAddress { get; internal set; }

    public UInt32 LocalSafeAddress { get; internal set; }

    public bool LocalSafeAddressWasAutomaticallyRetrieved { get; internal set; }

    public string LocalSoftwareVersion { get; internal set; }

    public bool LocalSoftwareVersionWasAutomaticallyRetrieved { get; internal set; }

    public UInt32? LocalSerialNumber { get; set; }

    public bool LocalSerialNumberWasAutomaticallyRetrieved { get; internal set; }

    public bool UseProjectDefinedSafeAddressInFsoeConnection { get; internal set; }

    /// <summary>
    /// Changes only as a side effect of setting MasterLogicProject.
    /// </summary>
    public Guid CustomFsoeConnectionGuid { get; private set; }

    /// <summary>
    /// The selected multi setting id for the variant of the safety application that is to be generated.<br/>
    /// Only when the device does not support multi settings the MultiSettingId is null
    /// </summary>
    public UInt32? MultiSettingId { get; set; }

    internal IFeedbackChoiceVmGenerator FeedbackChoiceGenerator { get; set; }

    internal HashSet<string> SupportedSafetyFunctions { get; set; }

    public bool IsHiddenDevice { get; internal set; }

    public bool UseSafeMotionProjectNameForMasterProjectAliasDeviceName { get; internal set; }

    /// <summary>
    /// Builds a key such as Dev1_X_0x0000002A_Ch1_SLS2 from the system manager key, the subtype
    /// type and the module ident, followed by each channel in ascending index with its selected
    /// functions as name plus instance index, sorted. Because both channels and functions are
    /// sorted, the same selection gives the same key whatever the list order. Channels must not be
    /// null, or the loop throws.
    /// </summary>
    public String GetProjectKey()
    {
      StringBuilder idBuilder = new StringBuilder();

      // A missing key or subtype type is written as <null>, so the key keeps its
      // underscore-separated shape.
      idBuilder.Append(SystemManagerKey ?? "<null>");
      idBuilder.Append('_');
      idBuilder.Append((TargetSystemSubType != null && TargetSystemSubType.Type != null) ? TargetSystemSubType.Type : "<null>");
      idBuilder.Append('_');
      // For example, a ModuleIdent of 42 appends 0x0000002A; a negative value appears as its
      // 32-bit two's complement in hex.
      idBuilder.Append(String.Format("0x{0:X8}", ModuleIdent));

      foreach (Channel channel in Channels.OrderBy(c => c.ChannelIndex))
      {
        idBuilder.Append("_Ch");
        idBuilder.Append(XmlConvert.ToString(channel.ChannelIndex));

        // Unselected functions add nothing, so a channel with no selected function contributes
        // only its _Ch part.
        foreach (string functionName in channel.SafetyFunctions.Where(s => s.IsSelected)
          .Select(s => s.FunctionName + XmlConvert.ToString(s.InstanceIndex)).OrderBy(s => s))
        {
          idBuilder.Append('_');
          idBuilder.Append(functionName);
        }
      }

      return idBuilder.ToString();
    }

    /// <summary>
    /// Returns -1 unless the guard holds and the tree item yields a system manager; otherwise it
    /// returns what the handler reports for the subtype's type and the device's AMS address.
    /// </summary>
    public Int32 GetSafeAddress()
    {
      var safeAddress = -1;

      if (TargetSystemSubType != null
          && TcTreeItemXml != null
          && TcTreeItemXml.TcTreeItem != null
          && TcTreeItemXml.AmsAddress != null)
      {
        ITcSysManager5 systemManager = null;

        // A tree item that is not an ITcSmTreeItem9 leaves systemManager null, so the default
        // result stands.
        ITcSmTreeItem9 treeItem = TcTreeItemXml.TcTreeItem as ITcSmTreeItem9;
        if (treeItem != null)
        {
          systemManager = treeItem.SystemManager;
        }

        if (systemManager != null)
        {
          var targetSystemHandler = new TargetSystemHandler();
          safeAddress = targetSystemHandler.GetHSafetyPLCSafeAddress(TargetSystemSubType.Type, systemManager, TcTreeItemXml.AmsAddress);
        }
      }

      return safeAddress;
    }

    /// <summary>
    /// Same guard and lookup as GetSafeAddress; null means the version could not be requested.
    /// </summary>
    public string GetSoftwareVersion()
    {
      string softwareVersion = null;

      if (TargetSystemSubType != null
        && TcTreeItemXml != null
        && TcTreeItemXml.TcTreeItem != null
        && TcTreeItemXml.AmsAddress != null)
      {
        ITcSysManager5 systemManager = null;

        ITcSmTreeItem9 treeItem = TcTreeItemXml.TcTreeItem as ITcSmTreeItem9;
        if (treeItem != null)
        {
          systemManager = treeItem.SystemManager;
        }

        if (systemManager != null)
        {
          var targetSystemHandler = new TargetSystemHandler();
          softwareVersion = targetSystemHandler.GetHSafetyPLCSoftwareVersion(TargetSystemSubType.Type, systemManager, TcTreeItemXml.AmsAddress);
        }
      }

      return softwareVersion;
    }

    /// <summary>
    /// Same guard and lookup again; null here means the request was not made.
    /// </summary>
    public UInt32? GetSerialNumber()
    {
      UInt32? serialNumber = null;

      if (TargetSystemSubType != null
        && TcTreeItemXml != null
        && TcTreeItemXml.TcTreeItem != null
        && TcTreeItemXml.AmsAddress != null)
      {
        ITcSysManager5 systemManager = null;

        ITcSmTreeItem9 treeItem = TcTreeItemXml.TcTreeItem as ITcSmTreeItem9;
        if (treeItem != null)
        {
          systemManager = treeItem.SystemManager;
        }

        if (systemManager != null)
        {
          var targetSystemHandler = new TargetSystemHandler();
          serialNumber = targetSystemHandler.GetHSafetyPLCSerialNumber(TargetSystemSubType.Type, systemManager, TcTreeItemXml.AmsAddress);
        }
      }

      return serialNumber;
    }
  }
}
