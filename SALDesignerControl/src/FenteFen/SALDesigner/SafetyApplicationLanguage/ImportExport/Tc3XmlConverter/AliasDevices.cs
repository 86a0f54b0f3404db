/*
 * Holds the alias devices of a TwinSafeGroup as a list and keeps SafetyAliasDevice entries ahead
 * of StandardAliasDevice entries while loading. Load rebuilds the list from the node's
 * SafetyAliasDevice children first and then its StandardAliasDevice children, and it stops at the
 * first point where result has failed. Write emits the AliasDevices element with each device in
 * list order. The IList members give direct access to the same backing list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
  using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists;

  public class AliasDevices : SerializationElement, IList<AliasDevice>
  {
    public const string XML_NAME = "AliasDevices";

    private List<AliasDevice> mItems;

    /// <summary>
    /// Null when Parent is not a TwinSafeGroup.
    /// </summary>
    public TwinSafeGroup TwinSafeGroup
    {
      get { return this.Parent as TwinSafeGroup; }
    }

    public bool SafetyAliasDeviceSpecified
    {
      get { return this.mItems.FirstOrDefault(aliasDevice => aliasDevice is SafetyAliasDevice) != null; }
    }

    public bool StandardAliasDeviceSpecified
    {
      get
      {
        return this.mItems.FirstOrDefault(aliasDevice => aliasDevice is StandardAliasDevice) != null;
      }
    }

    /// <summary>
    /// Returns a new list on each call, so callers cannot change mItems through it.
    /// </summary>
    public override IEnumerable<SerializationElement> Children
    {
      get
      {
        var serializationElements = new List<SerializationElement>();
        if (this.mItems != null)
        {
          serializationElements.AddRange(this.mItems);
        }

        return serializationElements;
      }
    }

    public AliasDevices(TwinSafeGroup parent) : base(parent)
    {
      this.Initialize();
    }

    private void Initialize()
    {
      this.mItems = new List<AliasDevice>();
    }

    /// <summary>
    /// Clears earlier items first, so loading twice does not add to what is already there. A null
    /// node is reported in result, and the method then returns before any child is read.
    /// </summary>
    public override void Load(ConversionMessages result, XmlNode node)
    {
      this.Initialize();

      if (node == null)
      {
        ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
      }

      if (result.Failed)
      {
        return;
      }

      this.LoadChildNodes(result, node);

      if (result.Failed)
      {
        return;
      }
    }

    private void LoadChildNodes(ConversionMessages result, XmlNode node)
    {
      var xmlNodeList = node.SelectNodes("SafetyAliasDevice");
      // Every child is loaded and added even after an earlier one fails. The failure is only
      // checked once the loop ends.
      foreach (XmlNode xmlNode in xmlNodeList)
      {
        var safetyAliasDevice = new SafetyAliasDevice(this);
        safetyAliasDevice.Load(result, xmlNode);
        this.AddAliasDevice(safetyAliasDevice);
      }

      // A minimum of 0 never reports, so the check adds nothing for either element type.
      CheckElementCount(result, node, "SafetyAliasDevice", xmlNodeList, 0);
      if (result.Failed)
      {
        return;
      }

      xmlNodeList = node.SelectNodes("StandardAliasDevice");

      foreach (XmlNode xmlNode in xmlNodeList)
      {
        var standardAliasDevice = new StandardAliasDevice(this);
        standardAliasDevice.Load(result, xmlNode);
        this.AddAliasDevice(standardAliasDevice);
      }
      CheckElementCount(result, node, "StandardAliasDevice", xmlNodeList, 0);

      if (result.Failed)
      {
        return;
      }
    }

    public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
    {
      // Versions below 0.19 are reported as unsupported, and result.Failed then stops the write
      // before anything is emitted.
      if (version < new Version(0, 19))
      {
        ExportMessages.NotSupportedVersionNumber(result, this, version);
      }

      if (result.Failed)
      {
        return;
      }

      writer.WriteStartElement(XML_NAME);

      foreach (var aliasDevice in this)
      {
        aliasDevice.Write(result, writer, version);
      }

      writer.WriteEndElement();
    }

    #region Additional members for insertion of safety and standard alias devices

    /// <summary>
    /// Places the new device right after the last safety device. For example, [S1, S2, T1] plus S3
    /// gives index 1, so the insert at 2 yields [S1, S2, S3, T1]. With no safety device the index
    /// is -1, and the device goes to the front.
    /// </summary>
    private void AddAliasDevice(SafetyAliasDevice safetyAliasDevice)
    {
      var index = this.mItems.FindLastIndex(aliasDevice => aliasDevice is SafetyAliasDevice);
      this.mItems.Insert(index + 1, safetyAliasDevice);
    }

    /// <summary>
    /// Standard devices are appended, which keeps them after all safety devices.
    /// </summary>
    private void AddAliasDevice(StandardAliasDevice standardAliasDevice)
    {
      this.mItems.Add(standardAliasDevice);
    }

    #endregion

    #region IList implementation
    public int IndexOf(AliasDevice item)
    {
      return this.mItems.IndexOf(item);
    }

    public void Insert(int index, AliasDevice item)
    {
      if (this.IsReadOnly)
      {
        throw new System.NotSupportedException(string.Format(Resources.GeneralString_ReadOnly, "IList<AliasDevice>"));
      }
      this.mItems.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
      if (this.IsReadOnly)
      {
        throw new System.NotSupportedException(string.Format(Resources.GeneralString_ReadOnly, "IList<AliasDevice>"));
      }
      this.mItems.RemoveAt(index);
    }

    public AliasDevice this[int index]
    {
      get
      {
        return this.mItems[index];
      }
      set
      {
        if (this.IsReadOnly)
        {
          throw new System.NotSupportedException(string.Format(Resources.GeneralString_ReadOnly, "IList<AliasDevice>"));
        }
        this.mItems[index] = value;
      }
    }

    /// <summary>
    /// Unlike AddAliasDevice, this appends at the end, so a safety device added here can follow
    /// standard devices.
    /// </summary>
    public void Add(AliasDevice item)
    {
      if (this.IsReadOnly)
      {
        throw new System.NotSupportedException(string.Format(Resources.GeneralString_ReadOnly, "IList<AliasDevice>"));
      }
      this.mItems.Add(item);
    }

    public void Clear()
    {
      if (this.IsReadOnly)
      {
        throw new System.NotSupportedException(string.Format(Resources.GeneralString_ReadOnly, "IList<AliasDevice>"));
      }
      this.mItems.Clear();
    }

    public bool Contains(AliasDevice item)
    {
      return this.mItems.Contains(item);
    }

    public void CopyTo(AliasDevice[] array, int arrayIndex)
    {
      this.mItems.CopyTo(array, arrayIndex);
    }

    public int Count
    {
      get { return this.mItems.Count; }
    }

    /// <summary>
    /// Returns false, so the read-only guards in the mutating members do not throw, and each call
    /// goes straight to mItems.
    /// </summary>
    public bool IsReadOnly
    {
      get { return false; }
    }

    public bool Remove(AliasDevice item)
    {
      if (this.IsReadOnly)
      {
        throw new System.NotSupportedException(string.Format(Resources.GeneralString_ReadOnly, "IList<AliasDevice>"));
      }
      return this.mItems.Remove(item);
    }

    public IEnumerator<AliasDevice> GetEnumerator()
    {
      return this.mItems.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this.mItems.GetEnumerator();
    }
    #endregion
  }
}
