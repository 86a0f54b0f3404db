/*
 * Builds the property list for a function block and always hides the stored display order of
 * execution. It also locks most entries when the owning safety application is in the online data
 * view or comes from the user function block library. GetProperties hands off to
 * GetCustomProperties, which walks the base properties once. Each one is skipped, wrapped or
 * passed through into a new collection.
 */
using System;
using System.ComponentModel;
using FenteFen.SALDesigner;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public class FunctionBlockTypeDescriptor : ElementTypeDescriptor
    {
        private PropertyDescriptorCollection GetCustomProperties(Attribute[] attributes)
        {
            // Assumes the element is a FunctionBlockBase whose Network and SafetyApplication are
            // set; otherwise a NullReferenceException is thrown here.
            SafetyApplication safetyApplication = (this.ModelElement as FunctionBlockBase).Network.SafetyApplication;

            bool isReadOnly = safetyApplication.IsInOnlineDataView || safetyApplication.IsFromUserFbLibrary;
            PropertyDescriptorCollection newPropertyDescriptorCollection = new PropertyDescriptorCollection(null);

            PropertyDescriptorCollection modifiedProperties = base.GetProperties(attributes);
            foreach (PropertyDescriptor desc in modifiedProperties)
            {
                ElementPropertyDescriptor propertyDescriptor = desc as ElementPropertyDescriptor;

                //Don't let display order of execution value stored in domain data be shown in PropertyWindow
                if (propertyDescriptor != null &&
                    propertyDescriptor.DomainPropertyInfo.Id == FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId)
                    continue;

                if (isReadOnly )
                {
                    // In read-only mode the state property is left out entirely rather than
                    // wrapped.
                    if (desc.Name != "state")
                    {
                        // These five names pass through as they are, while any other name is
                        // wrapped in IsReadOnlyPropertyDescriptor.
                        if (desc.Name != "InPorts" &&
                            desc.Name != "OutPorts" &&
                            desc.Name != "ParameterPorts" &&
                            desc.Name != "Comments" &&
                            desc.Name != "UserFunctionBlock")
                        {
                            PropertyDescriptor pd = new IsReadOnlyPropertyDescriptor(desc);
                            newPropertyDescriptorCollection.Add(pd);
                        }
                        else
                            newPropertyDescriptorCollection.Add(desc);
                    }
                }
                else
                    newPropertyDescriptorCollection.Add(desc);
                // Reassigning inside the loop doesn't change what foreach enumerates. When the
                // base list is empty the loop never runs, so the base collection itself is
                // returned.
                modifiedProperties = newPropertyDescriptorCollection;
            }
            return modifiedProperties;
        }

        public FunctionBlockTypeDescriptor(ICustomTypeDescriptor parent, ModelElement selectedElement)
            : base(parent, selectedElement)
        {
        }



        public FunctionBlockTypeDescriptor(ICustomTypeDescriptor parent, Type modelElementType)
            : base(parent, modelElementType)

        {

        }



        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)

        {

            return GetCustomProperties(attributes);

        }
    }
}
