/*
 * Builds the property-grid list for UserFunctionBlock elements by editing the base descriptor's
 * list. When the block has an empty LibraryGuid, the four library properties are removed by name.
 * Read-only state is taken from the SafetyApplication that owns the block's network. When that
 * application is read-only, every remaining descriptor is wrapped in IsReadOnlyPropertyDescriptor,
 * which CrcTypeConverter unwraps again.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System.ComponentModel;
	using Modeling = Microsoft.VisualStudio.Modeling;
	using Design = Microsoft.VisualStudio.Modeling.Design;
	using System;

    public class UserFunctionBlockBaseTypeDescriptor : Design.ElementTypeDescriptor
    {
        private System.ComponentModel.PropertyDescriptorCollection GetCustomProperties(System.Attribute[] attributes)
        {
            // This is the base collection itself, which the removals below edit in place.
            var propertyDescriptors = base.GetProperties(attributes);
            var rerturnedValue = new System.ComponentModel.PropertyDescriptorCollection(null);
            var UserFunctionBlockElement = ModelElement as UserFunctionBlock;
            // The element must be a UserFunctionBlock whose Network has a SafetyApplication. This
            // chain is not null-checked.
            var safetyApplicationElement = UserFunctionBlockElement.Network.SafetyApplication;
            var isReadOnlyApplication = safetyApplicationElement.IsInOnlineDataView || safetyApplicationElement.IsFromUserFbLibrary;
            // Remove properties "Library debug+version+name+company" - only for UserFbs in projects
            if (UserFunctionBlockElement.LibraryGuid == Guid.Empty)
            {
                // Names are matched case-sensitively because ignoreCase is false. Find returns
                // null for a missing name, so each removal is guarded.
                var libraryCompanyPropertyDescriptor = propertyDescriptors.Find("LibraryCompany", false) as PropertyDescriptor;
                var libraryNamePropertyDescriptor = propertyDescriptors.Find("LibraryName", false) as PropertyDescriptor;
                var libraryVersionPropertyDescriptor = propertyDescriptors.Find("LibraryVersion", false) as PropertyDescriptor;
                var libraryDebugPropertyDescriptor = propertyDescriptors.Find("LibraryDebug", false) as PropertyDescriptor;
                if(null != libraryCompanyPropertyDescriptor)
                {
                    propertyDescriptors.Remove(libraryCompanyPropertyDescriptor);
                }
                if (null != libraryNamePropertyDescriptor)
                {
                    propertyDescriptors.Remove(libraryNamePropertyDescriptor);
                }
                if (null != libraryVersionPropertyDescriptor)
                {
                    propertyDescriptors.Remove(libraryVersionPropertyDescriptor);
                }
                if (null != libraryDebugPropertyDescriptor)
                {
                    propertyDescriptors.Remove(libraryDebugPropertyDescriptor);
                }
            }
            // Read-only mode builds a new collection of wrappers, so the base descriptors
            // themselves stay unchanged.
            if (isReadOnlyApplication)
            {
                foreach (PropertyDescriptor descriptorLoop in propertyDescriptors)
                {
                    // We need to set all properties as read only.
                    rerturnedValue.Add(new IsReadOnlyPropertyDescriptor(descriptorLoop));
                }
                return rerturnedValue;
            }

            // Otherwise the edited base collection is returned as it is.
            return propertyDescriptors;
        }
		
		public UserFunctionBlockBaseTypeDescriptor(ICustomTypeDescriptor parent, Modeling::ModelElement selectedElement)
			: base(parent, selectedElement)
		{
		}

		public UserFunctionBlockBaseTypeDescriptor(ICustomTypeDescriptor parent, System.Type modelElementType)
			: base(parent, modelElementType)
		{
		}

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetCustomProperties(attributes);
        }
	}
}
