using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using System.ComponentModel;
using System.Drawing.Design;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Dialogs;
using Microsoft.Internal.VisualStudio.PlatformUI;
using System.Reflection;
using System.Windows;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
  [Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort.DisplayName", typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
  [System.ComponentModel.TypeDescriptionProvider(typeof(MetaInPortTypeDescriptionProvider))]
  [Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort.Description", typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
  [Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
  [System.CLSCompliant(true)]
  [Microsoft.VisualStudio.Modeling.DomainObjectId("49e08b3b-8515-429f-946c-db0d1297dc1b")]
  public class MetaInPort : InPort
  {
    /// <summary>
    /// MetaInPort domain class Id.
    /// </summary>
    public static readonly System.Guid DomainClassId = new System.Guid("49e08b3b-8515-429f-946c-db0d1297dc1b");

    /// <summary>
    /// Gets a bool value if the port is activated. As InPortSettings are not used it gets the definition from the UserFunctionBlockResolver.
    /// </summary>
    public override bool IsActivated
    {
      // Settings are read from the base ports because the MetaInPort's own InPortSettings always
      // returns null.
      get
      {
        bool activated = false;

        SafetyApplication currentSAfe = this.SafetyApplication;

        // Only a UserFunctionBlock could have MetaPorts
        if (this.FbBase is UserFunctionBlock &&
            currentSAfe != null && currentSAfe.UserFunctionBlockResolver != null)
        {
          // Returns false when the port is not on a UserFunctionBlock or no resolver is available.
          var basePorts = currentSAfe.UserFunctionBlockResolver.GetBasePortsFromMetaPort(this, true);
          foreach (FunctionBlockPort bP in basePorts)
          {
            // Assumes every base port is an InPort; any other port type throws here.
            IInPortSettings inPortSettings = (bP as InPort).InPortSettings;
            if (inPortSettings != null)
            {
              // Reloads the settings before reading, so the activation flags are current.
              inPortSettings.ReloadCurrentState();

              //if false, then the port is not active in the usage of Shared-Inputs
              activated = inPortSettings.IsActivatedSingleChannel ||
                          inPortSettings.IsActivatedTwoChannel ||
                          (!inPortSettings.CanActivateTwoChannel && !inPortSettings.CanActivateSingleChannel);
              // A base port that supports neither one-channel nor two-channel activation also
              // counts as active.
              if (activated)
              {
                // If only one InPort of a Shared-Input is activated, we assume that all the others are activated as well and break
                break;
              }
            }
          }
        }
        return activated;
      }
    }
    /// <summary>
    /// Gets a value indicating that this port is a meta port.
    /// </summary>
    public override bool IsMetaPort
    {
      // Always true, so callers can tell meta ports apart from base ports.
      get { return true; }
    }
    /// <summary>
    /// This must overwrite because the activation state of MetaInPort and InPort are different
    /// </summary>
    internal override IInPortSettings InPortSettings
    {
      // Always null, so the InPortTypeDescriptor state flag filtering never applies to a
      // MetaInPort, and all activation checks go through the base ports.
      get { return null; }
    }

    /// <summary>
    /// GetInValueValue
    /// </summary>
    /// <returns></returns>
    public override bool GetInValueValue()
    {
      bool activated = false;

      // need to override default to also consider Shared-Inputs
      // Only a UserFunctionBlock could have MetaPorts
      if (this.FbBase is UserFunctionBlock &&
          this.SafetyApplication != null && this.SafetyApplication.UserFunctionBlockResolver != null)
      {
        var basePorts = this.SafetyApplication.UserFunctionBlockResolver.GetBasePortsFromMetaPort(this, true);
        foreach (FunctionBlockPort bP in basePorts)
        {
          InPort inPort = bP as InPort;
          // A BreakContactOnlySingleChannelInPortSettings base port counts only when its
          // ChannelInterface equals "Activated"; any other base port counts at once.
          if (inPort.InPortSettings is BreakContactOnlySingleChannelInPortSettings)
          {
            if (inPort.ChannelInterface != "Activated")
            {
              continue; // only the "Activated" port on the Output port is used for the MetaPort M_Out 
            }
            activated = true;
            break;
          }
          else
          {
            activated = true;
            break;
          }
        }
      }

      // IN is shown for connected and activated analog values
      TwinSAFEFBPortDataType portDataType = (TwinSAFEFBPortDataType)this.PortDataType;
      // An IN value needs an analog type, an activated base port and a connection.
      bool returnValue = portDataType.IsAnalogValue() && activated && IsConnected;
      // Outside the online data view this always returns false, even when returnValue is true.
      if (FunctionBlockBase != null && FunctionBlockBase.IsOnline &&
        FunctionBlockBase.Network != null && FunctionBlockBase.Network.SafetyApplication != null &&
        FunctionBlockBase.Network.SafetyApplication.IsInOnlineDataView)
      {
        // in the online data view highlighted boolean values are shown as well
        return (this.OnlineValue != null && this.OnlineValue.HasToBeHighlighted && portDataType.IsBoolValue()) || returnValue;
      }
      return false;
    }

    /// <summary>
    /// GetLineValue
    /// </summary>
    /// <returns></returns>
    public override int GetLineValue()
    {
      // -1 is returned here and in GetNegationValue below; a meta port has no line or negation
      // value of its own.
      return -1;
    }

    /// <summary>
    /// GetNegationValue
    /// </summary>
    /// <returns></returns>
    public override int GetNegationValue()
    {
      return -1;
    }

    /// <summary>
    /// GetTwoChannelModeValue
    /// </summary>
    /// <returns></returns>
    public override bool GetTwoChannelModeValue()
    {
      return false;
    }

    /// <summary>
    /// Schematic port id.
    /// This is not a persistent domain property. This has to be set immediately after creation to avoid overwriting.
    /// </summary>
    public Guid SchematicPortId { get; set; }

    /// <summary>
    /// Schematic functionblock id
    /// This is not a persistent domain property. This has to be set immediately after creation to avoid overwriting.
    /// </summary>
    public Guid SchematicFunctionblockId { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether is created via dialog.
    /// This is not a persistent domain property. This has to be set immediately after creation to avoid overwriting.
    /// </summary>
    /// <value>
    /// true if this instance is created via dialog; otherwise, false.
    /// </value>
    public bool IsCreatedByDialog { get; set; }

    #region Constructors
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="store">Store where new element is to be created.</param>
    /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
    public MetaInPort(Microsoft.VisualStudio.Modeling.Store store, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
      : this(store != null ? store.DefaultPartitionForClass(DomainClassId) : null, propertyAssignments)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="partition">Partition where new element is to be created.</param>
    /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
    public MetaInPort(Microsoft.VisualStudio.Modeling.Partition partition, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
      : base(partition, propertyAssignments)
    {
    }

    /// <summary>
    /// Registers the provider at runtime, in addition to the TypeDescriptionProvider attribute on
    /// the class.
    /// </summary>
    static MetaInPort()
    {
      System.ComponentModel.TypeDescriptor.AddProvider(new MetaInPortTypeDescriptionProvider(), typeof(MetaInPort));
    }
    #endregion Constructors

    #region Domain properties
    /// <summary>
    /// SchematicVarId domain property Id.
    /// </summary>
    public static readonly System.Guid SchematicVarIdDomainPropertyId = new System.Guid("b96c4c7f-0b23-4182-b111-eafaaf042f98");

    /// <summary>
    /// Storage for SchematicVarId
    /// </summary>
    private System.Guid schematicVarIdPropertyStorage;

    /// <summary>
    /// SchematicVarId
    /// </summary>
    [Microsoft.VisualStudio.Modeling.DomainObjectId("b96c4c7f-0b23-4182-b111-eafaaf042f98")]
    [Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort/SchematicVarId.Description", typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort/SchematicVarId.DisplayName", typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [Browsable(false)]
    [ReadOnly(true)]
    public System.Guid SchematicVarId
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return this.schematicVarIdPropertyStorage;
      }
      [System.Diagnostics.DebuggerStepThrough]
      set
      {
        // Sets through the handler, so changes raise ValueChanging and ValueChanged.
        SchematicVarIdPropertyHandler.Instance.SetValue(this, value);
      }
    }

    /// <summary>
    /// Value handler for the MetaInPort.SchematicVarId domain property.
    /// </summary>
    internal sealed partial class SchematicVarIdPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<MetaInPort, System.Guid>
    {
      private SchematicVarIdPropertyHandler() { }

      /// <summary>
      /// Gets the singleton instance of the MetaInPort.SchematicVarId domain property value handler.
      /// </summary>
      public static readonly SchematicVarIdPropertyHandler Instance = new SchematicVarIdPropertyHandler();

      /// <summary>
      /// Gets the Id of the MetaInPort.SchematicVarId domain property.
      /// </summary>
      public sealed override System.Guid DomainPropertyId
      {
        [System.Diagnostics.DebuggerStepThrough]
        get
        {
          return SchematicVarIdDomainPropertyId;
        }
      }

      /// <summary>
      /// Gets a strongly-typed value of the property on specified element.
      /// </summary>
      /// <param name="element">Element which owns the property.</param>
      /// <returns>Property value.</returns>
      public override sealed System.Guid GetValue(MetaInPort element)
      {
        if (element == null) throw new System.ArgumentNullException("element");
        return element.schematicVarIdPropertyStorage;
      }

      /// <summary>
      /// Sets property value on an element.
      /// </summary>
      /// <param name="element">Element which owns the property.</param>
      /// <param name="newValue">New property value.</param>
      public override sealed void SetValue(MetaInPort element, System.Guid newValue)
      {
        if (element == null) throw new System.ArgumentNullException("element");

        System.Guid oldValue = GetValue(element);
        // Setting an equal value raises no change events.
        if (newValue != oldValue)
        {
          ValueChanging(element, oldValue, newValue);
          element.schematicVarIdPropertyStorage = newValue;
          ValueChanged(element, oldValue, newValue);
        }
      }
    }
    #endregion Domain properties
  }

  /// <summary>
  /// Defines the filtered property descriptor for the MetaInPort element
  /// </summary>
  public class MetaInPortTypeDescriptor : InPortTypeDescriptor
  {
    /// <summary>
    /// Gets the custom properties which will be filtered for display.
    /// </summary>
    /// <param name="attributes">The attributes for the filter.</param>
    /// <returns></returns>
    private PropertyDescriptorCollection GetCustomProperties(Attribute[] attributes)
    {
      PropertyDescriptorCollection baseProperties = base.GetProperties(attributes);
      PropertyDescriptorCollection propertyDescriptorCollection = new PropertyDescriptorCollection(null);

      foreach (PropertyDescriptor pD in baseProperties)
      {
        // Properties that are already read-only are kept as they are and never reach the
        // domain-property rules.
        if (pD.IsReadOnly)
        {
          // use the existing one, as it is readonly already
          propertyDescriptorCollection.Add(pD);
        }
        else if (pD is ElementPropertyDescriptor)
        {
          ElementPropertyDescriptor ePD = pD as ElementPropertyDescriptor;
          Guid propertyId = ePD.DomainPropertyInfo.Id;
          // May be null; the AssignedVariable branch below uses inPort without a null check.
          InPort inPort = ePD.ModelElement as InPort;
          if (FunctionBlockPort.AssignedVariableDomainPropertyId == propertyId)
          {
            // user can select the existing variables of the current group
            SafetyApplication sa = inPort.SafetyApplication;
            // Throws when the port belongs to no SafetyApplication.
            if (sa.IsInOnlineDataView || sa.IsFromUserFbLibrary)
            {
              // readonly in online mode or if it is shown in Lib mode
              propertyDescriptorCollection.Add(new IsReadOnlyPropertyDescriptor(ePD));
            }
            else
            {
              propertyDescriptorCollection.Add(ePD);
            }
          }
          else if ((InPort.MaxDeviationDomainPropertyId == propertyId && inPort != null && !((TwinSAFEFBPortDataType)inPort.PortDataType).IsAnalogValue()) ||
                   (InPort.MaxDeviationDomainPropertyId == propertyId && inPort != null && inPort.FbBase is UserFunctionBlock && inPort.SafetyApplication != null &&
                   inPort.SafetyApplication.UserFunctionBlockResolver != null && inPort.SafetyApplication.UserFunctionBlockResolver.GetBasePortsFromMetaPort(inPort, true).Count > 1) ||
                   InPort.ChannelInterfaceDomainPropertyId == propertyId ||
                   InPort.Deactivate1DomainPropertyId == propertyId ||
                   InPort.Deactivate2DomainPropertyId == propertyId ||
                   InPort.ResetTimeDomainPropertyId == propertyId ||
                   InPort.DiscrepancyTimeDomainPropertyId == propertyId)
          {
            // nothing to add
          }
          else
          {
            // Notes stays editable except in the online data view or in library mode; all other
            // remaining domain properties become read-only.
            if (FunctionBlockPort.NotesDomainPropertyId == propertyId && inPort != null && inPort.SafetyApplication != null)
            {
              var sa = inPort.SafetyApplication;
              if (sa.IsInOnlineDataView || sa.IsFromUserFbLibrary)
              {
                // readonly in online mode or if it is shown in Lib mode
                propertyDescriptorCollection.Add(new IsReadOnlyPropertyDescriptor(ePD));
              }
              else
              {
                propertyDescriptorCollection.Add(pD);
              }
            }
            else
            {
              // add it as readonly, if not already added
              propertyDescriptorCollection.Add(new IsReadOnlyPropertyDescriptor(ePD));
            }
          }
        }
        else
        {
          // Descriptors that are not domain properties are always made read-only.
          propertyDescriptorCollection.Add(new IsReadOnlyPropertyDescriptor(pD));
        }
      }
      return propertyDescriptorCollection;
    }
    public MetaInPortTypeDescriptor(ICustomTypeDescriptor parent, ModelElement selectedElement)
      : base(parent, selectedElement)
    {
    }
    public MetaInPortTypeDescriptor(ICustomTypeDescriptor parent, Type modelElementType)
      : base(parent, modelElementType)
    {
    }
    public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      // Replaces the InPortTypeDescriptor filtering with the rules in GetCustomProperties above.
      return this.GetCustomProperties(attributes);
    }
  }
}
