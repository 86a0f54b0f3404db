#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBSr domain class

	/// <summary>
	/// Domain models define strongly-typed .NET types. They are instantiated and persisted by a custom tool.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSr.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSr.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("0b972122-772a-42fd-9432-21ccdbf226f0")]
	public abstract partial class FBSrBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock
	{
		#region Constructor

		/// <summary>
		/// FBSr domain class Id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x0b972122, 0x772a, 0x42fd, 0x94, 0x32, 0x21, 0xcc, 0xdb, 0xf2, 0x26, 0xf0);

		/// <summary>
		/// FBSr domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where domain class instances belongs to.</param>
		/// <param name="propertyAssignments">Array of property assignments.</param>
		protected FBSrBase(Microsoft.VisualStudio.Modeling.Partition partition, Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}

        #endregion

		#region Domain properties

		/// <summary>
		/// DomainClassId for NumberOfInputs domain property.
		/// </summary>
		public static readonly global::System.Guid NumberOfInputsDomainPropertyId = new global::System.Guid(0xb33f1de8, 0xece7, 0x4ec9, 0x86, 0x96, 0x49, 0x86, 0xd7, 0x54, 0x4f, 0x81);
		
		/// <summary>
		/// NumberOfInputs domain property storage.
		/// </summary>
		private short numberOfInputsPropertyStorage = 2;
		
		/// <summary>
		/// Gets or sets a value for NumberOfInputs domain property.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSr/NumberOfInputs.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSr/NumberOfInputs.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSr/NumberOfInputs.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValueAttribute(2)]
        [global::System.ComponentModel.BrowsableAttribute(false)]
		[global::System.ComponentModel.ReadOnlyAttribute(true)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("b33f1de8-ece7-4ec9-8696-4986d7544f81")]
		public short NumberOfInputs
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.numberOfInputsPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSrBase.NumberOfInputsPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		#region NumberOfInputsPropertyHandler
		
		/// <summary>
		/// NumberOfInputs property value handler.
		/// </summary>
		internal sealed partial class NumberOfInputsPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FBSrBase, short>
		{
			
			/// <summary>
			/// Make constructor private.
			/// </summary>
			private NumberOfInputsPropertyHandler() : 
					base()
			{
			}
			
			/// <summary>
			/// DomainClassId for the property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					return FBSrBase.NumberOfInputsDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets NumberOfInputs value using given FBSr instance.
			/// </summary>
			/// <param name="element">FBSr instance that hold NumberOfInputs value.</param>
			/// <returns>NumberOfInputs value.</returns>
			public sealed override short GetValue(FBSrBase element)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.numberOfInputsPropertyStorage;
			}
			
			/// <summary>
			/// Sets new value for NumberOfInputs.
			/// </summary>
			/// <param name="element">FBSr instance that will hold associated value.</param>
			/// <param name="newValue">New value.</param>
			public sealed override void SetValue(FBSrBase element, short newValue)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				short oldValue = this.GetValue(element);
				if ((newValue != oldValue))
				{
					this.ValueChanging(element, oldValue, newValue);
					element.numberOfInputsPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			
			/// <summary>
			/// FBSr.NumberOfInputs property value handler singleton instance.
			/// </summary>
			public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSrBase.NumberOfInputsPropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSrBase.NumberOfInputsPropertyHandler();
		}
		#endregion
		
		/// <summary>
		/// DomainClassId for OutValue domain property.
		/// </summary>
		public static readonly global::System.Guid OutValueDomainPropertyId = new global::System.Guid(0xeea1bf17, 0xe6ef, 0x44bd, 0xb5, 0x59, 0x01, 0x45, 0x1c, 0x1a, 0x0a, 0xd7);
		
		/// <summary>
		/// Gets a value for OutValue domain property.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSr/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSr/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [global::System.ComponentModel.BrowsableAttribute(false)]
		[global::System.ComponentModel.ReadOnlyAttribute(true)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("eea1bf17-e6ef-44bd-b559-01451c1a0ad7")]
		[Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		public bool OutValue
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSrBase.OutValuePropertyHandler.Instance.GetValue(this);
			}
		}
		
		#region OutValuePropertyHandler
		
		/// <summary>
		/// OutValue property value handler.
		/// </summary>
		internal sealed partial class OutValuePropertyHandler : Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<FBSrBase, bool>
		{
			
			/// <summary>
			/// Make constructor private.
			/// </summary>
			private OutValuePropertyHandler() : 
					base()
			{
			}
			
			/// <summary>
			/// DomainClassId for the property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					return FBSrBase.OutValueDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets OutValue value using given FBSr instance.
			/// </summary>
			/// <param name="element">FBSr instance that hold OutValue value.</param>
			/// <returns>OutValue value.</returns>
			public sealed override bool GetValue(FBSrBase element)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.GetOutValueValue();
			}
			
			/// <summary>
			/// FBSr.OutValue property value handler singleton instance.
			/// </summary>
			public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSrBase.OutValuePropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSrBase.OutValuePropertyHandler();
		}
		#endregion
		#endregion
	}
	#endregion
	
	#region FBTof domain class

	/// <summary>
	/// Domain models define strongly-typed .NET types. They are instantiated and persisted by a custom tool.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTof.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTof.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("04dcef8c-1b8d-4332-9a2d-ffcbc77b2125")]
	public abstract partial class FBTofBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock
	{
		#region Constructor

		/// <summary>
		/// FBTof domain class Id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x04dcef8c, 0x1b8d, 0x4332, 0x9a, 0x2d, 0xff, 0xcb, 0xc7, 0x7b, 0x21, 0x25);

		/// <summary>
		/// FBTof domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where domain class instances belongs to.</param>
		/// <param name="propertyAssignments">Array of property assignments.</param>
		protected FBTofBase(Microsoft.VisualStudio.Modeling.Partition partition, Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Domain properties

		/// <summary>
		/// DomainClassId for NumberOfInputs domain property.
		/// </summary>
		public static readonly global::System.Guid NumberOfInputsDomainPropertyId = new global::System.Guid(0x94349a41, 0x47d1, 0x4950, 0xa5, 0xb7, 0xa8, 0x58, 0x9d, 0xda, 0xa1, 0x1a);
		
		/// <summary>
		/// NumberOfInputs domain property storage.
		/// </summary>
		private short numberOfInputsPropertyStorage = 2;
		
		/// <summary>
		/// Gets or sets a value for NumberOfInputs domain property.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTof/NumberOfInputs.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTof/NumberOfInputs.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTof/NumberOfInputs.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValueAttribute(2)]
        [global::System.ComponentModel.BrowsableAttribute(false)]
		[global::System.ComponentModel.ReadOnlyAttribute(true)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("94349a41-47d1-4950-a5b7-a8589ddaa11a")]
		public short NumberOfInputs
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.numberOfInputsPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTofBase.NumberOfInputsPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		#region NumberOfInputsPropertyHandler
		
		/// <summary>
		/// NumberOfInputs property value handler.
		/// </summary>
		internal sealed partial class NumberOfInputsPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FBTofBase, short>
		{
			
			/// <summary>
			/// Make constructor private.
			/// </summary>
			private NumberOfInputsPropertyHandler() : 
					base()
			{
			}
			
			/// <summary>
			/// DomainClassId for the property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					return FBTofBase.NumberOfInputsDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets NumberOfInputs value using given FBTof instance.
			/// </summary>
			/// <param name="element">FBTof instance that hold NumberOfInputs value.</param>
			/// <returns>NumberOfInputs value.</returns>
			public sealed override short GetValue(FBTofBase element)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.numberOfInputsPropertyStorage;
			}
			
			/// <summary>
			/// Sets new value for NumberOfInputs.
			/// </summary>
			/// <param name="element">FBTof instance that will hold associated value.</param>
			/// <param name="newValue">New value.</param>
			public sealed override void SetValue(FBTofBase element, short newValue)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				short oldValue = this.GetValue(element);
				if ((newValue != oldValue))
				{
					this.ValueChanging(element, oldValue, newValue);
					element.numberOfInputsPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			
			/// <summary>
			/// FBTof.NumberOfInputs property value handler singleton instance.
			/// </summary>
			public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTofBase.NumberOfInputsPropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTofBase.NumberOfInputsPropertyHandler();
		}
		#endregion
		
		/// <summary>
		/// DomainClassId for OutValue domain property.
		/// </summary>
		public static readonly global::System.Guid OutValueDomainPropertyId = new global::System.Guid(0xce180a3b, 0x4194, 0x4ac7, 0x87, 0x34, 0xf3, 0xb2, 0x67, 0xeb, 0x60, 0xb6);
		
		/// <summary>
		/// Gets a value for OutValue domain property.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTof/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTof/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [System.ComponentModel.BrowsableAttribute(false)]
		[global::System.ComponentModel.ReadOnlyAttribute(true)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("ce180a3b-4194-4ac7-8734-f3b267eb60b6")]
		[Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		public bool OutValue
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTofBase.OutValuePropertyHandler.Instance.GetValue(this);
			}
		}
		
		#region OutValuePropertyHandler
		
		/// <summary>
		/// OutValue property value handler.
		/// </summary>
		internal sealed partial class OutValuePropertyHandler : Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<FBTofBase, bool>
		{
			
			/// <summary>
			/// Make constructor private.
			/// </summary>
			private OutValuePropertyHandler() : 
					base()
			{
			}
			
			/// <summary>
			/// DomainClassId for the property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					return FBTofBase.OutValueDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets OutValue value using given FBTof instance.
			/// </summary>
			/// <param name="element">FBTof instance that hold OutValue value.</param>
			/// <returns>OutValue value.</returns>
			public sealed override bool GetValue(FBTofBase element)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.GetOutValueValue();
			}
			
			/// <summary>
			/// FBTof.OutValue property value handler singleton instance.
			/// </summary>
			public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTofBase.OutValuePropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTofBase.OutValuePropertyHandler();
		}
		#endregion
		#endregion
	}
	#endregion
	
	#region FBTon domain class

	/// <summary>
	/// Domain models define strongly-typed .NET types. They are instantiated and persisted by a custom tool.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("561cea58-567a-46a3-94c0-f371af429a37")]
	public abstract partial class FBTonBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock
	{
		#region Constructor

		/// <summary>
		/// FBTon domain class Id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x561cea58, 0x567a, 0x46a3, 0x94, 0xc0, 0xf3, 0x71, 0xaf, 0x42, 0x9a, 0x37);

		/// <summary>
		/// FBTon domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where domain class instances belongs to.</param>
		/// <param name="propertyAssignments">Array of property assignments.</param>
		protected FBTonBase(Microsoft.VisualStudio.Modeling.Partition partition, Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}

        #endregion

		#region Domain properties

		/// <summary>
		/// DomainClassId for NumberOfInputs domain property.
		/// </summary>
		public static readonly global::System.Guid NumberOfInputsDomainPropertyId = new global::System.Guid(0x7b433859, 0x17e2, 0x4476, 0xba, 0x51, 0x0f, 0xb1, 0xba, 0x1f, 0xce, 0x00);
		
		/// <summary>
		/// NumberOfInputs domain property storage.
		/// </summary>
		private short numberOfInputsPropertyStorage = 2;
		
		/// <summary>
		/// Gets or sets a value for NumberOfInputs domain property.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon/NumberOfInputs.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon/NumberOfInputs.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon/NumberOfInputs.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValueAttribute(2)]
        [global::System.ComponentModel.BrowsableAttribute(false)]
		[global::System.ComponentModel.ReadOnlyAttribute(true)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("7b433859-17e2-4476-ba51-0fb1ba1fce00")]
		public short NumberOfInputs
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.numberOfInputsPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTonBase.NumberOfInputsPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		#region NumberOfInputsPropertyHandler
		
		/// <summary>
		/// NumberOfInputs property value handler.
		/// </summary>
		internal sealed partial class NumberOfInputsPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FBTonBase, short>
		{
			
			/// <summary>
			/// Make constructor private.
			/// </summary>
			private NumberOfInputsPropertyHandler() : 
					base()
			{
			}
			
			/// <summary>
			/// DomainClassId for the property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					return FBTonBase.NumberOfInputsDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets NumberOfInputs value using given FBTon instance.
			/// </summary>
			/// <param name="element">FBTon instance that hold NumberOfInputs value.</param>
			/// <returns>NumberOfInputs value.</returns>
			public sealed override short GetValue(FBTonBase element)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.numberOfInputsPropertyStorage;
			}
			
			/// <summary>
			/// Sets new value for NumberOfInputs.
			/// </summary>
			/// <param name="element">FBTon instance that will hold associated value.</param>
			/// <param name="newValue">New value.</param>
			public sealed override void SetValue(FBTonBase element, short newValue)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				short oldValue = this.GetValue(element);
				if ((newValue != oldValue))
				{
					this.ValueChanging(element, oldValue, newValue);
					element.numberOfInputsPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			
			/// <summary>
			/// FBTon.NumberOfInputs property value handler singleton instance.
			/// </summary>
			public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTonBase.NumberOfInputsPropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTonBase.NumberOfInputsPropertyHandler();
		}
		#endregion
		
		/// <summary>
		/// DomainClassId for OutValue domain property.
		/// </summary>
		public static readonly global::System.Guid OutValueDomainPropertyId = new global::System.Guid(0x452e53b5, 0xaef3, 0x4e4d, 0x92, 0x60, 0x8c, 0xf2, 0xa3, 0x51, 0x2b, 0x36);
		
		/// <summary>
		/// Gets a value for OutValue domain property.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [System.ComponentModel.BrowsableAttribute(false)]
		[global::System.ComponentModel.ReadOnlyAttribute(true)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("452e53b5-aef3-4e4d-9260-8cf2a3512b36")]
		[Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		public bool OutValue
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTonBase.OutValuePropertyHandler.Instance.GetValue(this);
			}
		}
		
		#region OutValuePropertyHandler
		
		/// <summary>
		/// OutValue property value handler.
		/// </summary>
		internal sealed partial class OutValuePropertyHandler : Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<FBTonBase, bool>
		{
			
			/// <summary>
			/// Make constructor private.
			/// </summary>
			private OutValuePropertyHandler() : 
					base()
			{
			}
			
			/// <summary>
			/// DomainClassId for the property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					return FBTonBase.OutValueDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets OutValue value using given FBTon instance.
			/// </summary>
			/// <param name="element">FBTon instance that hold OutValue value.</param>
			/// <returns>OutValue value.</returns>
			public sealed override bool GetValue(FBTonBase element)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.GetOutValueValue();
			}
			
			/// <summary>
			/// FBTon.OutValue property value handler singleton instance.
			/// </summary>
			public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTonBase.OutValuePropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTonBase.OutValuePropertyHandler();
		}
		#endregion
		#endregion
	}
	#endregion
}
#pragma warning restore 1591
