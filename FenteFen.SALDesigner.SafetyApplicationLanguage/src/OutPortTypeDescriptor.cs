/*
 * Supplies property-grid descriptors for an output port model element and decides which domain
 * properties are shown and which can be edited. GetProperties hands off to GetCustomProperties.
 * For a port with a function block, or a meta port with a user function block, that method builds
 * a table of flags per property and passes it with the base collection to GetFilteredProperties.
 * The listed properties become read-only when the safety application is in online data view or
 * comes from the user function block library. In every other case the base collection is returned
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public class OutPortTypeDescriptor : FunctionBlockPortTypeDescriptor
    {
        /// <summary>
        /// Holds two decisions per property: IsVisible false drops the property from the grid, and
        /// otherwise IsReadOnly chooses between a read-only wrapper and the original descriptor.
        /// </summary>
        private class PropertyStateFlags
        {
            public bool IsReadOnly { get; set; }
            public bool IsVisible { get; set; }

            public PropertyStateFlags(bool isReadOnly, bool isVisible)
            {
                IsReadOnly = isReadOnly;
                IsVisible = isVisible;
            }
        
        }

        /// <summary>
        /// Builds a new collection and leaves the input unchanged, keeping the input order.
        /// Non-element descriptors, and element descriptors whose domain property id has no entry
        /// in the dictionary, pass through as they are.
        /// </summary>
        private PropertyDescriptorCollection GetFilteredProperties(PropertyDescriptorCollection propertyDescriptors, Dictionary<Guid, PropertyStateFlags> propertyStateFlagsDict)
        {
            PropertyDescriptorCollection PropertyDescriptors = new PropertyDescriptorCollection(null);

            foreach (PropertyDescriptor propDescriptor in propertyDescriptors)
            {
                if (propDescriptor is ElementPropertyDescriptor)
                {
                    ElementPropertyDescriptor ElemPropDesc = propDescriptor as ElementPropertyDescriptor;                    
                    PropertyStateFlags stateFlags;
                    // The lookup is keyed by the domain property Guid, so only properties
                    // registered in the dictionary are affected.
                    if (propertyStateFlagsDict.TryGetValue(ElemPropDesc.DomainPropertyInfo.Id, out stateFlags))
                    {
                        // When the entry is not visible, nothing is added, which removes the
                        // property from the result.
                        if (stateFlags.IsVisible)
                        {
                            if (stateFlags.IsReadOnly)
                                PropertyDescriptors.Add(new IsReadOnlyPropertyDescriptor(ElemPropDesc));
                            else
                                PropertyDescriptors.Add(ElemPropDesc);
                        }
                    }
                    else
                        PropertyDescriptors.Add(ElemPropDesc);                  
                }
                else
                    PropertyDescriptors.Add(propDescriptor);
            }

            return PropertyDescriptors;
        }


        private PropertyDescriptorCollection GetCustomProperties(Attribute[] attributes)
        {
            OutPort port = this.ModelElement as OutPort;
            // The base collection is the starting point, so any property added by the base type
            // stays available unless the flag table hides it.
            PropertyDescriptorCollection propertyDescriptors = base.GetProperties(attributes);

            if (port.FunctionBlock != null)     //By accessing the FunctionBlock property, we can find out if this is a MetaOutPort or an OutPort
            {
                SafetyApplication safetyApplication = port.SafetyApplication;
                // Either condition locks every listed property, so a library application is
                // read-only even outside online data view.
                bool RestrictWhileInOnlineDataView = safetyApplication.IsInOnlineDataView || safetyApplication.IsFromUserFbLibrary;
                Dictionary<Guid, PropertyStateFlags> propertyStateFlagsDict = new Dictionary<Guid, PropertyStateFlags>();
                
                propertyStateFlagsDict[FunctionBlockPort.AssignedVariableDomainPropertyId] = new PropertyStateFlags(RestrictWhileInOnlineDataView, true);
                propertyStateFlagsDict[FunctionBlockPort.PortDataTypeDomainPropertyId] = new PropertyStateFlags(RestrictWhileInOnlineDataView, true);
                
                propertyStateFlagsDict[OutPort.ReplacementValueDomainPropertyId] = new PropertyStateFlags(RestrictWhileInOnlineDataView, true);
                // Also read-only for boolean port data types. For example, a bool port in an
                // editable application gets flags (true, true), so this property is locked while
                // the others stay editable.
                propertyStateFlagsDict[OutPort.ReplacementValueGroupNotInRunDomainPropertyId] = new PropertyStateFlags(RestrictWhileInOnlineDataView || port.PortDataType.IsBoolValue(), true);

                propertyStateFlagsDict[FunctionBlockPort.NotesDomainPropertyId] = new PropertyStateFlags(RestrictWhileInOnlineDataView, true);

                return GetFilteredProperties(propertyDescriptors, propertyStateFlagsDict);
            }
            else if (this.ModelElement is MetaOutPort)
            {
                MetaOutPort metaPort = this.ModelElement as MetaOutPort;
                // A meta port with no user function block gets the unfiltered base collection.
                if (metaPort.UserFunctionBlock != null)
                {
                    SafetyApplication safetyApplication = metaPort.SafetyApplication;
                    bool RestrictWhileInOnlineDataView = safetyApplication.IsInOnlineDataView || safetyApplication.IsFromUserFbLibrary;
                    Dictionary<Guid, PropertyStateFlags> propertyStateFlagsDict = new Dictionary<Guid, PropertyStateFlags>();

                    
                    propertyStateFlagsDict[FunctionBlockPort.AssignedVariableDomainPropertyId] = new PropertyStateFlags(RestrictWhileInOnlineDataView, true);
                    propertyStateFlagsDict[FunctionBlockPort.PortDataTypeDomainPropertyId] = new PropertyStateFlags(RestrictWhileInOnlineDataView, true);

                    propertyStateFlagsDict[OutPort.ReplacementValueDomainPropertyId] = new PropertyStateFlags(RestrictWhileInOnlineDataView, true);
                    propertyStateFlagsDict[OutPort.ReplacementValueGroupNotInRunDomainPropertyId] = new PropertyStateFlags(RestrictWhileInOnlineDataView || metaPort.PortDataType.IsBoolValue(), true);

                    propertyStateFlagsDict[FunctionBlockPort.NotesDomainPropertyId] = new PropertyStateFlags(RestrictWhileInOnlineDataView, true);

                    return GetFilteredProperties(propertyDescriptors, propertyStateFlagsDict);
                }
                else
                    return propertyDescriptors;
            }
            else
                return propertyDescriptors;
        }

        /// <summary>
        /// Both constructors only forward to the base, one for a selected element and one for an
        /// element type.
        /// </summary>
        public OutPortTypeDescriptor(ICustomTypeDescriptor parent, ModelElement selectedElement)
            : base(parent, selectedElement)
        {
        }

        public OutPortTypeDescriptor(ICustomTypeDescriptor parent, Type modelElementType)
            : base(parent, modelElementType)
        {
        }

        /// <summary>
        /// This is the entry point the property grid calls, so every request goes through the
        /// filtering; the attributes are used only in the base lookup.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetCustomProperties(attributes);
        }

    }
}
