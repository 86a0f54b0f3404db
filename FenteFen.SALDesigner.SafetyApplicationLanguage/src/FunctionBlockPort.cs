using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Validation;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Port of a function block: base of InPort, OutPort, ParameterPort and the meta ports.
	/// </summary>
	[ValidationState(ValidationState.Enabled)]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[DomainObjectId("200a20fb-a77a-45ae-b94c-2e7bc74eef19")]
	public abstract partial class FunctionBlockPort : NamedElement, IOnlineValueContainer, global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IFbPortSpecifier
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="partition">The <see cref="Partition"/> where the new instance should be created in.</param>
		/// <param name="propertyAssignments">Domain properties and their values set right after creation.</param>
		protected FunctionBlockPort(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Domain class Id of FunctionBlockPort.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x200a20fb, 0xa77a, 0x45ae, 0xb9, 0x4c, 0x2e, 0x7b, 0xc7, 0x4e, 0xef, 0x19);
		#endregion
		#region [Properties: PortName]
		private string portNamePropertyStorage = string.Empty;
		
		/// <summary>
		/// Gets or sets the domain property PortName.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/PortName.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/PortName.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("de496c72-3647-4abd-be54-e886eb7bf161")]
		public string PortName
		{
			[DebuggerStepThrough]
			get
			{
				return this.portNamePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				PortNamePropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property PortName.
		/// </summary>
		public static readonly global::System.Guid PortNameDomainPropertyId = new global::System.Guid(0xde496c72, 0x3647, 0x4abd, 0xbe, 0x54, 0xe8, 0x86, 0xeb, 0x7b, 0xf1, 0x61);
		#endregion
		#region [Properties: AssignedVariable]
		/// <summary>
		/// Gets the calculated domain property AssignedVariable: what is assigned to the port.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/AssignedVariable.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/AssignedVariable.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("e0f79e05-eb93-4ab7-a960-83af3d1e9585")]
		public string AssignedVariable
		{
			[DebuggerStepThrough]
			get
			{
				return AssignedVariablePropertyHandler.Instance.GetValue(this);
			}
		}
		
		/// <summary>
		/// Calculates AssignedVariable: the names of the variables and global variables the port is
		/// linked to; without such a link, the name it was given before its variable existed.
		/// </summary>
		public virtual string GetAssignedVariableValue()
		{
			string[] names = this.GetAssignmentDisplayNames();
			return names.Length > 0 ? string.Join(", ", names) : this.AssignedVariablePreVariable;
		}
		
		/// <summary>
		/// The display names of what is assigned to the port: its variables and global variables.
		/// </summary>
		public string[] GetAssignmentDisplayNames()
		{
			System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
			foreach (FbPortUsage usage in this.FbPortUsages)
			{
				if (usage.Variable != null)
				{
					names.Add(usage.Variable.GetDisplayName());
				}
			}
			foreach (FbPortGlobalVariableReference reference in this.FbPortGlobalVariableReferences)
			{
				names.Add(reference.DisplayName);
			}
			return names.ToArray();
		}
		
		public static readonly global::System.Guid AssignedVariableDomainPropertyId = new global::System.Guid(0xe0f79e05, 0xeb93, 0x4ab7, 0xa9, 0x60, 0x83, 0xaf, 0x3d, 0x1e, 0x95, 0x85);
		#endregion
		#region [Properties: PortNum]
		private int portNumPropertyStorage = 0;
		
		/// <summary>
		/// Gets or sets the domain property PortNum.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/PortNum.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/PortNum.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("ea209e9a-cdf6-431f-bd0a-2e642e25c0ad")]
		public int PortNum
		{
			[DebuggerStepThrough]
			get
			{
				return this.portNumPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				PortNumPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property PortNum.
		/// </summary>
		public static readonly global::System.Guid PortNumDomainPropertyId = new global::System.Guid(0xea209e9a, 0xcdf6, 0x431f, 0xbd, 0x0a, 0x2e, 0x64, 0x2e, 0x25, 0xc0, 0xad);
		#endregion
		#region [Properties: ObjectIndex]
		private int objectIndexPropertyStorage = 0;
		
		/// <summary>
		/// Gets or sets the domain property ObjectIndex.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/ObjectIndex.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/ObjectIndex.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("7beac5ab-dd1f-47f0-8d06-2bc646d27d22")]
		public int ObjectIndex
		{
			[DebuggerStepThrough]
			get
			{
				return this.objectIndexPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				ObjectIndexPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property ObjectIndex.
		/// </summary>
		public static readonly global::System.Guid ObjectIndexDomainPropertyId = new global::System.Guid(0x7beac5ab, 0xdd1f, 0x47f0, 0x8d, 0x06, 0x2b, 0xc6, 0x46, 0xd2, 0x7d, 0x22);
		#endregion
		#region [Properties: VarId]
		private int varIdPropertyStorage = 0;
		
		/// <summary>
		/// Gets or sets the domain property VarId.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/VarId.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/VarId.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("c8bad912-db6c-4d37-958a-7e4233df0787")]
		public int VarId
		{
			[DebuggerStepThrough]
			get
			{
				return this.varIdPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				VarIdPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property VarId.
		/// </summary>
		public static readonly global::System.Guid VarIdDomainPropertyId = new global::System.Guid(0xc8bad912, 0xdb6c, 0x4d37, 0x95, 0x8a, 0x7e, 0x42, 0x33, 0xdf, 0x07, 0x87);
		#endregion
		#region [Properties: Filter]
		private int filterPropertyStorage = 0;
		
		/// <summary>
		/// Gets or sets the domain property Filter.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/Filter.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/Filter.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("908cc025-ac5d-43ea-9789-0e155bb017de")]
		public int Filter
		{
			[DebuggerStepThrough]
			get
			{
				return this.filterPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				FilterPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property Filter.
		/// </summary>
		public static readonly global::System.Guid FilterDomainPropertyId = new global::System.Guid(0x908cc025, 0xac5d, 0x43ea, 0x97, 0x89, 0x0e, 0x15, 0x5b, 0xb0, 0x17, 0xde);
		#endregion
		#region [Properties: PortDataType]
		private int portDataTypePropertyStorage = 0;
		
		/// <summary>
		/// Gets or sets the domain property PortDataType.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/PortDataType.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/PortDataType.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("99ba7c27-9425-4043-b6ec-90807d33abf3")]
		public int PortDataType
		{
			[DebuggerStepThrough]
			get
			{
				return this.portDataTypePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				PortDataTypePropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property PortDataType.
		/// </summary>
		public static readonly global::System.Guid PortDataTypeDomainPropertyId = new global::System.Guid(0x99ba7c27, 0x9425, 0x4043, 0xb6, 0xec, 0x90, 0x80, 0x7d, 0x33, 0xab, 0xf3);
		#endregion
		#region [Properties: ShowAlwaysOnlineValue]
		private bool showAlwaysOnlineValuePropertyStorage = false;
		
		/// <summary>
		/// Gets or sets the domain property ShowAlwaysOnlineValue.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/ShowAlwaysOnlineValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/ShowAlwaysOnlineValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("2615b27a-10ce-4bd6-acce-249b2b18c81b")]
		public bool ShowAlwaysOnlineValue
		{
			[DebuggerStepThrough]
			get
			{
				return this.showAlwaysOnlineValuePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				ShowAlwaysOnlineValuePropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property ShowAlwaysOnlineValue.
		/// </summary>
		public static readonly global::System.Guid ShowAlwaysOnlineValueDomainPropertyId = new global::System.Guid(0x2615b27a, 0x10ce, 0x4bd6, 0xac, 0xce, 0x24, 0x9b, 0x2b, 0x18, 0xc8, 0x1b);
		#endregion
		#region [Properties: PortImage]
		private int portImagePropertyStorage = 0;
		
		/// <summary>
		/// Gets or sets the domain property PortImage.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/PortImage.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/PortImage.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("691f5572-aa70-428c-8020-e3a3fe9fa089")]
		public int PortImage
		{
			[DebuggerStepThrough]
			get
			{
				return this.portImagePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				PortImagePropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property PortImage.
		/// </summary>
		public static readonly global::System.Guid PortImageDomainPropertyId = new global::System.Guid(0x691f5572, 0xaa70, 0x428c, 0x80, 0x20, 0xe3, 0xa3, 0xfe, 0x9f, 0xa0, 0x89);
		#endregion
		#region [Properties: LocalReferenceLinkPath]
		private string localReferenceLinkPathPropertyStorage = string.Empty;
		
		/// <summary>
		/// Gets or sets the domain property LocalReferenceLinkPath.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/LocalReferenceLinkPath.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/LocalReferenceLinkPath.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("c2a68403-4363-494f-b87f-53f4d308b855")]
		public string LocalReferenceLinkPath
		{
			[DebuggerStepThrough]
			get
			{
				return this.localReferenceLinkPathPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				LocalReferenceLinkPathPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property LocalReferenceLinkPath.
		/// </summary>
		public static readonly global::System.Guid LocalReferenceLinkPathDomainPropertyId = new global::System.Guid(0xc2a68403, 0x4363, 0x494f, 0xb8, 0x7f, 0x53, 0xf4, 0xd3, 0x08, 0xb8, 0x55);
		#endregion
		#region [Properties: OnlineValue]
		private OnlineValue onlineValuePropertyStorage = null;
		
		/// <summary>
		/// Gets or sets the domain property OnlineValue.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/OnlineValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/OnlineValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("da14a185-ad7a-4ff4-a9fd-6a02acb8ef78")]
		public OnlineValue OnlineValue
		{
			[DebuggerStepThrough]
			get
			{
				return this.onlineValuePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				OnlineValuePropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property OnlineValue.
		/// </summary>
		public static readonly global::System.Guid OnlineValueDomainPropertyId = new global::System.Guid(0xda14a185, 0xad7a, 0x4ff4, 0xa9, 0xfd, 0x6a, 0x02, 0xac, 0xb8, 0xef, 0x78);
		#endregion
		#region [Properties: AssignedVariablePreVariable]
		private string assignedVariablePreVariablePropertyStorage = string.Empty;
		
		/// <summary>
		/// Gets or sets the domain property AssignedVariablePreVariable.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/AssignedVariablePreVariable.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/AssignedVariablePreVariable.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("18f76573-6adc-4cd8-afcc-54643e46c32e")]
		public string AssignedVariablePreVariable
		{
			[DebuggerStepThrough]
			get
			{
				return this.assignedVariablePreVariablePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				AssignedVariablePreVariablePropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property AssignedVariablePreVariable.
		/// </summary>
		public static readonly global::System.Guid AssignedVariablePreVariableDomainPropertyId = new global::System.Guid(0x18f76573, 0x6adc, 0x4cd8, 0xaf, 0xcc, 0x54, 0x64, 0x3e, 0x46, 0xc3, 0x2e);
		#endregion
		#region [Properties: Notes]
		private string notesPropertyStorage = string.Empty;
		
		/// <summary>
		/// Gets or sets the domain property Notes.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/Notes.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/Notes.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("812e79bf-2a7f-436c-8872-081de60a5df1")]
		public string Notes
		{
			[DebuggerStepThrough]
			get
			{
				return this.notesPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				NotesPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property Notes.
		/// </summary>
		public static readonly global::System.Guid NotesDomainPropertyId = new global::System.Guid(0x812e79bf, 0x2a7f, 0x436c, 0x88, 0x72, 0x08, 0x1d, 0xe6, 0x0a, 0x5d, 0xf1);
		#endregion
		#region [Properties: ErrorText]
		private string errorTextPropertyStorage = string.Empty;
		
		/// <summary>
		/// Gets or sets the domain property ErrorText.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/ErrorText.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/ErrorText.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("6f3a74f3-d7df-4b7c-b35d-ae2e9caca840")]
		public string ErrorText
		{
			[DebuggerStepThrough]
			get
			{
				return this.errorTextPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				ErrorTextPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property ErrorText.
		/// </summary>
		public static readonly global::System.Guid ErrorTextDomainPropertyId = new global::System.Guid(0x6f3a74f3, 0xd7df, 0x4b7c, 0xb3, 0x5d, 0xae, 0x2e, 0x9c, 0xac, 0xa8, 0x40);
		#endregion
		#region [Properties: WarningText]
		private string warningTextPropertyStorage = string.Empty;
		
		/// <summary>
		/// Gets or sets the domain property WarningText.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/WarningText.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/WarningText.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("7bfdccc2-5461-4f4a-8ea3-6120e9865c27")]
		public string WarningText
		{
			[DebuggerStepThrough]
			get
			{
				return this.warningTextPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				WarningTextPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property WarningText.
		/// </summary>
		public static readonly global::System.Guid WarningTextDomainPropertyId = new global::System.Guid(0x7bfdccc2, 0x5461, 0x4f4a, 0x8e, 0xa3, 0x61, 0x20, 0xe9, 0x86, 0x5c, 0x27);
		#endregion
		#region [Properties: HasErrorText]
		/// <summary>
		/// Gets the calculated domain property HasErrorText.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/HasErrorText.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/HasErrorText.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[DomainObjectId("52aa95b9-f74f-4446-9be0-45eb61cdf6b9")]
		public bool HasErrorText
		{
			[DebuggerStepThrough]
			get
			{
				return HasErrorTextPropertyHandler.Instance.GetValue(this);
			}
		}
		
		/// <summary>
		/// Calculates the value of the domain property HasErrorText.
		/// </summary>
		public virtual bool GetHasErrorTextValue()
		{
			return !string.IsNullOrEmpty(this.ErrorText);
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property HasErrorText.
		/// </summary>
		public static readonly global::System.Guid HasErrorTextDomainPropertyId = new global::System.Guid(0x52aa95b9, 0xf74f, 0x4446, 0x9b, 0xe0, 0x45, 0xeb, 0x61, 0xcd, 0xf6, 0xb9);
		#endregion
		#region [Properties: HasWarningText]
		/// <summary>
		/// Gets the calculated domain property HasWarningText.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/HasWarningText.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort/HasWarningText.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[DomainObjectId("684b5576-c405-4388-91d7-5fbb5ec127d0")]
		public bool HasWarningText
		{
			[DebuggerStepThrough]
			get
			{
				return HasWarningTextPropertyHandler.Instance.GetValue(this);
			}
		}
		
		/// <summary>
		/// Calculates the value of the domain property HasWarningText.
		/// </summary>
		public virtual bool GetHasWarningTextValue()
		{
			return !string.IsNullOrEmpty(this.WarningText);
		}
		
		/// <summary>
		/// <see cref="DomainProperty.Id"/> of domain property HasWarningText.
		/// </summary>
		public static readonly global::System.Guid HasWarningTextDomainPropertyId = new global::System.Guid(0x684b5576, 0xc405, 0x4388, 0x91, 0xd7, 0x5f, 0xbb, 0x5e, 0xc1, 0x27, 0xd0);
		#endregion
		/// <summary>
		/// Whether this is a port of a user function block's meta level (MetaInPort, MetaOutPort,
		/// MetaParameterPort override it).
		/// </summary>
		public virtual bool IsMetaPort
		{
			get { return false; }
		}
		
		/// <summary>
		/// Whether the port is shown highlighted with the wires on it (set by the highlighter).
		/// </summary>
		public bool HighlightPort { get; set; }
		
		/// <summary>
		/// The data types the port can take, given by its filter; the first one is its default.
		/// </summary>
		public System.Collections.Generic.List<TwinSAFEFBPortDataType> PossibleDataTypes
		{
			get { return FunctionBlockPortFilterValueConverter.GetAllowedDataTypes(this.Filter); }
		}
		
		/// <summary>
		/// Whether anything is linked to the port: a wire, a local or global reference, a variable
		/// usage or a global variable reference.
		/// </summary>
		public bool IsConnected
		{
			get
			{
				return this.SourceFunctionBlockPorts.Count > 0 || this.TargetFunctionBlockPorts.Count > 0 ||
				       this.LocalRefLinkSourceFBPorts.Count > 0 || this.LocalRefLinkTargetFBPorts.Count > 0 ||
				       this.FunctionBlockPortReferences.Count > 0 || this.FbPortUsages.Count > 0 ||
				       this.FbPortGlobalVariableReferences.Count > 0;
			}
		}
		
		/// <summary>
		/// Whether one of the port's global variable references connects the port to a function
		/// block port of its own group, of another group, to a port of its own or another group,
		/// or to alias device I/O (the references' answers for the port).
		/// </summary>
		public bool IsConnectedToLocalGroupFbPort(IGlobalVariableReferenceResolver variableResolver)
		{
			return this.FbPortGlobalVariableReferences.Any(r => r.IsConnectedToLocalGroupFbPort(variableResolver));
		}
		
		public bool IsConnectedToOtherGroupFbPort(IGlobalVariableReferenceResolver variableResolver)
		{
			return this.FbPortGlobalVariableReferences.Any(r => r.IsConnectedToOtherGroupFbPort(variableResolver));
		}
		
		public bool IsConnectedToLocalGroupPort(IGlobalVariableReferenceResolver variableResolver)
		{
			return this.FbPortGlobalVariableReferences.Any(r => r.IsConnectedToLocalGroupPort(variableResolver));
		}
		
		public bool IsConnectedToOtherGroupPort(IGlobalVariableReferenceResolver variableResolver)
		{
			return this.FbPortGlobalVariableReferences.Any(r => r.IsConnectedToOtherGroupPort(variableResolver));
		}
		
		// Alias device I/O is also reached through the port's local variables (their I/O usages),
		// as GetConnectedIAliasDeviceIOs takes them.
		public bool IsConnectedToIAliasDeviceIO(IGlobalVariableReferenceResolver variableResolver)
		{
			return this.FbPortUsages.Any(u => u.GetCounterParts<AliasDeviceIoUsage>().Any()) ||
			       this.FbPortGlobalVariableReferences.Any(r => r.IsConnectedToIAliasDeviceIO(variableResolver));
		}
		
		/// <summary>
		/// The application that holds the port's block, through the block's network; null while
		/// the port is not placed.
		/// </summary>
		public virtual SafetyApplication SafetyApplication
		{
			get
			{
				FunctionBlockBase fbBase = this.FbBase;
				Network network = fbBase != null ? fbBase.Network : null;
				return network != null ? network.SafetyApplication : null;
			}
		}
		
		/// <summary>
		/// The online value as text in the port's data type.
		/// </summary>
		public string ConvertOnlineValueToString(OnlineValue value)
		{
			return ((TwinSAFEFBPortDataType)this.PortDataType).ProduceString(value.ToArray());
		}
		
		/// <summary>
		/// The online value as text in the port's data type, in hexadecimal, or both.
		/// </summary>
		public string ConvertOnlineValueToString(OnlineValue value, OnlineValueDesiredTextFormat desiredFormat)
		{
			if (value == null)
			{
				return string.Empty;
			}
			const string prefix = "0x{{0:X{0}}}";
			const string suffix = "{{0}}";
			string format = string.Format("{0} ({1})", prefix, suffix);
			switch (desiredFormat)
			{
				case OnlineValueDesiredTextFormat.Hexadecimal:
					format = prefix;
					break;
				case OnlineValueDesiredTextFormat.DataType:
					format = suffix;
					break;
			}
			return ((TwinSAFEFBPortDataType)this.PortDataType).ProduceString(value.ToArray(), format);
		}
		
		/// <summary>
		/// The port is addressed as a usage target by its element id; an out port assigns its
		/// value to the variable, the other ports read it.
		/// </summary>
		Guid global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IFbPortSpecifier.FbPortId
		{
			get { return this.Id; }
		}
		
		bool global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IUsageTargetSpecifier.TargetAssignsValueToVariable
		{
			get { return this is OutPort; }
		}
		
		/// <summary>
		/// The function block that holds the port (the ports' own FunctionBlock role answers the same).
		/// </summary>
		public FunctionBlock FunctionBlock
		{
			get { return this.FbBase as FunctionBlock; }
		}
		
		/// <summary>
		/// The port's path inside its application: network, block instance and port name.
		/// </summary>
		public string GetLocalReferenceLinkPathValue()
		{
			FunctionBlockBase fbBase = this.FbBase;
			Network network = fbBase != null ? fbBase.Network : null;
			return string.Format("{0}.{1}.{2}", network != null ? network.NetworkName : string.Empty, fbBase != null ? fbBase.InstanceName : string.Empty, this.PortName);
		}
		
		#region Reference links
		
		/// <summary>
		/// Links the port to a port of another network: a local reference link within the same
		/// application, a global reference (port id and path) to a port of another application.
		/// </summary>
		internal bool AddRefLink(FunctionBlockPort port)
		{
			if (port == null)
			{
				return false;
			}
			if (port.Store == this.Store && port.SafetyApplication == this.SafetyApplication)
			{
				return this.AddLocalRefLink(port);
			}
			IGlobalRefLinkResolver resolver = this.SafetyApplication != null ? this.SafetyApplication.GlobalRefLinkResolver : null;
			return this.AddGlobalRefLink(port, resolver != null ? resolver.ToString(port) : String.Empty);
		}
		
		/// Add a local reference link to a port of the same application (if the two are not linked yet)
		internal bool AddLocalRefLink(FunctionBlockPort port)
		{
			if (port == null || port == this)
			{
				return false;
			}
			if (!this.LocalRefLinkTargetFBPorts.Contains(port) && !this.LocalRefLinkSourceFBPorts.Contains(port))
			{
				using (var transaction = Store.TransactionManager.BeginTransaction("Add reference link"))
				{
					this.LocalRefLinkTargetFBPorts.Add(port);
					transaction.Commit();
				}
			}
			return true;
		}
		
		/// Add a global reference to a port of another application, kept by its id and last known path
		internal bool AddGlobalRefLink(FunctionBlockPort port, String lastKnownPath)
		{
			if (port == null)
			{
				return false;
			}
			if (!this.FunctionBlockPortReferences.Any(r => r.PortId == port.Id))
			{
				using (var transaction = Store.TransactionManager.BeginTransaction("Add reference link '" + lastKnownPath + "'"))
				{
					var reference = new FunctionBlockPortReference(Partition,
						new PropertyAssignment(FunctionBlockPortReference.PortIdDomainPropertyId, port.Id),
						new PropertyAssignment(FunctionBlockPortReference.LastKnownPathDomainPropertyId, lastKnownPath));
					this.FunctionBlockPortReferences.Add(reference);
					transaction.Commit();
				}
			}
			return true;
		}
		
		/// Remove the local and global reference links between this port and the given one
		internal bool RemoveRefLink(FunctionBlockPort port)
		{
			return port != null && this.RemoveRefLink(port.Id);
		}
		
		/// Remove the local reference links and the global references to the port with the given id
		internal bool RemoveRefLink(Guid portId)
		{
			var links = LocalReferenceLink.GetLinksToLocalRefLinkTargetFBPorts(this).Where(l => l.TargetFunctionBlockPort.Id == portId)
				.Concat(LocalReferenceLink.GetLinksToLocalRefLinkSourceFBPorts(this).Where(l => l.SourceFunctionBlockPort.Id == portId)).ToList<ModelElement>();
			var references = this.FunctionBlockPortReferences.Where(r => r.PortId == portId).ToList<ModelElement>();
			return this.DeleteInTransaction(links.Concat(references).ToList(), "Remove reference link");
		}
		
		/// Delete the elements in one transaction (none when there are none); whether there were any
		private bool DeleteInTransaction(System.Collections.Generic.List<ModelElement> toRemove, String transactionName)
		{
			if (toRemove.Count > 0)
			{
				using (var transaction = Store.TransactionManager.BeginTransaction(transactionName))
				{
					foreach (var element in toRemove)
					{
						element.Delete();
					}
					transaction.Commit();
				}
			}
			return toRemove.Count > 0;
		}
		
		#endregion
		
		#region Variable Manipulations
		
		/// Add a global variable reference to the port
		/// (if not already in the collection)
		internal bool AddGlobalVariableReference(Guid globalVariableId, IGlobalVariableReferenceResolver resolver)
		{
			if (SafetyApplication != null)
			{
				if (FbPortGlobalVariableReferences.Any(varref => varref.VariableId == globalVariableId))
				{
					return true;
				}
				var usedResolver = resolver ?? SafetyApplication.GlobalVariableReferenceResolver;
				return AddGlobalVariableReference(globalVariableId, usedResolver != null ? usedResolver.ToString(globalVariableId) : String.Empty);
			}
			return false;
		}
		
		// Add a global variable reference to the port
		// (if not already in the collection)
		internal bool AddGlobalVariableReference(Guid globalVariableId, String lastKnownPath)
		{
			if (FbPortGlobalVariableReferences.Any(varref => varref.VariableId == globalVariableId))
			{
				return true;
			}
			using (var transaction = Store.TransactionManager.BeginTransaction("Add Variable '" + lastKnownPath + "'"))
			{
				var reference = new FbPortGlobalVariableReference(Partition,
					new PropertyAssignment(GlobalVariableReference.LastKnownPathDomainPropertyId, lastKnownPath),
					new PropertyAssignment(GlobalVariableReference.VariableIdDomainPropertyId, globalVariableId));
				FbPortGlobalVariableReferences.Add(reference);
				transaction.Commit();
			}
			return true;
		}
		
		internal bool RemoveGlobalVariableReference(Guid globalVariableId)
		{
			return this.DeleteInTransaction(FbPortGlobalVariableReferences.Where(r => r.VariableId.Equals(globalVariableId)).ToList<ModelElement>(), "Remove variable");
		}
		
		#endregion
		
		#region Linking rules
		
		/// <summary>
		/// Gets the elements linked to this port through WiredLink.
		/// </summary>
		public virtual LinkedElementCollection<FunctionBlockPort> TargetFunctionBlockPorts
		{
			[DebuggerStepThrough]
			get
			{
				return GetRoleCollection<LinkedElementCollection<FunctionBlockPort>, FunctionBlockPort>(WiredLink.SourceFunctionBlockPortDomainRoleId);
			}
		}
		
		/// <summary>
		/// Gets the elements linked to this port through WiredLink.
		/// </summary>
		public virtual LinkedElementCollection<FunctionBlockPort> SourceFunctionBlockPorts
		{
			[DebuggerStepThrough]
			get
			{
				return GetRoleCollection<LinkedElementCollection<FunctionBlockPort>, FunctionBlockPort>(WiredLink.TargetFunctionBlockPortDomainRoleId);
			}
		}
		
		/// <summary>
		/// Gets the elements linked to this port through LocalReferenceLink.
		/// </summary>
		public virtual LinkedElementCollection<FunctionBlockPort> LocalRefLinkTargetFBPorts
		{
			[DebuggerStepThrough]
			get
			{
				return GetRoleCollection<LinkedElementCollection<FunctionBlockPort>, FunctionBlockPort>(LocalReferenceLink.SourceFunctionBlockPortDomainRoleId);
			}
		}
		
		/// <summary>
		/// Gets the elements linked to this port through LocalReferenceLink.
		/// </summary>
		public virtual LinkedElementCollection<FunctionBlockPort> LocalRefLinkSourceFBPorts
		{
			[DebuggerStepThrough]
			get
			{
				return GetRoleCollection<LinkedElementCollection<FunctionBlockPort>, FunctionBlockPort>(LocalReferenceLink.TargetFunctionBlockPortDomainRoleId);
			}
		}
		
		/// <summary>
		/// Gets the elements linked to this port through GlobalReferenceLink.
		/// </summary>
		public virtual LinkedElementCollection<FunctionBlockPortReference> FunctionBlockPortReferences
		{
			[DebuggerStepThrough]
			get
			{
				return GetRoleCollection<LinkedElementCollection<FunctionBlockPortReference>, FunctionBlockPortReference>(GlobalReferenceLink.FunctionBlockPortDomainRoleId);
			}
		}
		
		/// <summary>
		/// Gets the elements linked to this port through FunctionBlockPortHasFbPortGlobalVariableReferences.
		/// </summary>
		public virtual LinkedElementCollection<FbPortGlobalVariableReference> FbPortGlobalVariableReferences
		{
			[DebuggerStepThrough]
			get
			{
				return GetRoleCollection<LinkedElementCollection<FbPortGlobalVariableReference>, FbPortGlobalVariableReference>(FunctionBlockPortHasFbPortGlobalVariableReferences.FunctionBlockPortDomainRoleId);
			}
		}
		
		/// <summary>
		/// Gets the elements linked to this port through FunctionBlockPortHasPortMappings.
		/// </summary>
		public virtual LinkedElementCollection<PortMapping> PortMappings
		{
			[DebuggerStepThrough]
			get
			{
				return GetRoleCollection<LinkedElementCollection<PortMapping>, PortMapping>(FunctionBlockPortHasPortMappings.FunctionBlockPortDomainRoleId);
			}
		}
		
		/// <summary>
		/// Gets the elements linked to this port through FbPortUsageReferencesFunctionBlockPort.
		/// </summary>
		public virtual LinkedElementCollection<FbPortUsage> FbPortUsages
		{
			[DebuggerStepThrough]
			get
			{
				return GetRoleCollection<LinkedElementCollection<FbPortUsage>, FbPortUsage>(FbPortUsageReferencesFunctionBlockPort.FunctionBlockPortDomainRoleId);
			}
		}
		
		/// <summary>
		/// Gets the function block that embeds this port.
		/// </summary>
		public virtual FunctionBlockBase FbBase
		{
			[DebuggerStepThrough]
			get
			{
				return DomainClassInfo.FindEmbeddingElement(this) as FunctionBlockBase;
			}
		}
		#endregion
		#region Domain property PortName, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property PortName.
		/// </summary>
		internal sealed class PortNamePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FunctionBlockPort, string>
		{
			/// <summary>
			/// Singleton instance for property handler PortName.
			/// </summary>
			public static readonly PortNamePropertyHandler Instance = new PortNamePropertyHandler();
			
			private PortNamePropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.PortNameDomainPropertyId;
				}
			}
			
			public sealed override string GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.portNamePropertyStorage;
			}
			
			public sealed override void SetValue(FunctionBlockPort element, string newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				if (!object.Equals(newValue, oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.portNamePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property AssignedVariable, sealed handler
		
		/// <summary>
		/// PropertyHandler for the calculated domain property AssignedVariable.
		/// </summary>
		internal sealed class AssignedVariablePropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<FunctionBlockPort, string>
		{
			public static readonly AssignedVariablePropertyHandler Instance = new AssignedVariablePropertyHandler();
			
			private AssignedVariablePropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.AssignedVariableDomainPropertyId;
				}
			}
			
			public sealed override string GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.GetAssignedVariableValue();
			}
		}
		#endregion
		#region Domain property PortNum, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property PortNum.
		/// </summary>
		internal sealed class PortNumPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FunctionBlockPort, int>
		{
			/// <summary>
			/// Singleton instance for property handler PortNum.
			/// </summary>
			public static readonly PortNumPropertyHandler Instance = new PortNumPropertyHandler();
			
			private PortNumPropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.PortNumDomainPropertyId;
				}
			}
			
			public sealed override int GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.portNumPropertyStorage;
			}
			
			public sealed override void SetValue(FunctionBlockPort element, int newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				int oldValue = this.GetValue(element);
				if (!object.Equals(newValue, oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.portNumPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property ObjectIndex, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property ObjectIndex.
		/// </summary>
		internal sealed class ObjectIndexPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FunctionBlockPort, int>
		{
			/// <summary>
			/// Singleton instance for property handler ObjectIndex.
			/// </summary>
			public static readonly ObjectIndexPropertyHandler Instance = new ObjectIndexPropertyHandler();
			
			private ObjectIndexPropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.ObjectIndexDomainPropertyId;
				}
			}
			
			public sealed override int GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.objectIndexPropertyStorage;
			}
			
			public sealed override void SetValue(FunctionBlockPort element, int newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				int oldValue = this.GetValue(element);
				if (!object.Equals(newValue, oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.objectIndexPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property VarId, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property VarId.
		/// </summary>
		internal sealed class VarIdPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FunctionBlockPort, int>
		{
			/// <summary>
			/// Singleton instance for property handler VarId.
			/// </summary>
			public static readonly VarIdPropertyHandler Instance = new VarIdPropertyHandler();
			
			private VarIdPropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.VarIdDomainPropertyId;
				}
			}
			
			public sealed override int GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.varIdPropertyStorage;
			}
			
			public sealed override void SetValue(FunctionBlockPort element, int newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				int oldValue = this.GetValue(element);
				if (!object.Equals(newValue, oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.varIdPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property Filter, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property Filter.
		/// </summary>
		internal sealed class FilterPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FunctionBlockPort, int>
		{
			/// <summary>
			/// Singleton instance for property handler Filter.
			/// </summary>
			public static readonly FilterPropertyHandler Instance = new FilterPropertyHandler();
			
			private FilterPropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.FilterDomainPropertyId;
				}
			}
			
			public sealed override int GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.filterPropertyStorage;
			}
			
			public sealed override void SetValue(FunctionBlockPort element, int newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				int oldValue = this.GetValue(element);
				if (!object.Equals(newValue, oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.filterPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property PortDataType, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property PortDataType.
		/// </summary>
		internal sealed class PortDataTypePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FunctionBlockPort, int>
		{
			/// <summary>
			/// Singleton instance for property handler PortDataType.
			/// </summary>
			public static readonly PortDataTypePropertyHandler Instance = new PortDataTypePropertyHandler();
			
			private PortDataTypePropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.PortDataTypeDomainPropertyId;
				}
			}
			
			public sealed override int GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.portDataTypePropertyStorage;
			}
			
			public sealed override void SetValue(FunctionBlockPort element, int newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				int oldValue = this.GetValue(element);
				if (!object.Equals(newValue, oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.portDataTypePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property ShowAlwaysOnlineValue, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property ShowAlwaysOnlineValue.
		/// </summary>
		internal sealed class ShowAlwaysOnlineValuePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FunctionBlockPort, bool>
		{
			/// <summary>
			/// Singleton instance for property handler ShowAlwaysOnlineValue.
			/// </summary>
			public static readonly ShowAlwaysOnlineValuePropertyHandler Instance = new ShowAlwaysOnlineValuePropertyHandler();
			
			private ShowAlwaysOnlineValuePropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.ShowAlwaysOnlineValueDomainPropertyId;
				}
			}
			
			public sealed override bool GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.showAlwaysOnlineValuePropertyStorage;
			}
			
			public sealed override void SetValue(FunctionBlockPort element, bool newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				bool oldValue = this.GetValue(element);
				if (!object.Equals(newValue, oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.showAlwaysOnlineValuePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property PortImage, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property PortImage.
		/// </summary>
		internal sealed class PortImagePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FunctionBlockPort, int>
		{
			/// <summary>
			/// Singleton instance for property handler PortImage.
			/// </summary>
			public static readonly PortImagePropertyHandler Instance = new PortImagePropertyHandler();
			
			private PortImagePropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.PortImageDomainPropertyId;
				}
			}
			
			public sealed override int GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.portImagePropertyStorage;
			}
			
			public sealed override void SetValue(FunctionBlockPort element, int newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				int oldValue = this.GetValue(element);
				if (!object.Equals(newValue, oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.portImagePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property LocalReferenceLinkPath, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property LocalReferenceLinkPath.
		/// </summary>
		internal sealed class LocalReferenceLinkPathPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FunctionBlockPort, string>
		{
			/// <summary>
			/// Singleton instance for property handler LocalReferenceLinkPath.
			/// </summary>
			public static readonly LocalReferenceLinkPathPropertyHandler Instance = new LocalReferenceLinkPathPropertyHandler();
			
			private LocalReferenceLinkPathPropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.LocalReferenceLinkPathDomainPropertyId;
				}
			}
			
			public sealed override string GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.localReferenceLinkPathPropertyStorage;
			}
			
			public sealed override void SetValue(FunctionBlockPort element, string newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				if (!object.Equals(newValue, oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.localReferenceLinkPathPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property OnlineValue, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property OnlineValue.
		/// </summary>
		internal sealed class OnlineValuePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FunctionBlockPort, OnlineValue>
		{
			/// <summary>
			/// Singleton instance for property handler OnlineValue.
			/// </summary>
			public static readonly OnlineValuePropertyHandler Instance = new OnlineValuePropertyHandler();
			
			private OnlineValuePropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.OnlineValueDomainPropertyId;
				}
			}
			
			public sealed override OnlineValue GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.onlineValuePropertyStorage;
			}
			
			public sealed override void SetValue(FunctionBlockPort element, OnlineValue newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				OnlineValue oldValue = this.GetValue(element);
				if (!object.Equals(newValue, oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.onlineValuePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property AssignedVariablePreVariable, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property AssignedVariablePreVariable.
		/// </summary>
		internal sealed class AssignedVariablePreVariablePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FunctionBlockPort, string>
		{
			/// <summary>
			/// Singleton instance for property handler AssignedVariablePreVariable.
			/// </summary>
			public static readonly AssignedVariablePreVariablePropertyHandler Instance = new AssignedVariablePreVariablePropertyHandler();
			
			private AssignedVariablePreVariablePropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.AssignedVariablePreVariableDomainPropertyId;
				}
			}
			
			public sealed override string GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.assignedVariablePreVariablePropertyStorage;
			}
			
			public sealed override void SetValue(FunctionBlockPort element, string newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				if (!object.Equals(newValue, oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.assignedVariablePreVariablePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property Notes, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property Notes.
		/// </summary>
		internal sealed class NotesPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FunctionBlockPort, string>
		{
			/// <summary>
			/// Singleton instance for property handler Notes.
			/// </summary>
			public static readonly NotesPropertyHandler Instance = new NotesPropertyHandler();
			
			private NotesPropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.NotesDomainPropertyId;
				}
			}
			
			public sealed override string GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.notesPropertyStorage;
			}
			
			public sealed override void SetValue(FunctionBlockPort element, string newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				if (!object.Equals(newValue, oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.notesPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property ErrorText, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property ErrorText.
		/// </summary>
		internal sealed class ErrorTextPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FunctionBlockPort, string>
		{
			/// <summary>
			/// Singleton instance for property handler ErrorText.
			/// </summary>
			public static readonly ErrorTextPropertyHandler Instance = new ErrorTextPropertyHandler();
			
			private ErrorTextPropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.ErrorTextDomainPropertyId;
				}
			}
			
			public sealed override string GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.errorTextPropertyStorage;
			}
			
			public sealed override void SetValue(FunctionBlockPort element, string newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				if (!object.Equals(newValue, oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.errorTextPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property WarningText, sealed handler
		
		/// <summary>
		/// PropertyHandler for domain property WarningText.
		/// </summary>
		internal sealed class WarningTextPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FunctionBlockPort, string>
		{
			/// <summary>
			/// Singleton instance for property handler WarningText.
			/// </summary>
			public static readonly WarningTextPropertyHandler Instance = new WarningTextPropertyHandler();
			
			private WarningTextPropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.WarningTextDomainPropertyId;
				}
			}
			
			public sealed override string GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.warningTextPropertyStorage;
			}
			
			public sealed override void SetValue(FunctionBlockPort element, string newValue) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				if (!object.Equals(newValue, oldValue)) {
					this.ValueChanging(element, oldValue, newValue);
					element.warningTextPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region Domain property HasErrorText, sealed handler
		
		/// <summary>
		/// PropertyHandler for the calculated domain property HasErrorText.
		/// </summary>
		internal sealed class HasErrorTextPropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<FunctionBlockPort, bool>
		{
			/// <summary>
			/// Singleton instance for property handler HasErrorText.
			/// </summary>
			public static readonly HasErrorTextPropertyHandler Instance = new HasErrorTextPropertyHandler();
			
			private HasErrorTextPropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.HasErrorTextDomainPropertyId;
				}
			}
			
			public sealed override bool GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.GetHasErrorTextValue();
			}
		}
		#endregion
		#region Domain property HasWarningText, sealed handler
		
		/// <summary>
		/// PropertyHandler for the calculated domain property HasWarningText.
		/// </summary>
		internal sealed class HasWarningTextPropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<FunctionBlockPort, bool>
		{
			/// <summary>
			/// Singleton instance for property handler HasWarningText.
			/// </summary>
			public static readonly HasWarningTextPropertyHandler Instance = new HasWarningTextPropertyHandler();
			
			private HasWarningTextPropertyHandler() {
			}
			
			public sealed override global::System.Guid DomainPropertyId {
				[DebuggerStepThrough]
				get {
					return FunctionBlockPort.HasWarningTextDomainPropertyId;
				}
			}
			
			public sealed override bool GetValue(FunctionBlockPort element) {
				if (element == null) {
					throw new global::System.ArgumentNullException("element");
				}
				return element.GetHasWarningTextValue();
			}
		}
		#endregion
	}
}
