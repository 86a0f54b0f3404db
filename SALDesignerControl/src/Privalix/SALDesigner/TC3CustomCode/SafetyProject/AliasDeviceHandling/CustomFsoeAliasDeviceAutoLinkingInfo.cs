/*
 * Pairs an FSoE alias device with a multi-setting id and sends each operation to one of two
 * places. Id 1 uses the device's own safety file and document data. Any other id uses the freshest
 * multi-setting of the owning safety project. GetPath and GetName can append an " [MS_n]" suffix,
 * which GetMultiSettingId decides to show by inspecting that multi-setting's project data. Most
 * public and internal members throw InvalidOperationException while CustomFsoeAliasDevice is
 * unset. Equality and hashing combine the id, the device's SdsId and its alias directory, so
 * instances can serve as keys in hash-based collections.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
  using Microsoft.VisualStudio;
  using Microsoft.VisualStudio.Project;
  using Microsoft.VisualStudio.Shell.Interop;

  public class CustomFsoeAliasDeviceAutoLinkingInfo : IEquatable<CustomFsoeAliasDeviceAutoLinkingInfo>
  {
    /// <summary>
    /// Device this info refers to; it must be set before any path, name, editor or mapping call.
    /// OpenEditor may replace it with the instance held by the open document.
    /// </summary>
    public CustomFsoeAliasDevice CustomFsoeAliasDevice
    {
      get;
      set;
    }

    /// <summary>
    /// Value 1 selects the device's own safety file. Every other value routes work to the freshest
    /// multi-setting.
    /// </summary>
    public int MultiSettingId
    {
      get;
      set;
    }

    public string GetPath(bool appendMsInfoIfNeeded = false)
    {
      if (this.CustomFsoeAliasDevice == null) throw new InvalidOperationException($"'{nameof(this.CustomFsoeAliasDevice)}' is not set.");

      // The loop walks from the file node up to the root, so pushing onto a stack makes the join
      // list the root caption first. For example, root "P", folder "F" and file "D" give "P^F^D".
      Stack<string> captions = new Stack<string>();

      for(var curr = (HierarchyNode)this.CustomFsoeAliasDevice.SafetyFileNode; curr != null; curr = curr.Parent)
        captions.Push(curr.Caption);

      var text = String.Join($"^", captions);

      if (appendMsInfoIfNeeded == true)
      {
        // The suffix is added only when the id is reported as needed, so a MultiSettingId of 3
        // yields "P^F^D [MS_3]" or nothing extra.
        var msId = this.GetMultiSettingId(returnNullIfNotNeeded: true);
        if (msId != null)
          text += $" [MS_{msId.Value}]";
      }

      return text;
    }

    public int? GetMultiSettingId(bool returnNullIfNotNeeded = false)
    {
      // Without the flag the stored id is returned as is, including 1, and the device is not
      // checked.
      if (returnNullIfNotNeeded == false) return this.MultiSettingId;

      if (this.CustomFsoeAliasDevice == null) throw new InvalidOperationException($"'{nameof(this.CustomFsoeAliasDevice)}' is not set.");

      int? retVal = null;

      if (this.CustomFsoeAliasDevice.AliasDeviceDirectory != null && this.CustomFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode != null)
      {
        var msHandler = this.CustomFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode.MultiSettingHandler;

        if (msHandler != null && msHandler.FreshestMultiSetting != null && msHandler.FreshestMultiSetting.ProjectDataList != null)
        {
          // The id is reported only if some project data entry has an Id greater than 1. Otherwise
          // the result stays null, even when MultiSettingId is, say, 2. Any missing link in the
          // directory, project or handler chain also yields null.
          if (msHandler.FreshestMultiSetting.ProjectDataList.Any(x => 1 < x.Id))
            retVal = this.MultiSettingId;
        }
      }

      return retVal;
    }

    public string GetName(bool appendMsInfoIfNeeded = false)
    {
      if (this.CustomFsoeAliasDevice == null) throw new InvalidOperationException($"'{nameof(this.CustomFsoeAliasDevice)}' is not set.");

      var text = this.CustomFsoeAliasDevice.Name;

      if (appendMsInfoIfNeeded == true)
      {
        var msId = this.GetMultiSettingId(returnNullIfNotNeeded: true);
        if (msId != null)
          text += $" [MS_{msId.Value}]";
      }

      return text;
    }

    internal bool CanEditFiles(IEnumerable<string> filenames)
    {
      if (this.CustomFsoeAliasDevice == null) throw new InvalidOperationException($"'{nameof(this.CustomFsoeAliasDevice)}' is not set.");

      // Only the device itself is checked; the directory and project node are dereferenced
      // directly.
      return this.CustomFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode.CanEditFiles(filenames);
    }

    internal string GetMkDocument()
    {
      if (this.CustomFsoeAliasDevice == null) throw new InvalidOperationException($"'{nameof(this.CustomFsoeAliasDevice)}' is not set.");

      // For multi-setting ids the result is null when there is no freshest multi-setting or it has
      // no file node.
      if (1 == this.MultiSettingId)
        return ((HierarchyNode)this.CustomFsoeAliasDevice.SafetyFileNode).GetMkDocument();
      else
        return ((HierarchyNode)this.GetMultiSettingFileNode())?.GetMkDocument();
    }

    internal void CreateMappingTo(Guid customFsoeConnectionGuid)
    {
      if (this.CustomFsoeAliasDevice == null) throw new InvalidOperationException($"'{nameof(this.CustomFsoeAliasDevice)}' is not set.");

      // For id 1 the mapping is stored on the device. Otherwise it is recorded in the freshest
      // multi-setting against this info, and nothing happens if no multi-setting exists.
      if (1 == this.MultiSettingId)
        this.CustomFsoeAliasDevice.CreateMappingTo(customFsoeConnectionGuid);
      else
        this.CustomFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode.MultiSettingHandler.FreshestMultiSetting?.UpdateCustomFsoeConnectionGuid(this, customFsoeConnectionGuid);
    }

    internal void OpenEditor(bool forceFocus = false)
    {
      if (this.CustomFsoeAliasDevice == null) throw new InvalidOperationException($"'{nameof(this.CustomFsoeAliasDevice)}' is not set.");

      if (1 == this.MultiSettingId)
      {
        if (this.CustomFsoeAliasDevice.SafetyFileNode != null)
        {
          IVsWindowFrame windowFrame = null;
          Guid viewGuid = VSConstants.LOGVIEWID_Primary;
          DocumentManager documentManager = ((HierarchyNode)this.CustomFsoeAliasDevice.SafetyFileNode).GetDocumentManager();

          if (documentManager != null)
          {
            IntPtr ptr = IntPtr.Zero;

            try
            {
              // A failed doc-data lookup is swallowed, so ptr stays zero and the document is
              // opened from scratch.
              try
              {
                var docData = this.CustomFsoeAliasDevice.AliasDeviceDirectory.GetDocData(this.CustomFsoeAliasDevice.SdsId);
                if (docData != null)
                  ptr = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(docData);
              }
              catch
              {
              }

              // Open is called only when no document data is loaded yet or focus is forced. The
              // window is shown without activation unless forceFocus is set.
              if ((IntPtr.Zero == ptr) || (forceFocus == true))
              {
                var showAction = WindowFrameShowAction.ShowNoActivate;
                if (forceFocus == true)
                  showAction = WindowFrameShowAction.Show;

                documentManager.Open(ref viewGuid, ptr, out windowFrame, showAction);
              }

              try
              {
                // Re-reads the document's alias device after opening, so later calls act on the
                // editor's instance. Errors here are ignored and the old reference is kept.
                var customFsoeAliasDevice = this.CustomFsoeAliasDevice.AliasDeviceDirectory.GetDocData(this.CustomFsoeAliasDevice.SdsId)?.AliasDevice as CustomFsoeAliasDevice;
                if (customFsoeAliasDevice != null)
                  this.CustomFsoeAliasDevice = customFsoeAliasDevice;
              }
              catch
              {
              }
              // Returning inside the try still runs the finally block, so the COM reference is
              // released on every path.
              return;
            }
            finally
            {
              // Balances the reference added by GetIUnknownForObject.
              if (IntPtr.Zero != ptr)
                System.Runtime.InteropServices.Marshal.Release(ptr);
            }
          }
        }
      }
      else
      {
        this.CustomFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode.MultiSettingHandler.OpenEditor(this.MultiSettingId, forceFocus: forceFocus);
      }
    }

    internal void NotifyChanged()
    {
      if (this.CustomFsoeAliasDevice == null) throw new InvalidOperationException($"'{nameof(this.CustomFsoeAliasDevice)}' is not set.");

      if (1 == this.MultiSettingId)
      {
        // For id 1 only the device's document data is notified. If no such data is loaded, the
        // call does nothing.
        var docData = this.CustomFsoeAliasDevice.AliasDeviceDirectory.GetDocData(this.CustomFsoeAliasDevice.SdsId);
        if (docData != null)
          docData.NotifyAliasChanged();
      }
      else
      {
        var multiSettingDocData = this.GetMultiSettingDocData();
        if (multiSettingDocData != null)
        {
          // Marks the multi-setting document changed first, then refreshes its view so the edit
          // shows up.
          multiSettingDocData.OnChanged();
          this.RefreshMultiSettingView();
        }
      }
    }

    /// <summary>
    /// These helpers assume CustomFsoeAliasDevice is set; the callers check it before using them.
    /// </summary>
    private SafetyFileNode GetMultiSettingFileNode()
    {
      return this.CustomFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode.MultiSettingHandler.FreshestMultiSetting?.SafetyFileNode;
    }

    private MultiSettingDocData GetMultiSettingDocData()
    {
      return this.CustomFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode.MultiSettingHandler.FreshestMultiSetting?.MultiSettingDocData;
    }

    private void RefreshMultiSettingView()
    {
      this.CustomFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode.MultiSettingHandler.FreshestMultiSetting?.RefrehMultiSettingView();
    }

    public override bool Equals(object obj)
    {
      return this.Equals(obj as CustomFsoeAliasDeviceAutoLinkingInfo);
    }

    public override int GetHashCode()
    {
      int hashCode = this.MultiSettingId.GetHashCode();

      if (this.CustomFsoeAliasDevice != null)
      {
        // Multiplying SdsId's hash by 101 keeps it from cancelling the id's hash under XOR when
        // the two values are equal.
        hashCode ^= this.CustomFsoeAliasDevice.SdsId.GetHashCode() * 101;
        hashCode ^= this.CustomFsoeAliasDevice.AliasDeviceDirectory.GetHashCode();
      }

      return hashCode;
    }

    public bool Equals(CustomFsoeAliasDeviceAutoLinkingInfo other)
    {
      if (other == null) return false;

      if ((this.CustomFsoeAliasDevice == null) && (other.CustomFsoeAliasDevice != null)) return false;
      if ((this.CustomFsoeAliasDevice != null) && (other.CustomFsoeAliasDevice == null)) return false;
      if (this.MultiSettingId != other.MultiSettingId) return false;

      // Covers both devices being null, or both referring to the same object, once the ids already
      // match.
      if (this.CustomFsoeAliasDevice == other.CustomFsoeAliasDevice) return true;

      // Different device objects still count as equal when they share SdsId and alias directory,
      // matching the fields GetHashCode uses.
      return (this.CustomFsoeAliasDevice != null) && (other.CustomFsoeAliasDevice != null) &&
             (this.CustomFsoeAliasDevice.SdsId == other.CustomFsoeAliasDevice.SdsId) &&
             (this.CustomFsoeAliasDevice.AliasDeviceDirectory == other.CustomFsoeAliasDevice.AliasDeviceDirectory);
    }
  }
}
