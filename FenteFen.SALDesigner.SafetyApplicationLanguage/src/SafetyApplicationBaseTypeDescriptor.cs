/*
 * Builds the property-grid list for SafetyApplication elements, starting from the base
 * descriptor's list each time. An application with the SAL file extension keeps every property
 * except icon background colour, CRC, library name and library version. Any other application
 * keeps only Notes, icon colour and CRC, plus library name and version when its LibraryGuid is
 * set. An application in the online data view or from the user FB library has each kept descriptor
 * wrapped in IsReadOnlyPropertyDescriptor. Elements that are not a SafetyApplication get an empty
 * list.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System.ComponentModel;
	using Modeling = Microsoft.VisualStudio.Modeling;
	using Design = Microsoft.VisualStudio.Modeling.Design;
    using System;

    public class SafetyApplicationBaseTypeDescriptor : Design.ElementTypeDescriptor
    {
        private System.ComponentModel.PropertyDescriptorCollection GetCustomProperties(System.Attribute[] attributes)
        {
            System.ComponentModel.PropertyDescriptorCollection rerturnedValue = new System.ComponentModel.PropertyDescriptorCollection(null);
            // For any other element type the method returns an empty collection, so the grid shows
            // nothing.
            var safetyApplicationElement = ModelElement as SafetyApplication;
            if (null != safetyApplicationElement)
            {
                // Either flag makes the whole grid read-only, never single properties.
                var isReadOnlyApplication = safetyApplicationElement.IsInOnlineDataView || safetyApplicationElement.IsFromUserFbLibrary;
                // This callback chooses between the two filter rules: the first branch removes
                // four properties, the else branch keeps only a few.
                if (safetyApplicationElement.IsFileExtensionSalCallback())
                {
                    foreach (PropertyDescriptor descriptorLoop in base.GetProperties(attributes))
                    {
                        // All properties are EditableProperties for us, but to be safe, do a quick evaluation.
                        var currentPropertyDescriptor = descriptorLoop as Design.ElementPropertyDescriptor;
                        if (null != currentPropertyDescriptor)
                        {
                            var propertyIdUnderEvaluation = currentPropertyDescriptor.DomainPropertyInfo.Id;
                            // Remove property "UserFb icon background color"
                            if (propertyIdUnderEvaluation == SafetyApplicationBase.UserFbIconBackgroundColorDomainPropertyId)
                            {
                                continue;
                            }
                            // Remove property "CRC"
                            if (propertyIdUnderEvaluation == SafetyApplicationBase.CrcDomainPropertyId)
                            {
                                continue;
                            }
                            // Remove property "Library name"
                            if (propertyIdUnderEvaluation == SafetyApplicationBase.LibraryNameDomainPropertyId)
                            {
                                continue;
                            }
                            // Remove property "Library version"
                            if (propertyIdUnderEvaluation == SafetyApplicationBase.LibraryVersionDomainPropertyId)
                            {
                                continue;
                            }
                        }
                        // In this branch a descriptor that is not an ElementPropertyDescriptor
                        // skips the ID checks and is still added.
                        if (isReadOnlyApplication)
                        {
                            // We need to set all properties as read only.
                            rerturnedValue.Add(new IsReadOnlyPropertyDescriptor(descriptorLoop));
                        }
                        else
                        {
                            rerturnedValue.Add(descriptorLoop);
                        }
                    }
                }
                else
                {
                    foreach (PropertyDescriptor descriptorLoop in base.GetProperties(attributes))
                    {
                        // All properties are EditableProperties for us, but to be safe, do a quick evaluation.
                        var currentPropertyDescriptor = descriptorLoop as Design.ElementPropertyDescriptor;
                        if (null != currentPropertyDescriptor)
                        {
                            // Examples: Notes is always kept. LibraryName is kept only when
                            // LibraryGuid is not Guid.Empty. Any other property, such as a name,
                            // is dropped.
                            var propertyIdUnderEvaluation = currentPropertyDescriptor.DomainPropertyInfo.Id;
                            // Keep properties "Notes", "UserFb icon background color" and "CRC"
                            if (propertyIdUnderEvaluation != SafetyApplicationBase.NotesDomainPropertyId
                                && propertyIdUnderEvaluation != SafetyApplicationBase.UserFbIconBackgroundColorDomainPropertyId
                                && propertyIdUnderEvaluation != SafetyApplicationBase.CrcDomainPropertyId)
                            {
                                // Keep "Library name" and "Library version" only for library applications
                                if (safetyApplicationElement.LibraryGuid == Guid.Empty
                                    || (propertyIdUnderEvaluation != SafetyApplicationBase.LibraryNameDomainPropertyId && propertyIdUnderEvaluation != SafetyApplicationBase.LibraryVersionDomainPropertyId))
                                {
                                    continue;
                                }
                            }
                            // This block sits inside the type check, so this branch drops
                            // descriptors that are not ElementPropertyDescriptor instances.
                            if (isReadOnlyApplication)
                            {
                                // We need to set all properties as read only.
                                rerturnedValue.Add(new IsReadOnlyPropertyDescriptor(descriptorLoop));
                            }
                            else
                            {
                                rerturnedValue.Add(descriptorLoop);
                            }
                        }
                    }
                }
            }
            return rerturnedValue;
        }

		public SafetyApplicationBaseTypeDescriptor(ICustomTypeDescriptor parent, Modeling::ModelElement selectedElement)
			: base(parent, selectedElement)
		{
		}

		public SafetyApplicationBaseTypeDescriptor(ICustomTypeDescriptor parent, System.Type modelElementType)
			: base(parent, modelElementType)
		{
		}

        /// <summary>
        /// All property requests go through the filter. The attribute filtering happens in
        /// base.GetProperties before any ID check.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetCustomProperties(attributes);
        }
	}
}
