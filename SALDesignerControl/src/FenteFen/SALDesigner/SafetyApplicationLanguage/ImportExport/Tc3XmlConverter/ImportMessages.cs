/*
 * Turns each import problem into an English sentence and records it in a ConversionMessages
 * collection. Each method makes one AddMessage call, with either the Error or the Warning kind.
 * The class holds no state; the caller owns the collection and decides what to do next. Methods
 * whose first parameter has 'this' can be called as result.Method(...), while the others must be
 * called as ImportMessages.Method(result, ...). Values are inserted with string.Format, so a null
 * string shows as empty text, but a null Type, exception, alias device type or element throws when
 * its members are read.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public static class ImportMessages
    {
        #region General messages

        /// <summary>
        /// A Warning, not an Error. The first parameter has no 'this', so it is called in static
        /// form. The element name serves as the message source and is also quoted in the text:
        /// "Root" gives "The version number is missing at the root element 'Root'."
        /// </summary>
        public static void VersionNumberMissing(ConversionMessages result, string elementName)
        {
            string msg = string.Format("The version number is missing at the root element '{0}'.", elementName);
            result.AddMessage(ConversionMessageKind.Warning, elementName, msg);
        }

        /// <summary>
        /// className becomes the message source and argumentName appears in the text. Mapping.Load
        /// and Mappings.Load pass their own runtime type name and "node", and call it in static
        /// form.
        /// </summary>
        public static void InvalidArgumentNull(this ConversionMessages result, string className, string argumentName)
        {
            string msg = string.Format("Argument '{0}' is null", argumentName);
            result.AddMessage(ConversionMessageKind.Error, className, msg);
        }

        #endregion

        #region Parsing messages

        /// <summary>
        /// targetType.Name is the short type name, so typeof(int) reads as 'Int32'. Mappings passes
        /// the trimmed text: a MappingsCRC of "xyz" yields "Failed to convert the value 'xyz' of
        /// attribute 'MappingsCrc' to a 'Int32'." The attribute name is also the message source.
        /// </summary>
        public static void ParsingAttributeValueFailed(ConversionMessages result, string attributeName, string value, Type targetType)
        {
            string msg = string.Format("Failed to convert the value '{0}' of attribute '{1}' to a '{2}'.",
                value, attributeName, targetType.Name);
            result.AddMessage(ConversionMessageKind.Error, attributeName, msg);
        }

        /// <summary>
        /// Same sentence as the attribute variant, with 'element' in place of 'attribute'. Unlike
        /// that variant, it can be called as an extension on the collection.
        /// </summary>
        public static void ParsingElementValueFailed(this ConversionMessages result, string elementName, string value, Type targetType)
        {
            string msg = string.Format("Failed to convert the value '{0}' of element '{1}' to a '{2}'.",
                value, elementName, targetType.Name);
            result.AddMessage(ConversionMessageKind.Error, elementName, msg);
        }

        #endregion

        #region Missing element/attribute messages

        /// <summary>
        /// Reports only what the caller has decided. Nothing here checks that the attribute is
        /// really absent. The name is both the source and the quoted subject.
        /// </summary>
        public static void MissingNonOptionalAttribute(this ConversionMessages result, string attributeName)
        {
            string msg = string.Format("The non optional attribute '{0}' is missing.", attributeName);
            result.AddMessage(ConversionMessageKind.Error, attributeName, msg);
        }

        /// <summary>
        /// Like MissingNonOptionalAttribute, but for child elements, and also callable as an
        /// extension.
        /// </summary>
        public static void MissingNonOptionalElement(this ConversionMessages result, string elementName)
        {
            string msg = string.Format("The non optional element '{0}' is missing.", elementName);
            result.AddMessage(ConversionMessageKind.Error, elementName, msg);
        }

        #endregion

        #region Getting object messages

        /// <summary>
        /// The port type is turned into text by TwinSAFEGroupAliasPortTypeToStringConverter with
        /// InvariantCulture, so the wording does not follow the user's culture. In the sentence the
        /// port fills {0} and the group {1}, the reverse of the parameter order.
        /// </summary>
        public static void GettingGroupPortFailed(ConversionMessages result, string groupName, TwinSAFEGroupAliasPortType groupPortType)
        {
            string msg = string.Format("Failed to create/get group port '{0}' in group '{1}'.",
                TwinSAFEGroupAliasPortTypeToStringConverter.Convert(groupPortType, System.Globalization.CultureInfo.InvariantCulture), groupName);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        /// <summary>
        /// type.Name names the kind of object that could not be obtained, and name says which one.
        /// No source is passed, so the two-argument AddMessage overload is used.
        /// </summary>
        public static void GettingImportInfoObjectFailed(ConversionMessages result, Type type, string name)
        {
            string msg = string.Format("Cannot get {0} object for '{1}'.", type.Name, name);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }


        #endregion

        #region FunctionBlock messages

        /// <summary>
        /// fbType is printed as a plain decimal number. elementName only becomes the message source
        /// and does not appear in the text. The same holds for the next two methods.
        /// </summary>
        public static void FunctionBlockTypeUnknown(ConversionMessages result, string elementName, uint fbType)
        {
            string msg = string.Format("The type '{0}' of the function block is not known.", fbType);
            result.AddMessage(ConversionMessageKind.Error, elementName, msg);
        }

        public static void FailedCreatingFunctionBlock(ConversionMessages result, string elementName, uint fbType)
        {
            string msg = string.Format("Failed to create a new function block object for function block type '{0}'.", fbType);
            result.AddMessage(ConversionMessageKind.Error, elementName, msg);
        }

        /// <summary>
        /// portId and fbType both print in decimal, e.g. 3 and 12 give "The PortId '3' does not
        /// specify the usage at a function block of type '12'."
        /// </summary>
        public static void PortIdDoesNotMatchFbType(ConversionMessages result, string elementName, uint portId, uint fbType)
        {
            string msg = string.Format("The PortId '{0}' does not specify the usage at a function block of type '{1}'.", portId, fbType);
            result.AddMessage(ConversionMessageKind.Error, elementName, msg);
        }

        #endregion

        #region Alias device messages

        /// <summary>
        /// Each value fills two places, {n} and {n:X}, so it appears in decimal and in uppercase
        /// hex without padding. For example, vendorId 2, type 255 and subType 0 give "VendorId '2
        /// (0x2)', Type '255 (0xFF)' and SubType '0 (0x0)'".
        /// </summary>
        public static void GettingSafetyAliasDeviceTypeFailed(ConversionMessages result, int vendorId, int type, int subType)
        {
            string msg = string.Format("Failed to resolve the type for a SafetyAliasDevice with VendorId '{0} (0x{0:X})', Type '{1} (0x{1:X})' and SubType '{2} (0x{2:X})'.",
                                       vendorId, type, subType);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        /// <summary>
        /// The three identifiers come from the AliasDeviceType. Type is cast to int so that both
        /// {1} and {1:X} format its numeric value, matching the layout of
        /// GettingSafetyAliasDeviceTypeFailed.
        /// </summary>
        public static void SafetyAliasDeviceNotSupported(ConversionMessages result, AliasDeviceType type)
        {
            string msg = string.Format("Cannot create SafetyAliasDevice because the specified alias device type" +
                " (VendorId '{0} (0x{0:X})', Type '{1} (0x{1:X})' and SubType '{2} (0x{2:X})') is not supported.",
                                       type.VendorId, (int)type.Type, type.SubType);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        /// <summary>
        /// The device is named only by aliasDeviceName; the text does not say which parameter
        /// failed.
        /// </summary>
        public static void ImportSafeParametersFailed(ConversionMessages result, string aliasDeviceName)
        {
            string msg = string.Format("Failed to import the safe parameters of alias device '{0}'.", aliasDeviceName);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        public static void GettingStandardAliasDeviceTypeFailed(ConversionMessages result, string name)
        {
            string msg = string.Format("Failed to resolve the type for StandardAliasDevice '{0}'.", name);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        public static void AliasDeviceTypeNotSupported(ConversionMessages result, Type aliasDeviceType)
        {
            string msg = string.Format("The alias device of type '{0}' is not supported.", aliasDeviceType.Name);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        /// <summary>
        /// Uses the same VendorId/Type/SubType wording as SafetyAliasDeviceNotSupported. Here
        /// creation itself failed, rather than the type being rejected.
        /// </summary>
        public static void AliasDeviceCreationFailed(ConversionMessages result, AliasDeviceType type)
        {
            string msg = string.Format("Failed to create the alias device (VendorId '{0} (0x{0:X})', Type '{1} (0x{1:X})' and SubType '{2} (0x{2:X})').",
                                       type.VendorId, type.Type, type.SubType);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        public static void CustomFsoeAliasDeviceLogicTypeFailed(ConversionMessages result, string aliasName)
        {
            string msg = string.Format("Failed to resolve the logic type of the custom alias device '{0}'.", aliasName);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        /// <summary>
        /// Recorded as a Warning, like TreeItemNotFound below, while the other alias device
        /// messages in this region are Errors.
        /// </summary>
        public static void SafetyAliasDeviceMappingFailed(ConversionMessages result, string aliasName, string ioPath)
        {
            string msg = string.Format("Failed to map SafetyAliasDevice '{0}' to '{1}'.", aliasName, ioPath);
            result.AddMessage(ConversionMessageKind.Warning, msg);
        }

        public static void TreeItemNotFound(ConversionMessages result, string ioPath)
        {
            string msg = string.Format("Failed to find the item '{0}'.", ioPath);
            result.AddMessage(ConversionMessageKind.Warning, msg);
        }

        /// <summary>
        /// importPath is quoted as the name of the value that could not be read from the tree
        /// item's XML.
        /// </summary>
        public static void ImportValueFromTreeItemFailed(ConversionMessages result, string importPath)
        {
            string msg = string.Format("Failed to import the '{0}' from the ITcSmTreeItem's xml.", importPath);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        /// <summary>
        /// The Error text states what a StandardAliasDevice must have: one Pdo with a single
        /// element in its RxPdos and TxPdos.
        /// </summary>
        public static void StandardAliasDevicePdoFailure(ConversionMessages result, string aliasName)
        {
            string msg = string.Format("The settings of the RxPdos and TxPdos of the StandardAliasDevice '{0}' is erroneous," +
                " only one Pdo with a single element is allowed.", aliasName);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        #endregion

        #region TargetSystemConfiguration messages

        /// <summary>
        /// Type and SubType are joined with a slash inside one quoted pair, e.g.
        /// '{type}/{subType}'. Type is formatted through its own ToString.
        /// </summary>
        public static void TargetSystemTypeNotSupported(ConversionMessages result, TargetSystemConfiguration.TypeEnum type, string subType)
        {
            string msg = string.Format("The Type/SubType combination '{0}/{1}' of the TargetSystem is not supported.", type, subType);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        #endregion

        #region REF-ID messages

        /// <summary>
        /// The reference is quoted exactly as passed; this method neither resolves nor trims it.
        /// </summary>
        public static void ResolveRefIdFailed(ConversionMessages result, string refId)
        {
            string msg = string.Format("Failed to resolve the xs:REFID '{0}'.", refId);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        #endregion

        #region Exception messages

        /// <summary>
        /// The format string comes from the ErrorLists resources rather than from this file, with
        /// ex.Message filling {0}. A null ex throws before anything is recorded.
        /// </summary>
        public static void CriticalExceptionCaught(this ConversionMessages result, Exception ex)
        {
            string msg = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_CriticalExceptionCaught, ex.Message);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        #endregion

        #region Save messages

        /// <summary>
        /// With no arguments, string.Format returns the text unchanged. Adding a literal brace to
        /// one of these fixed texts would make it throw FormatException.
        /// </summary>
        public static void BuildProjectInitializationFailed(ConversionMessages result)
        {
            string msg = string.Format("Failed to initialize the MSBuild project file content.");
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        /// <summary>
        /// salPath fills the first quoted place and diagramPath the second.
        /// </summary>
        public static void SaveModelAndDiagramFailed(ConversionMessages result, string salPath, string diagramPath)
        {
            string msg = string.Format("Saving the model and diagram of a group to '{0}' and '{1}' failed.", salPath, diagramPath);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        #endregion

        #region Project messages

        /// <summary>
        /// Only a Warning; the target path is quoted as given.
        /// </summary>
        public static void SpecifiedTargetIsNotModuleInstance(ConversionMessages result, string pathName)
        {
            string msg = string.Format("The project target hardware '{0}' seems not to be a valid target.", pathName);
            result.AddMessage(ConversionMessageKind.Warning, msg);
        }

        public static void GettingSolutionFileNameFailed(ConversionMessages result, string resultDirectory)
        {
            string msg = string.Format("Failed to get the solution folder where to add the safety project to.");
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        /// <summary>
        /// A Warning whose text says that alternative, the name of the imported file, is used as
        /// the project name instead.
        /// </summary>
        public static void GettingProjectNameFailed(ConversionMessages result, string alternative)
        {
            string msg = string.Format("Failed to get the ProjectName from the file to import, using the name of the file to import '{0}' as fallback value.", alternative);
            result.AddMessage(ConversionMessageKind.Warning, msg);
        }

        public static void ProjectNameContainsInvalidChars(ConversionMessages result, string p)
        {
            string msg = string.Format("The specified project name contains invalid characters for a file name.");
            result.AddMessage(ConversionMessageKind.Warning, msg);
        }

        #endregion

        #region Import control messages

        /// <summary>
        /// Reports a duplicate: type.Name and name identify an object that had already been created
        /// once.
        /// </summary>
        public static void ImportedObjectAlreadySpecified(ConversionMessages result, Type type, string name)
        {
            string msg = string.Format("A '{0}' object for '{1}' was already created.", type.Name, name);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        /// <summary>
        /// containingType.Name says what kind of element lacks the OrderId, and name says which
        /// one.
        /// </summary>
        public static void MissingOrderId(ConversionMessages result, Type containingType, string name)
        {
            string msg = string.Format("The OrderId is missing at {0} '{1}'.", containingType.Name, name);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        /// <summary>
        /// Builds a list of all names sharing one OrderId. The type name gets a plain "s" appended.
        /// For orderId 3, type Port and names A and B, the builder holds "...at the Ports 'A',
        /// 'B',". TrimEnd then drops the final comma, and a period is added. With no names the text
        /// ends "at the Ports.".
        /// </summary>
        public static void OrderIdSpecifiedMultipleTimes(ConversionMessages result, Type containingType, int orderId, IEnumerable<string> names)
        {
            var builder = new StringBuilder();
            builder.AppendFormat("The OrderId '{0}' is specified at the {1}s", orderId, containingType.Name);
            foreach (var elementName in names)
            {
                builder.AppendFormat(" '{0}',", elementName);
            }
            string msg = builder.ToString().TrimEnd(',') + ".";
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        #endregion

        #region Comment messages

        /// <summary>
        /// A Warning with fixed text; no comment is named because the comment has no text to show.
        /// </summary>
        public static void MissingTextOnComment(ConversionMessages result)
        {
            string msg = string.Format("Importing a comment is skipped because the comment does not have any text.");
            result.AddMessage(ConversionMessageKind.Warning, msg);
        }

        /// <summary>
        /// commentLinkTarget.Name gives the kind of object the comment should attach to, and
        /// commentLinkTargetName says which one. Reported as a Warning.
        /// </summary>
        public static void CannotCreateCommentLink(ConversionMessages result, string commentText, Type commentLinkTarget, string commentLinkTargetName)
        {
            string msg = string.Format("Cannot create link between comment with text '{0}' and {1} '{2}'.", commentText, commentLinkTarget.Name, commentLinkTargetName);
            result.AddMessage(ConversionMessageKind.Warning, msg);
        }

        #endregion

        #region Mapping messages

        /// <summary>
        /// Same list building as OrderIdSpecifiedMultipleTimes. Target "T1", type Mapping and
        /// sources S1 and S2 give "The Id 'T1' is the target of the Mappings from 'S1', 'S2'." An
        /// empty source list ends in "from.".
        /// </summary>
        public static void TargetIdSpecifiedMultipleTimes(this ConversionMessages result, Type containingType, string targetId, IEnumerable<string> sourceIds)
        {
            var builder = new StringBuilder();
            builder.AppendFormat("The Id '{0}' is the target of the {1}s from", targetId, containingType.Name);
            foreach (var elementSourceId in sourceIds)
            {
                builder.AppendFormat(" '{0}',", elementSourceId);
            }
            string msg = builder.ToString().TrimEnd(',') + ".";
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        /// <summary>
        /// Each side is shown as its Id plus its runtime type from GetType(), so a subclass shows
        /// its own name. Both elements must be non-null.
        /// </summary>
        public static void UnsupportedMappingType(this ConversionMessages result, SerializationIdElement source, SerializationIdElement target)
        {
            string msg = string.Format("The mapping from '{0}' ({1}) to '{2}' ({3}) is not supported (yet).", source.Id, source.GetType().Name,
                target.Id, target.GetType().Name);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        public static void MissingImportedObject(ConversionMessages result, Type type, string name)
        {
            string msg = string.Format("The imported object of type '{0}' for '{1}' could not be found.", type.Name, name);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        /// <summary>
        /// isInput chooses the word 'input' or 'output', and bitOffs prints in decimal. For
        /// example, false and 16 give "Failed to get the output of the alias device 'X' at bit
        /// offset 16."
        /// </summary>
        public static void GettingIOFailed(ConversionMessages result, string aliasName, bool isInput, int bitOffs)
        {
            string usage = isInput ? "input" : "output";
            string msg = string.Format("Failed to get the {0} of the alias device '{1}' at bit offset {2}.", usage, aliasName, bitOffs);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        /// <summary>
        /// variableName and groupName are replaced by "(null)" when null, because string.Format
        /// would otherwise print nothing there. source and target are dereferenced, so they must
        /// not be null.
        /// </summary>
        public static void MissingVariable(ConversionMessages result, string variableName, string groupName, SerializationIdElement source, SerializationIdElement target)
        {
            string msg = string.Format("The mapping between '{0}' ({1}) and '{2}' ({3}) could not be created, because the variable '{4}'" +
                " could not be created in and/or gotten from group '{5}'.",
                source.Id, source.GetType().Name, target.Id, target.GetType().Name, variableName ?? "(null)", groupName ?? "(null)");
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        #endregion

        #region FunctionBlockParameter messages

        /// <summary>
        /// The parameter name fills {0} and the function block name {1}, the reverse of the
        /// argument order.
        /// </summary>
        public static void SettingFunctionBlockParameterFailed(ConversionMessages result, string functionBlockName, string parameterName)
        {
            string msg = string.Format("Failed to set function block parameter '{0}' of function block '{1}'.", parameterName, functionBlockName);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        #endregion

        #region Setting messages

        /// <summary>
        /// value fills the first place and name the second, so InvalidSetting(result, "Mode", 7)
        /// gives "'7' is an invalid setting at 'Mode'."; a null value shows as ''.
        /// </summary>
        public static void InvalidSetting(this ConversionMessages result, string name, object value)
        {
            string msg = string.Format("'{0}' is an invalid setting at '{1}'.", value, name);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        #endregion

        #region Port messages

        /// <summary>
        /// Reads PortName and the runtime type of inPort.FunctionBlock, so both inPort and its
        /// FunctionBlock must be non-null.
        /// </summary>
        public static void GettingPortPropertiesFailed(this ConversionMessages result, SafetyApplicationLanguage.InPort inPort)
        {
            string msg = string.Format("Failed to get port properties from port '{0}' at function block of type '{1}'.", inPort.PortName, inPort.FunctionBlock.GetType().Name);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }


        #endregion

        #region Pdo messages

        /// <summary>
        /// isInput again chooses 'input' or 'output' for the Pdo direction.
        /// </summary>
        public static void PdoBitSizeNotSpecified(ConversionMessages result, string aliasName, bool isInput)
        {
            string usage = isInput ? "input" : "output";
            string msg = string.Format("The BitSize of the {0} Pdo of the alias device '{1}' is missing.", usage, aliasName);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        /// <summary>
        /// bitSize is the rejected size, printed in decimal next to the alias name.
        /// </summary>
        public static void PdoBitSizeNotSupportedBySafetyAliasDevice(ConversionMessages result, string aliasName, bool isInput, int bitSize)
        {
            string usage = isInput ? "input" : "output";
            string msg = string.Format("Failed to create the {0} of the alias device '{1}' because the BitSize '{2}'" +
                " is not supported by that alias device.", usage, aliasName, bitSize);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        #endregion

        /// <summary>
        /// Internal, so only code in this assembly can raise it. The mapping is identified by the
        /// same SourceId and TargetId values that Mapping reads.
        /// </summary>
        internal static void MappingHasGlobalAndLocalVarNameSpecified(this ConversionMessages result, string sourceId, string targetId)
        {
            string msg = string.Format("Mapping from '{0}' to '{1}' specifies a local and a global variable name at the same time.", sourceId, targetId);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        /// <summary>
        /// localVarName is quoted next to the two ids; the text states that a local variable needs
        /// source and target in one group.
        /// </summary>
        internal static void MappingHasLocalVarNameSpecifiedButSourceGroupAndTargetGroupDiffers(ConversionMessages result, string sourceId, string targetId, string localVarName)
        {
            string msg = string.Format("Mapping from '{0}' to '{1}' specifies a local variable '{2}', but source and target are in different groups.", sourceId, targetId, localVarName);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }

        /// <summary>
        /// globalVarName is quoted as given; the text does not say which format is expected.
        /// </summary>
        internal static void MappingHasGlobalVarNameInInvalidFormat(this ConversionMessages result, string sourceId, string targetId, string globalVarName)
        {
            string msg = string.Format("Mapping from '{0}' to '{1}' specifies a global variable '{2}', but in an invalid format.", sourceId, targetId, globalVarName);
            result.AddMessage(ConversionMessageKind.Error, msg);
        }
    }
}
