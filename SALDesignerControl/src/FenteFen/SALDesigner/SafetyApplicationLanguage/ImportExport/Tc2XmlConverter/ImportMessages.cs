/*
 * Collects localized messages for problems found while importing into a ConversionMessages
 * collection. Each method fills an ErrorLists resource string through String.Format and makes one
 * AddMessage call. Most calls record an Error. The target-module, project-name, device-mapping and
 * version-number cases record a Warning instead. Methods that take an element or class name pass
 * it as the message source, and the rest pass only the text. InvalidArgumentNull is an extension
 * method, so it can be called as result.InvalidArgumentNull(...). The class holds no state.
 */
using System;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public static class ImportMessages
    {
        /// <summary>
        /// className is used only as the message source; only argumentName is put into the text.
        /// </summary>
        public static void InvalidArgumentNull(this ConversionMessages result, string className, string argumentName)
        {
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_InvalidArgumentNull,
                argumentName);

            result.AddMessage(ConversionMessageKind.Error, className, message);
        }

        public static void ParsingElementValueFailed(ConversionMessages result, string elementName, string value, Type targetType)
        {
            // The arguments go in the order value, element name, then the target type's short
            // Name, so parsing "abc" as int gives "abc", the element name and "Int32".
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_ParsingElementValueFailed,
                value, elementName, targetType.Name);

            result.AddMessage(ConversionMessageKind.Error, elementName, message);
        }

        public static void MissingNonOptionalElement(ConversionMessages result, string elementName)
        {
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_MissingNonOptionalElement,
				elementName);

            // The element name serves as both the placeholder value and the message source.
            result.AddMessage(ConversionMessageKind.Error, elementName, message);
        }

        public static void GettingImportInfoObjectFailed(ConversionMessages result, Type type, string name)
        {
            // Only type.Name is shown, without the namespace, so two types with the same short
            // name give the same text.
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_GettingImportInfoObjectFailed,
                type.Name, name);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        public static void GettingSafetyAliasDeviceTypeFailed(ConversionMessages result, int vendorId, int type, int subType)
        {
            // The three identifiers are formatted as plain integers in vendor, type, subtype
            // order.
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_GettingSafetyAliasDeviceTypeFailed,
                vendorId, type, subType);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        public static void SafetyAliasDeviceNotSupported(ConversionMessages result, Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDeviceType type)
        {
            // The cast to int makes the type show as a number. AliasDeviceCreationFailed below
            // passes type.Type without a cast, so there String.Format uses its ToString.
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_SafetyAliasDeviceNotSupported,
                type.VendorId, (int) type.Type, type.SubType);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        public static void ImportSafeParametersFailed(ConversionMessages result, string aliasDeviceName)
        {
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_ImportSafeParametersFailed,
                aliasDeviceName);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        public static void AliasDeviceCreationFailed(ConversionMessages result, Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDeviceType type)
        {
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_AliasDeviceCreationFailed,
                type.VendorId, type.Type, type.SubType);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        public static void ImportValueFromTreeItemFailed(ConversionMessages result, string importPath)
        {
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_ImportValueFromTreeItemFailed,
                importPath);

            result.AddMessage(ConversionMessageKind.Error, message);
        }
        
        public static void StandardAliasDevicePdoFailure(ConversionMessages result, string aliasName)
        {
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_StandardAliasDevicePdoFailure, 
                aliasName);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        public static void TargetSystemTypeNotSupported(ConversionMessages result, TypeEnum type, SubTypeEnum subType)
        {
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_TargetSystemTypeNotSupported,
                type, subType);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        public static void CriticalExceptionCaught(ConversionMessages result, Exception ex)
        {
            // Only ex.Message goes into the text; the stack trace and any inner exceptions are not
            // recorded.
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_CriticalExceptionCaught,
                ex.Message);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        public static void BuildProjectInitializationFailed(ConversionMessages result)
        {
			// Even with no arguments, String.Format still parses the resource as a format string,
			// so any doubled braces in it come out as single braces.
			string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_BuildProjectInitializationFailed);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        public static void SaveModelAndDiagramFailed(ConversionMessages result, string salPath, string diagramPath)
        {
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_SaveModelAndDiagramFailed,
                salPath, diagramPath);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        /// <summary>
        /// SPecified module is not a SafetyModuleTarget or TestModuleTarget instance
        /// </summary>
        public static void SpecifiedTargetIsNotModuleInstance(ConversionMessages result, string pathName)
        {
            // Recorded as a Warning rather than an Error; pathName identifies the target that is
            // not a module instance.
            string message = String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_SpecifiedTargetIsNotModuleInstance,
                pathName);

            result.AddMessage(ConversionMessageKind.Warning, message);
        }

        public static void GettingSolutionFileNameFailed(ConversionMessages result, string resultDirectory)
        {
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_GettingSolutionFileNameFailed);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        /// <summary>
        /// A Warning whose text includes alternative, the name given in place of the project name
        /// that could not be read.
        /// </summary>
        public static void GettingProjectNameFailed(ConversionMessages result, string alternative)
        {
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_GettingProjectNameFailed,
                alternative);

            result.AddMessage(ConversionMessageKind.Warning, message);
        }

        public static void ImportedObjectAlreadySpecified(ConversionMessages result, Type type, string name)
        {
            // Type short name first, then the object name, matching the placeholder order of the
            // resource.
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_ImportedObjectAlreadySpecified, 
                type.Name, name);
            result.AddMessage(ConversionMessageKind.Error, message);
        }

        public static void MissingPortMapping(ConversionMessages result, FunctionBlockPort port)
        {
            // Only port.PortName appears in the text, so ports with the same name on different
            // blocks give the same text.
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_MissingPortMapping, 
                port.PortName);
            result.AddMessage(ConversionMessageKind.Error, message);
        }

        public static void GettingPortPropertiesFailed(ConversionMessages result, InPort inPort)
        {
            // inPort.FunctionBlock must not be null, because its runtime type name is shown next
            // to the port name.
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_GettingPortPropertiesFailed,
                inPort.PortName, inPort.FunctionBlock.GetType().Name);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        public static void MappingSafetyDeviceFailed(ConversionMessages result, string group, string variable, string ad)
        {
            // The arguments go in group, variable, device order, and the entry is a Warning,
            // unlike most messages in this class.
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_MappingSafetyDeviceFailed,
                group, variable, ad);

            result.AddMessage(ConversionMessageKind.Warning, message);
        }

        public static void MappingStandardDeviceFailed(ConversionMessages result, string group, string variable, string ad)
        {
            // This is the same pattern as the safety-device case, but with the standard-device
            // resource and also as a Warning.
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_MappingStandardDeviceFailed,
                group, variable, ad);

            result.AddMessage(ConversionMessageKind.Warning, message);
        }

	    public static void VersionNumberMissing(ConversionMessages result, string elementName)
		{
		    var message = String.Format(
			    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImportMessages_VersionNumberMissing,
			    elementName);

			// Missing version numbers are recorded as Warnings, with the element name as both the
			// source and the text argument.
			result.AddMessage(ConversionMessageKind.Warning, elementName, message);
		}

		public static void FailToGetImport(ConversionMessages result, string elementName)
		{
			// This resource takes no arguments; elementName is used only as the message source.
			var message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImporter_InitializeSafetyMappingName);

			result.AddMessage(ConversionMessageKind.Error, elementName, message);
		}

		public static void CannotActivateTwoChannelMode(ConversionMessages result, string elementName)
		{
			// As with the messages around it, the text is fixed and elementName only tells which
			// element the entry belongs to.
			var message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImporter_InitializePortError);

			result.AddMessage(ConversionMessageKind.Error, elementName, message);
		}

		public static void NoVariableDefined(ConversionMessages result, string elementName)
		{
			// A fixed resource text is used, with elementName as the source.
			var message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImporter_InitializeSafetyMappingFbPortUsages);

			result.AddMessage(ConversionMessageKind.Error, elementName, message);
		}

		public static void MultipleVariableFallback(ConversionMessages result, string elementName)
		{
			// A fixed resource text is used, with elementName as the source.
			var message = String.Format(
			   Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImporter_InitializeSafetyMappingFbPortUsagesFirst);

			result.AddMessage(ConversionMessageKind.Error, elementName, message);
		}

		public static void VariableAtPortNotFound(ConversionMessages result, string elementName)
		{
			// A fixed resource text is used, with elementName as the source.
			var message = String.Format(
			   Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImporter_InitializeSafetyMappingVariable);

			result.AddMessage(ConversionMessageKind.Error, elementName, message);
		}
    }
}
