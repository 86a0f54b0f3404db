/*
 * Supplies the directory that the Visual Studio modeling XML serialization uses to find which
 * serializer class reads and writes each domain class of the SafetyApplicationLanguage model, and
 * the single XML namespace the model is declared under. AllSerializers builds a list of 144
 * built-in entries, each pairing a domain class id with a serializer type, then appends whatever a
 * derived behavior returns from CustomSerializerTypes. AllNamespaces builds a one-entry namespace
 * list in the same way. Both lists are built lazily on first read and kept in static fields. After
 * that first read, every instance of every derived behavior in the process shares the same two
 * lists, and callers only ever receive read-only wrappers over them.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling;
	#region SerializationBehavior Class

	/// <summary>
	/// SerializationBehavior for DomainModel SafetyApplicationLanguage.
	/// </summary>
	public abstract class ComponentsSerializationBehaviorBase : DomainXmlSerializationBehavior
	{
		#region Constructor, domain model reference

		/// <summary>
		/// DomainModel XML Namespace
		/// </summary>
		public const string DomainModelXmlNamespace = "http://schemas.microsoft.com/dsltools/SafetyApplicationLanguage";

		/// <summary>
		/// Constructor.
		/// </summary>
		protected ComponentsSerializationBehaviorBase()
		{
		}

		#endregion

		#region Serializer access methods

		/// <summary>
		/// Gets additional serializers supplied by a derived behavior; none by default.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected virtual ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> CustomSerializerTypes
		{
			// DebuggerStepThrough makes the debugger step over this getter instead of into it.
			// Together with DebuggerBrowsable(Never) on the property, this keeps the hook out of
			// the way while stepping through serialization code.
			[DebuggerStepThrough]
			get
			{
				// Null means no extra entries, and AllSerializers treats null and an empty
				// collection the same way, adding nothing. A derived behavior overrides this
				// property to register serializers beyond the built-in list. It is read only once,
				// when AllSerializers first builds its cache, so a different value returned later,
				// or by another instance, never reaches the list.
				return null;
			}
		}

		/// <summary>
		/// Gets the list of all serializers in the domain model.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public override ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> AllSerializers
		{
			// Returns the cached directory, building it on the first call. The built-in entries
			// come first in the fixed order of the Add calls below, followed by any custom
			// entries, so custom entries always sit at the end of the list.
			get
			{
				// The static cache is null only until the first read has built it. Every later
				// call, on any instance, skips straight to the return and reuses the same list
				// object.
				if (serializerTypes == null)
				{
					// The override is read into a local once, so the null check, the count and the
					// AddRange all see the same collection even if the override creates a new
					// collection on every call.
					ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> customEntries = CustomSerializerTypes;
					// A null collection counts as zero entries. For example, an override returning
					// three entries gives customCount 3, while one returning null gives 0.
					int customCount = (customEntries == null) ? 0 : customEntries.Count;
					// The number 144 matches the count of built-in Add calls that follow, so once
					// customCount is added the list never has to grow. Three custom entries give a
					// capacity of 147 and a final Count of 147. Changing the number of built-in
					// entries without updating this figure still works, but it then costs a resize
					// or leaves spare capacity.
					serializerTypes = new List<DomainXmlSerializerDirectoryEntry>(144 + customCount);
					// Each entry pairs the DomainClassId of the type named on the left with the
					// serializer type given by typeof on the right. The same pattern repeats for
					// every line down to the diagram entry. The two names need not match, so each
					// pair has to be read on its own when editing.
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(NamedElement.DomainClassId, typeof(NamedElementSerializer)));
					// The key here is taken from SafetyApplicationBase, while the serializer is
					// SafetyApplicationSerializer. The diagram near the end of the list has its
					// own separate entry, so the two are looked up independently of each other.
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(SafetyApplicationBase.DomainClassId, typeof(SafetyApplicationSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FunctionBlock.DomainClassId, typeof(FunctionBlockSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FunctionBlockPort.DomainClassId, typeof(FunctionBlockPortSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(InPort.DomainClassId, typeof(InPortSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(OutPort.DomainClassId, typeof(OutPortSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(Comment.DomainClassId, typeof(CommentSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(ParameterPort.DomainClassId, typeof(ParameterPortSerializer)));
					// Here, and in many later lines, the key comes from a type whose name ends in
					// Base, while the serializer name drops that suffix, as with FBAndBase and
					// FBAndSerializer. The key is whatever DomainClassId that Base type exposes.
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBAndBase.DomainClassId, typeof(FBAndSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(PortMappingBase.DomainClassId, typeof(PortMappingSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(Network.DomainClassId, typeof(NetworkSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBEstopBase.DomainClassId, typeof(FBEstopSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBMonBase.DomainClassId, typeof(FBMonSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBConnShutdownBase.DomainClassId, typeof(FBConnShutdownSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBDecoupleBase.DomainClassId, typeof(FBDecoupleSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBOpmodeBase.DomainClassId, typeof(FBOpmodeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBOrBase.DomainClassId, typeof(FBOrSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBEdmBase.DomainClassId, typeof(FBEdmSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBMutingBase.DomainClassId, typeof(FBMutingSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBRsBase.DomainClassId, typeof(FBRsSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBSrBase.DomainClassId, typeof(FBSrSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBTofBase.DomainClassId, typeof(FBTofSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBTonBase.DomainClassId, typeof(FBTonSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBTwohandBase.DomainClassId, typeof(FBTwohandSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(AliasPortBase.DomainClassId, typeof(AliasPortSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(TwinSAFEGroupAliasPortBase.DomainClassId, typeof(TwinSAFEGroupAliasPortSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBAddBase.DomainClassId, typeof(FBAddSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBCompareBase.DomainClassId, typeof(FBCompareSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBCounterBase.DomainClassId, typeof(FBCounterSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBDivBase.DomainClassId, typeof(FBDivSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBLimitBase.DomainClassId, typeof(FBLimitSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBMulBase.DomainClassId, typeof(FBMulSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBScalingBase.DomainClassId, typeof(FBScalingSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBSubBase.DomainClassId, typeof(FBSubSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBSpeedBase.DomainClassId, typeof(FBSpeedSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBCamMonitorBase.DomainClassId, typeof(FBCamMonitorSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBLoadSensingBase.DomainClassId, typeof(FBLoadSensingSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(LoadSensingTableRow.DomainClassId, typeof(LoadSensingTableRowSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(UserFunctionBlockBase.DomainClassId, typeof(UserFunctionBlockSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(MetaInPort.DomainClassId, typeof(MetaInPortSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(MetaOutPort.DomainClassId, typeof(MetaOutPortSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(MetaParameterPort.DomainClassId, typeof(MetaParameterPortSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(AnalogFunctionBlockBase.DomainClassId, typeof(AnalogFunctionBlockSerializer)));
					// In contrast, FunctionBlockBase keeps its full name in its serializer,
					// FunctionBlockBaseSerializer. The suffix pattern of the neighbouring entries
					// therefore does not hold here.
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FunctionBlockBase.DomainClassId, typeof(FunctionBlockBaseSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBViolationCNTBase.DomainClassId, typeof(FBViolationCNTSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBSLIBase.DomainClassId, typeof(FBSLISerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBEnvelopeBase.DomainClassId, typeof(FBEnvelopeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(Variable.DomainClassId, typeof(VariableSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(VariableUsages.DomainClassId, typeof(VariableUsagesSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(VariableUsage.DomainClassId, typeof(VariableUsageSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FbPortUsage.DomainClassId, typeof(FbPortUsageSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(AliasDeviceIoUsage.DomainClassId, typeof(AliasDeviceIoUsageSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FunctionBlockPortReference.DomainClassId, typeof(FunctionBlockPortReferenceSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(GroupPortUsage.DomainClassId, typeof(GroupPortUsageSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(GlobalVariableReference.DomainClassId, typeof(GlobalVariableReferenceSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FbPortGlobalVariableReference.DomainClassId, typeof(FbPortGlobalVariableReferenceSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(GroupPortGlobalVariableReference.DomainClassId, typeof(GroupPortGlobalVariableReferenceSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBXorBase.DomainClassId, typeof(FBXorSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBTon2Base.DomainClassId, typeof(FBTon2Serializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBSLI2Base.DomainClassId, typeof(FBSLI2Serializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBSLPBase.DomainClassId, typeof(FBSLPSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBSBTBase.DomainClassId, typeof(FBSBTSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBAdvPosMonBase.DomainClassId, typeof(FBAdvPosMonSerializer)));
					// From here on, the keys are types whose names join two class names, such as
					// SafetyApplicationHasComments. They are registered in exactly the same way as
					// the earlier entries, and their position in the list follows the order of
					// these Add calls.
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(SafetyApplicationHasComments.DomainClassId, typeof(SafetyApplicationHasCommentsSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(WiredLink.DomainClassId, typeof(WiredLinkSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FunctionBlockPortHasPortMappings.DomainClassId, typeof(FunctionBlockPortHasPortMappingsSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(SafetyApplicationHasNetworks.DomainClassId, typeof(SafetyApplicationHasNetworksSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(PortMappingHasAliasPorts.DomainClassId, typeof(PortMappingHasAliasPortsSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(SafetyApplicationHasTwinSAFEGroupAliasPort.DomainClassId, typeof(SafetyApplicationHasTwinSAFEGroupAliasPortSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(LoadSensingHasTable.DomainClassId, typeof(LoadSensingHasTableSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(CommentReferencesNetworks.DomainClassId, typeof(CommentReferencesNetworksSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(NetworkHasFunctionBlockBases.DomainClassId, typeof(NetworkHasFunctionBlockBasesSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FunctionBlockBaseHasInPorts.DomainClassId, typeof(FunctionBlockBaseHasInPortsSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FunctionBlockBaseHasOutPorts.DomainClassId, typeof(FunctionBlockBaseHasOutPortsSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FunctionBlockBaseHasParamPorts.DomainClassId, typeof(FunctionBlockBaseHasParamPortsSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(CommentReferencesFunctionBlockBases.DomainClassId, typeof(CommentReferencesFunctionBlockBasesSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FunctioBlockHasInPorts.DomainClassId, typeof(FunctioBlockHasInPortsSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FunctionBlockHasOutPorts.DomainClassId, typeof(FunctionBlockHasOutPortsSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FunctionBlockHasParamPorts.DomainClassId, typeof(FunctionBlockHasParamPortsSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(UserFunctionBlockHasInPorts.DomainClassId, typeof(UserFunctionBlockHasInPortsSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(UserFunctionBlockHasOutPorts.DomainClassId, typeof(UserFunctionBlockHasOutPortsSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(UserFunctionBlockHasParamPorts.DomainClassId, typeof(UserFunctionBlockHasParamPortsSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(NetworkHasFunctionBlocks.DomainClassId, typeof(NetworkHasFunctionBlocksSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(NetworkHasUserFunctionBlocks.DomainClassId, typeof(NetworkHasUserFunctionBlocksSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(SafetyApplicationHasVariables.DomainClassId, typeof(SafetyApplicationHasVariablesSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(VariableHasUsages.DomainClassId, typeof(VariableHasUsagesSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(VariableHasSourceUsages.DomainClassId, typeof(VariableHasSourceUsagesSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(VariableHasTargetUsages.DomainClassId, typeof(VariableHasTargetUsagesSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(VariableUsagesHasUsages.DomainClassId, typeof(VariableUsagesHasUsagesSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FbPortUsageReferencesFunctionBlockPort.DomainClassId, typeof(FbPortUsageReferencesFunctionBlockPortSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(GlobalReferenceLink.DomainClassId, typeof(GlobalReferenceLinkSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(LocalReferenceLink.DomainClassId, typeof(LocalReferenceLinkSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(GroupPortUsageReferencesTwinSAFEGroupAliasPort.DomainClassId, typeof(GroupPortUsageReferencesTwinSAFEGroupAliasPortSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FunctionBlockPortHasFbPortGlobalVariableReferences.DomainClassId, typeof(FunctionBlockPortHasFbPortGlobalVariableReferencesSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.DomainClassId, typeof(TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferencesSerializer)));
					// Entries from here to the end of the built-in list are keyed on shape, link,
					// connector and diagram types. All of them are found through the same single
					// directory as the entries above.
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(InPortShapeBase.DomainClassId, typeof(InPortShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(OutPortShapeBase.DomainClassId, typeof(OutPortShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(ComponentShape.DomainClassId, typeof(ComponentShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(CommentBoxShapeBase.DomainClassId, typeof(CommentBoxShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FunctionBlockShapeBase.DomainClassId, typeof(FunctionBlockShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBAndShapeBase.DomainClassId, typeof(FBAndShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FunctionBlockPortShapeBase.DomainClassId, typeof(FunctionBlockPortShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(ParamPortShapeBase.DomainClassId, typeof(ParamPortShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(NetworkSwimLaneBase.DomainClassId, typeof(NetworkSwimLaneSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBConnShutdownShapeBase.DomainClassId, typeof(FBConnShutdownShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBDecoupleShapeBase.DomainClassId, typeof(FBDecoupleShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBEdmShapeBase.DomainClassId, typeof(FBEdmShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBEstopShapeBase.DomainClassId, typeof(FBEstopShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBMonShapeBase.DomainClassId, typeof(FBMonShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBMutingShapeBase.DomainClassId, typeof(FBMutingShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBOpmodeShapeBase.DomainClassId, typeof(FBOpmodeShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBOrShapeBase.DomainClassId, typeof(FBOrShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBRsShapeBase.DomainClassId, typeof(FBRsShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBSrShapeBase.DomainClassId, typeof(FBSrShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBTofShapeBase.DomainClassId, typeof(FBTofShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBTonShapeBase.DomainClassId, typeof(FBTonShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBTwohandShapeBase.DomainClassId, typeof(FBTwohandShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBAddShapeBase.DomainClassId, typeof(FBAddShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBCompareShapeBase.DomainClassId, typeof(FBCompareShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBCounterShapeBase.DomainClassId, typeof(FBCounterShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBDivShapeBase.DomainClassId, typeof(FBDivShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBLimitShapeBase.DomainClassId, typeof(FBLimitShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBMulShapeBase.DomainClassId, typeof(FBMulShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBScalingShapeBase.DomainClassId, typeof(FBScalingShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBSubShapeBase.DomainClassId, typeof(FBSubShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBSpeedShapeBase.DomainClassId, typeof(FBSpeedShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBCamMonitorShapeBase.DomainClassId, typeof(FBCamMonitorShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBLoadSensingShapeBase.DomainClassId, typeof(FBLoadSensingShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(UserFunctionBlockShapeBase.DomainClassId, typeof(UserFunctionBlockShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(AnalogFunctionBlockShapeBase.DomainClassId, typeof(AnalogFunctionBlockShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FunctionBlockBaseShapeBase.DomainClassId, typeof(FunctionBlockBaseShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBViolationCNTShapeBase.DomainClassId, typeof(FBViolationCNTShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBSLIShapeBase.DomainClassId, typeof(FBSLIShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBEnvelopeShapeBase.DomainClassId, typeof(FBEnvelopeShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBXorShapeBase.DomainClassId, typeof(FBXorShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBTon2ShapeBase.DomainClassId, typeof(FBTon2ShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBSLI2ShapeBase.DomainClassId, typeof(FBSLI2ShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBSLPShapeBase.DomainClassId, typeof(FBSLPShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBSBTShapeBase.DomainClassId, typeof(FBSBTShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(FBAdvPosMonShapeBase.DomainClassId, typeof(FBAdvPosMonShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(AssociationLink.DomainClassId, typeof(AssociationLinkSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(CommentLink.DomainClassId, typeof(CommentLinkSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(WiredLinkConnectorBase.DomainClassId, typeof(WiredLinkConnectorSerializer)));
					// This is the 144th built-in entry, the last one counted by the capacity
					// figure given when the list is created.
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(SafetyApplicationLanguageDiagramBase.DomainClassId, typeof(SafetyApplicationLanguageDiagramSerializer)));
					// AddRange is skipped when there are no custom entries. This also keeps a null
					// collection from reaching AddRange, which throws ArgumentNullException on
					// null.
					if (customCount > 0)
					{
						// Custom entries are appended after all built-in ones and are not checked
						// against them. If a custom entry uses a domain class id that already
						// appears above, it is stored a second time rather than replacing the
						// first. For example, two custom entries, one of them repeating a built-in
						// id, give a Count of 146 with that id present twice.
						serializerTypes.AddRange(customEntries);
					}
				}
				// AsReadOnly wraps the cached list without copying it, so callers cannot add or
				// remove entries through the result. Each call returns a new wrapper, but every
				// wrapper views the same shared list.
				return serializerTypes.AsReadOnly();
			}
		}

		/// <summary>
		/// Gets a list of DomainXmlSerializerNamespaceEntries containing namespaces
		/// defined by this behavior.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public override ReadOnlyCollection<DomainXmlSerializerNamespaceEntry> AllNamespaces
		{
			// Builds the namespace list on first read and returns it read-only afterwards. It
			// follows the same lazy pattern as AllSerializers but offers no hook for a derived
			// behavior to add entries.
			get
			{
				// The field is null only before the first read. After that, the single-entry list
				// is reused by every instance.
				if (namespaceEntries == null)
				{
					// The list is created without a capacity because it only ever receives the one
					// entry added next.
					namespaceEntries = new List<DomainXmlSerializerNamespaceEntry>();

					// This ties DomainModelXmlNamespace to the
					// SafetyApplicationLanguageDomainModel type. The constant is the only
					// namespace string this behavior reports, so it is the value to change if that
					// namespace ever has to differ.
					namespaceEntries.Add(new DomainXmlSerializerNamespaceEntry(DomainModelXmlNamespace, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel)));
				}
				// This is the same kind of read-only wrapper as in AllSerializers: a fresh wrapper
				// on each call over one shared list.
				return namespaceEntries.AsReadOnly();
			}
		}

		#region Cache Declarations

		/// <summary>
		/// The field is static, so the serializer directory is shared by all instances of every
		/// class derived from this one. The first instance to read AllSerializers fixes the list's
		/// contents, including whatever its own CustomSerializerTypes returned. No code here resets
		/// or replaces the list afterwards.
		/// </summary>
		private static List<DomainXmlSerializerDirectoryEntry> serializerTypes;
		/// <summary>
		/// This is the static cache behind AllNamespaces. Like serializerTypes, it is filled once
		/// on first read and then shared by all instances.
		/// </summary>
		private static List<DomainXmlSerializerNamespaceEntry> namespaceEntries;

		#endregion
		#endregion
	}
	#endregion
}
