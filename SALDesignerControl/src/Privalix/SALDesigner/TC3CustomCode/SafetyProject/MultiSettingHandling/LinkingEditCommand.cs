/*
 * Lets the user edit what a cell of the multi-setting table is linked to, where the cell holds an
 * ItemLinks for a target system item, an automatic alias device item or a manual alias device
 * item. CanExecute accepts only ItemLinks parameters, and only while a project site exists and the
 * online view is off. It then checks the item by its type. Execute rechecks the item and branches
 * on its type. A target system item gets a new terminal picked in a modal dialog. An automatic
 * alias device is mapped to hardware through a clone, and its old process-image variables are
 * unlinked. A manual item is mapped into its own target system's process image, and that mapping
 * can be copied to the other selected rows. Each branch replaces the item's Links with a new
 * ItemLinks instead of editing the existing one.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Linq;
  using System.Windows.Forms;
  using System.Windows.Input;
  using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
  using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel;
  using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
  using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
  using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
  using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
  using TCatSysManagerLib;
  using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

  /// <c>
  /// Represents the linking command.
  /// </c>
  public class LinkingEditCommand : ICommand
  {
    /// <summary>
    /// Owning view model: CanChange gates the target system and automatic alias branches, and
    /// DataTable and MultiSettingDocView drive the multi-row take-over for manual items.
    /// </summary>
    private MultiSettingViewModel mParentViewModel;

    #region Constructors

    /// <c>
    /// Initializes a new instance of the Privalix.SALDesigner.TC3CustomCode.SafetyProject.LinkingEditCommand class.
    /// </c>
    public LinkingEditCommand(SafetyProjectNode projectNode, MultiSettingViewModel vm)
    {
      ProjectNode = projectNode;
      mParentViewModel = vm;
    }

    #endregion

    #region ICommand Implementation

    /// <c>
    /// Occurs when changes occur that affect whether or not the command should execute.
    /// </c>
    public event EventHandler CanExecuteChanged
    {
      // Forwarding to CommandManager.RequerySuggested lets WPF re-run CanExecute on its own
      // requery cycles, so no explicit raise is needed.
      add { CommandManager.RequerySuggested += value; }
      remove { CommandManager.RequerySuggested -= value; }
    }

    public SafetyProjectNode ProjectNode { get; private set; }

    /// <c>
    /// Defines the method that determines whether the command can execute in its current state.
    /// </c>
    public virtual bool CanExecute(object parameter)
    {
      return this.CanLink(parameter);
    }

    /// <c>
    /// Defines the method to be called when the command is invoked.
    /// </c>
    public virtual void Execute(object parameter)
    {
      this.Link(parameter);
    }

    #endregion

    /// <c>Determines whether editing of links is possible.</c>
    /// <param name="param">An object used for inquiry.</param>
    /// <returns>True if editing of links is possible; otherwise, false.</returns>
    private bool CanLink(object param)
    {
      ItemLinks itemLinks = param as ItemLinks;

      // ProjectNode.Site is later the owner passed to the terminal dialog, so a missing site
      // disables the command for every item type.
      if (itemLinks == null || ProjectNode == null || ProjectNode.Site == null)
      {
        return false;
      }

      // An active online view blocks editing, while a null TargetSystemHandler does not block it
      // here.
      if (ProjectNode.TargetSystemHandler != null && ProjectNode.TargetSystemHandler.IsOnlineViewActivated)
      {
        return false;
      }

      // Any item type other than the three handled ones falls through to false in the typed
      // overload.
      return this.CanLink(itemLinks);
    }

    /// <c>
    /// Determines whether the selection of the specified link is possible.
    /// </c>
    private bool CanLink(ItemLinks itemLinks)
    {
      if (itemLinks == null)
      {
        return false;
      }

      if (itemLinks.Item is TargetSystemItem)
      {
        return this.CanLinkTargetSystem(itemLinks);
      }

      if (itemLinks.Item is AliasDeviceAutomaticItem)
      {
        return this.CanLinkAliasDeviceAutomatic(itemLinks);
      }

      if (itemLinks.Item is AliasDeviceManualItem)
      {
        return this.CanLinkAliasDeviceManual(itemLinks);
      }

      return false;
    }

    /// <c>
    /// Determines whether the selection of a target system is possible.
    /// </c>
    private bool CanLinkTargetSystem(ItemLinks itemLinks)
    {
      TargetSystemItem item = itemLinks.Item as TargetSystemItem;

      if (item == null)
      {
        return false;
      }

      return true;
    }

    /// <c>
    /// Determines whether the selection of a alias device (FSoE) is possible.
    /// </c>
    private bool CanLinkAliasDeviceAutomatic(ItemLinks itemLinks)
    {
      AliasDeviceAutomaticItem item = itemLinks.Item as AliasDeviceAutomaticItem;

      if (item == null)
      {
        return false;
      }

      return true;
    }

    /// <c>
    /// Determines whether the selection of a alias device is possible.
    /// </c>
    private bool CanLinkAliasDeviceManual(ItemLinks itemLinks)
    {
      AliasDeviceManualItem item = itemLinks.Item as AliasDeviceManualItem;

      if (item == null)
      {
        return false;
      }

      TargetSystemItem tsItem = item.TargetSystemItem;

      // A manual item needs a target system with a nonzero ObjectId, because Link uses that id to
      // select which PLC's process image receives the mapping.
      if (tsItem == null || tsItem.ObjectId == 0)
      {
        return false;
      }

      return true;
    }

    /// <c>Edits the links for the specified object.</c>
    /// <param name="param">The object whose links are to be edited.</param>
    private void Link(object param)
    {
      // Null and non-ItemLinks parameters are ignored silently rather than raising an error.
      if (param == null)
      {
        return;
      }

      if (param is ItemLinks)
      {
        this.Link(param as ItemLinks);

        return;
      }
    }

    /// <c>
    /// Edits the links of the specified link object.
    /// </c>
    private void Link(ItemLinks itemLinks)
    {
      // Only the typed check is repeated here, so the site and online-view checks of the object
      // overload are not re-applied on Execute.
      if (!this.CanLink(itemLinks))
      {
        return;
      }

      if (itemLinks.Item is TargetSystemItem)
      {
        // The view model must allow changes before the dialog opens; otherwise nothing is shown.
        if (!this.mParentViewModel.CanChange())
        {
          return;
        }

        TargetSystemItem targetSystemItem = itemLinks.Item as TargetSystemItem;

        uint objectId = targetSystemItem.ObjectId;
        TerminalTreeNode terminalTreeNode = new TerminalTreeNode();
        // ObjectId 0 means no terminal is assigned, so the dialog opens without preselection;
        // otherwise the id is passed as a decimal string, e.g. 26 becomes "26".
        if (objectId > 0)
        {
          terminalTreeNode.ItemID = targetSystemItem.ObjectId.ToString();
        }

        TargetSystemHandler tsh = ProjectNode.TargetSystemHandler;

        if (tsh == null)
        {
          return;
        }

        TargetSystemConfig tsc = tsh.StoredTargetSystemConfig;
        if (tsc == null)
        {
          return;
        }

        // The helper receives the project, the preselected node and the stored config's
        // TargetSystemSubType; anything but OK leaves the item unchanged.
        MapPhysicalTerminalDialog mptd = new MapPhysicalTerminalDialog(new MapPhysicalTerminalDialogHardwareHelper(ProjectNode, terminalTreeNode, tsc.TargetSystemSubType, false, false, false));

        var dialogResult = DialogHelper.ShowModal(ProjectNode.Site, mptd, System.Windows.Forms.DialogResult.Cancel);

        if (System.Windows.Forms.DialogResult.OK != dialogResult)
        {
          return;
        }

        if (mptd.SelectedTerminalTreeNode != null)
        {
          // The selected node's ItemID is parsed as hex or decimal; picking the same id as before
          // changes nothing.
          uint objectIdNew = (uint)StringParsing.ParseHexDecValue(mptd.SelectedTerminalTreeNode.ItemID);

          if (objectId == objectIdNew)
          {
            return;
          }

          // When an existing assignment is replaced, the user is asked about deleting the old id's
          // process image, shown as "0x" plus four hex digits (26 shows as 0x001A). Only Yes
          // deletes it; the link is replaced either way.
          if (objectId > 0)
          {
            TargetSystemItemLink existingLink = targetSystemItem.Links.Links.FirstOrDefault() as TargetSystemItemLink;
            if (MessageBox.Show(string.Format(Resources.Question_TargetSystemChange_DeleteProcessImage, "0x" + objectId.ToString("X4"), existingLink.DisplayText), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
              targetSystemItem.ParentViewModel.MultiSetting.DeleteProcessImage(objectId);
            }
          }

          // The item takes the stored subtype and gets a fresh ItemLinks holding exactly one link
          // to the new id, then the view model is notified.
          targetSystemItem.SubType = tsc.TargetSystemSubType;

          ItemLinks l = new ItemLinks(targetSystemItem);
          TargetSystemItemLink tsil = new TargetSystemItemLink(ProjectNode, objectIdNew, targetSystemItem);
          l.Links.Add(tsil);

          targetSystemItem.Links = l;

          targetSystemItem.ParentViewModel.OnChanged();

          return;
        }
      }
      else if (itemLinks.Item is AliasDeviceAutomaticItem)
      {
        if (!this.mParentViewModel.CanChange())
        {
          return;
        }

        AliasDeviceAutomaticItem adai = itemLinks.Item as AliasDeviceAutomaticItem;
        // The alias device is found by SdsId among SafetyAliasDevices; no match ends the edit.
        SafetyAliasDevice sad = ProjectNode.AliasDeviceDirectory.SafetyAliasDevices.FirstOrDefault(i => i.SdsId == adai.SdsId);
        if (sad == null)
        {
          return;
        }

        // Custom FSoE devices are mapped on a clone through its AutoLinkingHelper, using the
        // item's Guid (Guid.Empty when it has none) and the item's multi-setting id; OnChanged is
        // not raised in this path.
        if (sad is CustomFsoeAliasDevice)
        {
          CustomFsoeAliasDevice cfad = sad as CustomFsoeAliasDevice;

          if (cfad != null)
          {
            CustomFsoeAliasDevice cfadClone = cfad.Clone() as CustomFsoeAliasDevice;
            Guid id = adai.GuidId.HasValue ? adai.GuidId.Value : Guid.Empty;
            cfadClone.CreateMappingTo(id);

            CustomFsoeAliasDeviceAutoLinkingInfo cfadLinkInfo = new CustomFsoeAliasDeviceAutoLinkingInfo() { CustomFsoeAliasDevice = cfadClone, MultiSettingId = itemLinks.Item.MsId };
            cfadClone.AutoLinkingHelper.Map(cfadLinkInfo);
          }
        }
        else
        {
          // Other devices: a clone gets the item's current ObjectId before SelectTargetHardware
          // reports the chosen object id and tree item.
          SafetyAliasDevice sadClone = sad.Clone() as SafetyAliasDevice;

          uint newdObjectId = adai.ObjectId;

          sadClone.ObjectId = newdObjectId;

          ITcSmTreeItem selectedTreeItem = null;

          uint currentScriptObjectId;
          ProjectNode.TargetSystemHandler.
                StoredTargetSystemConfig.
                  TargetSystemProcessImage.
                    SelectTargetHardware(sadClone, out currentScriptObjectId, out selectedTreeItem);

          // Links change only when a tree item came back and its id differs from the item's
          // previous id; then a single link to the chosen id replaces the old links.
          if (selectedTreeItem != null && newdObjectId != currentScriptObjectId)
          {
            ItemLinks itemLinksNew = new ItemLinks(adai);

            AliasDeviceAutomaticItemLink adil1 = new AliasDeviceAutomaticItemLink(ProjectNode, currentScriptObjectId, adai);

            itemLinksNew.Links.Add(adil1);

            adai.Links = itemLinksNew;

            adai.ParentViewModel.OnChanged();

            // A previous id of 0 means there were no earlier variables to unlink, so the method
            // stops after updating the links.
            if (newdObjectId < 1)
            {
              return;
            }
            ITcSysManager5 tcSysManager = ProjectNode.GetSysManagerHierarchy();

            if (tcSysManager != null)
            {
              // The unlink needs the item's target system; an id of 0 ends here, after the links
              // were already replaced.
              int tmpTargetSystemObjectId = (int)adai.TargetSystemItem.ObjectId;
              if (tmpTargetSystemObjectId < 1)
              {
                return;
              }
              // The stored config is cloned and pointed at the item's target system, and that
              // clone's process image supplies the variable paths.
              TargetSystemConfigHSafetyPLC hsc = ProjectNode.TargetSystemHandler.StoredTargetSystemConfig.Clone() as TargetSystemConfigHSafetyPLC;
              hsc.TargetSystemObjectId = tmpTargetSystemObjectId;
              TargetSystemProcessImage tspi = hsc.TargetSystemProcessImage;
              string inVariable;
              // Both the input and output paths of the device found in the directory are looked
              // up, and each non-empty one is unlinked in the system manager.
              tspi.GetPath(sad, IoDirection.In, out inVariable);
              string outVariable;
              tspi.GetPath(sad, IoDirection.Out, out outVariable);

              if (!string.IsNullOrEmpty(inVariable))
              {
                tcSysManager.UnlinkVariables(inVariable, "");
              }
              if (!string.IsNullOrEmpty(outVariable))
              {
                tcSysManager.UnlinkVariables(outVariable, "");
              }
            }
          }
        }
      }
      else if (itemLinks.Item is AliasDeviceManualItem)
      {
        AliasDeviceManualItem adim = itemLinks.Item as AliasDeviceManualItem;
        // Manual items are looked up among AliasDevices, not SafetyAliasDevices, again by SdsId.
        AliasDevice ad = ProjectNode.AliasDeviceDirectory.AliasDevices.FirstOrDefault(i => i.SdsId == adim.SdsId);
        if (ad == null)
        {
          return;
        }

        int tempTargetSystemId = (int)adim.TargetSystemItem.ObjectId;
        if (tempTargetSystemId < 1)
        {
          return;
        }

        // As in the automatic branch, a clone of the stored config pointed at the item's target
        // system provides the process image for the mapping.
        TargetSystemConfigHSafetyPLC hsc = ProjectNode.TargetSystemHandler.StoredTargetSystemConfig.Clone() as TargetSystemConfigHSafetyPLC;
        hsc.TargetSystemObjectId = tempTargetSystemId;
        TargetSystemProcessImage tspi = hsc.TargetSystemProcessImage;

        List<string> variables;
        List<ITcSmTreeItem> selectedTreeItems;

        bool createdMapping = true;

        // SafetyAliasDevice mappings use the item's Direction; any other alias device maps only
        // its first IO.
        if (ad is SafetyAliasDevice)
        {
          createdMapping = tspi.CreateMapping(ad, adim.Direction, out variables, out selectedTreeItems);
        }
        else
        {
          createdMapping = tspi.CreateMapping(ad.IOs[0], out variables, out selectedTreeItems);
        }

        // A failed mapping shows a message but does not stop processing: the links are still
        // rebuilt from the variables list, with one link per variable name.
        if (!createdMapping)
        {
          MessageBox.Show(string.Format(Resources.MultiSetting_LinkingDialogCanNotShown), Resources.MultiSetting_MultiSetting, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        ItemLinks itemLinksNew = new ItemLinks(adim);

        foreach (string var in variables)
        {
          AliasDeviceManualItemLink adml = new AliasDeviceManualItemLink(var, adim);
          itemLinksNew.Links.Add(adml);
        }

        adim.Links = itemLinksNew;

        // The take-over to other rows runs only after a successful mapping of a
        // StandardAliasDevice whose first IO is an output, and only while the document view
        // exists.
        if (
          createdMapping &&
          ad is StandardAliasDevice &&
          ad.IOs[0].Direction == IoDirection.Out &&
          mParentViewModel != null &&
          mParentViewModel.MultiSettingDocView != null)
        {
          // Anything thrown during the take-over is caught by the empty catch below, so the
          // clicked item's new links stay in place.
          try
          {
            MultiSettingHandling.View.MultiSettingControl msControl = mParentViewModel.MultiSettingDocView.Content as MultiSettingHandling.View.MultiSettingControl;

            // The take-over is offered only when more than one grid row is selected.
            if (
              msControl != null &&
              msControl.MultiSettingDataGrid.SelectedItems.Count > 1 &&
              mParentViewModel != null &&
              mParentViewModel.DataTable != null &&
              mParentViewModel.DataTable.Columns != null)
            {
              // get the "LinkedTo" column which corresponds to the
              // selected alias device in the MultiSetting data table                          
              string colName = adim.SdsId + "_" + "Linkedto";
              // The column is matched by Caption, formed as SdsId + "_Linkedto" (SdsId 5 gives
              // "5_Linkedto"); its ColumnName then appears in the question.
              DataColumn linkColumn = null;
              foreach (DataColumn col in mParentViewModel.DataTable.Columns)
              {
                if (col.Caption == colName)
                {
                  linkColumn = col;
                  break;
                }
              }

              if (
                linkColumn != null &&
                System.Windows.Forms.MessageBox.Show(
                  string.Format(
                    Resources.MultiSetting_TakeOverStandardInputLinks,
                    Environment.NewLine,
                    Environment.NewLine,
                    linkColumn.ColumnName,
                    Environment.NewLine,
                    Environment.NewLine),
                  Resources.MultiSetting_MultiSetting,
                MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
              {
                // The column index is used to read the manual item out of each selected row's
                // ItemArray.
                int colIndex = mParentViewModel.DataTable.Columns.IndexOf(linkColumn);

                ITcSysManager5 tcSysManager = ProjectNode.GetSysManagerHierarchy();

                bool allLinksCreated = true;

                // get all AliasDeviceManualItem objects in each selected line and
                // map the associated standard inputs by selecting the corresponding
                // PI path
                foreach (var item in msControl.MultiSettingDataGrid.SelectedItems)
                {
                  var pobjAsRow = item as System.Data.DataRowView;
                  // Rows with no manual item in that column, and the row of the item just edited,
                  // are skipped.
                  var adimTemp = pobjAsRow.Row.ItemArray[colIndex] as AliasDeviceManualItem;

                  if (adimTemp == null || adimTemp == adim)
                  {
                    continue;
                  }

                  // get the target system identifier (PLC) of the standard input and
                  // determine the PI path which shall be mapped
                  tempTargetSystemId = (int)adimTemp.TargetSystemItem.ObjectId;
                  // Rows whose target system id is below 1 are skipped without counting as a
                  // failure.
                  if (tempTargetSystemId >= 1)
                  {
                    // The same cloned config is re-pointed at each row's PLC before its process
                    // image is read again.
                    hsc.TargetSystemObjectId = tempTargetSystemId;
                    tspi = hsc.TargetSystemProcessImage;

                    if (tcSysManager != null)
                    {
                      // unlink the PI path first in the present PLC project
                      string iPath;
                      // The first IO's existing path in that PLC is unlinked before the new
                      // mapping, so the old link is removed first.
                      tspi.GetPath(ad.IOs[0], out iPath);
                      if (!string.IsNullOrEmpty(iPath))
                      {
                        tcSysManager.UnlinkVariables(iPath, "");
                      }
                    }

                    // Each row reuses the variables list produced by the first mapping, and its
                    // links are replaced only on success.
                    createdMapping = tspi.CreateMapping(ad.IOs[0], variables);

                    if (createdMapping)
                    {
                      itemLinksNew = new ItemLinks(adimTemp);

                      foreach (string var in variables)
                      {
                        AliasDeviceManualItemLink adml = new AliasDeviceManualItemLink(var, adimTemp);
                        itemLinksNew.Links.Add(adml);
                      }

                      adimTemp.Links = itemLinksNew;
                    }

                    // A single failed row clears the flag, so one summary message follows the loop
                    // instead of one per row.
                    allLinksCreated &= createdMapping;
                  }
                }

                if (!allLinksCreated)
                {
                  System.Windows.Forms.MessageBox.Show(
                    Resources.MultiSetting_NotAllLinksCreated,
                    Resources.MultiSetting_MultiSetting,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                }
              }
            }
          }
          catch
          {
          }
        }
      }
    }
  }
}
