using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Validation;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Input port of a function block.
	/// </summary>
	[ValidationState(ValidationState.Enabled)]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[TypeDescriptionProvider(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPortTypeDescriptionProvider))]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[DomainObjectId("c7344656-03a7-4baa-8762-ed265bcad92d")]
	public class InPort : FunctionBlockPort
	{
		#region Custom code
		
		/// <summary>
		/// Backing field of the custom storage property <see cref="MaxDeviation"/>.
		/// </summary>
		private long mMaxDeviationValue;
		
		/// <summary>
		/// Gets whether the port is activated in its current channel configuration.
		/// </summary>
		public virtual bool IsActivated
		{
			get
			{
				// With no settings available the port counts as activated.
				bool isActivated = true;
				IInPortSettings settings = this.InPortSettings;
				if (settings != null)
				{
					// The settings are reloaded before the flags are read, so the result reflects
					// the current channel configuration rather than an older snapshot.
					settings.ReloadCurrentState();
					// A port that can be activated neither single- nor two-channel also counts as
					// activated, because there is nothing to switch on.
					isActivated = settings.IsActivatedSingleChannel ||
					              settings.IsActivatedTwoChannel ||
					              (!settings.CanActivateSingleChannel && !settings.CanActivateTwoChannel);
				}
				return isActivated;
			}
		}
		
		/// <summary>
		/// Activates the port single-channel when a link now uses it and it is not active yet, as
		/// far as its settings allow.
		/// </summary>
		public virtual void ActivatePort()
		{
			IInPortSettings settings = this.InPortSettings;
			if (settings == null || this.IsActivated)
			{
				return;
			}
			if (settings.CanActivateSingleChannel)
			{
				settings.ActivateSingleChannel();
				settings.SetCurrentState();
			}
		}
		
		/// <summary>
		/// Gets the settings of this port provided by its function block.
		/// </summary>
		internal virtual IInPortSettings InPortSettings
		{
			get
			{
				// Null when the port is not in a store or not attached to a FunctionBlock. Every
				// caller checks for that before using the result.
				IInPortSettings settings = null;
				if (this.Store != null && this.FunctionBlock != null)
				{
					// The block supplies the settings for this specific port, so two ports of one
					// block can have different settings.
					settings = this.FunctionBlock.GetIInPortSettings(this);
				}
				return settings;
			}
		}
		
		/// <summary>
		/// Calculates the value of the domain property InValue.
		/// </summary>
		public virtual bool GetInValueValue()
		{
			// Only BreakContactOnlySingleChannelInPortSettings ties activity to the stored channel
			// interface, which must then be exactly "Activated". With any other settings, or with
			// none, the channel counts as active.
			bool isChannelActive = false;
			if (this.InPortSettings is BreakContactOnlySingleChannelInPortSettings)
			{
				if (channelInterfacePropertyStorage == "Activated")
				{
					isChannelActive = true;
				}
			}
			else
			{
				isChannelActive = true;
			}
			
			TwinSAFEFBPortDataType dataType = (TwinSAFEFBPortDataType)PortDataType;
			// An analog value counts as set only if the channel is active and the port is
			// connected.
			bool analogValueConnected = dataType.IsAnalogValue() && isChannelActive && IsConnected;
			
			// Offline, or when the network is not in its online data view, InValue is always
			// false.
			if (IsShownOnline())
			{
				// A bool port is set when its online value is to be highlighted. An analog port is
				// set when the analog condition above holds.
				return (this.OnlineValue != null && this.OnlineValue.HasToBeHighlighted && dataType.IsBoolValue()) || analogValueConnected;
			}
			return false;
		}
		
		/// <summary>
		/// Calculates the value of the domain property Line.
		/// </summary>
		public virtual int GetLineValue()
		{
			// A slave takes its state from the master's channel interface, because its own
			// ChannelInterface is not used while it belongs to a pair.
			InPort master = GetMaster();
			if (master != null)
			{
				if (master.ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Single_Channel_Both_Activated ||
				    master.ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Single_Channel2_Activated ||
				    master.ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Two_Channel)
				{
					// 1 or 0 mirrors InValue.
					return GetInValueValue() ? 1 : 0;
				}
				// -1 marks a channel interface in which this port shows no value.
				return -1;
			}
			
			// Without a master the port's own channel interface decides. The literal "Activated"
			// covers plain single-channel ports.
			if (ChannelInterface == "Activated" ||
			    ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Single_Channel_Both_Activated ||
			    ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Single_Channel_Activated ||
			    ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Two_Channel)
			{
				return GetInValueValue() ? 1 : 0;
			}
			return -1;
		}
		
		/// <summary>
		/// Calculates the value of the domain property Negation.
		/// </summary>
		public virtual int GetNegationValue()
		{
			// A slave uses the master's Deactivate2, because the master holds the contact type of
			// both channels. An unpaired port or a master uses its own Deactivate1.
			InPort master = GetMaster();
			bool isMakeContact = (master != null)
				? master.Deactivate2 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier
				: Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier;
			// -1 means the contact is not a make contact, including when the value is empty.
			if (!isMakeContact)
			{
				return -1;
			}
			
			// 1 only while the port is shown online and the port is analog or its online value is
			// missing or not highlighted. Otherwise the result is 0, and offline it is always 0.
			if (IsShownOnline() &&
			    (((TwinSAFEFBPortDataType)PortDataType).IsAnalogValue() || this.OnlineValue == null || !this.OnlineValue.HasToBeHighlighted))
			{
				return 1;
			}
			return 0;
		}
		
		/// <summary>
		/// Calculates the value of the domain property TwoChannelMode.
		/// </summary>
		public virtual bool GetTwoChannelModeValue()
		{
			// Only the exact Two-Channel state counts. The single-channel "Both Activated" state
			// does not.
			return ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Two_Channel;
		}
		
		/// <summary>
		/// Stores the value of the domain property MaxDeviation.
		/// </summary>
		public void SetMaxDeviationValue(long newValue)
		{
			mMaxDeviationValue = newValue;
		}
		
		/// <summary>
		/// Gets the value of the domain property MaxDeviation, limited to the port's data type.
		/// </summary>
		public long GetMaxDeviationValue()
		{
			// The raw field may hold a value outside the port's data type range. Every read goes
			// through GetValidValue, so callers only ever see the limited value. The field itself
			// is never rewritten.
			return ((TwinSAFEFBPortDataType)PortDataType).GetValidValue(mMaxDeviationValue);
		}
		
		/// <summary>
		/// Gets the first channel port if this port is the second channel of a two-channel input.
		/// </summary>
		internal InPort GetMaster()
		{
			return GetCoPartner(true);
		}
		
		/// <summary>
		/// Gets the second channel port if this port is the first channel of a two-channel input.
		/// </summary>
		internal InPort GetSlave()
		{
			return GetCoPartner(false);
		}
		
		/// <summary>
		/// Pairs the two channel ports of a two-channel input by ObjectIndex. A master sits at one
		/// of the listed indices, and its slave sits at the master index plus slaveOffset.
		/// Examples: on an FBEstopBase block, index 9 has master 8, and index 8 has slave 9. On an
		/// FBXorBase block, index 11 has master 3, and index 2 has slave 10. Block types not listed
		/// have no pairs, so this returns null. A port is never both master and slave.
		/// </summary>
		private InPort GetCoPartner(bool searchMaster)
		{
			if (this.FunctionBlock == null)
			{
				return null;
			}
			
			// The type comes from FunctionBlock, not FunctionBlockBase. A port linked only through
			// UserFunctionBlock therefore never gets a partner.
			Guid id = this.FunctionBlock.GetDomainClass().Id;
			int[] masterIndices;
			int slaveOffset = 1;
			if (id == FBConnShutdownBase.DomainClassId || id == FBEdmBase.DomainClassId)
			{
				// Only index 8 with 9 forms a pair on these block types.
				masterIndices = new[] { 8 };
			}
			else if (id == FBEstopBase.DomainClassId)
			{
				masterIndices = new[] { 8, 10, 12, 14 };
			}
			else if (id == FBMonBase.DomainClassId || id == FBMutingBase.DomainClassId)
			{
				masterIndices = new[] { 8, 10, 12 };
			}
			else if (id == FBTwohandBase.DomainClassId)
			{
				masterIndices = new[] { 8, 10 };
			}
			else if (id == FBXorBase.DomainClassId)
			{
				masterIndices = new[] { 0, 1, 2, 3, 4, 5, 6, 7 };
				// XOR blocks pair index n with index n+8 instead of n+1, e.g. index 0 with 8 and
				// index 7 with 15.
				slaveOffset = 8;
			}
			else
			{
				return null;
			}
			
			// The master test comes first. For a port at a master index, the lookup never searches
			// below it for a master of its own.
			if (masterIndices.Contains(ObjectIndex))
			{
				// Returns null if no port holds the partner index, so callers have to handle a
				// missing partner.
				return searchMaster ? null : GetPortByObjectIndex(ObjectIndex + slaveOffset);
			}
			if (masterIndices.Contains(ObjectIndex - slaveOffset))
			{
				return searchMaster ? GetPortByObjectIndex(ObjectIndex - slaveOffset) : null;
			}
			return null;
		}
		
		private InPort GetPortByObjectIndex(int objectIndex)
		{
			if (this.FunctionBlock == null)
			{
				return null;
			}
			// If two ports share an ObjectIndex, the first one in the InPorts order is taken.
			return this.FunctionBlock.InPorts.FirstOrDefault(p => p.ObjectIndex == objectIndex);
		}
		
		/// <summary>
		/// Every link in the chain may be null. A missing link means the port is not shown online.
		/// </summary>
		private bool IsShownOnline()
		{
			return this.FunctionBlockBase != null &&
			       this.FunctionBlockBase.IsOnline &&
			       this.FunctionBlockBase.Network != null &&
			       this.FunctionBlockBase.Network.SafetyApplication != null &&
			       this.FunctionBlockBase.Network.SafetyApplication.IsInOnlineDataView;
		}
		
		/// <summary>
		/// Registered for open, save, menu and the custom category.
		/// </summary>
		[ValidationMethod(ValidationCategories.Open | ValidationCategories.Save | ValidationCategories.Menu | ValidationCategories.Custom)]
		[ValidationMethod(CustomCategory = "VariableWithConnectionNotAllowed")]
		private void ValidateVariableWithConnectionNotAllowed(ValidationContext context)
		{
			// Every kind of link counts toward the total. A collection that is null counts as
			// zero.
			int connectionCount = 0;
			if (SourceFunctionBlockPorts != null)
			{
				connectionCount += SourceFunctionBlockPorts.Count;
			}
			if (TargetFunctionBlockPorts != null)
			{
				connectionCount += TargetFunctionBlockPorts.Count;
			}
			if (FbPortUsages != null)
			{
				connectionCount += FbPortUsages.Count;
			}
			if (LocalRefLinkSourceFBPorts != null)
			{
				connectionCount += LocalRefLinkSourceFBPorts.Count;
			}
			if (LocalRefLinkTargetFBPorts != null)
			{
				connectionCount += LocalRefLinkTargetFBPorts.Count;
			}
			if (FunctionBlockPortReferences != null)
			{
				connectionCount += FunctionBlockPortReferences.Count;
			}
			if (FbPortGlobalVariableReferences != null)
			{
				connectionCount += FbPortGlobalVariableReferences.Count;
			}
			
			// A single connection of any kind is allowed. The error is raised from two connections
			// upward, e.g. a wire plus a variable reference.
			if (1 < connectionCount)
			{
				// FbBase is used here only to build the reported name, as "instance.port".
				string portName = string.Format("{0}.{1}", FbBase.InstanceName, PortName);
				string message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.InPort_ValidateVariableWithConnectionNotAllowed, portName);
				context.LogError(message, "VariableWithConnectionNotAllowed", this);
			}
		}
		
		[ValidationMethod(ValidationCategories.Open | ValidationCategories.Save | ValidationCategories.Menu | ValidationCategories.Custom)]
		[ValidationMethod(CustomCategory = "StringNotAllowed")]
		private void PreValidateDiscrepancyTime(ValidationContext context)
		{
			// Meta ports have no discrepancy time of their own, so they are skipped.
			if (IsMetaPort)
			{
				return;
			}
			
			if (this.InPortSettings != null)
			{
				// The settings are reloaded first, so the two-channel flag reflects the current
				// configuration.
				this.InPortSettings.ReloadCurrentState();
				// Only the master or an unpaired port is checked, since a slave carries no
				// discrepancy time.
				if (this.InPortSettings.IsActivatedTwoChannel && GetMaster() == null)
				{
					double discrepancyTime = 0d;
					// Parsed with the invariant culture and float styles, so "100" and "1.5E2"
					// pass, and "" or text fail.
					if (!double.TryParse(DiscrepancyTime, NumberStyles.Float, CultureInfo.InvariantCulture, out discrepancyTime))
					{
						context.LogError("String is not allowed", "StringNotAllowed", this);
					}
				}
			}
		}
		#endregion
		#region Constructor
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their values to be set right after creation. If there are domain properties which need a non-default value from the beginning on, please use this parameter to provide initial values.</param>
		public InPort(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				this((store != null) ? store.DefaultPartitionForClass(DomainClassId) : null, propertyAssignments)
		{
		}
		#endregion
		#region [Properties: ChannelInterface]
                
		/// <summary>
		/// Custom storage for the backing field of the property <see cref="ChannelInterface"/>.
		/// </summary>
		private string channelInterfacePropertyStorage = string.Empty;
		
		/// <summary>
		/// Gets or sets the domain property ChannelInterface in the most efficient way.
		/// </summary>
		/// <value>Optional. Default is <see langword="string.Empty"/>.</value>
		/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
		[TypeConverter(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ChannelInterfaceTypeConverter))]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/ChannelInterface.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/ChannelInterface.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/ChannelInterface.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue("")]
		[DomainObjectId("7190901c-342b-4c84-8894-a0c70fa5c644")]
		public string ChannelInterface
		{
			[DebuggerStepThrough]
			get
			{
				return this.channelInterfacePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				ChannelInterfacePropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property ChannelInterface.
		/// </summary>
		public static readonly global::System.Guid ChannelInterfaceDomainPropertyId = new global::System.Guid(0x7190901c, 0x342b, 0x4c84, 0x88, 0x94, 0xa0, 0xc7, 0xf, 0xa5, 0xc6, 0x44);
		#endregion
		#region [Properties: DiscrepancyTime]
                
		/// <summary>
		/// Custom storage for the backing field of the property <see cref="DiscrepancyTime"/>.
		/// </summary>
		private string discrepancyTimePropertyStorage = string.Empty;
		
		/// <summary>
		/// Gets or sets the domain property DiscrepancyTime in the most efficient way.
		/// </summary>
		/// <value>Optional. Default is <see langword="string.Empty"/>.</value>
		/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/DiscrepancyTime.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/DiscrepancyTime.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/DiscrepancyTime.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue("")]
		[DomainObjectId("ac15eec8-b4dd-44bd-8525-ee329abb82d6")]
		public string DiscrepancyTime
		{
			[DebuggerStepThrough]
			get
			{
				return this.discrepancyTimePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				DiscrepancyTimePropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property DiscrepancyTime.
		/// </summary>
		public static readonly global::System.Guid DiscrepancyTimeDomainPropertyId = new global::System.Guid(0xac15eec8, 0xb4dd, 0x44bd, 0x85, 0x25, 0xee, 0x32, 0x9a, 0xbb, 0x82, 0xd6);
		#endregion
		#region [Properties: Deactivate1]
                
		/// <summary>
		/// Custom storage for the backing field of the property <see cref="Deactivate1"/>.
		/// </summary>
		private string deactivate1PropertyStorage = string.Empty;
		
		/// <summary>
		/// Gets or sets the domain property Deactivate1 in the most efficient way.
		/// </summary>
		/// <value>Optional. Default is <see langword="string.Empty"/>.</value>
		/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
		[TypeConverter(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Deactivate1TypeConverter))]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/Deactivate1.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/Deactivate1.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/Deactivate1.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("4a4464c9-3b4d-4769-904a-4846116f5295")]
		public string Deactivate1
		{
			[DebuggerStepThrough]
			get
			{
				return this.deactivate1PropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				Deactivate1PropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property Deactivate1.
		/// </summary>
		public static readonly global::System.Guid Deactivate1DomainPropertyId = new global::System.Guid(0x4a4464c9, 0x3b4d, 0x4769, 0x90, 0x4a, 0x48, 0x46, 0x11, 0x6f, 0x52, 0x95);
		#endregion
		#region [Properties: Deactivate2]
                
		/// <summary>
		/// Custom storage for the backing field of the property <see cref="Deactivate2"/>.
		/// </summary>
		private string deactivate2PropertyStorage = string.Empty;
		
		/// <summary>
		/// Gets or sets the domain property Deactivate2 in the most efficient way.
		/// </summary>
		/// <value>Optional. Default is <see langword="string.Empty"/>.</value>
		/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
		[TypeConverter(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Deactivate2TypeConverter))]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/Deactivate2.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/Deactivate2.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/Deactivate2.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("8cc5e64f-aa86-4314-b299-77d9493c8da0")]
		public string Deactivate2
		{
			[DebuggerStepThrough]
			get
			{
				return this.deactivate2PropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				Deactivate2PropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property Deactivate2.
		/// </summary>
		public static readonly global::System.Guid Deactivate2DomainPropertyId = new global::System.Guid(0x8cc5e64f, 0xaa86, 0x4314, 0xb2, 0x99, 0x77, 0xd9, 0x49, 0x3c, 0x8d, 0xa0);
		#endregion
		#region [Properties: InValue]
		
		/// <summary>
		/// Gets the domain property InValue in the most efficient way.
		/// </summary>
		/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/InValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/InValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("cfcc1ace-e0f4-44ee-a2d6-00f0f41def26")]
		public bool InValue
		{
			[DebuggerStepThrough]
			get
			{
				return InValuePropertyHandler.Instance.GetValue(this);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property InValue.
		/// </summary>
		public static readonly global::System.Guid InValueDomainPropertyId = new global::System.Guid(0xcfcc1ace, 0xe0f4, 0x44ee, 0xa2, 0xd6, 0x0, 0xf0, 0xf4, 0x1d, 0xef, 0x26);
		#endregion
		#region [Properties: Line]
		
		/// <summary>
		/// Gets the domain property Line in the most efficient way.
		/// </summary>
		/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/Line.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/Line.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("8bcddeb9-d921-4d4e-9878-d9899eab33cd")]
		public int Line
		{
			[DebuggerStepThrough]
			get
			{
				return LinePropertyHandler.Instance.GetValue(this);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property Line.
		/// </summary>
		public static readonly global::System.Guid LineDomainPropertyId = new global::System.Guid(0x8bcddeb9, 0xd921, 0x4d4e, 0x98, 0x78, 0xd9, 0x89, 0x9e, 0xab, 0x33, 0xcd);
		#endregion
		#region [Properties: TwoChannelMode]
		
		/// <summary>
		/// Gets the domain property TwoChannelMode in the most efficient way.
		/// </summary>
		/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/TwoChannelMode.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/TwoChannelMode.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("96718a62-3256-4ef5-942c-6397dc2873b8")]
		public bool TwoChannelMode
		{
			[DebuggerStepThrough]
			get
			{
				return TwoChannelModePropertyHandler.Instance.GetValue(this);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property TwoChannelMode.
		/// </summary>
		public static readonly global::System.Guid TwoChannelModeDomainPropertyId = new global::System.Guid(0x96718a62, 0x3256, 0x4ef5, 0x94, 0x2c, 0x63, 0x97, 0xdc, 0x28, 0x73, 0xb8);
		#endregion
		#region [Properties: Negation]
		
		/// <summary>
		/// Gets the domain property Negation in the most efficient way.
		/// </summary>
		/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/Negation.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/Negation.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("f3f0667f-129f-4536-b715-cd26ef357c80")]
		public int Negation
		{
			[DebuggerStepThrough]
			get
			{
				return NegationPropertyHandler.Instance.GetValue(this);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property Negation.
		/// </summary>
		public static readonly global::System.Guid NegationDomainPropertyId = new global::System.Guid(0xf3f0667f, 0x129f, 0x4536, 0xb7, 0x15, 0xcd, 0x26, 0xef, 0x35, 0x7c, 0x80);
		#endregion
		#region [Properties: MaxDeviation]
		
		/// <summary>
		/// Gets or sets the domain property MaxDeviation in the most efficient way.
		/// </summary>
		/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
		[TypeConverter(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MaxDeviationValueTypeConverter))]
		[Editor(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MaxDeviationValueUIEditor), typeof(global::System.Drawing.Design.UITypeEditor))]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/MaxDeviation.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/MaxDeviation.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/MaxDeviation.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainProperty(Kind = DomainPropertyKind.CustomStorage)]
		[DomainObjectId("3823eace-afca-4001-870b-86136c0d5b35")]
		public long MaxDeviation
		{
			[DebuggerStepThrough]
			get
			{
				return MaxDeviationPropertyHandler.Instance.GetValue(this);
			}
			[DebuggerStepThrough]
			set
			{
				MaxDeviationPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property MaxDeviation.
		/// </summary>
		public static readonly global::System.Guid MaxDeviationDomainPropertyId = new global::System.Guid(0x3823eace, 0xafca, 0x4001, 0x87, 0x0b, 0x86, 0x13, 0x6c, 0x0d, 0x5b, 0x35);
		#endregion
		#region [Properties: ResetTime]
        
        /// <summary>
        /// Custom storage for the backing field of the property <see cref="ResetTime"/>.
        /// </summary>
        private ushort resetTimePropertyStorage;
		
		/// <summary>
		/// Gets or sets the domain property ResetTime in the most efficient way.
		/// </summary>
		/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/ResetTime.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/ResetTime.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPort/ResetTime.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("fd61c54d-bb5f-4aa7-951d-9d2c5b910d0c")]
		public ushort ResetTime
		{
			[DebuggerStepThrough]
			get
			{
				return this.resetTimePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				ResetTimePropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property ResetTime.
		/// </summary>
		public static readonly global::System.Guid ResetTimeDomainPropertyId = new global::System.Guid(0xfd61c54d, 0xbb5f, 0x4aa7, 0x95, 0x1d, 0x9d, 0x2c, 0x5b, 0x91, 0xd, 0xc);
		#endregion
		#region Linking rules
        
		/// <summary>
		/// Gets the single linked element participating in the FunctionBlockBaseHasInPorts link.
		/// </summary>
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase FunctionBlockBase
		{
			[DebuggerStepThrough]
			get
			{
				return DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts.InPortDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase;
			}
		}
		
		/// <summary>
		/// Gets or sets the single linked element participating in the FunctioBlockHasInPorts link.
		/// </summary>
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock FunctionBlock
		{
			[DebuggerStepThrough]
			get
			{
				return DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctioBlockHasInPorts.InPortDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock;
			}
			[DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctioBlockHasInPorts.InPortDomainRoleId, (global::Microsoft.VisualStudio.Modeling.ModelElement)value);
			}
		}
		
		/// <summary>
		/// Gets or sets the single linked element participating in the UserFunctionBlockHasInPorts link.
		/// </summary>
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock UserFunctionBlock
		{
			[DebuggerStepThrough]
			get
			{
				return DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.InPortDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock;
			}
			[DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.InPortDomainRoleId, (global::Microsoft.VisualStudio.Modeling.ModelElement)value);
			}
		}
		#endregion
		#region Constructor, domain class Id
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="partition">The <see cref="Partition"/> where the new instance should be created in.</param>
		/// <param name="propertyAssignments">List of domain properties and their values to be set right after creation. If there are domain properties which need a non-default value from the beginning on, please use this parameter to provide initial values.</param>
		public InPort(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Static constructor registering the type description provider of this class.
		/// </summary>
		static InPort() {
			// The provider is registered once per AppDomain, before first use of the type, so
			// property grids get the customized descriptors for every InPort.
			global::System.ComponentModel.TypeDescriptor.AddProvider(new global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPortTypeDescriptionProvider(), typeof(InPort));
		}
		
		/// <summary>
		/// Domain class Id of InPort.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xc7344656, 0x3a7, 0x4baa, 0x87, 0x62, 0xed, 0x26, 0x5b, 0xca, 0xd9, 0x2d);
		#endregion
		#region Domain property ChannelInterface, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property ChannelInterface.
		/// </summary>
		internal sealed class ChannelInterfacePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<InPort, string>
		{
			/// <summary>
			/// Called by <see cref="DomainPropertyValueHandler{TElement,TPropertyType}.ValueChanging"/> before changing the property to the specified new value.
			/// </summary>
			/// <param name="element">The element on which the property is being changed.</param>
			/// <param name="oldValue">The value currently stored for the property.</param>
			/// <param name="newValue">The value that will be stored for the property on return.</param>
			/// <remarks>
			/// This method calls <see cref="DomainPropertyValueHandler{TElement,TPropertyType}.OnValueChanging"/> for the new value.
			/// </remarks>
			/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
			protected override void OnValueChanging(InPort element, string oldValue, string newValue) {
				// The transition check is skipped during undo, redo and rollback so that an
				// earlier stored value can always be restored, even when the rules would not allow
				// it as a user edit. Outside those cases an edit that breaks the rules throws
				// before anything is stored, and the storage keeps its old value.
				if ((oldValue != newValue) && (!element.Store.InUndoRedoOrRollback) && (!this.IsChangePossible(element, oldValue, newValue))) {
					throw new global::System.Exception(string.Format(global::System.Globalization.CultureInfo.CurrentCulture, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.CustomInPortProperty_ChannelInterfaceIsNotSupported, newValue));
				}
				base.OnValueChanging(element, oldValue, newValue);
			}
			
			/// <summary>
			/// Called by <see cref="DomainPropertyValueHandler{TElement,TPropertyType}.SetValue"/> after changing the property to the specified new value.
			/// </summary>
			/// <param name="element">The element on which the property was changed.</param>
			/// <param name="oldValue">The value previously stored for the property.</param>
			/// <param name="newValue">The value now stored for the property.</param>
			/// <remarks>
			/// This method calls <see cref="DomainPropertyValueHandler{TElement,TPropertyType}.OnValueChanged"/> for the new value.
			/// </remarks>
			protected override void OnValueChanged(InPort element, string oldValue, string newValue) {
				base.OnValueChanged(element, oldValue, newValue);
				if ((oldValue != newValue)) {
							if(false == element.Store.InUndoRedoOrRollback) 
					    	{
						    	// Runs only outside undo, redo and rollback, because the store
						    	// restores Deactivate1, Deactivate2 and DiscrepancyTime itself in
						    	// those cases; re-deriving them here would overwrite the restored
						    	// values. By this point the new ChannelInterface is already
						    	// stored, so the Deactivate and DiscrepancyTime handlers called
						    	// from here check their values against the new channel interface,
						    	// not the old one.
						    	ChangeDependencies(element, oldValue, newValue);
					    	}
		
					    	// Calculated properties are not tracked automatically. TwoChannelMode
					    	// and Line depend on ChannelInterface and need an explicit
					    	// notification to refresh.
					    	element.Store.DomainDataDirectory.GetDomainProperty(InPort.TwoChannelModeDomainPropertyId).NotifyValueChange(element);
					    	element.Store.DomainDataDirectory.GetDomainProperty(InPort.LineDomainPropertyId).NotifyValueChange(element);
		
					    	// A slave's Line is derived from its master's ChannelInterface, so the
					    	// slave is notified as well. This runs during undo too, so the display
					    	// follows restored values.
					    	InPort slave = element.GetSlave();
					    	if(null != slave)
					    	{
					    		element.Store.DomainDataDirectory.GetDomainProperty(InPort.TwoChannelModeDomainPropertyId).NotifyValueChange(slave);
					    		element.Store.DomainDataDirectory.GetDomainProperty(InPort.LineDomainPropertyId).NotifyValueChange(slave);
					    	}
				}
			}
			/// <summary>
			/// Allowed transitions: from "" to any value; between "Activated" and "Deactivated";
			/// and among the five two-channel states. Switching from one group to the other is
			/// rejected, e.g. "Activated" to "Two-Channel". "Two-Channel" is always rejected on
			/// FBRsBase, FBSrBase and FBEdmBase blocks, even when the old value is "".
			/// </summary>
			private bool IsChangePossible(InPort port, string oldValue, string newValue)
			{
				// A port without a channel interface yet may take any state, so initial assignment
				// is never rejected except by the block-type rule below.
				bool bChangeOkForMasterOrSlave = (oldValue == "");
				bool bChangeOkForMaster        = ((oldValue == "Activated" || 
					                               oldValue == "Deactivated") &&
					                               (newValue == "Activated" || 
					                               newValue == "Deactivated")); 
					
				// The slave group holds the five states a two-channel-capable input can take.
				// Changes within this group are allowed in any direction.
				bool bChangeOkForSlave         = ((oldValue == "Both Deactivated" || 
					                               oldValue == "Single-Channel 1 Activated" || 
					                               oldValue == "Single-Channel 2 Activated" || 
					                               oldValue == "Single-Channel Both Activated" || 
					                               oldValue == "Two-Channel") &&
					                               (newValue == "Both Deactivated" || 
					                               newValue == "Single-Channel 1 Activated" || 
					                               newValue == "Single-Channel 2 Activated" || 
					                               newValue == "Single-Channel Both Activated" || 
					                               newValue == "Two-Channel"));
		
				bool shutDownException = false;
				if (null != port.FunctionBlockBase)
				{
					Guid id = port.FunctionBlockBase.GetDomainClass().Id;
					// The block type is read through FunctionBlockBase. When the port has no
					// FunctionBlockBase, this exception never applies.
					shutDownException = newValue == "Two-Channel" &&
	                                    (id == FBRsBase.DomainClassId || 
	                                     id == FBSrBase.DomainClassId ||
	                                     id == FBEdmBase.DomainClassId);
				}
				// The block-type rule wins over every other allowance.
				if (shutDownException)
				{
					return false;
				}
	
				if (bChangeOkForMasterOrSlave || 
					bChangeOkForMaster ||
					bChangeOkForSlave)
				{
					return true;
				}
		
				return false;
			}
			
			/// <summary>
			/// Switches the variables depending on the channel interface of an FB input port
			/// (activation of the single channels and discrepancy time) to default values.
			/// </summary>
			private void ChangeDependencies(InPort port, string oldValue, string newValue)
			{
				// The order of the assignments matters because each one goes through its own
				// handler's check. For "Two-Channel", both Deactivate values are set while the
				// channel interface already reads "Two-Channel", which the Deactivate1 and
				// Deactivate2 checks require for "Break Contact (NC)". "100" is the smallest
				// discrepancy time the DiscrepancyTime check accepts for Two-Channel. In every
				// other case DiscrepancyTime has to be "", because that is the only value accepted
				// when the channel interface is not Two-Channel. Assigning a value a property
				// already holds is a no-op in SetValue, so clearing an empty property never
				// reaches a check.
				switch (newValue)
				{
					case "Deactivated":
						// Deactivated ports carry no contact type and no discrepancy time.
						port.Deactivate1 = "";
						port.Deactivate2 = "";
						port.DiscrepancyTime = "";				
						break;
					case "Activated":
						// A contact type the user already chose is kept. Only an empty value gets
						// the "Break Contact (NC)" default.
						if (port.Deactivate1 == "") {port.Deactivate1 = "Break Contact (NC)";}
						port.Deactivate2 = "";
						port.DiscrepancyTime = "";
						break;						
					case "Both Deactivated":
						port.Deactivate1 = "";
						port.Deactivate2 = "";
						port.DiscrepancyTime = "";
						break;
					case "Single-Channel 1 Activated":
						if (port.Deactivate1 == "") {port.Deactivate1 = "Break Contact (NC)";}
						port.Deactivate2 = "";
						port.DiscrepancyTime = "";						
						break;
					case "Single-Channel 2 Activated":
						// Channel 1 has to be cleared here: the Deactivate1 check accepts only ""
						// while the channel interface is "Single-Channel 2 Activated".
						port.Deactivate1 = "";
						if (port.Deactivate2 == "") {port.Deactivate2 = "Break Contact (NC)";}
						port.DiscrepancyTime = "";																				
						break;
					case "Single-Channel Both Activated":
						port.DiscrepancyTime = "";
						if (port.Deactivate1 == "") {port.Deactivate1 = "Break Contact (NC)";}
						if (port.Deactivate2 == "") {port.Deactivate2 = "Break Contact (NC)";}
						break;
					// Two-Channel always resets the discrepancy time to the minimum of 100, even
					// if a larger value was set before.
					case "Two-Channel":
						if (port.Deactivate1 == "") {port.Deactivate1 = "Break Contact (NC)";}
						if (port.Deactivate2 == "") {port.Deactivate2 = "Break Contact (NC)";}
						port.DiscrepancyTime = "100";
						break;
					// Reached only for a value outside the known states. IsChangePossible lets any
					// value through when the old value was "", so an unknown value still ends here
					// and throws. The exception comes after the new value has been stored, so what
					// remains depends on the surrounding transaction rolling back.
					default:
						throw new global::System.Exception(string.Format(global::System.Globalization.CultureInfo.CurrentCulture, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.CustomInPortProperty_ChannelInterfaceIsNotSupported, newValue));

				}
			}
			
			/// <summary>
			/// Singleton instance for property handler ChannelInterface.
			/// </summary>
			public static readonly ChannelInterfacePropertyHandler Instance = new ChannelInterfacePropertyHandler();
			/// <summary>
			/// Private singleton constructor.
			/// </summary>
			private ChannelInterfacePropertyHandler() {
			}
			
			/// <summary>
			/// DomainProperty's ID, <see cref="DomainPropertyInfo.Id"/> of domain property ChannelInterface.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return InPort.ChannelInterfaceDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of domain property ChannelInterface in the most efficient way.
			/// </summary>
			/// <param name="element">The element to get the value for.</param>
			/// <returns>Value</returns>
			public sealed override string GetValue(InPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.channelInterfacePropertyStorage;
			}
			
			/// <summary>
			/// Sets the value of domain property ChannelInterface in the most efficient way.
			/// </summary>
			/// <param name="element">The element to set the value for.</param>
			/// <param name="newValue">New value.</param>
			/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
			public sealed override void SetValue(InPort element, string newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				// Assigning the current value is a no-op: no check runs and no events are raised.
				if ((newValue != oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					// The value is stored between ValueChanging and ValueChanged, so
					// OnValueChanged already sees the new channel interface.
					element.channelInterfacePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property DiscrepancyTime, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property DiscrepancyTime.
		/// </summary>
		internal sealed class DiscrepancyTimePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<InPort, string>
		{
			/// <summary>
			/// Called by <see cref="DomainPropertyValueHandler{TElement,TPropertyType}.ValueChanging"/> before changing the property to the specified new value.
			/// </summary>
			/// <param name="element">The element on which the property is being changed.</param>
			/// <param name="oldValue">The value currently stored for the property.</param>
			/// <param name="newValue">The value that will be stored for the property on return.</param>
			/// <remarks>
			/// This method calls <see cref="DomainPropertyValueHandler{TElement,TPropertyType}.OnValueChanging"/> for the new value.
			/// </remarks>
			/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
			protected override void OnValueChanging(InPort element, string oldValue, string newValue) {
				if ((oldValue != newValue) && (!element.Store.InUndoRedoOrRollback) && (!this.IsChangePossible(element, oldValue, newValue))) {
					throw new global::System.Exception(string.Format(global::System.Globalization.CultureInfo.CurrentCulture, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.CustomInPortProperty_DiscrepancyTimeIsNotSupported, newValue));
				}
				base.OnValueChanging(element, oldValue, newValue);
			}
			
			/// <summary>
			/// With "Two-Channel" the value must parse as an int of at least 100: "100" and "250"
			/// pass; "99", "1.5", "abc" and "" fail. int.TryParse here uses the current culture and
			/// integer styles only. In every other channel interface the only accepted value is "".
			/// </summary>
			private bool IsChangePossible(InPort port, string oldValue, string newValue)
			{
				if(port.ChannelInterface == "Two-Channel")
				{
					int newValInt = 0;
					if(int.TryParse(newValue, out newValInt))
					{
						if(newValInt < 100) 
						{
							return false;
						}
					}
					else
					{
						return false;
					}
				}
				else 
				{
					// An empty string is the only accepted discrepancy time outside Two-Channel.
					if (newValue != "")
					{
						return false;
					}
				}
		
				return true;
			}
			
			/// <summary>
			/// Singleton instance for property handler DiscrepancyTime.
			/// </summary>
			public static readonly DiscrepancyTimePropertyHandler Instance = new DiscrepancyTimePropertyHandler();
			/// <summary>
			/// Private singleton constructor.
			/// </summary>
			private DiscrepancyTimePropertyHandler() {
			}
			
			/// <summary>
			/// DomainProperty's ID, <see cref="DomainPropertyInfo.Id"/> of domain property DiscrepancyTime.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return InPort.DiscrepancyTimeDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of domain property DiscrepancyTime in the most efficient way.
			/// </summary>
			/// <param name="element">The element to get the value for.</param>
			/// <returns>Value</returns>
			public sealed override string GetValue(InPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.discrepancyTimePropertyStorage;
			}
			
			/// <summary>
			/// Sets the value of domain property DiscrepancyTime in the most efficient way.
			/// </summary>
			/// <param name="element">The element to set the value for.</param>
			/// <param name="newValue">New value.</param>
			/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
			public sealed override void SetValue(InPort element, string newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				// Equal values skip the check, so re-setting "" when the port is not Two-Channel
				// never throws.
				if ((newValue != oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.discrepancyTimePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property Deactivate1, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property Deactivate1.
		/// </summary>
		internal sealed class Deactivate1PropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<InPort, string>
		{
			/// <summary>
			/// Called by <see cref="DomainPropertyValueHandler{TElement,TPropertyType}.ValueChanging"/> before changing the property to the specified new value.
			/// </summary>
			/// <param name="element">The element on which the property is being changed.</param>
			/// <param name="oldValue">The value currently stored for the property.</param>
			/// <param name="newValue">The value that will be stored for the property on return.</param>
			/// <remarks>
			/// This method calls <see cref="DomainPropertyValueHandler{TElement,TPropertyType}.OnValueChanging"/> for the new value.
			/// </remarks>
			/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
			protected override void OnValueChanging(InPort element, string oldValue, string newValue) {
				if ((oldValue != newValue) && (!element.Store.InUndoRedoOrRollback) && (!this.IsChangePossible(element, oldValue, newValue))) {
					throw new global::System.Exception(string.Format(global::System.Globalization.CultureInfo.CurrentCulture, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.CustomInPortProperty_SingleChannel1IsUnknown, newValue));
				}
				base.OnValueChanging(element, oldValue, newValue);
			}
			
			/// <summary>
			/// Called by <see cref="DomainPropertyValueHandler{TElement,TPropertyType}.SetValue"/> after changing the property to the specified new value.
			/// </summary>
			/// <param name="element">The element on which the property was changed.</param>
			/// <param name="oldValue">The value previously stored for the property.</param>
			/// <param name="newValue">The value now stored for the property.</param>
			/// <remarks>
			/// This method calls <see cref="DomainPropertyValueHandler{TElement,TPropertyType}.OnValueChanged"/> for the new value.
			/// </remarks>
			protected override void OnValueChanged(InPort element, string oldValue, string newValue) {
				base.OnValueChanged(element, oldValue, newValue);
				if ((oldValue != newValue)) {
					// Negation of this port reads its own Deactivate1 when it has no master, so it
					// is recalculated whenever Deactivate1 changes.
					element.Store.DomainDataDirectory.GetDomainProperty(InPort.NegationDomainPropertyId).NotifyValueChange(element);
				}
			}
			/// <summary>
			/// Channel 1 can carry a contact type only in "Activated", "Single-Channel 1
			/// Activated", "Single-Channel Both Activated" or "Two-Channel". In those states only
			/// the two contact strings are accepted; in every other state only "" is accepted. Any
			/// other string is always rejected.
			/// </summary>
			private bool IsChangePossible(InPort port, string oldValue, string newValue) {
			
			bool isChangePossibleD1 = (port.ChannelInterface == "Activated" ||
				port.ChannelInterface == "Single-Channel 1 Activated" ||
				port.ChannelInterface == "Single-Channel Both Activated" ||
				port.ChannelInterface == "Two-Channel");
			
			switch (newValue)
			{
			case "Make Contact (NO)":
				if (isChangePossibleD1) { return true; }
				break;
			case "Break Contact (NC)":
				if (isChangePossibleD1) { return true; }
				break;
			case "":
				// Clearing is allowed only when channel 1 is unused, so an active channel can
				// never lose its contact type.
				if (!isChangePossibleD1) {	return true; }
				break;
			default:
				return false;
			}
			return false;
		}
			/// <summary>
			/// Singleton instance for property handler Deactivate1.
			/// </summary>
			public static readonly Deactivate1PropertyHandler Instance = new Deactivate1PropertyHandler();
			/// <summary>
			/// Private singleton constructor.
			/// </summary>
			private Deactivate1PropertyHandler() {
			}
			
			/// <summary>
			/// DomainProperty's ID, <see cref="DomainPropertyInfo.Id"/> of domain property Deactivate1.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return InPort.Deactivate1DomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of domain property Deactivate1 in the most efficient way.
			/// </summary>
			/// <param name="element">The element to get the value for.</param>
			/// <returns>Value</returns>
			public sealed override string GetValue(InPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.deactivate1PropertyStorage;
			}
			
			/// <summary>
			/// Sets the value of domain property Deactivate1 in the most efficient way.
			/// </summary>
			/// <param name="element">The element to set the value for.</param>
			/// <param name="newValue">New value.</param>
			/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
			public sealed override void SetValue(InPort element, string newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				if ((newValue != oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.deactivate1PropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property Deactivate2, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property Deactivate2.
		/// </summary>
		internal sealed class Deactivate2PropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<InPort, string>
		{
			/// <summary>
			/// Called by <see cref="DomainPropertyValueHandler{TElement,TPropertyType}.ValueChanging"/> before changing the property to the specified new value.
			/// </summary>
			/// <param name="element">The element on which the property is being changed.</param>
			/// <param name="oldValue">The value currently stored for the property.</param>
			/// <param name="newValue">The value that will be stored for the property on return.</param>
			/// <remarks>
			/// This method calls <see cref="DomainPropertyValueHandler{TElement,TPropertyType}.OnValueChanging"/> for the new value.
			/// </remarks>
			/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
			protected override void OnValueChanging(InPort element, string oldValue, string newValue) {
				if ((oldValue != newValue) && (!element.Store.InUndoRedoOrRollback) && (!this.IsChangePossible(element, oldValue, newValue))) {
					throw new global::System.Exception(string.Format(global::System.Globalization.CultureInfo.CurrentCulture, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.CustomInPortProperty_SingleChannel2IsUnknown, newValue));
				}
				base.OnValueChanging(element, oldValue, newValue);
			}
			
			/// <summary>
			/// Called by <see cref="DomainPropertyValueHandler{TElement,TPropertyType}.SetValue"/> after changing the property to the specified new value.
			/// </summary>
			/// <param name="element">The element on which the property was changed.</param>
			/// <param name="oldValue">The value previously stored for the property.</param>
			/// <param name="newValue">The value now stored for the property.</param>
			/// <remarks>
			/// This method calls <see cref="DomainPropertyValueHandler{TElement,TPropertyType}.OnValueChanged"/> for the new value.
			/// </remarks>
			protected override void OnValueChanged(InPort element, string oldValue, string newValue) {
				base.OnValueChanged(element, oldValue, newValue);
				if ((oldValue != newValue)) {
					// The slave's Negation reads the master's Deactivate2, so a change here has to
					// refresh the slave's calculated values. Otherwise the slave's display stays
					// stale.
					InPort slave = element.GetSlave();
		
					if(null != slave)
					{
						element.Store.DomainDataDirectory.GetDomainProperty(InPort.InValueDomainPropertyId).NotifyValueChange(slave);
						element.Store.DomainDataDirectory.GetDomainProperty(InPort.NegationDomainPropertyId).NotifyValueChange(slave);
					}
				}
			}
			
			/// <summary>
			/// Same rule as Deactivate1, but channel 2 is used only in "Single-Channel 2
			/// Activated", "Single-Channel Both Activated" and "Two-Channel". Plain "Activated"
			/// therefore requires Deactivate2 to be "".
			/// </summary>
			private bool IsChangePossible(InPort port, string oldValue, string newValue) {
			
			bool isChangePossibleD2 = (port.ChannelInterface == "Single-Channel 2 Activated" ||
				port.ChannelInterface == "Single-Channel Both Activated" ||
				port.ChannelInterface == "Two-Channel");
			
			switch (newValue)
			{
			case "Make Contact (NO)":
				if (isChangePossibleD2) { return true; }
				break;
			case "Break Contact (NC)":
				if (isChangePossibleD2) { return true; }
				break;
			case "":
				// Clearing is allowed only when channel 2 is unused.
				if (!isChangePossibleD2) {	return true; }
				break;
			default:
				return false;
			}
			return false;
		}
		
			/// <summary>
			/// Singleton instance for property handler Deactivate2.
			/// </summary>
			public static readonly Deactivate2PropertyHandler Instance = new Deactivate2PropertyHandler();
			/// <summary>
			/// Private singleton constructor.
			/// </summary>
			private Deactivate2PropertyHandler() {
			}
			
			/// <summary>
			/// DomainProperty's ID, <see cref="DomainPropertyInfo.Id"/> of domain property Deactivate2.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return InPort.Deactivate2DomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of domain property Deactivate2 in the most efficient way.
			/// </summary>
			/// <param name="element">The element to get the value for.</param>
			/// <returns>Value</returns>
			public sealed override string GetValue(InPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.deactivate2PropertyStorage;
			}
			
			/// <summary>
			/// Sets the value of domain property Deactivate2 in the most efficient way.
			/// </summary>
			/// <param name="element">The element to set the value for.</param>
			/// <param name="newValue">New value.</param>
			/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
			public sealed override void SetValue(InPort element, string newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				if ((newValue != oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.deactivate2PropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property InValue, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property InValue.
		/// </summary>
		internal sealed class InValuePropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<InPort, bool>
		{
			/// <summary>
			/// Singleton instance for property handler InValue.
			/// </summary>
			public static readonly InValuePropertyHandler Instance = new InValuePropertyHandler();
			/// <summary>
			/// Private singleton constructor.
			/// </summary>
			private InValuePropertyHandler() {
			}
			
			/// <summary>
			/// DomainProperty's ID, <see cref="DomainPropertyInfo.Id"/> of domain property InValue.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return InPort.InValueDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of domain property InValue in the most efficient way.
			/// </summary>
			/// <param name="element">The element to get the value for.</param>
			/// <returns>Value</returns>
			public sealed override bool GetValue(InPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				// Calculated on every read, so it reflects the online state at that moment.
				return element.GetInValueValue();
			}
		}
		#endregion
		#region Domain property Line, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property Line.
		/// </summary>
		internal sealed class LinePropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<InPort, int>
		{
			/// <summary>
			/// Singleton instance for property handler Line.
			/// </summary>
			public static readonly LinePropertyHandler Instance = new LinePropertyHandler();
			/// <summary>
			/// Private singleton constructor.
			/// </summary>
			private LinePropertyHandler() {
			}
			
			/// <summary>
			/// DomainProperty's ID, <see cref="DomainPropertyInfo.Id"/> of domain property Line.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return InPort.LineDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of domain property Line in the most efficient way.
			/// </summary>
			/// <param name="element">The element to get the value for.</param>
			/// <returns>Value</returns>
			public sealed override int GetValue(InPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				// Calculated on every read, and for a slave it depends on the master.
				return element.GetLineValue();
			}
		}
		#endregion
		#region Domain property TwoChannelMode, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property TwoChannelMode.
		/// </summary>
		internal sealed class TwoChannelModePropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<InPort, bool>
		{
			/// <summary>
			/// Singleton instance for property handler TwoChannelMode.
			/// </summary>
			public static readonly TwoChannelModePropertyHandler Instance = new TwoChannelModePropertyHandler();
			/// <summary>
			/// Private singleton constructor.
			/// </summary>
			private TwoChannelModePropertyHandler() {
			}
			
			/// <summary>
			/// DomainProperty's ID, <see cref="DomainPropertyInfo.Id"/> of domain property TwoChannelMode.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return InPort.TwoChannelModeDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of domain property TwoChannelMode in the most efficient way.
			/// </summary>
			/// <param name="element">The element to get the value for.</param>
			/// <returns>Value</returns>
			public sealed override bool GetValue(InPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.GetTwoChannelModeValue();
			}
		}
		#endregion
		#region Domain property Negation, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property Negation.
		/// </summary>
		internal sealed class NegationPropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<InPort, int>
		{
			/// <summary>
			/// Singleton instance for property handler Negation.
			/// </summary>
			public static readonly NegationPropertyHandler Instance = new NegationPropertyHandler();
			/// <summary>
			/// Private singleton constructor.
			/// </summary>
			private NegationPropertyHandler() {
			}
			
			/// <summary>
			/// DomainProperty's ID, <see cref="DomainPropertyInfo.Id"/> of domain property Negation.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return InPort.NegationDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of domain property Negation in the most efficient way.
			/// </summary>
			/// <param name="element">The element to get the value for.</param>
			/// <returns>Value</returns>
			public sealed override int GetValue(InPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				// Calculated on every read, and for a slave it depends on the master's
				// Deactivate2.
				return element.GetNegationValue();
			}
		}
		#endregion
		#region Domain property MaxDeviation, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property MaxDeviation.
		/// </summary>
		internal sealed class MaxDeviationPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<InPort, long>
		{
			/// <summary>
			/// Singleton instance for property handler MaxDeviation.
			/// </summary>
			public static readonly MaxDeviationPropertyHandler Instance = new MaxDeviationPropertyHandler();
			/// <summary>
			/// Private singleton constructor.
			/// </summary>
			private MaxDeviationPropertyHandler() {
			}
			
			/// <summary>
			/// DomainProperty's ID, <see cref="DomainPropertyInfo.Id"/> of domain property MaxDeviation.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return InPort.MaxDeviationDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of domain property MaxDeviation in the most efficient way.
			/// </summary>
			/// <param name="element">The element to get the value for.</param>
			/// <returns>Value</returns>
			public sealed override long GetValue(InPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.GetMaxDeviationValue();
			}
			
			/// <summary>
			/// Sets the value of domain property MaxDeviation in the most efficient way.
			/// </summary>
			/// <param name="element">The element to set the value for.</param>
			/// <param name="newValue">New value.</param>
			/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
			public sealed override void SetValue(InPort element, long newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				// oldValue is the value already limited to the data type, not the raw field.
				// Setting a raw value whose limited form equals the current one is therefore
				// treated as no change, and no events are raised.
				long oldValue = this.GetValue(element);
				if ((newValue != oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					// The raw value is stored unchanged. Limiting happens only on read.
					element.SetMaxDeviationValue(newValue);
					// Change notifications carry the stored value after it has been limited to the
					// data type, which can differ from newValue. For example, a value above the
					// data type's range is reported as the limited value.
					this.ValueChanged(element, oldValue, this.GetValue(element));
				}
			}
		}
		#endregion
		#region Domain property ResetTime, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property ResetTime.
		/// </summary>
		internal sealed class ResetTimePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<InPort, ushort>
		{
			/// <summary>
			/// Singleton instance for property handler ResetTime.
			/// </summary>
			public static readonly ResetTimePropertyHandler Instance = new ResetTimePropertyHandler();
			/// <summary>
			/// Private singleton constructor.
			/// </summary>
			private ResetTimePropertyHandler() {
			}
			
			/// <summary>
			/// DomainProperty's ID, <see cref="DomainPropertyInfo.Id"/> of domain property ResetTime.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return InPort.ResetTimeDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of domain property ResetTime in the most efficient way.
			/// </summary>
			/// <param name="element">The element to get the value for.</param>
			/// <returns>Value</returns>
			public sealed override ushort GetValue(InPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.resetTimePropertyStorage;
			}
			
			/// <summary>
			/// Sets the value of domain property ResetTime in the most efficient way.
			/// </summary>
			/// <param name="element">The element to set the value for.</param>
			/// <param name="newValue">New value.</param>
			/// <exception cref="global::System.Exception">If the property cannot be set due to low-level reasons, e.g. if the domain property cannot be found.</exception>
			public sealed override void SetValue(InPort element, ushort newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				ushort oldValue = this.GetValue(element);
				if ((newValue != oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.resetTimePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
	}
}
