/*
 * Registers the safety application language with the Visual Studio modeling store and acts as its
 * factory for elements, links, diagrams and shapes. The store reads the type, property and role
 * lists returned here, then calls CreateElement or CreateElementLink, which look the requested
 * Type up in a static dictionary built on first use and switch on the index found. Construction
 * first passes the fixed model id to the base class, then sets up serialization for the same
 * store. The resource manager, both type-to-index maps and the copy and delete closure filters are
 * static caches, filled on first use and shared by every instance in the process.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.ComponentModel;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	// Shortcuts for Shapes Namespaces

	#region SafetyApplicationLanguageDomainModel domain-specific model
	/// <summary>
	/// DomainModel SafetyApplicationLanguageDomainModel
	/// Domain Specific Language for the creation of safety application code
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DependsOnDomainModel(typeof(global::Microsoft.VisualStudio.Modeling.CoreDomainModel))]
	[DependsOnDomainModel(typeof(global::Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel))]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	[DomainObjectId("31ce20f7-b1ee-4cda-a396-b5ca2209ee01")]
	public class SafetyApplicationLanguageDomainModel : DomainModel
	{
		#region Constructor, domain model Id
		
		/// <summary>
		/// SafetyApplicationLanguageDomainModel domain model Id.
		/// </summary>
		public static readonly System.Guid DomainModelId = new System.Guid(0x31ce20f7, 0xb1ee, 0x4cda, 0xa3, 0x96, 0xb5, 0xca, 0x22, 0x09, 0xee, 0x01);
		
		/// <summary>
		/// Initializes a new instance of <see cref="SafetyApplicationLanguageDomainModel"/>.
		/// </summary>
		/// <param name="store">Store in which to instantiate the model.</param>
		public SafetyApplicationLanguageDomainModel(Store store) : 
				base(store, DomainModelId)
		{
			// Runs only after the base constructor has finished with the store and DomainModelId,
			// so whatever the base sets up for this model is in place before serialization setup
			// starts. Each new domain model repeats this for its own store. The store goes on
			// exactly as the constructor received it, with no check here.
			this.InitializeSerialization(store);
		}

		/// <summary>
		/// Holds no state and adds nothing beyond the one call below, so the constructor's
		/// serialization setup is exactly what the helper does with the store.
		/// </summary>
		private void InitializeSerialization(Store store)
		{
			// The helper is reached through its static Instance member rather than built here, so
			// every domain model in the process hands its store to whatever object Instance
			// returns. The store is the only input passed.
			SafetyApplicationLanguageSerializationHelper.Instance.InitializeSerialization(store);
			
		}
		#endregion
		#region Domain model reflection
		
		#region Generated code
		/// <summary>
		/// Gets the list of generated DomainClasses.
		/// </summary>
		/// <returns>Returns an array of System.Type objects.</returns>
		protected sealed override System.Type[] GetGeneratedDomainModelTypes()
		{
			// Supplies the store with the model's classes in a fixed order: domain classes first,
			// then relationship classes, then the diagram, AssociationLink, CommentLink,
			// WiredLinkConnector, NetworkSwimLane and the shapes, and last the three rule types
			// that EnableDiagramRules and DisableDiagramRules switch. Being listed here does not
			// make a type creatable. NamedElement, FunctionBlock, FunctionBlockPort,
			// FunctionBlockBase, AnalogFunctionBlock, VariableUsage, GlobalVariableReference,
			// FunctionBlockShape and FunctionBlockBaseShape all appear here but have no entry in
			// createElementMap. The method is sealed; GetCustomDomainModelTypes below is the list
			// a subclass can override.
			return new System.Type[] {
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecouple),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmode),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBRs),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSr),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTof),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdd),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMul),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSub),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeed),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBViolationCNT),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEnvelope),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsage),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsage),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortGlobalVariableReference),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortGlobalVariableReference),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMon),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlockBases),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctioBlockHasInPorts),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasOutPorts),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasParamPorts),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsagesHasUsages),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AssociationLink),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentLink),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkSwimLane),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentBoxShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAndShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdownShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecoupleShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdmShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstopShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMonShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmodeShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOrShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBRsShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSrShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTofShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTonShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohandShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAddShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounterShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDivShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMulShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScalingShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSubShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeedShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensingShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBViolationCNTShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLIShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEnvelopeShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2Shape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2Shape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLPShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPortShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPortShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParamPortShape),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FixUpDiagram),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.DecoratorPropertyChanged),
					typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ConnectorRolePlayerChanged),
			};
		}
		#endregion
		#region Custom code
		/// <summary>
		/// Gets the list of custom DomainModel types.
		/// </summary>
		/// <returns>Returns an array of System.Type objects.</returns>
		protected override System.Type[] GetCustomDomainModelTypes()
		{
			// Collects the custom types in a List so that helper results of any length can be
			// appended before the single conversion to an array at the end. Nothing here removes
			// duplicates. A rule type returned by two helpers, or returned by a helper and also
			// added by an explicit Add below, appears twice in the result.
			System.Collections.Generic.List<System.Type> customTypes = new System.Collections.Generic.List<System.Type>();
			// Keeps whatever the base class contributes and puts it first. Without this call those
			// types would be missing from the returned array, and only this model's rules would
			// remain.
			customTypes.AddRange(base.GetCustomDomainModelTypes());
			// Each helper is a static method that returns a group of rule types, appended in the
			// order it returns them. The helper decides which rules a group holds, so adding a
			// rule to an existing group needs no change in this method. A helper that returns an
			// empty group adds nothing and does not disturb the order of the other entries.
			customTypes.AddRange(WiredLinkConnectorRulesHelper.GetCustomLinkRules());
			// Each AddRange appends after everything already in the list, so the final array keeps
			// exactly the order of these calls: base types, link rules, network rules, then the
			// groups that follow.
			customTypes.AddRange(NetworkRulesHelper.GetCustomNetworkRules());
			customTypes.AddRange(FunctionBlockRulesHelper.GetCustomFunctionBlockRules());
			customTypes.AddRange(FunctionBlockShapeRulesHelper.GetCustomFunctionBlockShapeRules());
			customTypes.AddRange(NetworkSwimLaneRulesHelper.GetCustomNetworkSwimLaneRules());
			customTypes.AddRange(CommentBoxShapeRulesHelper.GetCustomCommentBoxShapeRules());			
			customTypes.AddRange(ParamPortShapeRulesHelper.GetCustomParamPortShapeRules());			
			// Rules that no helper supplies are added one type at a time with typeof. A new
			// standalone rule therefore needs one more Add line. A rule class that is named
			// neither here nor in any helper's group is not part of the array this method returns.
			customTypes.Add((typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsageDeleteRule)));
			customTypes.Add((typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsageAddedRule)));
			// This helper group sits between the individual VariableUsage rules and the Variable
			// rules. Like the other groups, it is appended whole and in the helper's own order.
			customTypes.AddRange(LocalReferenceLinkPathChangeRulesHelper.GetLocalReferenceLinkPathChangeRules());
			customTypes.Add((typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.VariableNameChangedRule)));
			customTypes.Add((typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.VariableAddedRule)));
			customTypes.Add((typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.InPortActivationRule)));
			// The enable and disable rules for FBCamMonitor parameter ports are two separate
			// types, each added on its own line. Removing either line drops only that one type
			// from the result and leaves its partner registered.
			customTypes.Add((typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.EnableFBCamMonitorParameterPortsRule)));
			customTypes.Add((typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.DisableFBCamMonitorParameterPortsRule)));
			customTypes.Add((typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortPortDataTypeChangedRule)));
			customTypes.Add((typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsagePortDataTypeChangedRule)));
			customTypes.Add((typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortOnlineValueChangedRule)));
			customTypes.Add((typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsageOnlineValueChangedRule)));
			customTypes.Add((typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortOnlineValueChangeRule)));
			// Last explicit entry. Anything added after it lands at the end of the array, after
			// every helper group and individual rule above.
			customTypes.Add((typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.DisableParameterPortsRule)));
			
			
			// ToArray copies the list, so the caller gets an array the local list can no longer
			// change. Example: with an empty base list and each of the eight helpers returning two
			// types, the array holds 16 + 13 = 29 types. Helper and individual entries stay
			// interleaved exactly as the calls above appear.
			return customTypes.ToArray();
		}
		#endregion
		#region Generated code
		/// <summary>
		/// Gets the list of generated extended propertyInfos.
		/// </summary>
		/// <returns>Returns an array of DomainMemberInfo objects.</returns>
		protected sealed override DomainMemberInfo[] GetGeneratedDomainProperties()
		{
			// Each entry ties one domain property to its owning class, its name string, its
			// property id and the nested handler type used to get and set it. A name shared by
			// several classes, such as Name, MapState, Notes or OnlineValue, is still a separate
			// entry because the owner and id differ. For types with a ...Base partner, such as
			// FBAnd, PortMapping, AliasPort and most function block types, the id is named through
			// the Base class and the handler through the derived class. Name strings stand exactly
			// as declared, including lower-case ones like xmlid, sdsId and isInRun.
			return new DomainMemberInfo[] {
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement), "Name", NamedElement.NameDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement.NamePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "MapState", SafetyApplication.MapStateDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.MapStatePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "MapDiag", SafetyApplication.MapDiagDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.MapDiagPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "GroupOrderId", SafetyApplication.GroupOrderIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.GroupOrderIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "IsInOnlineDataView", SafetyApplication.IsInOnlineDataViewDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.IsInOnlineDataViewPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "PassificationAllowed", SafetyApplication.PassificationAllowedDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.PassificationAllowedPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "TemporaryDeactivationAllowed", SafetyApplication.TemporaryDeactivationAllowedDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.TemporaryDeactivationAllowedPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "PermamentDeactivationAllowed", SafetyApplication.PermamentDeactivationAllowedDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.PermamentDeactivationAllowedPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "TimeoutPassificationAllowed", SafetyApplication.TimeoutPassificationAllowedDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.TimeoutPassificationAllowedPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "FilesCrcsMismatch", SafetyApplication.FilesCrcsMismatchDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.FilesCrcsMismatchPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "xmlid", SafetyApplication.xmlidDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.xmlidPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "AnalogFBOutputReplacementValues", SafetyApplication.AnalogFBOutputReplacementValuesDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.AnalogFBOutputReplacementValuesPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "VerifyAnalogFBInputsIfStart", SafetyApplication.VerifyAnalogFBInputsIfStartDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.VerifyAnalogFBInputsIfStartPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "LoadedDslVersion", SafetyApplication.LoadedDslVersionDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.LoadedDslVersionPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "LatestDslVersion", SafetyApplication.LatestDslVersionDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.LatestDslVersionPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "GroupState", SafetyApplication.GroupStateDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.GroupStatePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "GroupStateMessage", SafetyApplication.GroupStateMessageDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.GroupStateMessagePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "GroupStateMessageBackColor", SafetyApplication.GroupStateMessageBackColorDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.GroupStateMessageBackColorPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "GroupStateMessageForeColor", SafetyApplication.GroupStateMessageForeColorDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.GroupStateMessageForeColorPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "OnlineValueGroupPorts", SafetyApplication.OnlineValueGroupPortsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.OnlineValueGroupPortsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "Notes", SafetyApplication.NotesDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.NotesPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "UserFbId", SafetyApplication.UserFbIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.UserFbIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "UserFbIconBackgroundColor", SafetyApplication.UserFbIconBackgroundColorDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.UserFbIconBackgroundColorPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "Crc", SafetyApplication.CrcDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.CrcPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "LibraryName", SafetyApplication.LibraryNameDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.LibraryNamePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), "LibraryVersion", SafetyApplication.LibraryVersionDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.LibraryVersionPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock), "MapState", FunctionBlock.MapStateDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.MapStatePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock), "MapDiag", FunctionBlock.MapDiagDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.MapDiagPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock), "xmlid", FunctionBlock.xmlidDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.xmlidPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock), "FunctionName", FunctionBlock.FunctionNameDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNamePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "PortName", FunctionBlockPort.PortNameDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.PortNamePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "AssignedVariable", FunctionBlockPort.AssignedVariableDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.AssignedVariablePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "PortNum", FunctionBlockPort.PortNumDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.PortNumPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "ObjectIndex", FunctionBlockPort.ObjectIndexDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.ObjectIndexPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "VarId", FunctionBlockPort.VarIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.VarIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "Filter", FunctionBlockPort.FilterDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.FilterPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "PortDataType", FunctionBlockPort.PortDataTypeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.PortDataTypePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "ShowAlwaysOnlineValue", FunctionBlockPort.ShowAlwaysOnlineValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.ShowAlwaysOnlineValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "PortImage", FunctionBlockPort.PortImageDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.PortImagePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "LocalReferenceLinkPath", FunctionBlockPort.LocalReferenceLinkPathDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.LocalReferenceLinkPathPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "OnlineValue", FunctionBlockPort.OnlineValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.OnlineValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "AssignedVariablePreVariable", FunctionBlockPort.AssignedVariablePreVariableDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.AssignedVariablePreVariablePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "Notes", FunctionBlockPort.NotesDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.NotesPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "ErrorText", FunctionBlockPort.ErrorTextDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.ErrorTextPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "WarningText", FunctionBlockPort.WarningTextDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.WarningTextPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "HasErrorText", FunctionBlockPort.HasErrorTextDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.HasErrorTextPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort), "HasWarningText", FunctionBlockPort.HasWarningTextDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.HasWarningTextPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort), "ChannelInterface", InPort.ChannelInterfaceDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.ChannelInterfacePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort), "DiscrepancyTime", InPort.DiscrepancyTimeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.DiscrepancyTimePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort), "Deactivate1", InPort.Deactivate1DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.Deactivate1PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort), "Deactivate2", InPort.Deactivate2DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.Deactivate2PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort), "InValue", InPort.InValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.InValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort), "Line", InPort.LineDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.LinePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort), "TwoChannelMode", InPort.TwoChannelModeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.TwoChannelModePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort), "Negation", InPort.NegationDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.NegationPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort), "MaxDeviation", InPort.MaxDeviationDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.MaxDeviationPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort), "ResetTime", InPort.ResetTimeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.ResetTimePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort), "OutValue", OutPort.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort), "OutCircuit", OutPort.OutCircuitDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.OutCircuitPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort), "ReplacementValue", OutPort.ReplacementValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.ReplacementValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort), "ReplacementValueGroupNotInRun", OutPort.ReplacementValueGroupNotInRunDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.ReplacementValueGroupNotInRunPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment), "Text", Comment.TextDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment.TextPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment), "CurrentNetworkOrderId", Comment.CurrentNetworkOrderIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment.CurrentNetworkOrderIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort), "Timing", ParameterPort.TimingDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.TimingPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort), "IsIcon", ParameterPort.IsIconDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.IsIconPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort), "Table", ParameterPort.TableDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.TablePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort), "Checkbox", ParameterPort.CheckboxDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.CheckboxPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort), "UserFbPortName", ParameterPort.UserFbPortNameDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.UserFbPortNamePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort), "UseInUserFb", ParameterPort.UseInUserFbDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.UseInUserFbPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort), "IsPortNameEmpty", ParameterPort.IsPortNameEmptyDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.IsPortNameEmptyPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd), "NumberOfInputs", FBAndBase.NumberOfInputsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd.NumberOfInputsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd), "OutValue", FBAndBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping), "Direction", PortMappingBase.DirectionDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping.DirectionPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping), "DataType", PortMappingBase.DataTypeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping.DataTypePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network), "NetworkName", Network.NetworkNameDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network.NetworkNamePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network), "IntId", Network.IntIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network.IntIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network), "NetworkOrderId", Network.NetworkOrderIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network.NetworkOrderIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network), "Notes", Network.NotesDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network.NotesPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop), "NumberOfInputs", FBEstopBase.NumberOfInputsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop.NumberOfInputsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop), "SafeInputsAfterDiscError", FBEstopBase.SafeInputsAfterDiscErrorDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop.SafeInputsAfterDiscErrorPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop), "OutValue", FBEstopBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon), "NumberOfInputs", FBMonBase.NumberOfInputsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon.NumberOfInputsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon), "SafeInputsAfterDiscError", FBMonBase.SafeInputsAfterDiscErrorDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon.SafeInputsAfterDiscErrorPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon), "ManualFunctionTest", FBMonBase.ManualFunctionTestDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon.ManualFunctionTestPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon), "OutValue", FBMonBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown), "NumberOfInputs", FBConnShutdownBase.NumberOfInputsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown.NumberOfInputsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown), "OutValue", FBConnShutdownBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecouple), "NumberOfInputs", FBDecoupleBase.NumberOfInputsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecouple.NumberOfInputsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmode), "NumberOfInputs", FBOpmodeBase.NumberOfInputsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmode.NumberOfInputsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr), "NumberOfInputs", FBOrBase.NumberOfInputsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr.NumberOfInputsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr), "OutValue", FBOrBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm), "NumberOfInputs", FBEdmBase.NumberOfInputsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm.NumberOfInputsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm), "OutValue", FBEdmBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting), "NumberOfInputs", FBMutingBase.NumberOfInputsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting.NumberOfInputsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting), "SequentialInputs", FBMutingBase.SequentialInputsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting.SequentialInputsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting), "OutValue", FBMutingBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting), "BackwardsMode", FBMutingBase.BackwardsModeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting.BackwardsModePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting), "OSSDCheckOptional", FBMutingBase.OSSDCheckOptionalDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting.OSSDCheckOptionalPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBRs), "NumberOfInputs", FBRsBase.NumberOfInputsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBRs.NumberOfInputsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBRs), "OutValue", FBRsBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBRs.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSr), "NumberOfInputs", FBSrBase.NumberOfInputsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSr.NumberOfInputsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSr), "OutValue", FBSrBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSr.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTof), "NumberOfInputs", FBTofBase.NumberOfInputsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTof.NumberOfInputsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTof), "OutValue", FBTofBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTof.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon), "NumberOfInputs", FBTonBase.NumberOfInputsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon.NumberOfInputsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon), "OutValue", FBTonBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand), "NumberOfInputs", FBTwohandBase.NumberOfInputsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand.NumberOfInputsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand), "OutValue", FBTwohandBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort), "sdsId", AliasPortBase.sdsIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort.sdsIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort), "channelId", AliasPortBase.channelIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort.channelIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort), "HintSdsFile", AliasPortBase.HintSdsFileDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort.HintSdsFilePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort), "ChannelName", AliasPortBase.ChannelNameDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort.ChannelNamePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort), "FunctionId", AliasPortBase.FunctionIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort.FunctionIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort), "sdsId", TwinSAFEGroupAliasPortBase.sdsIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort.sdsIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort), "channelId", TwinSAFEGroupAliasPortBase.channelIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort.channelIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort), "Type", TwinSAFEGroupAliasPortBase.TypeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort.TypePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort), "HintSdsFile", TwinSAFEGroupAliasPortBase.HintSdsFileDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort.HintSdsFilePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort), "IsInput", TwinSAFEGroupAliasPortBase.IsInputDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort.IsInputPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort), "FunctionId", TwinSAFEGroupAliasPortBase.FunctionIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort.FunctionIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort), "Notes", TwinSAFEGroupAliasPortBase.NotesDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort.NotesPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdd), "OutValue", FBAddBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdd.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare), "OutValue", FBCompareBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare), "CompareMode", FBCompareBase.CompareModeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare.CompareModePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare), "CompareMode_1oo2", FBCompareBase.CompareMode_1oo2DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare.CompareMode_1oo2PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare), "CompareMode_2oo3", FBCompareBase.CompareMode_2oo3DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare.CompareMode_2oo3PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare), "CompareMode_3oo5", FBCompareBase.CompareMode_3oo5DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare.CompareMode_3oo5PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter), "OutValue_01", FBCounterBase.OutValue_01DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter.OutValue_01PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter), "OutValue_23", FBCounterBase.OutValue_23DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter.OutValue_23PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter), "OutValue_45", FBCounterBase.OutValue_45DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter.OutValue_45PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv), "OutValue", FBDivBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv), "DivisionRounding", FBDivBase.DivisionRoundingDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv.DivisionRoundingPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv), "DivisionRounding_Floor", FBDivBase.DivisionRounding_FloorDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv.DivisionRounding_FloorPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv), "DivisionRounding_Ceil", FBDivBase.DivisionRounding_CeilDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv.DivisionRounding_CeilPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv), "DivisionRounding_Round", FBDivBase.DivisionRounding_RoundDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv.DivisionRounding_RoundPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit), "OutValue_01", FBLimitBase.OutValue_01DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit.OutValue_01PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit), "OutValue_23", FBLimitBase.OutValue_23DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit.OutValue_23PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit), "OutValue_45", FBLimitBase.OutValue_45DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit.OutValue_45PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMul), "OutValue", FBMulBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMul.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling), "OutValue", FBScalingBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling), "DivisionRounding", FBScalingBase.DivisionRoundingDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling.DivisionRoundingPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling), "DivisionRounding_Floor", FBScalingBase.DivisionRounding_FloorDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling.DivisionRounding_FloorPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling), "DivisionRounding_Ceil", FBScalingBase.DivisionRounding_CeilDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling.DivisionRounding_CeilPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling), "DivisionRounding_Round", FBScalingBase.DivisionRounding_RoundDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling.DivisionRounding_RoundPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling), "MultiplicationFirst", FBScalingBase.MultiplicationFirstDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling.MultiplicationFirstPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSub), "OutValue", FBSubBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSub.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeed), "OutValue", FBSpeedBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeed.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeed), "Overflow", FBSpeedBase.OverflowDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeed.OverflowPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor), "StopDetectionTime", FBCamMonitorBase.StopDetectionTimeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor.StopDetectionTimePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor), "AllowedPositionJitter", FBCamMonitorBase.AllowedPositionJitterDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor.AllowedPositionJitterPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor), "OperationMode", FBCamMonitorBase.OperationModeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor.OperationModePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor), "ExcentricMode", FBCamMonitorBase.ExcentricModeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor.ExcentricModePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor), "PendulumMode", FBCamMonitorBase.PendulumModeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor.PendulumModePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor), "PressStartDelayTime", FBCamMonitorBase.PressStartDelayTimeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor.PressStartDelayTimePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor), "MoveDetectionTime", FBCamMonitorBase.MoveDetectionTimeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor.MoveDetectionTimePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor), "MinPositionChange", FBCamMonitorBase.MinPositionChangeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor.MinPositionChangePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing), "Outside", FBLoadSensingBase.OutsideDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing.OutsidePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow), "Index", LoadSensingTableRow.IndexDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.IndexPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow), "X", LoadSensingTableRow.XDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.XPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow), "Y1", LoadSensingTableRow.Y1DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.Y1PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow), "Y2", LoadSensingTableRow.Y2DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.Y2PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow), "WY1", LoadSensingTableRow.WY1DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.WY1PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow), "WY2", LoadSensingTableRow.WY2DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.WY2PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock), "UserFunctionName", UserFunctionBlockBase.UserFunctionNameDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock.UserFunctionNamePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock), "SchematicGuid", UserFunctionBlockBase.SchematicGuidDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock.SchematicGuidPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock), "LibraryGuid", UserFunctionBlockBase.LibraryGuidDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock.LibraryGuidPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock), "UfbDefCrc", UserFunctionBlockBase.UfbDefCrcDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock.UfbDefCrcPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock), "LibraryName", UserFunctionBlockBase.LibraryNameDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock.LibraryNamePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock), "LibraryVersion", UserFunctionBlockBase.LibraryVersionDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock.LibraryVersionPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock), "LibraryDebug", UserFunctionBlockBase.LibraryDebugDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock.LibraryDebugPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock), "IsFromLibrary", UserFunctionBlockBase.IsFromLibraryDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock.IsFromLibraryPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock), "LibraryCompany", UserFunctionBlockBase.LibraryCompanyDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock.LibraryCompanyPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort), "SchematicVarId", MetaInPort.SchematicVarIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort.SchematicVarIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort), "SchematicVarId", MetaOutPort.SchematicVarIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort.SchematicVarIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort), "SchematicPortId", MetaParameterPort.SchematicPortIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort.SchematicPortIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort), "SchematicFunctionblockId", MetaParameterPort.SchematicFunctionblockIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort.SchematicFunctionblockIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase), "InstanceName", FunctionBlockBase.InstanceNameDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNamePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase), "IsOnline", FunctionBlockBase.IsOnlineDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.IsOnlinePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase), "DisplayOrderOfExecution", FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase), "OrderOfExecutionSize", FunctionBlockBase.OrderOfExecutionSizeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionSizePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase), "OrderOfExecution", FunctionBlockBase.OrderOfExecutionDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase), "Notes", FunctionBlockBase.NotesDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.NotesPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase), "isInRun", FunctionBlockBase.isInRunDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInRunPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase), "isInError", FunctionBlockBase.isInErrorDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInErrorPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase), "isInSafe", FunctionBlockBase.isInSafeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInSafePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase), "isInStart", FunctionBlockBase.isInStartDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInStartPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase), "state", FunctionBlockBase.stateDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.statePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBViolationCNT), "OutValue", FBViolationCNTBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBViolationCNT.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI), "OutValue", FBSLIBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEnvelope), "OutValue", FBEnvelopeBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEnvelope.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable), "Name", Variable.NameDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable.NamePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable), "OnlineValue", Variable.OnlineValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable.OnlineValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable), "DataType", Variable.DataTypeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable.DataTypePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable), "Comment", Variable.CommentDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable.CommentPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable), "IsLocal", Variable.IsLocalDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable.IsLocalPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage), "DisplayName", VariableUsage.DisplayNameDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage.DisplayNamePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage), "OnlineValue", VariableUsage.OnlineValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage.OnlineValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage), "DataType", VariableUsage.DataTypeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage.DataTypePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage), "sdsId", AliasDeviceIoUsage.sdsIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage.sdsIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage), "channelId", AliasDeviceIoUsage.channelIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage.channelIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage), "FunctionId", AliasDeviceIoUsage.FunctionIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage.FunctionIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference), "PortId", FunctionBlockPortReference.PortIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference.PortIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference), "LastKnownPath", FunctionBlockPortReference.LastKnownPathDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference.LastKnownPathPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference), "DisplayName", FunctionBlockPortReference.DisplayNameDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference.DisplayNamePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference), "VariableId", GlobalVariableReference.VariableIdDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference.VariableIdPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference), "LastKnownPath", GlobalVariableReference.LastKnownPathDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference.LastKnownPathPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference), "DisplayName", GlobalVariableReference.DisplayNameDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference.DisplayNamePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor), "OutValue_01", FBXorBase.OutValue_01DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor.OutValue_01PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor), "OutValue_23", FBXorBase.OutValue_23DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor.OutValue_23PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor), "OutValue_45", FBXorBase.OutValue_45DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor.OutValue_45PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor), "OutValue_67", FBXorBase.OutValue_67DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor.OutValue_67PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor), "OutValue_89", FBXorBase.OutValue_89DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor.OutValue_89PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor), "OutValue_1011", FBXorBase.OutValue_1011DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor.OutValue_1011PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor), "OutValue_1213", FBXorBase.OutValue_1213DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor.OutValue_1213PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor), "OutValue_1415", FBXorBase.OutValue_1415DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor.OutValue_1415PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2), "NumberOfInputs", FBTon2Base.NumberOfInputsDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2.NumberOfInputsPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2), "OutValue", FBTon2Base.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2), "StartsWithRemainingTime", FBTon2Base.StartsWithRemainingTimeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2.StartsWithRemainingTimePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2), "OverflowAllowed", FBSLI2Base.OverflowAllowedDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2.OverflowAllowedPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2), "ExceededSupport", FBSLI2Base.ExceededSupportDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2.ExceededSupportPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2), "OutValue_01", FBSLI2Base.OutValue_01DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2.OutValue_01PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2), "OutValue_23", FBSLI2Base.OutValue_23DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2.OutValue_23PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2), "OutValue_45", FBSLI2Base.OutValue_45DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2.OutValue_45PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP), "OperationMode", FBSLPBase.OperationModeDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP.OperationModePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP), "OutValue_01", FBSLPBase.OutValue_01DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP.OutValue_01PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP), "OutValue_23", FBSLPBase.OutValue_23DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP.OutValue_23PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP), "OutValue_45", FBSLPBase.OutValue_45DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP.OutValue_45PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP), "ScalingFactorNominator", FBSLPBase.ScalingFactorNominatorDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP.ScalingFactorNominatorPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP), "ScalingFactorDenominator", FBSLPBase.ScalingFactorDenominatorDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP.ScalingFactorDenominatorPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP), "ScalingUnit", FBSLPBase.ScalingUnitDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP.ScalingUnitPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP), "EncoderMask", FBSLPBase.EncoderMaskDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP.EncoderMaskPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP), "EncoderSubMask", FBSLPBase.EncoderSubMaskDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP.EncoderSubMaskPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT), "BrakeTestInterval", FBSBTBase.BrakeTestIntervalDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT.BrakeTestIntervalPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT), "MaxPositionDeviation", FBSBTBase.MaxPositionDeviationDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT.MaxPositionDeviationPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT), "MinDuration", FBSBTBase.MinDurationDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT.MinDurationPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT), "MaxDuration", FBSBTBase.MaxDurationDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT.MaxDurationPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT), "OutValue_01", FBSBTBase.OutValue_01DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT.OutValue_01PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT), "OutValue_23", FBSBTBase.OutValue_23DomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT.OutValue_23PropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMon), "OutValue", FBAdvPosMonBase.OutValueDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMon.OutValuePropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMon), "ChannelFeedback", FBAdvPosMonBase.ChannelFeedbackDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMon.ChannelFeedbackPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector), "Color", WiredLinkConnectorBase.ColorDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector.ColorPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector), "Thickness", WiredLinkConnectorBase.ThicknessDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector.ThicknessPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector), "ExpandedManuallyRouted", WiredLinkConnectorBase.ExpandedManuallyRoutedDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector.ExpandedManuallyRoutedPropertyHandler)),
					new DomainMemberInfo(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentBoxShape), "Alignment", CommentBoxShapeBase.AlignmentDomainPropertyId, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentBoxShape.AlignmentPropertyHandler)),
			};
		}
		
		#endregion

		#region Generated code
		/// <summary>
		/// Gets the list of generated domain relationships.
		/// </summary>
		/// <returns>Returns array of DomainRolePlayerInfo objects.</returns>
		protected sealed override DomainRolePlayerInfo[] GetGeneratedDomainRoles()
		{
			// Returns two entries per relationship, one for each end, each naming the
			// relationship, the role's name and its role id. The first entry of each pair is the
			// role listed first, e.g. SafetyApplication before Comment, or SourceFunctionBlockPort
			// before TargetFunctionBlockPort. All 32 relationships follow the order they have in
			// GetGeneratedDomainModelTypes, giving 64 entries. VariableHasUsages and the three
			// FunctionBlockBaseHas...Ports relationships have roles here but no entry in
			// createElementLinkMap, so CreateElementLink rejects them.
			return new DomainRolePlayerInfo[] {
				new DomainRolePlayerInfo(typeof(SafetyApplicationHasComments), "SafetyApplication", SafetyApplicationHasComments.SafetyApplicationDomainRoleId),
				new DomainRolePlayerInfo(typeof(SafetyApplicationHasComments), "Comment", SafetyApplicationHasComments.CommentDomainRoleId),
				new DomainRolePlayerInfo(typeof(WiredLink), "SourceFunctionBlockPort", WiredLink.SourceFunctionBlockPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(WiredLink), "TargetFunctionBlockPort", WiredLink.TargetFunctionBlockPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(FunctionBlockPortHasPortMappings), "FunctionBlockPort", FunctionBlockPortHasPortMappings.FunctionBlockPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(FunctionBlockPortHasPortMappings), "PortMapping", FunctionBlockPortHasPortMappings.PortMappingDomainRoleId),
				new DomainRolePlayerInfo(typeof(SafetyApplicationHasNetworks), "SafetyApplication", SafetyApplicationHasNetworks.SafetyApplicationDomainRoleId),
				new DomainRolePlayerInfo(typeof(SafetyApplicationHasNetworks), "Network", SafetyApplicationHasNetworks.NetworkDomainRoleId),
				new DomainRolePlayerInfo(typeof(PortMappingHasAliasPorts), "PortMapping", PortMappingHasAliasPorts.PortMappingDomainRoleId),
				new DomainRolePlayerInfo(typeof(PortMappingHasAliasPorts), "AliasPort", PortMappingHasAliasPorts.AliasPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(SafetyApplicationHasTwinSAFEGroupAliasPort), "SafetyApplication", SafetyApplicationHasTwinSAFEGroupAliasPort.SafetyApplicationDomainRoleId),
				new DomainRolePlayerInfo(typeof(SafetyApplicationHasTwinSAFEGroupAliasPort), "TwinSAFEGroupAliasPort", SafetyApplicationHasTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(LoadSensingHasTable), "FBLoadSensing", LoadSensingHasTable.FBLoadSensingDomainRoleId),
				new DomainRolePlayerInfo(typeof(LoadSensingHasTable), "LoadSensingTableRow", LoadSensingHasTable.LoadSensingTableRowDomainRoleId),
				new DomainRolePlayerInfo(typeof(CommentReferencesNetworks), "Comment", CommentReferencesNetworks.CommentDomainRoleId),
				new DomainRolePlayerInfo(typeof(CommentReferencesNetworks), "Network", CommentReferencesNetworks.NetworkDomainRoleId),
				new DomainRolePlayerInfo(typeof(NetworkHasFunctionBlockBases), "Network", NetworkHasFunctionBlockBases.NetworkDomainRoleId),
				new DomainRolePlayerInfo(typeof(NetworkHasFunctionBlockBases), "FunctionBlockBase", NetworkHasFunctionBlockBases.FunctionBlockBaseDomainRoleId),
				new DomainRolePlayerInfo(typeof(FunctionBlockBaseHasInPorts), "FunctionBlockBase", FunctionBlockBaseHasInPorts.FunctionBlockBaseDomainRoleId),
				new DomainRolePlayerInfo(typeof(FunctionBlockBaseHasInPorts), "InPort", FunctionBlockBaseHasInPorts.InPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(FunctionBlockBaseHasOutPorts), "FunctionBlockBase", FunctionBlockBaseHasOutPorts.FunctionBlockBaseDomainRoleId),
				new DomainRolePlayerInfo(typeof(FunctionBlockBaseHasOutPorts), "OutPort", FunctionBlockBaseHasOutPorts.OutPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(FunctionBlockBaseHasParamPorts), "FunctionBlockBase", FunctionBlockBaseHasParamPorts.FunctionBlockBaseDomainRoleId),
				new DomainRolePlayerInfo(typeof(FunctionBlockBaseHasParamPorts), "ParameterPort", FunctionBlockBaseHasParamPorts.ParameterPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(CommentReferencesFunctionBlockBases), "Comment", CommentReferencesFunctionBlockBases.CommentDomainRoleId),
				new DomainRolePlayerInfo(typeof(CommentReferencesFunctionBlockBases), "FunctionBlockBase", CommentReferencesFunctionBlockBases.FunctionBlockBaseDomainRoleId),
				new DomainRolePlayerInfo(typeof(FunctioBlockHasInPorts), "FunctionBlock", FunctioBlockHasInPorts.FunctionBlockDomainRoleId),
				new DomainRolePlayerInfo(typeof(FunctioBlockHasInPorts), "InPort", FunctioBlockHasInPorts.InPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(FunctionBlockHasOutPorts), "FunctionBlock", FunctionBlockHasOutPorts.FunctionBlockDomainRoleId),
				new DomainRolePlayerInfo(typeof(FunctionBlockHasOutPorts), "OutPort", FunctionBlockHasOutPorts.OutPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(FunctionBlockHasParamPorts), "FunctionBlock", FunctionBlockHasParamPorts.FunctionBlockDomainRoleId),
				new DomainRolePlayerInfo(typeof(FunctionBlockHasParamPorts), "ParameterPort", FunctionBlockHasParamPorts.ParameterPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(UserFunctionBlockHasInPorts), "UserFunctionBlock", UserFunctionBlockHasInPorts.UserFunctionBlockDomainRoleId),
				new DomainRolePlayerInfo(typeof(UserFunctionBlockHasInPorts), "InPort", UserFunctionBlockHasInPorts.InPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(UserFunctionBlockHasOutPorts), "UserFunctionBlock", UserFunctionBlockHasOutPorts.UserFunctionBlockDomainRoleId),
				new DomainRolePlayerInfo(typeof(UserFunctionBlockHasOutPorts), "OutPort", UserFunctionBlockHasOutPorts.OutPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(UserFunctionBlockHasParamPorts), "UserFunctionBlock", UserFunctionBlockHasParamPorts.UserFunctionBlockDomainRoleId),
				new DomainRolePlayerInfo(typeof(UserFunctionBlockHasParamPorts), "ParameterPort", UserFunctionBlockHasParamPorts.ParameterPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(NetworkHasFunctionBlocks), "Network", NetworkHasFunctionBlocks.NetworkDomainRoleId),
				new DomainRolePlayerInfo(typeof(NetworkHasFunctionBlocks), "FunctionBlock", NetworkHasFunctionBlocks.FunctionBlockDomainRoleId),
				new DomainRolePlayerInfo(typeof(NetworkHasUserFunctionBlocks), "Network", NetworkHasUserFunctionBlocks.NetworkDomainRoleId),
				new DomainRolePlayerInfo(typeof(NetworkHasUserFunctionBlocks), "UserFunctionBlock", NetworkHasUserFunctionBlocks.UserFunctionBlockDomainRoleId),
				new DomainRolePlayerInfo(typeof(SafetyApplicationHasVariables), "SafetyApplication", SafetyApplicationHasVariables.SafetyApplicationDomainRoleId),
				new DomainRolePlayerInfo(typeof(SafetyApplicationHasVariables), "Variable", SafetyApplicationHasVariables.VariableDomainRoleId),
				new DomainRolePlayerInfo(typeof(VariableHasUsages), "Variable", VariableHasUsages.VariableDomainRoleId),
				new DomainRolePlayerInfo(typeof(VariableHasUsages), "VariableUsages", VariableHasUsages.VariableUsagesDomainRoleId),
				new DomainRolePlayerInfo(typeof(VariableHasSourceUsages), "Variable", VariableHasSourceUsages.VariableDomainRoleId),
				new DomainRolePlayerInfo(typeof(VariableHasSourceUsages), "VariableUsages", VariableHasSourceUsages.VariableUsagesDomainRoleId),
				new DomainRolePlayerInfo(typeof(VariableHasTargetUsages), "Variable", VariableHasTargetUsages.VariableDomainRoleId),
				new DomainRolePlayerInfo(typeof(VariableHasTargetUsages), "VariableUsages", VariableHasTargetUsages.VariableUsagesDomainRoleId),
				new DomainRolePlayerInfo(typeof(VariableUsagesHasUsages), "VariableUsages", VariableUsagesHasUsages.VariableUsagesDomainRoleId),
				new DomainRolePlayerInfo(typeof(VariableUsagesHasUsages), "VariableUsage", VariableUsagesHasUsages.VariableUsageDomainRoleId),
				new DomainRolePlayerInfo(typeof(FbPortUsageReferencesFunctionBlockPort), "FbPortUsage", FbPortUsageReferencesFunctionBlockPort.FbPortUsageDomainRoleId),
				new DomainRolePlayerInfo(typeof(FbPortUsageReferencesFunctionBlockPort), "FunctionBlockPort", FbPortUsageReferencesFunctionBlockPort.FunctionBlockPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(GlobalReferenceLink), "FunctionBlockPort", GlobalReferenceLink.FunctionBlockPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(GlobalReferenceLink), "FunctionBlockPortReference", GlobalReferenceLink.FunctionBlockPortReferenceDomainRoleId),
				new DomainRolePlayerInfo(typeof(LocalReferenceLink), "SourceFunctionBlockPort", LocalReferenceLink.SourceFunctionBlockPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(LocalReferenceLink), "TargetFunctionBlockPort", LocalReferenceLink.TargetFunctionBlockPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(GroupPortUsageReferencesTwinSAFEGroupAliasPort), "GroupPortUsage", GroupPortUsageReferencesTwinSAFEGroupAliasPort.GroupPortUsageDomainRoleId),
				new DomainRolePlayerInfo(typeof(GroupPortUsageReferencesTwinSAFEGroupAliasPort), "TwinSAFEGroupAliasPort", GroupPortUsageReferencesTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(FunctionBlockPortHasFbPortGlobalVariableReferences), "FunctionBlockPort", FunctionBlockPortHasFbPortGlobalVariableReferences.FunctionBlockPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(FunctionBlockPortHasFbPortGlobalVariableReferences), "FbPortGlobalVariableReference", FunctionBlockPortHasFbPortGlobalVariableReferences.FbPortGlobalVariableReferenceDomainRoleId),
				new DomainRolePlayerInfo(typeof(TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences), "TwinSAFEGroupAliasPort", TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.TwinSAFEGroupAliasPortDomainRoleId),
				new DomainRolePlayerInfo(typeof(TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences), "GroupPortGlobalVariableReference", TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.GroupPortGlobalVariableReferenceDomainRoleId),
			};
		}
		
		#endregion

		#region Generated code
		/// <summary>
		/// Creates an element with a specified partition.
		/// </summary>
		/// <param name="partition">Partition where to create the element.</param>
		/// <param name="elementType">DomainClass for the element to create.</param>
		/// <param name="propertyAssignments">Property assignments.</param>
		/// <returns>Returns ModelElement.</returns>
		public sealed override ModelElement CreateElement(global::Microsoft.VisualStudio.Modeling.Partition partition, Type elementType, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
		{
			
			// Only the type is checked here. A null partition or null propertyAssignments is
			// passed straight to whichever element constructor the switch below picks.
			if (elementType == null)
			{
				// Thrown before the map is touched. A null type never reaches TryGetValue, which
				// would otherwise throw its own ArgumentNullException for a null key, and a first
				// call with null leaves the map unbuilt.
				throw new System.ArgumentNullException("elementType");
			}
			// createElementMap is static, so the dictionary is built on the first
			// successful-argument call in the process and then reused by every later call and by
			// every domain model instance. Later calls skip straight to the lookup.
			if (createElementMap == null)
			{
				// Capacity 112 exceeds the 103 entries (indices 0 through 102), so filling the map
				// never triggers a resize. A stored index is only a key into the switch below and
				// has no meaning outside this method. For that reason the map and the switch must
				// always be changed together.
				createElementMap = new System.Collections.Generic.Dictionary<Type, int>(112);
				// Indices are handed out in the order of the Add calls, so each type's index
				// equals its position here. Dictionary.Add throws ArgumentException on a repeated
				// key, so listing a type twice would make the first CreateElement call fail while
				// the map is being built.
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication), 0);
				// InPort, OutPort and ParameterPort (1, 2 and 4) are the creatable port classes.
				// FunctionBlockPort, whose properties are registered above, has no entry of its
				// own.
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort), 1);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort), 2);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment), 3);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort), 4);
				// Each function block type from FBAnd onward maps to its own concrete class. They
				// are interleaved with PortMapping, Network, port, table-row, variable and
				// reference types. The shared base types from the domain type list, such as
				// FunctionBlock, FunctionBlockBase and AnalogFunctionBlock, have no entry and
				// cannot be created here.
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd), 5);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping), 6);
				// CreateElement only constructs the element in the given partition. It creates no
				// link to a SafetyApplication or to any other parent; that takes a separate
				// CreateElementLink call, for example with SafetyApplicationHasNetworks.
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network), 7);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop), 8);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon), 9);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown), 10);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecouple), 11);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmode), 12);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr), 13);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm), 14);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting), 15);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBRs), 16);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSr), 17);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTof), 18);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon), 19);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand), 20);
				// AliasPort (21) and the group alias port class (22) are distinct entries. Asking
				// for one never returns the other, because the lookup compares Types exactly.
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort), 21);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort), 22);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdd), 23);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare), 24);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter), 25);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv), 26);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit), 27);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMul), 28);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling), 29);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSub), 30);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeed), 31);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor), 32);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing), 33);
				// Table rows are created as independent elements. LoadSensingHasTable, which is
				// index 6 in createElementLinkMap, is the relationship that ties a row to its
				// FBLoadSensing.
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow), 34);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock), 35);
				// MetaInPort, MetaOutPort and MetaParameterPort (36 to 38) are separate creatable
				// types, distinct from InPort, OutPort and ParameterPort at 1, 2 and 4.
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort), 36);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort), 37);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort), 38);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBViolationCNT), 39);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI), 40);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEnvelope), 41);
				// Variable and VariableUsages (42 and 43) are creatable. VariableUsage, whose
				// DisplayName, OnlineValue and DataType properties are registered above, has no
				// entry; only FbPortUsage, AliasDeviceIoUsage and GroupPortUsage (44, 45 and 47)
				// can be built.
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable), 42);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages), 43);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsage), 44);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage), 45);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference), 46);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsage), 47);
				// GlobalVariableReference, whose VariableId, LastKnownPath and DisplayName
				// properties are registered, has no entry. The creatable reference types are
				// FbPortGlobalVariableReference and GroupPortGlobalVariableReference (48 and 49).
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortGlobalVariableReference), 48);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortGlobalVariableReference), 49);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor), 50);
				// FBTon2 (51) and FBSLI2 (52) are separate entries from FBTon (19) and FBSLI (40).
				// Each name maps to its own class and its own case.
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2), 51);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2), 52);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP), 53);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT), 54);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMon), 55);
				// From index 56 on, the entries are diagram-side classes: the diagram itself, then
				// AssociationLink, CommentLink and WiredLinkConnector, then NetworkSwimLane and
				// the shapes. They come from the same factory as model elements, so a new shape
				// class needs an entry here and a matching case, just like a model class.
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram), 56);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AssociationLink), 57);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentLink), 58);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector), 59);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkSwimLane), 60);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentShape), 61);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentBoxShape), 62);
				// Shape indices do not follow the model order. For example, FBAndShape is 63 while
				// FBAnd is 5, and FBConnShutdownShape comes before FBEstopShape, so one index
				// cannot be derived from another by an offset.
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAndShape), 63);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdownShape), 64);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecoupleShape), 65);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdmShape), 66);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstopShape), 67);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMonShape), 68);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingShape), 69);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmodeShape), 70);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOrShape), 71);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBRsShape), 72);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSrShape), 73);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTofShape), 74);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTonShape), 75);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohandShape), 76);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAddShape), 77);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareShape), 78);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounterShape), 79);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDivShape), 80);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitShape), 81);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMulShape), 82);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScalingShape), 83);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSubShape), 84);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeedShape), 85);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorShape), 86);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensingShape), 87);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockShape), 88);
				// AnalogFunctionBlockShape is creatable even though AnalogFunctionBlock itself has
				// no entry. FunctionBlockShape and FunctionBlockBaseShape, which appear in the
				// domain type list, have none.
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape), 89);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBViolationCNTShape), 90);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLIShape), 91);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEnvelopeShape), 92);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorShape), 93);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2Shape), 94);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2Shape), 95);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLPShape), 96);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTShape), 97);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonShape), 98);
				// The port shapes close the list. ParamPortShape at 102 is the highest index, so a
				// type appended after it would take 103 and need a new case 103 below.
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPortShape), 99);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPortShape), 100);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortShape), 101);
				createElementMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParamPortShape), 102);
			}
			// Receives the switch selector. It holds a meaningful value only when TryGetValue
			// returns true.
			int index;
			// The lookup is by exact Type, so a class derived from a listed type, or a listed
			// type's base class, is rejected rather than mapped to its nearest relative. For
			// example, typeof(FBAnd) yields 5 and reaches case 5, while typeof(FunctionBlockBase)
			// is not found and ends in the exception below.
			if (!createElementMap.TryGetValue(elementType, out index))
			{
				// The message comes from the UnrecognizedElementType resource, formatted under the
				// current culture with the type's short Name. Two types with the same Name in
				// different namespaces therefore produce the same text. The reported parameter is
				// elementType, the argument that was rejected.
				throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("UnrecognizedElementType"), elementType.Name), "elementType");
			}
			// Each case constructs one concrete class with the caller's partition and property
			// assignments and returns it at once. No case falls through, and none creates links or
			// other elements.
			switch (index)
			{
				// Case numbers mirror the indices in createElementMap. If the two drift apart, a
				// request builds a different class than it asked for. For example, if FBAnd were
				// mapped to 6, it would come back as a PortMapping.
				case 0:
					// The SafetyApplication is built like any other element. Nothing here makes it
					// a root or attaches networks, comments or variables to it.
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication(partition, propertyAssignments);
				case 1:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort(partition, propertyAssignments);
				case 2:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort(partition, propertyAssignments);
				case 3:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment(partition, propertyAssignments);
				case 4:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort(partition, propertyAssignments);
				case 5:
					// Whatever assignments arrive go to the FBAnd constructor unchecked. The
					// properties registered for FBAnd above are NumberOfInputs and OutValue.
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd(partition, propertyAssignments);
				case 6:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping(partition, propertyAssignments);
				case 7:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network(partition, propertyAssignments);
				case 8:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop(partition, propertyAssignments);
				case 9:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon(partition, propertyAssignments);
				case 10:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown(partition, propertyAssignments);
				case 11:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecouple(partition, propertyAssignments);
				case 12:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmode(partition, propertyAssignments);
				case 13:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr(partition, propertyAssignments);
				case 14:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm(partition, propertyAssignments);
				case 15:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting(partition, propertyAssignments);
				case 16:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBRs(partition, propertyAssignments);
				case 17:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSr(partition, propertyAssignments);
				case 18:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTof(partition, propertyAssignments);
				case 19:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon(partition, propertyAssignments);
				case 20:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand(partition, propertyAssignments);
				case 21:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort(partition, propertyAssignments);
				case 22:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort(partition, propertyAssignments);
				case 23:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdd(partition, propertyAssignments);
				case 24:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare(partition, propertyAssignments);
				case 25:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter(partition, propertyAssignments);
				case 26:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv(partition, propertyAssignments);
				case 27:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit(partition, propertyAssignments);
				case 28:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMul(partition, propertyAssignments);
				case 29:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling(partition, propertyAssignments);
				case 30:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSub(partition, propertyAssignments);
				case 31:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeed(partition, propertyAssignments);
				case 32:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor(partition, propertyAssignments);
				case 33:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing(partition, propertyAssignments);
				case 34:
					// A table row is created without a table. Its Index, X, Y1, Y2, WY1 and WY2
					// values come only from the assignments passed in, with no validation here.
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow(partition, propertyAssignments);
				case 35:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock(partition, propertyAssignments);
				case 36:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort(partition, propertyAssignments);
				case 37:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort(partition, propertyAssignments);
				case 38:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPort(partition, propertyAssignments);
				case 39:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBViolationCNT(partition, propertyAssignments);
				case 40:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI(partition, propertyAssignments);
				case 41:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEnvelope(partition, propertyAssignments);
				case 42:
					// A Variable is created without being added to any SafetyApplication.
					// SafetyApplicationHasVariables, link index 18, makes that connection.
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable(partition, propertyAssignments);
				case 43:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages(partition, propertyAssignments);
				case 44:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsage(partition, propertyAssignments);
				case 45:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage(partition, propertyAssignments);
				case 46:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference(partition, propertyAssignments);
				case 47:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsage(partition, propertyAssignments);
				case 48:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortGlobalVariableReference(partition, propertyAssignments);
				case 49:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortGlobalVariableReference(partition, propertyAssignments);
				case 50:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor(partition, propertyAssignments);
				case 51:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2(partition, propertyAssignments);
				case 52:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2(partition, propertyAssignments);
				case 53:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP(partition, propertyAssignments);
				case 54:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT(partition, propertyAssignments);
				case 55:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMon(partition, propertyAssignments);
				case 56:
					// The diagram receives the same partition and assignments as any element.
					// Nothing in this case associates it with a SafetyApplication.
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram(partition, propertyAssignments);
				case 57:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.AssociationLink(partition, propertyAssignments);
				case 58:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentLink(partition, propertyAssignments);
				case 59:
					// WiredLinkConnector is built here as a shape-side element. It is distinct
					// from the WiredLink relationship, which only CreateElementLink can build.
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector(partition, propertyAssignments);
				case 60:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkSwimLane(partition, propertyAssignments);
				case 61:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentShape(partition, propertyAssignments);
				case 62:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentBoxShape(partition, propertyAssignments);
				case 63:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAndShape(partition, propertyAssignments);
				case 64:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdownShape(partition, propertyAssignments);
				case 65:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecoupleShape(partition, propertyAssignments);
				case 66:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdmShape(partition, propertyAssignments);
				case 67:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstopShape(partition, propertyAssignments);
				case 68:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMonShape(partition, propertyAssignments);
				case 69:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingShape(partition, propertyAssignments);
				case 70:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmodeShape(partition, propertyAssignments);
				case 71:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOrShape(partition, propertyAssignments);
				case 72:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBRsShape(partition, propertyAssignments);
				case 73:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSrShape(partition, propertyAssignments);
				case 74:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTofShape(partition, propertyAssignments);
				case 75:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTonShape(partition, propertyAssignments);
				case 76:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohandShape(partition, propertyAssignments);
				case 77:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAddShape(partition, propertyAssignments);
				case 78:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareShape(partition, propertyAssignments);
				case 79:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounterShape(partition, propertyAssignments);
				case 80:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDivShape(partition, propertyAssignments);
				case 81:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitShape(partition, propertyAssignments);
				case 82:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMulShape(partition, propertyAssignments);
				case 83:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBScalingShape(partition, propertyAssignments);
				case 84:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSubShape(partition, propertyAssignments);
				case 85:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeedShape(partition, propertyAssignments);
				case 86:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorShape(partition, propertyAssignments);
				case 87:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensingShape(partition, propertyAssignments);
				case 88:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockShape(partition, propertyAssignments);
				case 89:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape(partition, propertyAssignments);
				case 90:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBViolationCNTShape(partition, propertyAssignments);
				case 91:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLIShape(partition, propertyAssignments);
				case 92:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEnvelopeShape(partition, propertyAssignments);
				case 93:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorShape(partition, propertyAssignments);
				case 94:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2Shape(partition, propertyAssignments);
				case 95:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2Shape(partition, propertyAssignments);
				case 96:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLPShape(partition, propertyAssignments);
				case 97:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTShape(partition, propertyAssignments);
				case 98:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonShape(partition, propertyAssignments);
				case 99:
					// InPortShape, OutPortShape, FunctionBlockPortShape and ParamPortShape are the
					// last four cases (99 to 102). FunctionBlockPortShape is creatable even though
					// FunctionBlockPort is not.
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPortShape(partition, propertyAssignments);
				case 100:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPortShape(partition, propertyAssignments);
				case 101:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortShape(partition, propertyAssignments);
				case 102:
					// Case 102 is the highest index, matching the last entry added to
					// createElementMap.
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParamPortShape(partition, propertyAssignments);
			}
			// Every index the map holds has a case above, so this return is taken only if the map
			// and switch fall out of step. In that situation the caller receives null instead of
			// an element or an exception.
			return null;
		}
		
		#endregion
		
		#region Generated code
		/// <summary>
		/// Creates an element link with a specified partition.
		/// </summary>
		/// <param name="partition">Partition where element link needs to be created.</param>
		/// <param name="elementLinkType">DomainRelationship for the elementLink to create.</param>
		/// <param name="roleAssignments">Role assignments.</param>
		/// <param name="propertyAssignments">Property assignments.</param>
		/// <returns>Returns ElementLink.</returns>
		public sealed override ElementLink CreateElementLink(global::Microsoft.VisualStudio.Modeling.Partition partition, Type elementLinkType, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
		{
			// Both the link type and the role assignments must be non-null. The partition and
			// propertyAssignments are not checked and go straight to the link constructor.
			if (elementLinkType == null)
			{
				// Thrown before the map is built or read, so a null type never reaches
				// TryGetValue.
				throw new System.ArgumentNullException("elementLinkType");
			}
			if (roleAssignments == null)
			{
				// Checked before the type lookup, so a null roleAssignments is reported even when
				// the link type is one this model cannot create.
				throw new System.ArgumentNullException("roleAssignments");
			}
			// Static and built on first use like createElementMap. It is shared by all instances
			// and reused by every later call.
			if (createElementLinkMap == null)
			{
				// Capacity 32 covers the 28 entries (0 through 27) without resizing. Four
				// relationships from GetGeneratedDomainRoles have no entry here:
				// FunctionBlockBaseHasInPorts, FunctionBlockBaseHasOutPorts,
				// FunctionBlockBaseHasParamPorts and VariableHasUsages.
				createElementLinkMap = new System.Collections.Generic.Dictionary<Type, int>(32);
				// As with createElementMap, each index equals its position in the Add order. A
				// repeated type makes Add throw on the first call.
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments), 0);
				// WiredLink and LocalReferenceLink (1 and 24) both use SourceFunctionBlockPort and
				// TargetFunctionBlockPort roles. Which relationship is built depends only on the
				// link type requested.
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink), 1);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings), 2);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks), 3);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts), 4);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort), 5);
				// This is the link that attaches a LoadSensingTableRow to its FBLoadSensing, both
				// created separately through CreateElement.
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable), 6);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks), 7);
				// NetworkHasFunctionBlockBases (8), NetworkHasFunctionBlocks (16) and
				// NetworkHasUserFunctionBlocks (17) are distinct relationship types, each with its
				// own case.
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlockBases), 8);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases), 9);
				// The FunctionBlock side of in-port ownership is this type, spelled
				// FunctioBlockHasInPorts as declared. FunctionBlockBaseHasInPorts has no entry, so
				// asking for it fails even though its roles are registered.
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctioBlockHasInPorts), 10);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasOutPorts), 11);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasParamPorts), 12);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts), 13);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts), 14);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts), 15);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks), 16);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks), 17);
				// Links a Variable to its SafetyApplication. A Variable created through
				// CreateElement stays unattached until a link of this type is made.
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables), 18);
				// Only the source and target variants (19 and 20) are creatable.
				// VariableHasUsages, registered with the same Variable and VariableUsages role
				// names, is missing from the map.
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages), 19);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages), 20);
				// Joins a VariableUsages element to a single VariableUsage. The usage end must be
				// one of the creatable usage classes, since VariableUsage itself has no
				// CreateElement entry.
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsagesHasUsages), 21);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort), 22);
				// GlobalReferenceLink ties a FunctionBlockPort to a FunctionBlockPortReference,
				// while LocalReferenceLink at 24 joins two ports directly.
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink), 23);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink), 24);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort), 25);
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences), 26);
				// Index 27 is the highest, matching case 27 below. A new relationship appended
				// here would take 28 and need its own case.
				createElementLinkMap.Add(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences), 27);
			}
			// Receives the switch selector. It holds a meaningful value only when TryGetValue
			// succeeds.
			int index;
			// Exact Type comparison, as in CreateElement. For example, typeof(WiredLink) yields 1,
			// while typeof(VariableHasUsages) is not found and ends in the exception below.
			if (!createElementLinkMap.TryGetValue(elementLinkType, out index))
			{
				// Built from the UnrecognizedElementLinkType resource with the relationship's
				// short Name, under the current culture. The reported parameter name is
				// elementLinkType.
				throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("UnrecognizedElementLinkType"), elementLinkType.Name), "elementLinkType");
			}
			// Each case constructs one relationship instance from the partition, role assignments
			// and property assignments, and returns it immediately.
			switch (index)
			{
				// Case numbers follow createElementLinkMap. SafetyApplicationHasComments is 0, so
				// a request for it builds exactly that link.
				case 0:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments(partition, roleAssignments, propertyAssignments);
				case 1:
					// The role assignments decide which ports become source and target. This case
					// adds no check that they are ports or that they differ.
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink(partition, roleAssignments, propertyAssignments);
				case 2:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings(partition, roleAssignments, propertyAssignments);
				case 3:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks(partition, roleAssignments, propertyAssignments);
				case 4:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts(partition, roleAssignments, propertyAssignments);
				case 5:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort(partition, roleAssignments, propertyAssignments);
				case 6:
					// The row and the load sensing block come from the role assignments. This case
					// does not look at the row's Index or any other value.
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable(partition, roleAssignments, propertyAssignments);
				case 7:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks(partition, roleAssignments, propertyAssignments);
				case 8:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlockBases(partition, roleAssignments, propertyAssignments);
				case 9:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases(partition, roleAssignments, propertyAssignments);
				case 10:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctioBlockHasInPorts(partition, roleAssignments, propertyAssignments);
				case 11:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasOutPorts(partition, roleAssignments, propertyAssignments);
				case 12:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasParamPorts(partition, roleAssignments, propertyAssignments);
				case 13:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts(partition, roleAssignments, propertyAssignments);
				case 14:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts(partition, roleAssignments, propertyAssignments);
				case 15:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts(partition, roleAssignments, propertyAssignments);
				case 16:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks(partition, roleAssignments, propertyAssignments);
				case 17:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks(partition, roleAssignments, propertyAssignments);
				case 18:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables(partition, roleAssignments, propertyAssignments);
				case 19:
					// VariableHasSourceUsages and VariableHasTargetUsages (19 and 20) construct
					// different classes even though both join a Variable to VariableUsages.
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages(partition, roleAssignments, propertyAssignments);
				case 20:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages(partition, roleAssignments, propertyAssignments);
				case 21:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsagesHasUsages(partition, roleAssignments, propertyAssignments);
				case 22:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort(partition, roleAssignments, propertyAssignments);
				case 23:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink(partition, roleAssignments, propertyAssignments);
				case 24:
					// The second of the two port-to-port relationships. It has the same role names
					// as WiredLink but constructs a LocalReferenceLink.
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink(partition, roleAssignments, propertyAssignments);
				case 25:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort(partition, roleAssignments, propertyAssignments);
				case 26:
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences(partition, roleAssignments, propertyAssignments);
				case 27:
					// Case 27, the last, mirrors the final map entry.
					return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences(partition, roleAssignments, propertyAssignments);
			}
			// Reached only if the map and switch fall out of step. The caller then gets null, not
			// a link or an exception.
			return null;
		}
		
		#endregion
		#endregion
		#region ResourceManager
		/// <summary>The base name of the embedded resources satellite assembly.</summary>
		public const string ResourceBaseName = "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx";
		
		/// <summary>The resource manager.</summary>
		private static global::System.Resources.ResourceManager resourceManager;
		
		/// <summary>The dictionary of domain model types which can be created with CreateElement(Partition, Type, PropertyAssignment[])</summary>
		private static global::System.Collections.Generic.Dictionary<Type, int> createElementMap;
		
		/// <summary>The dictionary of domain model types which can be created with CreateElementLink(Partition, Type, RoleAssignment[], PropertyAssignment[])</summary>
		private static global::System.Collections.Generic.Dictionary<Type, int> createElementLinkMap;
		
		/// <summary>Gets the <see cref = "System.Resources.ResourceManager"/> for the domain model.</summary>
		/// <value>Returns ResourceManager.</value>
		public override global::System.Resources.ResourceManager ResourceManager
		{
			// The debugger steps over this getter, since it only forwards to the static property
			// below.
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// Forwards to the static singleton, so this instance property and static callers,
				// such as the error paths in CreateElement, share one ResourceManager.
				return SingletonResourceManager;
			}
		}
		
		/// <summary>
		/// Static, so code that holds no domain model instance can read resources. The manager is
		/// created on first access and kept for the life of the process.
		/// </summary>
		public static global::System.Resources.ResourceManager SingletonResourceManager
		{
			// The debugger steps over this getter. The lazy creation inside still runs on first
			// access as usual.
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// Created only when first needed. A ResourceManager reads no resources at
				// construction, so a missing resource set surfaces on the first GetString call,
				// not here.
				if ((resourceManager == null))
				{
					// Looks up resources under ResourceBaseName in the assembly that defines this
					// class. That is the same base name the DisplayNameResource and
					// DescriptionResource attributes on the class use.
					resourceManager = new global::System.Resources.ResourceManager(ResourceBaseName, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel).Assembly);
				}
				// Every later access returns this same object.
				return resourceManager;
			}
		}

		#endregion
		#region Domain Model helpers
		/// <summary>
		/// Gets the domain model's closure filter for the specified <paramref name="type"/> of closure.
		/// </summary>
		/// <param name="type">The type of closure to get.</param>
		/// <param name="rootElements">The collection model elements from which the closure is based.</param>
		/// <returns>An object implementing the <see cref="IElementVisitorFilter"/> that can be passed to 
		/// closure algorithms.</returns>
		/// <exception cref="System.ArgumentNullException"> if <paramref name="rootElements"/> is <c>null</c>.</exception>
		/// <exception cref="System.ArgumentException"> if <paramref name="type"/> is not defined in <see cref="ClosureType"/>.</exception>
		public override IElementVisitorFilter GetClosureFilter(ClosureType type, global::System.Collections.Generic.ICollection<ModelElement> rootElements)
		{
			// Only copy and delete get this model's own filters. Every other ClosureType is passed
			// to the base implementation together with rootElements. For copy and delete,
			// rootElements is not read, so the same cached filter comes back whatever the roots
			// are.
			switch (type)
			{
				case ClosureType.CopyClosure:
					// Returns the shared, lazily built copy filter. Callers in any store receive
					// the same object.
					return CopyClosure;
				case ClosureType.DeleteClosure:
					// Returns the shared, lazily built delete filter, cached separately from the
					// copy filter.
					return DeleteClosure;
				default:
					// Closure types other than copy and delete keep whatever behavior the base
					// class gives them.
					return base.GetClosureFilter(type, rootElements);
			}
		}
		
		/// <summary>
		/// Combines three filters into one and caches the result in copyClosure, so the chain is
		/// assembled only on the first copy request.
		/// </summary>
		private static IElementVisitorFilter CopyClosure
		{
			get
			{
				// A null field means no copy closure has been requested yet. After the first build
				// the field stays set.
				if ((copyClosure == null))
				{
					// The chain holds the filters below in the order they are added.
					ChainingElementVisitorFilter copyFilter = new ChainingElementVisitorFilter();
					// This model's own copy closure goes first, ahead of the core model's and the
					// design surface's. That matches the two DependsOnDomainModel attributes on
					// the class.
					copyFilter.AddFilter(new SafetyApplicationLanguageCopyClosure());
					copyFilter.AddFilter(new CoreCopyClosure());
					
					// Add any copy closures for domain models extended by this domain model.
					copyFilter.AddFilter(new global::Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceCopyClosure());
					
					// Stored only after all three filters are added, so the field never holds a
					// partly built chain.
					copyClosure = copyFilter;
				}
				// Every later call returns this same chain.
				return copyClosure;
			}
		}
		
		/// <summary>
		/// Mirrors CopyClosure with the three delete filters in the same order. The cache field is
		/// named removeClosure.
		/// </summary>
		private static IElementVisitorFilter DeleteClosure
		{
			get
			{
				// A null field means no delete closure has been built yet. After the first request
				// it stays set.
				if ((removeClosure == null))
				{
					ChainingElementVisitorFilter removeFilter = new ChainingElementVisitorFilter();
					// This model's delete closure precedes the core delete closure and the design
					// surface delete closure, in the same order as the copy chain.
					removeFilter.AddFilter(new SafetyApplicationLanguageDeleteClosure());
					removeFilter.AddFilter(new CoreDeleteClosure());
					
					// Add any delete closures for domain models extended by this domain model.
					removeFilter.AddFilter(new global::Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDeleteClosure());
					
					// Assigned after the chain is complete, just like the copy cache.
					removeClosure = removeFilter;
				}
				return removeClosure;
			}
		}
		/// <summary>
		/// Cache for CopyClosure. It stays null until the first copy request and is then shared by
		/// every instance for the life of the process.
		/// </summary>
		private static IElementVisitorFilter copyClosure;
		
		/// <summary>
		/// Cache for DeleteClosure, filled on the first delete request in the same way as
		/// copyClosure.
		/// </summary>
		private static IElementVisitorFilter removeClosure;
		
		/// <summary>
		/// Enables rules in this domain model that manage diagram fixup.
		/// </summary>
		/// <param name="store">The Store where the rules are to be enabled.</param>
		/// <exception cref="System.ArgumentNullException"> if <paramref name="store"/> is <c>null</c>.</exception>
		public static void EnableDiagramRules(Store store)
		{
			// A null store is rejected before any rule changes, so a failed call leaves rule state
			// untouched.
			if ((store == null))
			{
				throw new System.ArgumentNullException("store");
			}
			// Rules are switched per store through its own RuleManager, so enabling them here
			// affects no other store.
			RuleManager ruleManager = store.RuleManager;
			// These are the three rule types listed at the end of GetGeneratedDomainModelTypes.
			// Listing them there makes them known to the store, while these calls decide whether
			// they run.
			ruleManager.EnableRule(typeof(FixUpDiagram));
			ruleManager.EnableRule(typeof(DecoratorPropertyChanged));
			ruleManager.EnableRule(typeof(ConnectorRolePlayerChanged));
		}
		
		/// <summary>
		/// Disables rules in this domain model that manage diagram fixup.
		/// </summary>
		/// <param name="store">The Store where the rules are to be disabled.</param>
		/// <exception cref="System.ArgumentNullException"> if <paramref name="store"/> is <c>null</c>.</exception>
		public static void DisableDiagramRules(Store store)
		{
			// Same null check as EnableDiagramRules. It runs before any rule is touched.
			if ((store == null))
			{
				throw new System.ArgumentNullException("store");
			}
			// Works on the given store's own RuleManager only.
			RuleManager ruleManager = store.RuleManager;
			// Disables the same three types that EnableDiagramRules enables, so calling
			// EnableDiagramRules afterwards switches back on exactly what this method switched
			// off.
			ruleManager.DisableRule(typeof(FixUpDiagram));
			ruleManager.DisableRule(typeof(DecoratorPropertyChanged));
			ruleManager.DisableRule(typeof(ConnectorRolePlayerChanged));
		}
		#endregion
	}
	#endregion
}
