using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
  /// <summary>
  /// This class stores whether the Safety Alias Device Communication Error
  /// Useracknowledgement is needed or not for a single Alias Device.
  /// </summary>
  public class SafetyAliasDeviceComErrAck
  {
    #region Special Members

    #region Constructors

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="comErrAck">Object to copy from</param>
    public SafetyAliasDeviceComErrAck(SafetyAliasDeviceComErrAck comErrAck)
    {
      // No check of other parameters here

      this.Type = comErrAck.Type;
      this.Value1 = comErrAck.Value1;
      this.Value2 = comErrAck.Value2;
      this.Value3 = comErrAck.Value3;
      this.Value4 = comErrAck.Value4;
    }


    /// <summary>
    /// Constructor restoring object from xml node.
    /// </summary>
    /// <param name="node">Xml node written by SafetyAliasDeviceComErrAck.WriteXml</param>
    public SafetyAliasDeviceComErrAck(XmlNode node)
    {
      // Type
      XmlAttribute attr = node.Attributes.GetNamedItem(XML_TYPE) as XmlAttribute;
      try
      {
        // A missing Type attribute or an unknown name throws here. All exceptions leave the
        // constructor, so a caller never gets a half-restored object.
        LinkType type = (LinkType)Enum.Parse(typeof(LinkType), attr.Value);

        // Since we havn't parsed our child nodes yet, store both their values as strings here and proceed with checks later on
        String value1 = null;
        String value2 = null;
        String value3 = null;
        String value4 = null;
        // Unknown child elements are ignored. A missing value element stays null, and parsing that
        // null throws for every type except Unset.
        foreach (XmlNode child in node.ChildNodes)
        {
          switch (child.Name)
          {
            case XML_VALUE1:
              value1 = child.InnerText;
              break;
            case XML_VALUE2:
              value2 = child.InnerText;
              break;
            case XML_VALUE3:
              value3 = child.InnerText;
              break;
            case XML_VALUE4:
              value4 = child.InnerText;
              break;
          }
        }

        // Try to restore values with correct data type
        switch (type)
        {
          case LinkType.Unset:  // No value1 to restore
            this.Type = type;
            this.Value1 = null;
            this.Value2 = null;
            this.Value3 = null;
            this.Value4 = null;
            break;
          case LinkType.AliasDevice:  // Value1 is sds id, value2 direction, value3 bit offs, value4 function id
            {
              Int32 s_Value1 = Int32.Parse(value1);
              IoDirection s_Value2 = (IoDirection)Enum.Parse(typeof(IoDirection), value2);
              Int32 s_Value3 = Int32.Parse(value3);
              Int32 s_Value4 = Int32.Parse(value4);

              // Fields are assigned only after every value of this type has parsed.
              this.Type = type;
              this.Value1 = s_Value1;
              this.Value2 = s_Value2;
              this.Value3 = s_Value3;
              this.Value4 = s_Value4;
              break;
            }
          case LinkType.FbOutPort:  // Values are the GUIDs of Application, Network, FB and Port
            {
              Guid s_Value1 = Guid.Parse(value1);
              Guid s_Value2 = Guid.Parse(value2);
              Guid s_Value3 = Guid.Parse(value3);
              Guid s_Value4 = Guid.Parse(value4);

              this.Type = type;
              this.Value1 = s_Value1;
              this.Value2 = s_Value2;
              this.Value3 = s_Value3;
              this.Value4 = s_Value4;
              break;
            }
          case LinkType.GroupOutPort:  // Value1 the Group Guid, Value2 the Group order id, value3 the grou port type
            {
              Guid s_Value1 = Guid.Parse(value1);
              UInt16 s_Value2 = UInt16.Parse(value2);
              TwinSAFEGroupAliasPortType s_Value3 = (TwinSAFEGroupAliasPortType)Enum.Parse(typeof(TwinSAFEGroupAliasPortType), value3);

              this.Type = type;
              this.Value1 = s_Value1;
              this.Value2 = s_Value2;
              this.Value3 = s_Value3;
              this.Value4 = null;
              break;
            }

          // Legacy type names are never written by WriteXml, so reading one here throws.
          default:
            throw new NotImplementedException(type.ToString());
        }
      }
      catch (Exception upEx)
      { throw upEx; }
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    public SafetyAliasDeviceComErrAck()
    {
      // Information needed if Safety Alias Device Communication Error needs Useracknowledgement
      this.Type = LinkType.Unset;
      this.Value1 = null;
      this.Value2 = null;
      this.Value3 = null;
      this.Value4 = null;
    }


    /// <summary>
    /// Constructor to use for linking safety alias device IOs
    /// </summary>
    /// <param name="io">I/O to build linking from</param>
    public SafetyAliasDeviceComErrAck(IAliasDeviceIO io) : this(io.AliasDevice.SdsId, io.Direction, io.BitOffsData, io.FunctionId)
    {
    }

    /// <summary>
    /// Constructor to use for linking safety alias device IOs
    /// </summary>
    /// <param name="sdsId">SDS ID of alias device</param>
    /// <param name="direction">IO direction</param>
    /// <param name="offs">IO bit offset</param>
    /// <param name="functionId">IO function id</param>
    public SafetyAliasDeviceComErrAck(Int32 sdsId, IoDirection direction, Int32 offs, Int32 functionId)
    {
      // Information needed if Safety Alias Device Communication Error needs Useracknowledgement
      this.Type = LinkType.AliasDevice;   // Linking Alias Device IOs
      this.Value1 = sdsId;  // Alias Device SDS ID
      this.Value2 = direction; // Selected IO of the chosen Alias Device towards safety traffic (IoDirection.Unset = not linked)
      this.Value3 = offs; // Offset of the selected IO (not BYTE or element index for array IOs)
      this.Value4 = functionId;   // Function Id of the selected IO
    }


    /// <summary>
    /// Constructor to use for linking safety alias device IOs
    /// </summary>
    /// <param name="outPort">Output port to build linking from</param>
    public SafetyAliasDeviceComErrAck(OutPort outPort)
    {
      // The whole parent chain is checked first so that reading the IDs below cannot run into a
      // null.
      if (outPort == null) throw new ArgumentNullException("outPort");
      if (outPort.FunctionBlock == null) throw new ArgumentException("outPort.FunctionBlock is not set.");
      if (outPort.FunctionBlock.Network == null) throw new ArgumentException("outPort.FunctionBlock.Network is not set.");
      if (outPort.FunctionBlock.Network.SafetyApplication == null) throw new ArgumentException("outPort.FunctionBlock.Network.SafetyApplication is not set.");


      // Information needed if Safety Alias Device Communication Error needs Useracknowledgement

      this.Type = LinkType.FbOutPort;   // Linking Function Block outputs
      // Values 1 to 4 hold the application, network, function block and port IDs, the layout
      // CheckSettings and WriteXml expect for FbOutPort.
      this.Value1 = outPort.FunctionBlock.Network.SafetyApplication.Id;
      this.Value2 = outPort.FunctionBlock.Network.Id;
      this.Value3 = outPort.FunctionBlock.Id;
      this.Value4 = outPort.Id; // Output port of Function Block which to link
    }


    /// <summary>
    /// Constructor to use for linking safety alias device IOs
    /// </summary>
    /// <param name="applId">Id of safety application</param>
    /// <param name="netId">Id of network</param>
    /// <param name="fbId">Id of function block</param>
    /// <param name="portId">Id of port</param>
    public SafetyAliasDeviceComErrAck(Guid applId, Guid netId, Guid fbId, Guid portId)
    {
      // Information needed if Safety Alias Device Communication Error needs Useracknowledgement

      this.Type = LinkType.FbOutPort;   // Linking Function Block outputs
      this.Value1 = applId;
      this.Value2 = netId;
      this.Value3 = fbId;
      this.Value4 = portId;
    }


    /// <summary>
    /// Constructor to use for linking safety alias device IOs
    /// </summary>
    /// <param name="applId">Id of safety group</param>
    /// <param name="groupOrderId">Group order id</param>
    /// <param name="groupPort">Group port</param>
    public SafetyAliasDeviceComErrAck(Guid applId, UInt16 groupOrderId, TwinSAFEGroupAliasPortType groupPort)
    {
      // Only group outputs are accepted; CheckSettings enforces the same set.
      if (!groupPort.IsOutput())
        throw new ArgumentException(@"groupPort must specify an group output");

      // Information needed if Safety Alias Device Communication Error needs Useracknowledgement
      this.Type = LinkType.GroupOutPort;  // Linking Group outputs
      this.Value1 = applId;
      this.Value2 = groupOrderId;
      this.Value3 = groupPort;
      this.Value4 = null;
    }


    /// <summary>
    /// Constructor to use for linking safety alias device IOs
    /// </summary>
    /// <param name="comErrAckType">Type of comErrAck, see opcRevisionTypes in TC2</param>
    /// <param name="comErrAckUrl">Useracknowledgement Url to restore in case of linking global paths or symbols</param>
    /// <param name="comErrAckSdsId">SDS Id to restore in case of linking global paths or symbols</param>
    /// <param name="comErrAckChnId">ChannelId to restore in case of linking global paths or symbols</param>
    public SafetyAliasDeviceComErrAck(Int32 comErrAckType, String comErrAckUrl, Int32 comErrAckSdsId, Int32 comErrAckChnId)
    {
      // Only legacy type numbers 1 and 2 are accepted. The number itself is also kept in Value1.
      switch (comErrAckType)
      {
        case 1: // Alias device
          {
            this.Type = LinkType.AliasDeviceLegacy;
            break;
          }

        case 2: // Function block output
          {
            this.Type = LinkType.FbOutPortLegacy;
            break;
          }

        default:
          throw new ArgumentException(String.Format("comErrAckType={0} not in valid range", comErrAckType));
      }

      // The values keep their legacy meaning until Upgrade converts them to the current layout.
      this.Value1 = comErrAckType;
      this.Value2 = comErrAckUrl;
      this.Value3 = comErrAckSdsId;
      this.Value4 = comErrAckChnId;
    }

    #endregion // Constructors

    #endregion // Special Members

    #region Members


    #region Properties


    /// <summary>
    /// Type of the contained link and therefore of the contained values
    /// </summary>
    public LinkType Type { get; set; }


    /// <summary>
    /// Contained <see cref="Type"/> specific Value1. Cast to specific type if needed.
    /// </summary>
    public Object Value1 { get; set; }


    /// <summary>
    /// Contained <see cref="Type"/> specific Value2. Cast to specific type if needed.
    /// </summary>
    public Object Value2 { get; set; }


    /// <summary>
    /// Contained <see cref="Type"/> specific Value3. Cast to specific type if needed.
    /// </summary>
    public Object Value3 { get; set; }


    /// <summary>
    /// Contained <see cref="Type"/> specific Value4. Cast to specific type if needed.
    /// </summary>
    public Object Value4 { get; set; }


    /// <summary>
    /// Is this instance containing valid content?
    /// </summary>
    public Boolean IsValid
    { get { return this.CheckSettings(); } }


    /// <summary>
    /// Does this instance need to be upgraded?
    /// </summary>
    public Boolean IsUpgradeNeeded
    {
      // Only the legacy link types have negative values (-2 and -1), so a negative Type marks a
      // link that Upgrade must convert. Any new legacy member must stay negative and every current
      // one non-negative.
      get { return ((Int32)this.Type < 0); }
    }

    #endregion // Properties


    #region Xml

    /// <summary>
    /// Write out this instance to given xml node
    /// </summary>
    /// <param name="version">
    /// In case of different handling in dependency of version
    /// </param>
    /// <param name="xmlWriter">Xml writer to write to</param>
    /// <returns>True if succeded, false otherwise</returns>
    public Boolean WriteXml(Version version, XmlWriter xmlWriter)
    {
      // An invalid instance writes nothing, not even the Type attribute, and the caller gets
      // false.
      if (!this.IsValid)
        return false;
      Boolean res = true;
      try
      {
        // The Type attribute is written before the values, so if a cast fails partway through, the
        // attribute and some elements have already reached the writer even though false is
        // returned.
        xmlWriter.WriteAttributeString(XML_TYPE, this.Type.ToString());

        switch (this.Type)
        {
          case LinkType.Unset:  // No values to write
            break;

          case LinkType.AliasDevice:  // Value1 is sds id, value2 direction, value3 bit offs, value4 function id
            xmlWriter.WriteElementString(XML_VALUE1, ((Int32)this.Value1).ToString());
            xmlWriter.WriteElementString(XML_VALUE2, ((IoDirection)this.Value2).ToString());
            xmlWriter.WriteElementString(XML_VALUE3, ((Int32)this.Value3).ToString());
            xmlWriter.WriteElementString(XML_VALUE4, ((Int32)this.Value4).ToString());
            break;

          case LinkType.FbOutPort:  // Values are the GUIDs of Application, Network, FB and Port
            xmlWriter.WriteElementString(XML_VALUE1, ((Guid)this.Value1).ToString());
            xmlWriter.WriteElementString(XML_VALUE2, ((Guid)this.Value2).ToString());
            xmlWriter.WriteElementString(XML_VALUE3, ((Guid)this.Value3).ToString());
            xmlWriter.WriteElementString(XML_VALUE4, ((Guid)this.Value4).ToString());
            break;

          case LinkType.GroupOutPort:  // Value1 the Group Guid, Value2 the Group order id, value3 the grou port type
            xmlWriter.WriteElementString(XML_VALUE1, ((Guid)this.Value1).ToString());
            // A group link writes no Value4, and the XML constructor sets Value4 back to null for
            // this type.
            xmlWriter.WriteElementString(XML_VALUE2, ((UInt16)this.Value2).ToString());
            xmlWriter.WriteElementString(XML_VALUE3, ((TwinSAFEGroupAliasPortType)this.Value3).ToString());
            break;

          // Legacy types are never written; an instance must pass through Upgrade before it can be
          // saved.
          default:
            throw new NotImplementedException(this.Type.ToString());
        }
      }
      catch
      {
        res = false;
      }

      return res;
    }

    #endregion // Xml

    #region Check / Convert

    /// <summary>
    /// Checks whether settings are valid or not.
    /// </summary>
    /// <returns>True if valid, false otherwise.</returns>
    private Boolean CheckSettings()
    {
      Boolean res = false;
      switch (this.Type)
      {
        case LinkType.Unset:
          {
            res = true;
            break;
          }

        case LinkType.AliasDevice:
          {
            // The checks need the exact boxed type, so a boxed Int16 or Int64 fails here even when
            // its value fits. Every constructor and Upgrade must store values with exactly these
            // types.
            res = ((this.Value1 is Int32) &&
              (this.Value2 is IoDirection) &&
              (this.Value3 is Int32) &&
              (this.Value4 is Int32));
            break;
          }

        case LinkType.FbOutPort:
          {
            res = ((this.Value1 is Guid) &&
              (this.Value2 is Guid) &&
              (this.Value3 is Guid) &&
              (this.Value4 is Guid));
            break;
          }

        case LinkType.GroupOutPort:
          {
            // Only group outputs are accepted, which matches the check in the group constructor, so
            // a group link to any other port type is never valid.
            res = ((this.Value1 is Guid) &&
              (this.Value2 is UInt16) &&
              (this.Value3 is TwinSAFEGroupAliasPortType) &&
               ((TwinSAFEGroupAliasPortType)this.Value3).IsOutput());
            break;
          }
      }

      return res;
    }


    /// <summary>
    /// Makes upgrade if needed.
    /// </summary>
    /// <param name="aliasDeviceDirectory">The alias device directory to search for specific aliases</param>
    /// <param name="safetyApplications">The collection of safety applications</param>
    /// <returns>True if upgrade succedded, false otherwise</returns>
    public Boolean Upgrade(AliasDeviceDirectory aliasDeviceDirectory, SafetyDsl safetyApplications)
    {
      if (!this.IsUpgradeNeeded)
        return true;

      Boolean res = false;
      switch (this.Type)
      {
        // If the legacy path cannot be resolved, the link becomes a current FbOutPort with empty
        // GUIDs. It then passes IsValid and no longer needs an upgrade, but the method still
        // returns false and the link is shown as MissingAppl.
        case LinkType.FbOutPortLegacy:
          {
            res = this.Upgrade(safetyApplications);
            if (!res)
            {
              this.Type = LinkType.FbOutPort;
              this.Value1 = Guid.Empty;
              this.Value2 = Guid.Empty;
              this.Value3 = Guid.Empty;
              this.Value4 = Guid.Empty;
            }
            break;
          }

        case LinkType.AliasDeviceLegacy:
          {
            res = this.Upgrade(aliasDeviceDirectory);
            if (!res)
            {
              this.Type = LinkType.AliasDevice;
              // Fallback for an unresolved alias link: SDS ID 0, input direction, offset -1 and
              // function ID 0 (undefined). No further upgrade is attempted.
              this.Value1 = 0;
              this.Value2 = IoDirection.In;
              this.Value3 = -1;
              this.Value4 = 0;
            }
            break;
          }
      }

      return res;
    }


    /// <summary>
    /// Makes upgrade if needed.
    /// </summary>
    /// <param name="aliasDeviceDirectory">The alias device directory to search for specific alias</param>
    /// <returns>True if upgrade succedded, false otherwise</returns>
    private Boolean Upgrade(AliasDeviceDirectory aliasDeviceDirectory)
    {
      if (aliasDeviceDirectory == null)
        throw new ArgumentNullException("aliasDeviceDirectory");
      // Legacy layout set by the four-argument legacy constructor: Value1 is the type number,
      // Value2 the URL, Value3 the SDS ID and Value4 the channel ID.
      if (!(this.Value3 is Int32))
        return false;
      Int32 sdsId = (Int32)this.Value3;
      if (!(this.Value4 is Int32))
        return false;
      Int32 chnId = (Int32)this.Value4;

      // Channel IDs are turned into bit offsets by subtracting 1. For example, channel 3 becomes
      // offset 2, and channel 0 passes this check and becomes offset -1.
      if (sdsId < 0 ||
        chnId < 0)
        return false;

      Int32 functionId = 0; // 0 = undefined

      AliasDevice aliasDevice = aliasDeviceDirectory.GetAliasDevice(sdsId);
      if (aliasDevice != null)
      {
        // The function ID is taken only when exactly one matching safety input exists. With no
        // match or several matches it stays 0, which the string converter treats as matching any
        // function ID.
        List<IAliasDeviceIO> ios = aliasDevice.IOs.Where(item =>
            ((item.Direction == IoDirection.In) &&
            ((item.SafetyType & (IoSafetyType.Standard | IoSafetyType.SafetySil1 | IoSafetyType.SafetySil2 | IoSafetyType.SafetySil3 | IoSafetyType.SafetyCustom)) != IoSafetyType.Unset) &&
            (item.BitOffsData == chnId - 1))).ToList();
        if (ios.Count == 1)
          functionId = ios[0].FunctionId;
      }

      // Update to current format
      this.Type = LinkType.AliasDevice;   // Linking Alias Device IOs
      this.Value1 = sdsId;  // Alias Device SDS ID
      this.Value2 = IoDirection.In; // Selected IO of the chosen Alias Device towards safety traffic (IoDirection.Unset = not linked)
      this.Value3 = (chnId - 1); // Offset of the selected IO (not BYTE or element index for array IOs)
      this.Value4 = functionId;   // Function Id of the selected IO

      return true;
    }


    /// <summary>
    /// Makes upgrade if needed.
    /// </summary>
    /// <param name="safetyApplications">The collection of safety applications</param>
    /// <returns>True if upgrade succedded, false otherwise</returns>
    private Boolean Upgrade(SafetyDsl safetyApplications)
    {
      if (!(this.Value2 is String))
        return false;
      String url = (String)this.Value2;
      if (String.IsNullOrWhiteSpace(url))
        return false;

      // Example: "Appl.Net.FB1.Out" splits into 4 parts. A name that itself contains a dot gives
      // more parts and makes the upgrade fail.
      String[] splits = url.Split(new Char[] { '.' });
      // Brief format: safetyApplicationName.networkName.fblockInstanceName.portName
      if (splits.Length != 4)
        return false;

      SafetyApplication sa = null;
      // Any exception from the lookup is swallowed and treated as "application not found".
      try
      { sa = safetyApplications.GetModelByGroupName(splits[0]); }
      catch { }
      if (sa == null) return false;

      // Names are matched exactly and the first match wins, so duplicate names resolve to the
      // first element.
      Network network = sa.Networks.FirstOrDefault(net => net.NetworkName == splits[1]);
      if (network == null)
        return false;

      FunctionBlock outFB = network.FunctionBlocks.FirstOrDefault(fb => (fb.InstanceName == splits[2]));
      if (outFB == null)
        return false;

      OutPort outPort = outFB.OutPorts.FirstOrDefault(port => port.PortName == splits[3]);
      if (outPort == null)
        return false;

      // Update to current format
      this.Type = LinkType.FbOutPort;   // Linking Function Block outputs
      this.Value1 = sa.Id;
      this.Value2 = network.Id;
      this.Value3 = outFB.Id;
      this.Value4 = outPort.Id; // Output port of Function Block which to link

      return true;
    }

    /// <summary>
    /// Type of link. Defines a unique link towards the SAL.
    /// </summary>
    public enum LinkType
    {
      /// <summary>
      /// Legacy link used by version of TwinCAT 3.1 built 499 and lower.
      /// </summary>
      FbOutPortLegacy = -2,

      /// <summary>
      /// Legacy link used by version of TwinCAT 3.1 built 499 and lower.
      /// </summary>
      AliasDeviceLegacy = -1,

      /// <summary>
      /// No valid configuration of alias device i/o.
      /// </summary>
      Unset,

      /// <summary>
      /// Link of alias device i/o to SAL.
      /// </summary>
      AliasDevice,

      /// <summary>
      /// Link of function block i/o or constant of SAL to alias device.
      /// </summary>
      FbOutPort,

      /// <summary>
      /// Link of SAL group output alias i/o to alias device.
      /// </summary>
      GroupOutPort,
    }

    #endregion // Check / Convert
    #endregion // Members



    #region Constants

    /// <summary>
    /// Xml nodename for Type
    /// </summary>
    private const String XML_TYPE = "Type";

    /// <summary>
    /// Xml nodename for Value1
    /// </summary>
    private const String XML_VALUE1 = "Value1";

    /// <summary>
    /// Xml nodename for Value2
    /// </summary>
    private const String XML_VALUE2 = "Value2";

    /// <summary>
    /// Xml nodename for Value3
    /// </summary>
    private const String XML_VALUE3 = "Value3";

    /// <summary>
    /// Xml nodename for Value4
    /// </summary>
    private const String XML_VALUE4 = "Value4";

    #endregion // Constants
  }




  /// <summary>
  /// This class converts SafetyAliasDeviceComErrAck objects to
  /// string representations and string representations to 
  /// SafetyAliasDeviceComErrAck objects
  /// </summary>
  public static class SafetyAliasDeviceComErrAckToStringConverter
  {
    #region Constants

    public const String MissingAlias = @"Alias Device is not present anymore";
    public const String MissingAppl = @"Safety Application with the specified Network, Function Block or Port was not found";
    public const String MissingName = @"???";

    #endregion


    #region Special Members

    #region Methods

    #region To string Converts

    /// <summary>
    /// Converts SafetyAliasDeviceComErrAck object to string.
    /// </summary>
    /// <param name="comErrAck">The SafetyAliasDeviceComErrAck object to convert</param>
    /// <param name="aliasDeviceDirectory">The alias device directory to search for specific alias</param>
    /// <param name="safetyApplications">The collection of safety applications</param>
    /// <returns>String representation of SafetyAliasDeviceComErrAck object.</returns>
    public static String ToString(SafetyAliasDeviceComErrAck comErrAck, AliasDeviceDirectory aliasDeviceDirectory, SafetyDsl safetyApplications)
    {
      if (comErrAck == null)
        throw new ArgumentNullException("comErrAck");
      // An invalid link is shown as an empty string, the same as Unset.
      if (!comErrAck.IsValid)
        return String.Empty;

      switch (comErrAck.Type)
      {
        case SafetyAliasDeviceComErrAck.LinkType.Unset:
          return String.Empty;

        case SafetyAliasDeviceComErrAck.LinkType.AliasDevice:
          return ToString(comErrAck, aliasDeviceDirectory);

        case SafetyAliasDeviceComErrAck.LinkType.FbOutPort:
        case SafetyAliasDeviceComErrAck.LinkType.GroupOutPort:
          return ToString(comErrAck, safetyApplications);

        default:
          throw new NotImplementedException(comErrAck.ToString());
      }
    }

    /// <summary>
    /// Converts SafetyAliasDeviceComErrAck object to string.
    /// </summary>
    /// <param name="comErrAck">The SafetyAliasDeviceComErrAck object to convert</param>
    /// <param name="aliasDeviceDirectory">The alias device directory to search for specific alias</param>
    /// <returns>String representation of SafetyAliasDeviceComErrAck object.</returns>
    private static String ToString(SafetyAliasDeviceComErrAck comErrAck, AliasDeviceDirectory aliasDeviceDirectory)
    {
      if (comErrAck == null)
        throw new ArgumentNullException("comErrAck");
      if (comErrAck.Type != SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
        throw new ArgumentException(String.Format("comErrAck.ComErrAckLinkType has to be {0}, but is {1}", SafetyAliasDeviceComErrAck.LinkType.AliasDevice, comErrAck.Type));
      if (!comErrAck.IsValid)
        throw new ArgumentException(@"comErrAck is not valid");
      if (aliasDeviceDirectory == null)
        throw new ArgumentNullException("aliasDeviceDirectory");

      Int32 sdsId = (Int32)comErrAck.Value1;
      IoDirection direction = (IoDirection)comErrAck.Value2;
      Int32 offs = (Int32)comErrAck.Value3;
      Int32 functionId = (Int32)comErrAck.Value4;
      // Try to find appropriate io
      AliasDevice aliasDevice = aliasDeviceDirectory.GetAliasDevice(sdsId);
      if (aliasDevice == null)
        return MissingAlias;

      // A stored function ID of 0 matches an IO with any function ID, so links from the legacy
      // upgrade still resolve by direction and offset alone.
      List<IAliasDeviceIO> ios = aliasDevice.IOs.Where(item =>
          ((item.Direction == direction) &&
          ((item.BitOffsData == offs) && ((functionId == item.FunctionId) || (functionId == 0 /* 0 == undefined */)))))
        .ToList();
      // When no IO matches, or several do, the IO name is shown as "???" while the device name and
      // group caption are still shown.
      if (ios.Count != 1)
        return String.Format(@"{0}.{1} ({2})", aliasDevice.Name, MissingName, aliasDevice.GroupNode.Caption);
      return String.Format(@"{0}.{1} ({2})", aliasDevice.Name, ios[0].Name, aliasDevice.GroupNode.Caption);
    }


    /// <summary>
    /// Converts SafetyAliasDeviceComErrAck object to string.
    /// </summary>
    /// <param name="comErrAck">The SafetyAliasDeviceComErrAck object to convert</param>
    /// <param name="safetyApplications">The collection of safety applications</param>
    /// <returns>String representation of SafetyAliasDeviceComErrAck object.</returns>
    private static String ToString(SafetyAliasDeviceComErrAck comErrAck, SafetyDsl safetyApplications)
    {
      if (comErrAck == null)
        throw new ArgumentNullException("comErrAck");
      if ((comErrAck.Type != SafetyAliasDeviceComErrAck.LinkType.FbOutPort) && (comErrAck.Type != SafetyAliasDeviceComErrAck.LinkType.GroupOutPort))
        throw new ArgumentException(String.Format("comErrAck.ComErrAckLinkType has to be {0} or {1}, but is {2}", SafetyAliasDeviceComErrAck.LinkType.FbOutPort, SafetyAliasDeviceComErrAck.LinkType.GroupOutPort, comErrAck.Type));
      if (!comErrAck.IsValid)
        throw new ArgumentException(@"comErrAck is not valid");
      if (safetyApplications == null)
        throw new ArgumentNullException("safetyApplications");

      Guid applId = (Guid)comErrAck.Value1;
      if (comErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.GroupOutPort)
      {
        UInt16 groupOrderId = (UInt16)comErrAck.Value2;
        // Try to find appropriate safety application
        SafetyApplication sappl = safetyApplications.GetAllModels().FirstOrDefault(item => ((item.Id == applId) && (item.GroupOrderId == groupOrderId)));
        if (sappl == null)
          return MissingAppl;

        String applName = safetyApplications.GetSafetyFileNodeByModel(sappl).GroupNode.Caption;
        TwinSAFEGroupAliasPortType portType = (TwinSAFEGroupAliasPortType)comErrAck.Value3;
        if (portType.IsOutput())
        {
          String portName = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(portType, System.Globalization.CultureInfo.CurrentCulture);
          return String.Format(@"{0}.{1}", applName, portName);
        }
        // A valid instance never reaches this line, because IsValid already limits Value3 to group
        // outputs.
        throw new ArgumentException(@"comErrAck.ComErrAckLinkValue3");
      }
      else
      {
        Guid netId = (Guid)comErrAck.Value2;
        Guid fbId = (Guid)comErrAck.Value3;
        Guid portId = (Guid)comErrAck.Value4;
        // Try to find appropriate safety application
        SafetyApplication sappl = safetyApplications.GetAllModels().FirstOrDefault(item =>
          ((item.Id == applId) &&
          (item.Store.ElementDirectory.FindElements<OutPort>().FirstOrDefault(p => p.Id == portId) != null)));
        if (sappl == null)
          return MissingAppl;
        String applName = safetyApplications.GetSafetyFileNodeByModel(sappl).GroupNode.Caption;

        // Try to find port
        OutPort outPort =
          sappl.Store.ElementDirectory.FindElements<OutPort>().FirstOrDefault(item =>
            (item.Id == portId));

        // Compose string
        String str = String.Empty;
        // Each missing segment is shown as "???" and resolving stops there. For example, a port
        // whose function block ID no longer matches gives "App.???.???.Out".
        if (outPort != null)
          str = outPort.PortName;
        else
          return String.Format(@"{0}.{1}.{2}.{3}", applName, MissingName, MissingName, MissingName);

        // Try to find function block
        if ((outPort.FunctionBlock != null) && (outPort.FunctionBlock.Id == fbId))
          str = String.Format("{0}.{1}", outPort.FunctionBlock.InstanceName, str);
        else
          return String.Format(@"{0}.{1}.{2}.{3}", applName, MissingName, MissingName, str);

        // Try to find network
        if ((outPort.FunctionBlock.Network != null) && (outPort.FunctionBlock.Network.Id == netId))
          str = String.Format("{0}.{1}", outPort.FunctionBlock.Network.NetworkName, str);
        else
          return String.Format(@"{0}.{1}.{2}", applName, MissingName, str);

        // Compose string
        str = String.Format("{0}.{1}", applName, str);
        return str;
      }
    }

    #endregion // To string Converts

    #endregion // Methods

    #endregion // Special Members
  }
}
