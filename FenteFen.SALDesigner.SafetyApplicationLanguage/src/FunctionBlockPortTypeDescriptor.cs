/*
 * Narrows the property list shown for a function block port. GetProperties hands off to
 * GetCustomProperties, which starts from the base ElementTypeDescriptor collection. For parameter
 * and meta-parameter ports it drops the port data type entry; any other element gets the base list
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FenteFen.SALDesigner;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public class FunctionBlockPortTypeDescriptor : ElementTypeDescriptor
    {
        private PropertyDescriptorCollection GetCustomProperties(Attribute[] attributes) 

        {

            PropertyDescriptorCollection properties = base.GetProperties(attributes);



            FunctionBlockPort port = this.ModelElement as FunctionBlockPort;



            if (port != null)

            {

                // Only these two port kinds lose the data type entry; other FunctionBlockPort
                // subtypes keep it.
                if (port is ParameterPort || port is MetaParameterPort)

                {

                    // The descriptor is found by the domain property's Name, read from the store's
                    // DomainDataDirectory, rather than by a literal string.
                    PropertyDescriptor node = properties[base.Store.DomainDataDirectory.GetDomainProperty(FunctionBlockPort.PortDataTypeDomainPropertyId).Name];

                    properties.Remove(node);

                }

            }



            return properties;

        }
        public FunctionBlockPortTypeDescriptor(ICustomTypeDescriptor parent, ModelElement selectedElement)
            : base(parent, selectedElement)
        {
        }



        public FunctionBlockPortTypeDescriptor(ICustomTypeDescriptor parent, Type modelElementType)
            : base(parent, modelElementType)

        {

        }



        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)

        {

            return GetCustomProperties(attributes);

        }

    }
}
