using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using FenteFen.SALDesigner;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
   #region MetaOutPort

   [CLSCompliant(true),  DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx"), DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx"), DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel)), DomainObjectId("5523e0a7-8dcb-48b0-9ebb-9b8a3f09c615")]
   [System.ComponentModel.TypeDescriptionProviderAttribute(typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPortTypeDescriptionProvider))]
   public class MetaOutPort : global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort
   {
      /// <summary>
      /// Defines the DomainClassId for this class.
      /// </summary>
      public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x5523e0a7u, 0x8dcb, 0x48b0, 0x9e, 0xbb, 0x9b, 0x8a, 0x3f, 0x09, 0xc6, 0x15);

      /// <summary>
      /// Stores the storage of the SchematicVarId domain property.
      /// </summary>
      [NonSerialized]
      private global::System.Guid schematicVarIdPropertyStorage;

      #region constructor, finalizer

      /// <summary>
      /// MetaOutPort domain class constructor.
      /// </summary>
      /// <param name="store">Store where the element is to be created.</param>
      /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
      public MetaOutPort(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) :
         this((store == null ? null : store.DefaultPartitionForClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort.DomainClassId)), propertyAssignments)
      {
      }

      /// <summary>
      /// MetaOutPort domain class constructor.
      /// </summary>
      /// <param name="partition">Partition where the element is to be created.</param>
      /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
      public MetaOutPort(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) :
         base(partition, propertyAssignments)
      {
      }

      /// <summary>
      /// Registers the type description provider of this class.
      /// </summary>
      static MetaOutPort()
      {
         // The provider is registered once per type, when the class is first used, so the property
         // grid gets the filtered descriptors even where the attribute alone is not consulted.
         global::System.ComponentModel.TypeDescriptor.AddProvider(new global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPortTypeDescriptionProvider(), typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort));
      }

      #endregion

      /// <summary>
      /// Marks this port as a meta port.
      /// </summary>
      public override bool IsMetaPort
      {
         // Always true for this class. Code that tells meta ports from ordinary out ports relies
         // on this override.
         get
         {
            return true;
         }
      }

      /// <summary>
      /// Gets or sets the Id of the schematic port that is mapped to this port.
      /// </summary>
      public global::System.Guid SchematicPortId { get; set; }

      /// <summary>
      /// Gets or sets the Id of the schematic function block that is mapped to this port.
      /// </summary>
      public global::System.Guid SchematicFunctionblockId { get; set; }

      #region Domain Properties

      /// <summary>
      /// DomainProperty DomainPropertySchematicVarId.
      /// Defines the DomainPropertyId for this DomainProperty.
      /// </summary>
      public static readonly global::System.Guid SchematicVarIdDomainPropertyId = new global::System.Guid(0x13166f0a, 0x166b, 0x4167, 0x97, 0x9c, 0x72, 0x37, 0x53, 0xe1, 0xa3, 0xb7);

      /// <summary>
      /// Stores the PropertyHandler for the SchematicVarId domain property.
      /// </summary>
      internal sealed class SchematicVarIdPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort, global::System.Guid>
      {
         /// <summary>
         /// The constructor is private, so the handler is used only through Instance.
         /// </summary>
         private SchematicVarIdPropertyHandler()
         {
         }

         #region Methods

         /// <summary>
         /// Gets the DomainPropertyId for this PropertyHandler. Simplifies the process of serializing the property. 
         /// </summary>
         public sealed override global::System.Guid DomainPropertyId
         {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
               // This must equal the id given in the DomainObjectId attribute of SchematicVarId,
               // or serialization would map the value to another property.
               return global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort.SchematicVarIdDomainPropertyId;
            }
         }

         /// <summary>
         /// Called when the value of the property is to be retrieved.
         /// </summary>
         
         /// <returns>The current value of the property.</returns>
         public sealed override global::System.Guid GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort element)
         {
            if (element == null)
            {
               throw new global::System.ArgumentNullException("element");
            }
            // The field is marked NonSerialized. Its value reaches saved models only through the
            // domain property, not through field serialization.
            return element.schematicVarIdPropertyStorage;
         }

         /// <summary>
         /// Called when the value of the property is to be changed.
         /// </summary>
         
         /// <param name="newValue">The new value that will be applied to the Property.</param>
         public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort element, global::System.Guid newValue)
         {
            if (element == null)
            {
               throw new global::System.ArgumentNullException("element");
            }
            // The value is read through GetValue so the comparison uses the stored field. Setting
            // an equal value raises no change events.
            global::System.Guid oldValue = GetValue(element);
            if (newValue != oldValue)
            {
               // ValueChanging must run before the field is written and ValueChanged after it, so
               // rules and undo in the store see the old and new values in order.
               ValueChanging(element, oldValue, newValue);
               element.schematicVarIdPropertyStorage = newValue;
               ValueChanged(element, oldValue, newValue);
            }
         }

         #endregion

         /// <summary>
         /// Static instance variable, which allows the handler to be easily accessed.
         /// </summary>
         public static readonly SchematicVarIdPropertyHandler Instance = new SchematicVarIdPropertyHandler();
      }
   
      /// <summary>
      /// SchematicVarId: Defines the var id of the subelement source with this GUID
      /// </summary>

      /// <summary>
      /// Gets or sets the value of the SchematicVarId domain property.
      /// Value:Defines the var id of the subelement source with this GUID
      /// </summary>
      [DomainObjectId("13166f0a-166b-4167-979c-723753e1a3b7"),  Browsable(false), ReadOnly(true), DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort/SchematicVarId.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx"), DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort/SchematicVarId.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
      public global::System.Guid SchematicVarId
      {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
            return this.schematicVarIdPropertyStorage;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
            // Writes go through the handler so the store raises change events. Reads return the
            // field directly.
            SchematicVarIdPropertyHandler.Instance.SetValue(this, value);
         }
      }
      #endregion
   }
   #endregion

   public class MetaOutPortTypeDescriptor : FenteFen.SALDesigner.SafetyApplicationLanguage.OutPortTypeDescriptor
   {
      private global::System.ComponentModel.PropertyDescriptorCollection GetCustomProperties(global::System.Attribute[] attributes)
      {
         // The base collection supplies every property. The loop keeps each one, either unchanged
         // or as read-only, except for notes on a port without an owning application.
         global::System.ComponentModel.PropertyDescriptorCollection allProperties = base.GetProperties(attributes);
         global::System.ComponentModel.PropertyDescriptorCollection
            filteredProperties = new global::System.ComponentModel.PropertyDescriptorCollection(null);
         foreach (global::System.ComponentModel.PropertyDescriptor oldPropertyDescriptor in allProperties)
         {
            // Properties already read-only pass through unchanged, so they are never wrapped
            // twice.
            if (oldPropertyDescriptor.IsReadOnly)
            {
               filteredProperties.Add(oldPropertyDescriptor);
               continue;
            }
            if (oldPropertyDescriptor is global::Microsoft.VisualStudio.Modeling.Design.ElementPropertyDescriptor)
            {
               global::Microsoft.VisualStudio.Modeling.Design.ElementPropertyDescriptor elementPropertyDescriptor = oldPropertyDescriptor as global::Microsoft.VisualStudio.Modeling.Design.ElementPropertyDescriptor;
               global::System.Guid domainPropertyId = elementPropertyDescriptor.DomainPropertyInfo.Id;
               // Assigned variable stays editable on the meta out port, so changes to it can be
               // stored as soon as possible.
               if (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.AssignedVariableDomainPropertyId == domainPropertyId)
               {
                  // special handling of assigned variable in order to soon as possible store the changes
                  filteredProperties.Add(elementPropertyDescriptor);
               }
               else if (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.NotesDomainPropertyId == domainPropertyId)
               {
                  // special handling of notes since the online mode and the library mode allows to change them independent of the model store transactions
                  global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort modelElement = elementPropertyDescriptor.ModelElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort;
                  // If the port has no owning safety application, or the element is not an
                  // OutPort, the notes property is left out of the grid entirely rather than shown
                  // read-only.
                  if (modelElement != null && modelElement.SafetyApplication != null)
                  {
                     global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApp = modelElement.SafetyApplication;
                     // In the online data view and for library applications, notes can change
                     // outside model store transactions, so here they are shown read-only.
                     if (safetyApp.IsInOnlineDataView || safetyApp.IsFromUserFbLibrary)
                     {
                        filteredProperties.Add(new IsReadOnlyPropertyDescriptor(elementPropertyDescriptor));
                     }
                     else
                     {
                        filteredProperties.Add(oldPropertyDescriptor);
                     }
                  }
               }
               else
               {
                  // Every other writable domain property of a meta out port is forced to
                  // read-only, since a meta port mirrors a port of nested logic.
                  filteredProperties.Add(new IsReadOnlyPropertyDescriptor(elementPropertyDescriptor));
               }
            }
            else
            {
               // Descriptors that are not element property descriptors are also forced to
               // read-only.
               filteredProperties.Add(new IsReadOnlyPropertyDescriptor(oldPropertyDescriptor));
            }
         }
         return filteredProperties;
      }

      /// <summary>
      /// This constructor is used when a single element is selected, so ModelElement refers to that
      /// port.
      /// </summary>
      public MetaOutPortTypeDescriptor(global::System.ComponentModel.ICustomTypeDescriptor parent, global::Microsoft.VisualStudio.Modeling.ModelElement selectedElement)
         : base(parent, selectedElement)
      {
      }

      public MetaOutPortTypeDescriptor(global::System.ComponentModel.ICustomTypeDescriptor parent, global::System.Type modelElementType)
         : base(parent, modelElementType)
      {
      }

      /// <summary>
      /// Every property request goes through the filter, so the read-only rules always apply in the
      /// grid.
      /// </summary>
      public override global::System.ComponentModel.PropertyDescriptorCollection GetProperties(global::System.Attribute[] attributes)
      {
         return GetCustomProperties(attributes);
      }
   }

   #region MetaParameterPort

   [CLSCompliant(true),  DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx"), DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx"), DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel)), DomainObjectId("6240e83b-3a99-4cad-a6e9-3d84e2985f66")]
   [System.ComponentModel.TypeDescriptionProviderAttribute(typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPortTypeDescriptionProvider))]
   public class MetaParameterPort : global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort
   {
      /// <summary>
      /// Defines the DomainClassId for this class.
      /// </summary>
      public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x6240e83b, 0x3a99, 0x4cad, 0xa6, 0xe9, 0x3d, 0x84, 0xe2, 0x98, 0x5f, 0x66);

      /// <summary>
      /// Stores the storage of the SchematicPortId domain property.
      /// </summary>
      [NonSerialized]
      private global::System.Guid schematicPortIdPropertyStorage;

      /// <summary>
      /// Stores the storage of the SchematicFunctionblockId domain property.
      /// </summary>
      [NonSerialized]
      private global::System.Guid schematicFunctionblockIdPropertyStorage;

      #region constructor, finalizer

      /// <summary>
      /// MetaParameterPort domain class constructor.
      /// </summary>
      /// <param name="store">Store where the element is to be created.</param>
      /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
      public MetaParameterPort(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) :
         this((store == null ? null : store.DefaultPartitionForClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort.DomainClassId)), propertyAssignments)
      {
      }

      /// <summary>
      /// MetaParameterPort domain class constructor.
      /// </summary>
      /// <param name="partition">Partition where the element is to be created.</param>
      /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
      public MetaParameterPort(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) :
         base(partition, propertyAssignments)
      {
      }

      /// <summary>
      /// Registers the type description provider of this class.
      /// </summary>
      static MetaParameterPort()
      {
         // The provider is registered once per type, when the class is first used, so the property
         // grid uses the meta parameter port descriptor.
         global::System.ComponentModel.TypeDescriptor.AddProvider(new global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPortTypeDescriptionProvider(), typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort));
      }

      #endregion

      /// <summary>
      /// Marks this port as a meta port.
      /// </summary>
      public override bool IsMetaPort
      {
         // Always true for this class. Code that tells meta ports from ordinary parameter ports
         // relies on this override.
         get
         {
            return true;
         }
      }

      #region Domain Properties

      /// <summary>
      /// DomainProperty DomainPropertySchematicPortId.
      /// Defines the DomainPropertyId for this DomainProperty.
      /// </summary>
      public static readonly global::System.Guid SchematicPortIdDomainPropertyId = new global::System.Guid(0x672e8182, 0x1312, 0x4e70, 0x8f, 0x22, 0xcb, 0x3e, 0xb9, 0x5d, 0x1c, 0x8d);

      /// <summary>
      /// DomainProperty DomainPropertySchematicFunctionblockId.
      /// Defines the DomainPropertyId for this DomainProperty.
      /// </summary>
      public static readonly global::System.Guid SchematicFunctionblockIdDomainPropertyId = new global::System.Guid(0x56fd1ab2, 0x319b, 0x4640, 0x81, 0x16, 0x72, 0x3d, 0xaa, 0xbe, 0x8b, 0x0a);

      /// <summary>
      /// Stores the PropertyHandler for the SchematicPortId domain property.
      /// </summary>
      internal sealed class SchematicPortIdPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort, global::System.Guid>
      {
         /// <summary>
         /// The constructor is private, so the handler is used only through Instance.
         /// </summary>
         private SchematicPortIdPropertyHandler()
         {
         }

         #region Methods

         /// <summary>
         /// Gets the DomainPropertyId for this PropertyHandler. Simplifies the process of serializing the property. 
         /// </summary>
         public sealed override global::System.Guid DomainPropertyId
         {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
               // This must equal the id given in the DomainObjectId attribute of SchematicPortId.
               return global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort.SchematicPortIdDomainPropertyId;
            }
         }

         /// <summary>
         /// Called when the value of the property is to be retrieved.
         /// </summary>
         
         /// <returns>The current value of the property.</returns>
         public sealed override global::System.Guid GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort element)
         {
            if (element == null)
            {
               throw new global::System.ArgumentNullException("element");
            }
            return element.schematicPortIdPropertyStorage;
         }

         /// <summary>
         /// Called when the value of the property is to be changed.
         /// </summary>
         
         /// <param name="newValue">The new value that will be applied to the Property.</param>
         public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort element, global::System.Guid newValue)
         {
            if (element == null)
            {
               throw new global::System.ArgumentNullException("element");
            }
            global::System.Guid oldValue = GetValue(element);
            // Setting an equal value raises no change events.
            if (newValue != oldValue)
            {
               // The events bracket the write, so the store records the change with both the old
               // and new values.
               ValueChanging(element, oldValue, newValue);
               element.schematicPortIdPropertyStorage = newValue;
               ValueChanged(element, oldValue, newValue);
            }
         }

         #endregion

         /// <summary>
         /// Static instance variable, which allows the handler to be easily accessed.
         /// </summary>
         public static readonly SchematicPortIdPropertyHandler Instance = new SchematicPortIdPropertyHandler();
      }

      /// <summary>
      /// Stores the PropertyHandler for the SchematicFunctionblockId domain property.
      /// </summary>
      internal sealed class SchematicFunctionblockIdPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort, global::System.Guid>
      {
         /// <summary>
         /// The constructor is private, so the handler is used only through Instance.
         /// </summary>
         private SchematicFunctionblockIdPropertyHandler()
         {
         }

         #region Methods

         /// <summary>
         /// Gets the DomainPropertyId for this PropertyHandler. Simplifies the process of serializing the property. 
         /// </summary>
         public sealed override global::System.Guid DomainPropertyId
         {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
               // This must equal the id given in the DomainObjectId attribute of
               // SchematicFunctionblockId.
               return global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort.SchematicFunctionblockIdDomainPropertyId;
            }
         }

         /// <summary>
         /// Called when the value of the property is to be retrieved.
         /// </summary>
         
         /// <returns>The current value of the property.</returns>
         public sealed override global::System.Guid GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort element)
         {
            if (element == null)
            {
               throw new global::System.ArgumentNullException("element");
            }
            return element.schematicFunctionblockIdPropertyStorage;
         }

         /// <summary>
         /// Called when the value of the property is to be changed.
         /// </summary>
         
         /// <param name="newValue">The new value that will be applied to the Property.</param>
         public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort element, global::System.Guid newValue)
         {
            if (element == null)
            {
               throw new global::System.ArgumentNullException("element");
            }
            global::System.Guid oldValue = GetValue(element);
            // Setting an equal value raises no change events.
            if (newValue != oldValue)
            {
               // The events bracket the write, so the store records the change with both the old
               // and new values.
               ValueChanging(element, oldValue, newValue);
               element.schematicFunctionblockIdPropertyStorage = newValue;
               ValueChanged(element, oldValue, newValue);
            }
         }

         #endregion

         /// <summary>
         /// Static instance variable, which allows the handler to be easily accessed.
         /// </summary>
         public static readonly SchematicFunctionblockIdPropertyHandler Instance = new SchematicFunctionblockIdPropertyHandler();
      }

      /// <summary>
      /// Gets or sets the value of the SchematicPortId domain property.
      /// Value:Contains the Id of the schematic port that is mapped to this port. This needs to be established after the Safety Logic is verified
      /// </summary>
      [DomainObjectId("672e8182-1312-4e70-8f22-cb3eb95d1c8d"),  Browsable(false), ReadOnly(true), DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort/SchematicPortId.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx"), DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort/SchematicPortId.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
      public global::System.Guid SchematicPortId
      {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
            return this.schematicPortIdPropertyStorage;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
            // Writes go through the handler so the store raises change events.
            SchematicPortIdPropertyHandler.Instance.SetValue(this, value);
         }
      }

      /// <summary>
      /// Gets or sets the value of the SchematicFunctionblockId domain property.
      /// Value:Contains the Id of the schematic function block that is mapped to this port. This needs to be established after the Safety Logic is verified
      /// </summary>
      [DomainObjectId("56fd1ab2-319b-4640-8116-723daabe8b0a"),  Browsable(false), ReadOnly(true), DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort/SchematicFunctionblockId.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx"), DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort/SchematicFunctionblockId.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
      public global::System.Guid SchematicFunctionblockId
      {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
            return this.schematicFunctionblockIdPropertyStorage;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
            // Writes go through the handler so the store raises change events.
            SchematicFunctionblockIdPropertyHandler.Instance.SetValue(this, value);
         }
      }
      #endregion
   }
   #endregion

   public class MetaParameterPortTypeDescriptor : FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPortTypeDescriptor
   {

      private global::System.ComponentModel.PropertyDescriptorCollection GetCustomProperties(global::System.Attribute[] attributes)
      {
         // This value is not used by the filtering below.
         ParameterPort port = this.ModelElement as ParameterPort;

         // All of the base descriptors pass through the loop, which only changes how they can be
         // edited. None is added.
         global::System.ComponentModel.PropertyDescriptorCollection allProperties = base.GetProperties(attributes);
         global::System.ComponentModel.PropertyDescriptorCollection
            filteredProperties = new global::System.ComponentModel.PropertyDescriptorCollection(null);
         foreach (global::System.ComponentModel.PropertyDescriptor oldPropertyDescriptor in allProperties)
         {
            // Already read-only descriptors are kept as they are.
            if (oldPropertyDescriptor.IsReadOnly)
            {
               filteredProperties.Add(oldPropertyDescriptor);
               continue;
            }

            // Use in user function block and its port name stay editable on a meta parameter port.
            // They are matched by name, so this check depends on the descriptor names matching the
            // domain property names.
            if (oldPropertyDescriptor.Name == this.Store.DomainDataDirectory.GetDomainProperty(ParameterPort.UseInUserFbDomainPropertyId).Name
               || oldPropertyDescriptor.Name == this.Store.DomainDataDirectory.GetDomainProperty(ParameterPort.UserFbPortNameDomainPropertyId).Name)
            {
               filteredProperties.Add(oldPropertyDescriptor);
               continue;
            }

            if (oldPropertyDescriptor is global::Microsoft.VisualStudio.Modeling.Design.ElementPropertyDescriptor)
            {
               global::Microsoft.VisualStudio.Modeling.Design.ElementPropertyDescriptor elementPropertyDescriptor = oldPropertyDescriptor as global::Microsoft.VisualStudio.Modeling.Design.ElementPropertyDescriptor;
               global::System.Guid domainPropertyId = elementPropertyDescriptor.DomainPropertyInfo.Id;
               // Only timing and notes remain editable among the domain properties. Every other
               // writable one is wrapped read-only.
               if (global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.TimingDomainPropertyId == domainPropertyId
                  || global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.NotesDomainPropertyId == domainPropertyId)
               {
                  filteredProperties.Add(elementPropertyDescriptor);
               }
               else
               {
                  filteredProperties.Add(new IsReadOnlyPropertyDescriptor(elementPropertyDescriptor));
               }
            }
            else
            {
               // Descriptors that are not element property descriptors are wrapped read-only too.
               filteredProperties.Add(new IsReadOnlyPropertyDescriptor(oldPropertyDescriptor));
            }

         }
         return filteredProperties;
      }


      /// <summary>
      /// This constructor is used when a single element is selected, so ModelElement refers to that
      /// port.
      /// </summary>
      public MetaParameterPortTypeDescriptor(global::System.ComponentModel.ICustomTypeDescriptor parent, global::Microsoft.VisualStudio.Modeling.ModelElement selectedElement)
         : base(parent, selectedElement)
      {
      }

      public MetaParameterPortTypeDescriptor(global::System.ComponentModel.ICustomTypeDescriptor parent, global::System.Type modelElementType)
         : base(parent, modelElementType)
      {
      }

      /// <summary>
      /// Every property request goes through the filter.
      /// </summary>
      public override global::System.ComponentModel.PropertyDescriptorCollection GetProperties(global::System.Attribute[] attributes)
      {
         return GetCustomProperties(attributes);
      }
   }

   public class NetworkTypeDescriptor : global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptor
   {
      private global::System.ComponentModel.PropertyDescriptorCollection GetCustomProperties(global::System.Attribute[] attributes)
      {
         global::System.ComponentModel.PropertyDescriptorCollection propertyDescriptors = base.GetProperties(attributes);

         Network network = this.ModelElement as Network;

         SafetyApplication safetyApplication = network == null ? null : FindPropertyElement1(network);
         // The extra application-wide settings are shown on the network only when there is no
         // network element or when the owning application answers true to
         // IsFileExtensionSalCallback. Otherwise the grid shows just the network's own properties.
         if (network == null || (safetyApplication != null && safetyApplication.IsFileExtensionSalCallback()))
         {
            // This fixed list is the complete set of application settings mirrored onto the
            // network. A setting left out here is not shown on the network.
            foreach (global::System.Guid propertyId in new global::System.Guid[] { SafetyApplicationBase.MapDiagDomainPropertyId, SafetyApplicationBase.MapStateDomainPropertyId, 
   SafetyApplicationBase.AnalogFBOutputReplacementValuesDomainPropertyId, SafetyApplicationBase.PassificationAllowedDomainPropertyId,                  SafetyApplicationBase.PermamentDeactivationAllowedDomainPropertyId, SafetyApplicationBase.TemporaryDeactivationAllowedDomainPropertyId,
   SafetyApplicationBase.TimeoutPassificationAllowedDomainPropertyId, SafetyApplicationBase.VerifyAnalogFBInputsIfStartDomainPropertyId, SafetyApplicationBase.GroupOrderIdDomainPropertyId})
            {
               // The lookup is by id in the store's domain data directory, so each id in the list
               // must belong to a domain property registered in this store.
               global::Microsoft.VisualStudio.Modeling.DomainPropertyInfo domainPropertyInfo = this.Store.DomainDataDirectory.FindDomainProperty(propertyId);
               // The attributes come from the domain property metadata, so the display name,
               // description and category match those shown on the application itself.
               System.Attribute[] attributes1 = this.GetDomainPropertyAttributes(domainPropertyInfo);
               // The descriptor is bound to the safety application, so values shown on the network
               // are read from and written to that application element.
               global::System.ComponentModel.PropertyDescriptor elementPropertyDescriptor1 = new global::Microsoft.VisualStudio.Modeling.Design.ElementPropertyDescriptor(safetyApplication, domainPropertyInfo, attributes1);

               // In the online data view or for an application from the user function block
               // library, each added setting is wrapped as read-only. Elsewhere it stays editable,
               // and edits go to the safety application, not to the network.
               if (safetyApplication != null && (safetyApplication.IsInOnlineDataView || safetyApplication.IsFromUserFbLibrary))
               {
                  elementPropertyDescriptor1 = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.IsReadOnlyPropertyDescriptor(elementPropertyDescriptor1);
               }

               // The descriptors are added after the network's own properties, so the mirrored
               // settings follow them in the collection.
               propertyDescriptors.Add(elementPropertyDescriptor1);
            }
         }

         return propertyDescriptors;
      }

      /// <summary>
      /// The function returns the network's owning safety application, or null when the network has
      /// none.
      /// </summary>
      private static SafetyApplication FindPropertyElement1(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network root)
      {
         SafetyApplication safetyApplication = root.SafetyApplication;
         if (null == safetyApplication)
         {
            return null;
         }

         return safetyApplication;
      }


      /// <summary>
      /// This constructor is used when a single element is selected. Without an element,
      /// ModelElement is null and the network branch above treats it as having no network.
      /// </summary>
      public NetworkTypeDescriptor(global::System.ComponentModel.ICustomTypeDescriptor parent, global::Microsoft.VisualStudio.Modeling.ModelElement selectedElement)
         : base(parent, selectedElement)
      {
      }

      public NetworkTypeDescriptor(global::System.ComponentModel.ICustomTypeDescriptor parent, global::System.Type modelElementType)
         : base(parent, modelElementType)
      {
      }

      /// <summary>
      /// Every property request goes through the filter, which adds the application settings.
      /// </summary>
      public override global::System.ComponentModel.PropertyDescriptorCollection GetProperties(global::System.Attribute[] attributes)
      {
         return GetCustomProperties(attributes);
      }

   }

}
