namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Validation;
	using System.Windows.Media.Animation;
	using System.Drawing.Design;
	
	
	// 'FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow'.
	/// <summary>
	/// Plain C# class that represents the domain class 'LoadSensingTableRow'.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("ba0b8c24-7089-454f-a87d-4ca4e5689571")]
	public class LoadSensingTableRow : ModelElement
	{
		#region Constructor, domain class Id
		/// <summary>
		/// LoadSensingTableRow domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xBA0B8C24U, 0x7089, 0x454F, 0xA8, 0x7D, 0x4C, 0xA4, 0xE5, 0x68, 0x95, 0x71);
		
		/// <summary>
		/// Initializes a new instance of <see cref="LoadSensingTableRow"/>.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values.</param>
		public LoadSensingTableRow(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartitionForClass(LoadSensingTableRow.DomainClassId) : null), propertyAssignments)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="LoadSensingTableRow"/>.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values.</param>
		public LoadSensingTableRow(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Domain properties
		
		#region Index domain property
		
		// Storage for property 'Index'.
		private int indexPropertyStorage;
		
		/// <summary>
		/// LoadSensingTableRow domain property Id.
		/// </summary>
		public static readonly global::System.Guid IndexDomainPropertyId = new global::System.Guid(0x51276195U, 0xD541, 0x4674, 0x97, 0x75, 0xC8, 0x08, 0xC0, 0x08, 0x11, 0xCF);
		
		/// <summary>
		/// Gets or sets the value of domain property 'Index'.
		/// </summary>
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow/Index.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow/Index.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("51276195-d541-4674-9775-c808c00811cf")]
		public int Index
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// The getter reads the field directly; only writes need to pass through the
				// handler.
				return this.indexPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// The setter goes through the handler instead of writing the field, so every
				// change gets the equality check and the change notifications; setting
				// indexPropertyStorage directly would bypass both.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.IndexPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		#region IndexPropertyHandler
		
		/// <summary>
		/// Provides access to the 'Index' domain property for the 'LoadSensingTableRow' domain class.
		/// </summary>
		internal sealed class IndexPropertyHandler : DomainPropertyValueHandler<LoadSensingTableRow, int>
		{
			
			/// <summary>
			/// The private constructor keeps Instance the only handler object, so all Index writes
			/// share one handler.
			/// </summary>
			private IndexPropertyHandler()
			{
			}
			
			/// <summary>
			/// The single instance of the 'Index' property handler.
			/// </summary>
			public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.IndexPropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.IndexPropertyHandler();
			
			/// <summary>
			/// The Guid of the 'Index' domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					return LoadSensingTableRow.IndexDomainPropertyId;
				}
			}			
			
			/// <summary>
			/// The getter of the 'Index' property.
			/// </summary>
			public sealed override int GetValue(LoadSensingTableRow element)
			{
				// GetValue throws for a null element instead of returning a default, so a missing
				// row is never read as Index 0.
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Index is stored as an int, while X, Y1, Y2, WY1 and WY2 are stored as long.
				return element.indexPropertyStorage;
			}
			
			/// <summary>
			/// The setter of the 'Index' property.
			/// </summary>
			public sealed override void SetValue(LoadSensingTableRow element, int newValue)
			{
				// A null element is rejected before any read, so a failed call never raises change
				// notifications or touches storage.
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				// The current value is read through this handler rather than the field, so the
				// comparison uses the same value the store reports to callers.
				int oldValue = this.GetValue(element);
				// An unchanged value returns early, so assigning the same Index again raises no
				// ValueChanging or ValueChanged and records nothing to undo.
				if ((newValue != oldValue))
				{
					// ValueChanging runs before the field is written, so listeners can still read
					// the old value through the property and can cancel the change by throwing
					// before storage is altered.
					this.ValueChanging(element, oldValue, newValue);
					// Writing the field directly avoids calling the public setter again, which
					// would route back into this handler.
					element.indexPropertyStorage = newValue;
					// ValueChanged runs only after the field holds the new value, so listeners see
					// the element already updated and get both values as arguments.
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion

		#endregion
		
		#region X domain property
		
		// Storage for property 'X'.
		private long xPropertyStorage;
		
		/// <summary>
		/// LoadSensingTableRow domain property Id.
		/// </summary>
		public static readonly global::System.Guid XDomainPropertyId = new global::System.Guid(0xD7E5FB7EU, 0xBA70, 0x4AF2, 0xAD, 0x9E, 0x13, 0x25, 0xD7, 0xDC, 0xB4, 0xF9);
		
		/// <summary>
		/// Gets or sets the value of domain property 'X'.
		/// </summary>
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow/X.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow/X.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("d7e5fb7e-ba70-4af2-ad9e-1325d7dcb4f9")]
		public long X
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.xPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Writes pass through XPropertyHandler so the equality check and notifications
				// always apply.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.XPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		#region XPropertyHandler
		
		/// <summary>
		/// Provides access to the 'X' domain property for the 'LoadSensingTableRow' domain class.
		/// </summary>
		internal sealed class XPropertyHandler : DomainPropertyValueHandler<LoadSensingTableRow, long>
		{
			
			/// <summary>
			/// Private constructor; XPropertyHandler.Instance is the only instance.
			/// </summary>
			private XPropertyHandler()
			{
			}
			
			/// <summary>
			/// The single instance of the 'X' property handler.
			/// </summary>
			public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.XPropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.XPropertyHandler();
			
			/// <summary>
			/// The Guid of the 'X' domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					return LoadSensingTableRow.XDomainPropertyId;
				}
			}			
			
			/// <summary>
			/// The getter of the 'X' property.
			/// </summary>
			public sealed override long GetValue(LoadSensingTableRow element)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.xPropertyStorage;
			}
			
			/// <summary>
			/// The setter of the 'X' property.
			/// </summary>
			public sealed override void SetValue(LoadSensingTableRow element, long newValue)
			{
				// Same rule as for Index: a null element throws before any notification is raised.
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				long oldValue = this.GetValue(element);
				// Equal values skip notification, so setting X to its current value leaves the
				// store unchanged.
				if ((newValue != oldValue))
				{
					// ValueChanging comes before the write and ValueChanged after it; swapping
					// them would give listeners the new value where they expect the old one.
					this.ValueChanging(element, oldValue, newValue);
					element.xPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion

		#endregion
		
		#region Y1 domain property
		
		// Storage for property 'Y1'.
		private long y1PropertyStorage;
		
		/// <summary>
		/// LoadSensingTableRow domain property Id.
		/// </summary>
		public static readonly global::System.Guid Y1DomainPropertyId = new global::System.Guid(0xEF465231U, 0xA304, 0x45B4, 0x92, 0x11, 0x49, 0x63, 0x38, 0xFC, 0x07, 0x53);
		
		/// <summary>
		/// Gets or sets the value of domain property 'Y1'.
		/// </summary>
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow/Y1.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow/Y1.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("ef465231-a304-45b4-9211-496338fc0753")]
		public long Y1
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.y1PropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Writes pass through Y1PropertyHandler so notifications are raised.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.Y1PropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		#region Y1PropertyHandler
		
		/// <summary>
		/// Provides access to the 'Y1' domain property for the 'LoadSensingTableRow' domain class.
		/// </summary>
		internal sealed class Y1PropertyHandler : DomainPropertyValueHandler<LoadSensingTableRow, long>
		{
			
			private Y1PropertyHandler()
			{
			}
			
			/// <summary>
			/// The single instance of the 'Y1' property handler.
			/// </summary>
			public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.Y1PropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.Y1PropertyHandler();
			
			/// <summary>
			/// The Guid of the 'Y1' domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					return LoadSensingTableRow.Y1DomainPropertyId;
				}
			}			
			
			/// <summary>
			/// The getter of the 'Y1' property.
			/// </summary>
			public sealed override long GetValue(LoadSensingTableRow element)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.y1PropertyStorage;
			}
			
			/// <summary>
			/// The setter of the 'Y1' property.
			/// </summary>
			public sealed override void SetValue(LoadSensingTableRow element, long newValue)
			{
				// A null element throws before Y1 is read or written.
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				long oldValue = this.GetValue(element);
				// Setting Y1 to its current value raises no notifications.
				if ((newValue != oldValue))
				{
					// The order is notification, then write, then notification, as for the other
					// properties.
					this.ValueChanging(element, oldValue, newValue);
					element.y1PropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion

		#endregion
		
		#region Y2 domain property
		
		// Storage for property 'Y2'.
		private long y2PropertyStorage;
		
		/// <summary>
		/// LoadSensingTableRow domain property Id.
		/// </summary>
		public static readonly global::System.Guid Y2DomainPropertyId = new global::System.Guid(0xEBED4717U, 0xC6CE, 0x45B3, 0xAB, 0x0D, 0x85, 0xAD, 0xA9, 0xAD, 0xF3, 0xFB);
		
		/// <summary>
		/// Gets or sets the value of domain property 'Y2'.
		/// </summary>
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow/Y2.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow/Y2.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("ebed4717-c6ce-45b3-ab0d-85ada9adf3fb")]
		public long Y2
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.y2PropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Writes pass through Y2PropertyHandler so notifications are raised.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.Y2PropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		#region Y2PropertyHandler
		
		/// <summary>
		/// Provides access to the 'Y2' domain property for the 'LoadSensingTableRow' domain class.
		/// </summary>
		internal sealed class Y2PropertyHandler : DomainPropertyValueHandler<LoadSensingTableRow, long>
		{
			
			private Y2PropertyHandler()
			{
			}
			
			/// <summary>
			/// The single instance of the 'Y2' property handler.
			/// </summary>
			public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.Y2PropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.Y2PropertyHandler();
			
			/// <summary>
			/// The Guid of the 'Y2' domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					return LoadSensingTableRow.Y2DomainPropertyId;
				}
			}			
			
			/// <summary>
			/// The getter of the 'Y2' property.
			/// </summary>
			public sealed override long GetValue(LoadSensingTableRow element)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.y2PropertyStorage;
			}
			
			/// <summary>
			/// The setter of the 'Y2' property.
			/// </summary>
			public sealed override void SetValue(LoadSensingTableRow element, long newValue)
			{
				// A null element throws before Y2 is read or written.
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				long oldValue = this.GetValue(element);
				// An equal value returns without any notification.
				if ((newValue != oldValue))
				{
					// Listeners are notified before the write and again after it.
					this.ValueChanging(element, oldValue, newValue);
					element.y2PropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion

		#endregion
		
		#region WY1 domain property
		
		// Storage for property 'WY1'.
		private long wY1PropertyStorage;
		
		/// <summary>
		/// LoadSensingTableRow domain property Id.
		/// </summary>
		public static readonly global::System.Guid WY1DomainPropertyId = new global::System.Guid(0x849616ADU, 0x0896, 0x4E93, 0xA1, 0x96, 0xAD, 0xB6, 0xA1, 0x8B, 0x15, 0x39);
		
		/// <summary>
		/// Gets or sets the value of domain property 'WY1'.
		/// </summary>
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow/WY1.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow/WY1.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("849616ad-0896-4e93-a196-adb6a18b1539")]
		public long WY1
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.wY1PropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Writes pass through WY1PropertyHandler so notifications are raised.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.WY1PropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		#region WY1PropertyHandler
		
		/// <summary>
		/// Provides access to the 'WY1' domain property for the 'LoadSensingTableRow' domain class.
		/// </summary>
		internal sealed class WY1PropertyHandler : DomainPropertyValueHandler<LoadSensingTableRow, long>
		{
			
			private WY1PropertyHandler()
			{
			}
			
			/// <summary>
			/// The single instance of the 'WY1' property handler.
			/// </summary>
			public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.WY1PropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.WY1PropertyHandler();
			
			/// <summary>
			/// The Guid of the 'WY1' domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					return LoadSensingTableRow.WY1DomainPropertyId;
				}
			}			
			
			/// <summary>
			/// The getter of the 'WY1' property.
			/// </summary>
			public sealed override long GetValue(LoadSensingTableRow element)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.wY1PropertyStorage;
			}
			
			/// <summary>
			/// The setter of the 'WY1' property.
			/// </summary>
			public sealed override void SetValue(LoadSensingTableRow element, long newValue)
			{
				// A null element throws before WY1 is read or written.
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				long oldValue = this.GetValue(element);
				// An equal value returns without any notification.
				if ((newValue != oldValue))
				{
					// Listeners are notified before the write and again after it.
					this.ValueChanging(element, oldValue, newValue);
					element.wY1PropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion

		#endregion
		
		#region WY2 domain property
		
		// Storage for property 'WY2'.
		private long wY2PropertyStorage;
		
		/// <summary>
		/// LoadSensingTableRow domain property Id.
		/// </summary>
		public static readonly global::System.Guid WY2DomainPropertyId = new global::System.Guid(0xA318F758U, 0x6A98, 0x4209, 0x98, 0x05, 0x08, 0x3E, 0xBC, 0xC4, 0x2A, 0xE4);
		
		/// <summary>
		/// Gets or sets the value of domain property 'WY2'.
		/// </summary>
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow/WY2.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow/WY2.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("a318f758-6a98-4209-9805-083ebcc42ae4")]
		public long WY2
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.wY2PropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Writes pass through WY2PropertyHandler so notifications are raised.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.WY2PropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		#region WY2PropertyHandler
		
		/// <summary>
		/// Provides access to the 'WY2' domain property for the 'LoadSensingTableRow' domain class.
		/// </summary>
		internal sealed class WY2PropertyHandler : DomainPropertyValueHandler<LoadSensingTableRow, long>
		{
			
			private WY2PropertyHandler()
			{
			}
			
			/// <summary>
			/// The single instance of the 'WY2' property handler.
			/// </summary>
			public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.WY2PropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow.WY2PropertyHandler();
			
			/// <summary>
			/// The Guid of the 'WY2' domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					return LoadSensingTableRow.WY2DomainPropertyId;
				}
			}			
			
			/// <summary>
			/// The getter of the 'WY2' property.
			/// </summary>
			public sealed override long GetValue(LoadSensingTableRow element)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.wY2PropertyStorage;
			}
			
			/// <summary>
			/// The setter of the 'WY2' property.
			/// </summary>
			public sealed override void SetValue(LoadSensingTableRow element, long newValue)
			{
				// A null element throws before WY2 is read or written.
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				long oldValue = this.GetValue(element);
				// An equal value returns without any notification.
				if ((newValue != oldValue))
				{
					// Listeners are notified before the write and again after it.
					this.ValueChanging(element, oldValue, newValue);
					element.wY2PropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion

		#endregion
		#endregion
		
		#region FBLoadSensing opposite domain role accessor
		
		/// <summary>
		/// Gets or sets the FBLoadSensing linked to this row.
		/// </summary>
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing FBLoadSensing
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// The "as" cast gives null when the row has no LoadSensingHasTable link or when
				// the linked element is not an FBLoadSensing, so callers must handle null.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.LoadSensingTableRowDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing;
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// The row is linked through the LoadSensingTableRow role of LoadSensingHasTable,
				// so assigning a block here changes that link rather than a stored field.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.LoadSensingTableRowDomainRoleId, value);
			}
		}
		#endregion
	}
}
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Validation;
	using System.Windows.Media.Animation;
	using System.Drawing.Design;
	
	
	#region UserFunctionBlock class
	/// <summary>
	/// Represents the domain class defined in <see cref="UserFunctionBlockBase"/>.
	/// </summary>
	[CLSCompliant(true)]
	public class UserFunctionBlock : UserFunctionBlockBase
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of <see cref="UserFunctionBlock"/>.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values.</param>
		public UserFunctionBlock(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartitionForClass(UserFunctionBlockBase.DomainClassId) : null), propertyAssignments)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="UserFunctionBlock"/>.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values.</param>
		public UserFunctionBlock(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
	}
	#endregion
}
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Validation;
	using System.Windows.Media.Animation;
	using System.Drawing.Design;
	
	
	// 'FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock'.
	/// <summary>
	/// Plain C# class that represents the domain class 'AnalogFunctionBlock'.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("fdb8cb71-5804-4e85-ad35-11bd0df0b481")]
	public abstract class AnalogFunctionBlockBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock
	{
		#region Constructor, domain class Id
		/// <summary>
		/// AnalogFunctionBlock domain class Id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0xFDB8CB71U, 0x5804, 0x4E85, 0xAD, 0x35, 0x11, 0xBD, 0x0D, 0xF0, 0xB4, 0x81);
		
		/// <summary>
		/// Initializes a new instance of <see cref="AnalogFunctionBlockBase"/>.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values.</param>
		protected AnalogFunctionBlockBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
	}
}
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Validation;
	using System.Windows.Media.Animation;
	using System.Drawing.Design;
	
	
	#region AnalogFunctionBlock class
	/// <summary>
	/// Represents the domain class defined in <see cref="AnalogFunctionBlockBase"/>.
	/// </summary>
	[CLSCompliant(true)]
	public abstract class AnalogFunctionBlock : AnalogFunctionBlockBase
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of <see cref="AnalogFunctionBlock"/>.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values.</param>
		protected AnalogFunctionBlock(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
	}
	#endregion
}
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Validation;
	using System.Windows.Media.Animation;
	using System.Drawing.Design;
	
	
	#region SafetyApplicationLanguageDeleteClosure class
	
	/// <summary>
	/// A complete delete closure.
	/// This class controls which elements are cascade-deleted when a
	/// given element is deleted.
	/// </summary>
	[CLSCompliant(true)]
	public class SafetyApplicationLanguageDeleteClosure : SafetyApplicationLanguageDeleteClosureBase, IElementVisitorFilter
	{
		/// <summary>
		/// Contructor.
		/// </summary>
		public SafetyApplicationLanguageDeleteClosure()
			: base()
		{
		}
	}

	#endregion
	#region SafetyApplicationLanguageDeleteClosureBase class
	
	/// <summary>
	/// Complete delete closure base class.
	/// This class controls which elements are cascade-deleted when a
	/// given element is deleted.
	/// </summary>
	[CLSCompliant(true)]
	public class SafetyApplicationLanguageDeleteClosureBase : IElementVisitorFilter
	{
		/// <summary>
		/// Contructor.
		/// </summary>
		public SafetyApplicationLanguageDeleteClosureBase()
			: base()
		{
			// Each role Id added here marks a role whose player is deleted together with the
			// element on the other end of the link. The value true is never read; only the
			// presence of the key counts.
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments.CommentDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings.PortMappingDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.NetworkDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts.AliasPortDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId, true);
			// Deleting an FBLoadSensing also deletes the rows of its table, because the row role
			// of LoadSensingHasTable is listed here.
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.LoadSensingTableRowDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlockBases.FunctionBlockBaseDomainRoleId, true);
			// Both ends of the port relationships are listed. Walking from a block reaches its
			// ports, and walking from a port reaches the owning block, so deleting either deletes
			// the other.
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts.FunctionBlockBaseDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts.InPortDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts.FunctionBlockBaseDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts.OutPortDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts.FunctionBlockBaseDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts.ParameterPortDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctioBlockHasInPorts.FunctionBlockDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctioBlockHasInPorts.InPortDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasOutPorts.FunctionBlockDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasOutPorts.OutPortDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasParamPorts.FunctionBlockDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasParamPorts.ParameterPortDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.UserFunctionBlockDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.InPortDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.UserFunctionBlockDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.OutPortDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.UserFunctionBlockDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.ParameterPortDomainRoleId, true);
			// Blocks held by a network through NetworkHasFunctionBlocks or
			// NetworkHasUserFunctionBlocks are deleted together with that network.
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks.FunctionBlockDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks.UserFunctionBlockDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables.VariableDomainRoleId, true);
			// Variable usages linked to a variable through any of the three usage relationships
			// are deleted together with the variable.
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages.VariableUsagesDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages.VariableUsagesDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages.VariableUsagesDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsagesHasUsages.VariableUsageDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort.FbPortUsageDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink.FunctionBlockPortReferenceDomainRoleId, true);
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences.FbPortGlobalVariableReferenceDomainRoleId, true);
			// HybridDictionary.Add throws on a duplicate key, so adding the same role Id twice
			// makes this constructor throw.
			DomainRoles.Add(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.GroupPortGlobalVariableReferenceDomainRoleId, true);
		}
		
		/// <summary>
		/// Check if this relationship should be visited.
		/// </summary>
		/// <param name="walker">Current ElementWalker.</param>
		/// <param name="sourceElement">Source role player.</param>
		/// <param name="sourceRoleInfo">The source DomainRole for delete propagation.</param>
		/// <param name="domainRelationshipInfo">The DomainRelationshipInfo for the relationship being visited.</param>
		/// <param name="targetRelationship">The relationship being propagated.</param>
		/// <returns>Valid VisitorFilterResults.</returns>
		/// <remarks>This method propagates unconditionally.</remarks>
		public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			// Every relationship is accepted here; the choice of what is deleted depends only on
			// ShouldVisitRolePlayer.
			return VisitorFilterResult.Yes;
		}

		/// <summary>
		/// Check if this role player should be visited.
		/// </summary>
		/// <param name="walker">Current ElementWalker.</param>
		/// <param name="sourceElement">Source role player.</param>
		/// <param name="elementLink">The ElementLink being propagated.</param>
		/// <param name="targetDomainRole">The target domain role.</param>
		/// <param name="targetRolePlayer">The target role player.</param>
		/// <returns>Valid VisitorFilterResults.</returns>
		public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			// A null target role throws instead of being treated as a role that is not listed.
			if (targetDomainRole == null)
			{
				throw new ArgumentNullException("targetDomainRole");
			}
			else if (!DomainRoles.Contains(targetDomainRole.Id))
			{
				// DoNotCare, not No, is returned for roles that are not listed, so other filters
				// or the walker's defaults still decide those elements.
				return VisitorFilterResult.DoNotCare;
			}
			// Yes is returned only for role Ids registered in the constructor.
			return VisitorFilterResult.Yes;
		}
		
		/// <summary>
		/// Role collection.
		/// </summary>
		private System.Collections.Specialized.HybridDictionary DomainRoles
		{
			get
			{
				// The table is created on first use, so DomainRoles is valid even during the first
				// Add in the constructor.
				if (domainRoles == null)
				{
					// HybridDictionary keeps a list while it is small and switches to a hashtable
					// as it grows; lookups by Guid key behave the same either way.
					domainRoles = new System.Collections.Specialized.HybridDictionary();
				}
				return domainRoles;
			}
		}
		#region internal code

		/// <summary>
		/// Table for containing navigated-to DomainRoles.
		/// </summary>
		private System.Collections.Specialized.HybridDictionary domainRoles;
		
		#endregion
	}
	#endregion
}
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Validation;
	using System.Windows.Media.Animation;
	using System.Drawing.Design;
	
	#region SafetyApplicationLanguageCopyClosureBase class
	
	/// <summary>
	/// Complete copy closure base class.
	/// This class controls which model elements are cascade-copied.
	/// </summary>
	[CLSCompliant(true)]
	public class SafetyApplicationLanguageCopyClosureBase : CopyClosureFilter, IElementVisitorFilter
	{
		/// <summary>
		/// Contructor.
		/// </summary>
		public SafetyApplicationLanguageCopyClosureBase()
			: base()
		{
		}
	}

	#endregion
}
