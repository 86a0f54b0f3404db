/*
 * Prepares a master logic safety project to act as counterpart to generated safe-motion projects.
 * Run first checks that the project file, the target system configuration file and, when needed,
 * the multi-setting file can be edited; then it adds alias devices and updates the backup/restore
 * settings. The alias devices go into an FSoE devices folder inside the first group that holds a
 * safety program; if there is none, a new group folder with a .sal program and its diagram is
 * created and added. Each device gets the lowest free connection ID and a unique file name, and is
 * written as an .sds file. Those recorded IDs are then used to find the devices again and register
 * backup/restore entries in the saved target system configuration.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.IO;
using System.ComponentModel.Design;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
  /// <summary>
  /// Class containing the functionality to update all files of the master logic project so that it can act as correct counterpart to the generated safemotion project.
  /// </summary>
  internal class MasterProjectFilesUpdator
  {
    #region variables

    private FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage mPackage;

    /// <summary>
    /// Set by Run and reset to null in its finally block, so the private helpers that read it only
    /// work while Run is executing.
    /// </summary>
    private ProjectModel mMasterLogicProject;

    /// <summary>
    /// Keys are the safe-motion device entries from the wizard and values are the alias devices the
    /// master maps to; it is also reset after Run.
    /// </summary>
    private Dictionary<DeviceModel, AliasDeviceHandling.CustomFsoeAliasDevice> mExternalAliasDevices;

    /// <summary>
    /// Created lazily in CreateAndAddExternalAliasDevices and maps each alias device to its
    /// assigned connection ID, so that UpdateBackupRestoreSettings can look the device up again.
    /// Unlike the other fields it is not cleared at the end of Run.
    /// </summary>
    private Dictionary<AliasDeviceHandling.CustomFsoeAliasDevice, int> mExternalAliasDevicesWithAlreadyAddedUniqueConnId;

    #endregion //variables

    #region methods

    public MasterProjectFilesUpdator(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage mPackage)
    {
      this.mPackage = mPackage;
    }

    /// <summary>
    /// The order of steps matters: UpdateBackupRestoreSettings finds devices by the connection IDs
    /// that CreateAndAddExternalAliasDevices records, so it must run second.
    /// </summary>
    internal void Run(ProjectModel masterLogicProject, Dictionary<DeviceModel, AliasDeviceHandling.CustomFsoeAliasDevice> externalAliasDevicesTargetSubSet)
    {
      try
      {
        this.mMasterLogicProject = masterLogicProject;
        this.mExternalAliasDevices = externalAliasDevicesTargetSubSet;

        // All files are checked up front, so nothing is written unless every needed file can be
        // edited; otherwise the resource error message is thrown.
        if (CanEditNecessaryFiles())
        {
          CreateAndAddExternalAliasDevices();

          UpdateBackupRestoreSettings();
        }
        else
        {
          throw new Exception(Resources.SafeMotionWizard_Error_CannotEditFiles);
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
      finally
      {
        // This runs even when an exception propagates, so no helper can later act on a stale
        // project or device map.
        this.mMasterLogicProject = null;
        this.mExternalAliasDevices = null;
      }

      return;
    }

    /// <summary>
    /// Checks whether all necessary files of the master project can be edited
    /// </summary>
    private bool CanEditNecessaryFiles()
    {
      var safetyProjectNode = mMasterLogicProject.ProjectNode;
      var necessaryFilesPaths = new List<string>();
      var projectFilePath = safetyProjectNode.GetMkDocument();

      necessaryFilesPaths.Add(projectFilePath);

      var targetSystemFilePath = Path.Combine(safetyProjectNode.ProjectFolder, "TargetSystemConfig.xml");
      necessaryFilesPaths.Add(targetSystemFilePath);

      if (mMasterLogicProject.MultisettingIds != null)
      {
        // The multi-setting file is required only once some ID is greater than 1. For example, IDs
        // {1} leave it out, while {1, 2} add it; a null list also leaves it out.
        var projectIsAlreadySetup = mMasterLogicProject.MultisettingIds.Any(id => (id > 1));

        if (projectIsAlreadySetup)
        {
          var multisettingFilepath = Path.Combine(safetyProjectNode.ProjectFolder, MultiSetting.FILE_NAME_EXTENSION);
          necessaryFilesPaths.Add(multisettingFilepath);
        }
      }

      // QEF_ForceEdit_NoPrompting requests edit permission without showing dialogs, and the
      // boolean result gates every later write.
      return safetyProjectNode.CanEditFiles(necessaryFilesPaths, tagVSQueryEditFlags.QEF_ForceEdit_NoPrompting, false);
    }

    /// <summary>
    /// Creates and adds the alias devices which are new and the master has to map to as well.
    /// </summary>
    private void CreateAndAddExternalAliasDevices()
    {
      SafetyProjectNode safetyProjectNode = this.mMasterLogicProject.ProjectNode;

      // This may create a whole new group on disk and in the hierarchy before any alias device is
      // added.
      var safetyFolderNodeForFsoeDevices = GetOrCreateFirstGroup();

      if (safetyFolderNodeForFsoeDevices != null)
      {
        var fsoeDeviceFolderPath = Path.Combine(safetyFolderNodeForFsoeDevices.GetMkDocument(), Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.FOLDER_FSOEDevices);
        // If the group has no FSoE devices subfolder node, the method adds nothing and returns
        // quietly.
        var fsoeDeviceFolderNode = safetyFolderNodeForFsoeDevices.FindChild(fsoeDeviceFolderPath) as SafetyFolderNode;

        if (fsoeDeviceFolderNode != null)
        {
          // Names are collected only from alias devices in this group, but connection IDs are
          // collected across all safety alias devices of the project. New names therefore only
          // need to be unique within the group, while IDs must be unique project-wide.
          var occupiedNames = new HashSet<string>(safetyProjectNode.AliasDeviceDirectory.GetAliasDevices(safetyFolderNodeForFsoeDevices).Select(alias => alias.Name));
          var occupiedSafetyDeviceIds = new HashSet<int>( safetyProjectNode.AliasDeviceDirectory.SafetyAliasDevices.Select(alias => alias.ConnectionId));

          foreach (var safemotionProject in this.mExternalAliasDevices.Keys)
          {
            var aliasDev = this.mExternalAliasDevices[safemotionProject];

            // find unique connection Id for safemotion device instance
            int connId = 0;
            int start = 1;
            // This is a linear search for the smallest positive ID not yet taken. For example,
            // with {1, 2, 4} occupied the first device gets 3; because 3 is then added to the set,
            // the next device gets 5.
            while (connId == 0 || occupiedSafetyDeviceIds.Contains(connId))
            {
              connId = start;
              ++start;
            }
            aliasDev.ConnectionId = connId;
            occupiedSafetyDeviceIds.Add(connId);

            if (this.mExternalAliasDevicesWithAlreadyAddedUniqueConnId == null)
            {
              this.mExternalAliasDevicesWithAlreadyAddedUniqueConnId = new Dictionary<AliasDeviceHandling.CustomFsoeAliasDevice, int>();
            }

            // Dictionary.Add throws if the same alias device object is already a key.
            this.mExternalAliasDevicesWithAlreadyAddedUniqueConnId.Add(aliasDev, connId);

            // The wizard entry decides whether the safe-motion project's name or the entry's own
            // name is used as the base of the alias device name.
            var deviceName = safemotionProject.UseSafeMotionProjectNameForMasterProjectAliasDeviceName ? safemotionProject.SafemotionProject.ProjectName : safemotionProject.Name;

            // create unique file name
            var invalidChars = Path.GetInvalidFileNameChars();
            // Every character that is invalid in a file name is replaced by '_', so "Axis/1"
            // becomes "Axis_1" before the resource format is applied.
            foreach (var invalidChar in invalidChars)
            {
              deviceName = deviceName.Replace(invalidChar, '_');
            }

            deviceName = string.Format(Resources.SafeMotionWizard_MasterProjectCustomFsoeAliasDeviceNameFmt, deviceName);

            var fileName = deviceName;
            var start2 = 1;
            // Appends _1, _2 and so on until the name is free. For example, if "X" and "X_1" are
            // taken the result is "X_2". The comparison is made against alias device names,
            // without the .sds extension.
            while (occupiedNames.Contains(fileName))
            {
              fileName = string.Format("{0}_{1}", deviceName, start2);
              ++start2;
            }
            occupiedNames.Add(fileName);

            // The mapping is set before serialization, so it is included in the XML written below.
            aliasDev.CreateMappingTo(safemotionProject.CustomFsoeConnectionGuid);

            fileName = string.Concat(fileName, ".sds");
            var filepath = Path.Combine(fsoeDeviceFolderNode.Url, fileName);

            // Serializing into memory first means a serialization failure throws an XmlException
            // before any file is created. FileMode.Create overwrites an existing file at that
            // path.
            using (var memoryStream = new MemoryStream())
            {
              // create file on disk
              var isValid = aliasDev.ToXml(memoryStream);

              if (!isValid)
              {
                throw new XmlException(String.Format("Saving of alias device \"{0}\" failed due to a serialization failure.", Path.GetFileNameWithoutExtension(filepath)));
              }

              using (var fileStream = new FileStream(filepath, FileMode.Create))
              {
                memoryStream.WriteTo(fileStream);
              }
            }

            // Add alias device as item to TwinSAFE group folder
            string[] files = new string[1];
            files[0] = filepath;

            VSADDRESULT[] pResult = new VSADDRESULT[1];
            // VSADDITEMOP_OPENFILE adds the already-written file as an item under the FSoE devices
            // folder node.
            int addItemResult = safetyProjectNode.AddItem(
              fsoeDeviceFolderNode.ID,
              VSADDITEMOPERATION.VSADDITEMOP_OPENFILE,
              fileName,
              0, files,
              IntPtr.Zero,
              pResult);
          }
        }
      }

      return;
    }

    /// <summary>
    /// Tries to get the Group node in which the first safety program resides. If such a program does not exist, it will be created.
    /// </summary>
    private SafetyFolderNode GetOrCreateFirstGroup()
    {
      var safetyProjectNode = this.mMasterLogicProject.ProjectNode;
      // The first safety file node in enumeration order decides the group, and its parent must be
      // a folder node; if either condition fails, a new group is built.
      var firstSafetyFileNode = ((ApplicationLanguageHandling.SafetyDsl)safetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).GetAllSafetyFileNodesAndModels().Select(kvp => kvp.Key).FirstOrDefault();
      var containingFolder = firstSafetyFileNode?.Parent as SafetyFolderNode;

      if ((firstSafetyFileNode == null) || (containingFolder == null))
      {
        // Both files and folders directly in the project folder count as taken. The loop uses the
        // first group number whose formatted name is free, so with names for 1 and 2 present it
        // picks 3.
        HashSet<string> occupiedFilePaths = new HashSet<string>(Directory.EnumerateFileSystemEntries(safetyProjectNode.ProjectFolder));

        string safetyFolderName = null;
        var deviceNumber = 1;

        while ((safetyFolderName == null) || (occupiedFilePaths.Contains(Path.Combine(safetyProjectNode.ProjectFolder, safetyFolderName))))
        {
          safetyFolderName = string.Format(Resources.SafeMotionWizard_TwinSafeGroup, deviceNumber);
          ++deviceNumber;
        }

        // The group folder and its FSoE devices subfolder are created both as hierarchy nodes and
        // as directories on disk; CreateAndAddExternalAliasDevices later relies on finding that
        // subfolder.
        containingFolder = safetyProjectNode.CreateFolderNodes(safetyFolderName) as SafetyFolderNode;

        containingFolder.CreateDirectory();
        var fsoeDeviceFolderNode = safetyProjectNode.CreateFolderNodes(System.IO.Path.Combine(safetyFolderName, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.FOLDER_FSOEDevices)) as SafetyFolderNode;
        fsoeDeviceFolderNode.CreateDirectory();

        FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplication = null;
        FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram diagram = null;

        try
        {
          ushort orderId = 1;
          // A new group gets order ID 1, both for the application model and in InitGroup.
          CreateGroupModel(orderId, out safetyApplication, out diagram);
          InitGroup(safetyApplication, orderId);

          // This yields <group>\<group>.sal and <group>\<group>.sal.diagram under the project
          // folder.
          string filename = safetyFolderName + ".sal";
          var diagramFilename = filename + ".diagram";

          var relativeSalFilepath = System.IO.Path.Combine(safetyFolderName, filename);
          var relativeDiagramFilepath = System.IO.Path.Combine(safetyFolderName, diagramFilename);

          var salFilepath = System.IO.Path.Combine(safetyProjectNode.ProjectFolder, relativeSalFilepath);
          var diagramFilepath = System.IO.Path.Combine(safetyProjectNode.ProjectFolder, relativeDiagramFilepath);

          // persist model
          SerializationResult result = new SerializationResult();
          // Both files are written to disk before AddItem is called, because the open-file
          // operation links existing files rather than creating them.
          SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(result, safetyApplication, salFilepath, diagram, diagramFilepath);

          EventHandler<HierarchyNodeEventArgs> eventHandler = null;

          HierarchyNode salNode = null;
          try
          {
            // AddItem returns only a status code, so this handler captures the node it creates.
            // Removing the handler in finally stops later additions to the folder from overwriting
            // salNode.
            eventHandler = (object sender, HierarchyNodeEventArgs e) => salNode = e.Child;
            containingFolder.OnChildAdded += eventHandler;

            // Add safety program file as item to the group folder
            string[] files = new string[1];
            files[0] = salFilepath;

            VSADDRESULT[] pResult = new VSADDRESULT[1];
            int addItemResult = safetyProjectNode.AddItem(
              containingFolder.ID,
              VSADDITEMOPERATION.VSADDITEMOP_OPENFILE,
              filename,
              0, files,
              IntPtr.Zero,
              pResult);
          }
          finally
          {
            containingFolder.OnChildAdded -= eventHandler;
            eventHandler = null;
          }

          HierarchyNode diagramNode = null;
          try
          {
            eventHandler = (object sender, HierarchyNodeEventArgs e) => diagramNode = e.Child;
            // Using salNode as the parent nests the diagram below the program file; this step
            // needs the node captured by the previous block.
            salNode.OnChildAdded += eventHandler;

            // Add diagram file as item below the safety program file
            string[] files = new string[1];
            files[0] = diagramFilepath;

            VSADDRESULT[] pResult = new VSADDRESULT[1];
            int addItemResult = safetyProjectNode.AddItem(
              salNode.ID,
              VSADDITEMOPERATION.VSADDITEMOP_OPENFILE,
              diagramFilename,
              0, files,
              IntPtr.Zero,
              pResult);
          }
          finally
          {
            salNode.OnChildAdded -= eventHandler;
            eventHandler = null;
          }

        }
        finally
        {
          // The store was created only to produce these files, so it is disposed here even if
          // saving or adding fails.
          if (safetyApplication != null && safetyApplication.Store != null)
          {
            safetyApplication.Store.Dispose();
            safetyApplication = null;
          }
        }
      }

      return containingFolder;
    }

    /// <summary>
    /// Initialize the safety program with all necessary elements
    /// </summary>
    /// <param name="safetyApplication">the application wrapping the group storage</param>
    /// <param name="groupOrderId">the id of the group the safetyApplication represents</param>
    private void InitGroup(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplication, ushort groupOrderId)
    {
      var store = safetyApplication.Store;

      // One network is created in a single committed transaction. Its resource-formatted name
      // (with "1") is used both as network name and element name, and the post-increment gives it
      // order ID 0.
      using (var transaction = store.TransactionManager.BeginTransaction())
      {
        // the networks idCounter
        short networkIdCounter = 0;

        FenteFen.SALDesigner.SafetyApplicationLanguage.Network network = null;

        {
          var networkNameTemplate = string.Format(Resources.SafeMotionWizard_Network, "1");
          var networkPropertyAssignments = new List<PropertyAssignment>();
          networkPropertyAssignments.Add(new PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.Network.NetworkNameDomainPropertyId, networkNameTemplate));
          networkPropertyAssignments.Add(new PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, networkNameTemplate));
          networkPropertyAssignments.Add(new PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.Network.NetworkOrderIdDomainPropertyId, networkIdCounter++));

          network = new FenteFen.SALDesigner.SafetyApplicationLanguage.Network(store, networkPropertyAssignments.ToArray());

          safetyApplication.Networks.Add(network);
        }

        transaction.Commit();
      }

      return;
    }

    /// <summary>
    /// Adds a backup/restore entry for each selected device whose safe-motion project node exists.
    /// It then activates and saves the target system configuration if the list holds any entries.
    /// </summary>
    private void UpdateBackupRestoreSettings()
    {
      SafetyProjectNode safetyProjectNode = this.mMasterLogicProject.ProjectNode;

      if ((safetyProjectNode != null) && (this.mExternalAliasDevices != null) && (safetyProjectNode.TargetSystemHandler != null))
      {
        var targetSystemConfig = safetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig as TargetSystemConfigHSafetyPLC;

        if (targetSystemConfig != null)
        {
          if (targetSystemConfig.SafetyAliasDeviceBackupRestoreObjectList == null)
          {
            targetSystemConfig.SafetyAliasDeviceBackupRestoreObjectList = new List<SafetyAliasDeviceBackupRestoreObject>();
          }

          foreach (var safemotionDeviceSubSetKvp in this.mExternalAliasDevices.Where(i => i.Key.BackupRestoreIsSelected))
          {
            if ((safemotionDeviceSubSetKvp.Key.SafemotionProject != null) && (safemotionDeviceSubSetKvp.Key.SafemotionProject.ProjectNode != null))
            {
              var safemotionProject = safemotionDeviceSubSetKvp.Key.SafemotionProject.ProjectNode;

              if ((this.mExternalAliasDevicesWithAlreadyAddedUniqueConnId != null) && (this.mExternalAliasDevicesWithAlreadyAddedUniqueConnId.Any()))
              {
                // The indexer throws KeyNotFoundException if this alias device never received an
                // ID, for example when the FSoE devices folder was not found.
                var connId = this.mExternalAliasDevicesWithAlreadyAddedUniqueConnId[safemotionDeviceSubSetKvp.Value];

                // The device is looked up through the project's alias directory by connection ID,
                // so an entry is added only when the directory holds a CustomFsoeAliasDevice with
                // that ID.
                var aliasDevice = safetyProjectNode.AliasDeviceDirectory.SafetyAliasDevices.FirstOrDefault(i => i.ConnectionId == connId) as AliasDeviceHandling.CustomFsoeAliasDevice;

                if (aliasDevice != null)
                {
                  var backupRestoreObject = new SafetyAliasDeviceBackupRestoreObject(aliasDevice.SdsId, aliasDevice.Name, true, true, false, false);
                  targetSystemConfig.SafetyAliasDeviceBackupRestoreObjectList.Add(backupRestoreObject);
                }
              }
            }
          }

          // The check covers the whole list, so a configuration that already had entries is
          // activated and saved even when no entry was added in this call.
          if (targetSystemConfig.SafetyAliasDeviceBackupRestoreObjectList.Any())
          {
            targetSystemConfig.Activated = true;
            targetSystemConfig.Save();
          }
        }
      }

    }

    /// <summary>
    /// Creates a group model instance.
    /// </summary>
    /// <param name="groupOrderId">the group id</param>
    /// <param name="safetyApplication">the model element storing all group data</param>
    /// <param name="diagram">the diagram belonging to the model element</param>
    private void CreateGroupModel(ushort groupOrderId,
                                  out FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplication,
                                  out FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram diagram)
    {
      // avoid loading all domain model types which may cause problems on model instances
      Microsoft.VisualStudio.Modeling.Store s = new Microsoft.VisualStudio.Modeling.Store(Type.EmptyTypes);
      // The store starts with no domain models and then loads only the core diagram model and the
      // safety language model.
      s.LoadDomainModels(typeof(Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel), typeof(SafetyApplicationLanguageDomainModel));

      // enable all diagram fixup rules
      SafetyApplicationLanguageDomainModel.EnableDiagramRules(s);

      // disable InPortActivationRule
      s.RuleManager.DisableRule(typeof(InPortActivationRule));

      // The application, carrying the given group order ID, and a diagram bound to it are created
      // in one committed transaction. The caller owns the store and must dispose it.
      using (var tx = s.TransactionManager.BeginTransaction())
      {
        List<PropertyAssignment> safetyApplicationProperties = new List<PropertyAssignment>();
        safetyApplicationProperties.Add(new PropertyAssignment(SafetyApplicationBase.GroupOrderIdDomainPropertyId, groupOrderId));

        // create model element
        safetyApplication = new FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication(s, safetyApplicationProperties.ToArray());
        diagram = new SafetyApplicationLanguageDiagram(s);
        diagram.ModelElement = safetyApplication;

        tx.Commit();
      }

      return;
    }

    #endregion //methods
  }
}
