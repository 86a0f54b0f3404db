namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.ComponentModel;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;

	/// <summary>
	/// The Comment in SafetyApplicationLanguage.
	/// </summary>
	[DomainObjectId("5913018b-86ba-4ffa-b16f-eeb619d21b9e")]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Comment.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Comment.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	public partial class Comment : ModelElement
	{
		#region Constructor, domain class Id

		/// <summary>
		/// Domain Class Id for Comment.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x5913018b, 0x86ba, 0x4ffa, 0xb1, 0x6f, 0xee, 0xb6, 0x19, 0xd2, 0x1b, 0x9e);

		/// <summary>
		/// Creates a Comment in the Store.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public Comment(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				this((store == null) ? null : store.DefaultPartitionForClass(Comment.DomainClassId), propertyAssignments)
		{
		}

		/// <summary>
		/// Creates a Comment in the Partition.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public Comment(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}

		#endregion
		#region DomainProperty Id accessors

		/// <summary>
		/// Domain Property Id accessor for Text.
		/// </summary>
		public static readonly global::System.Guid TextDomainPropertyId = new global::System.Guid(0x8eab789d, 0x1290, 0x4b12, 0xb6, 0x8a, 0x74, 0x35, 0xa7, 0x41, 0x1e, 0x19);
		/// <summary>
		/// Domain Property Id accessor for CurrentNetworkOrderId.
		/// </summary>
		public static readonly global::System.Guid CurrentNetworkOrderIdDomainPropertyId = new global::System.Guid(0x1b0c02a3, 0x4c02, 0x4288, 0xa6, 0x38, 0x12, 0x43, 0xbc, 0xcf, 0x86, 0x17);
		#endregion
		#region Property handling: Text

		/// <summary>
		/// The 'Text' domain property value handler for the Comment domain class.
		/// </summary>
		internal sealed partial class TextPropertyHandler : DomainPropertyValueHandler<Comment, string>
		{
			#region Constructor

			/// <summary>
			/// Private so that Instance stays the only handler; the domain model looks the handler
			/// up by DomainPropertyId and not by creating one.
			/// </summary>
			private TextPropertyHandler()
			{
			}

			#endregion

			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					// Must match the Guid in the DomainObjectId on Text, or the store cannot link
					// changes of this property to its metadata.
					return Comment.TextDomainPropertyId;
				}
			}

			/// <summary>
			/// Singleton handler instance.
			/// </summary>
			public static readonly TextPropertyHandler Instance = new TextPropertyHandler();

			/// <summary>
			/// Gets the value of the 'Text' domain property.
			/// </summary>
			/// <param name="element">An instance of Comment.</param>
			/// <returns>The value of the property.</returns>
			public sealed override string GetValue(Comment element)
			{
				// The base handler calls this for any element, so a null element fails here rather
				// than at the field access.
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Reads the field directly with no store event, so reading needs no transaction.
				return element.textPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the 'Text' domain property.
			/// </summary>
			/// <param name="element">An instance of Comment.</param>
			/// <param name="newValue">The new value of the property.</param>
			public sealed override void SetValue(Comment element, string newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				// Uses value equality for strings, so assigning equal text raises no events and
				// adds no undo entry; null and empty text count as different values.
				if (newValue != oldValue)
				{
					// ValueChanging runs before the field changes so rules and subscribers see the
					// old value; the write itself needs an open store transaction.
					this.ValueChanging(element, oldValue, newValue);
					element.textPropertyStorage = newValue;
					// Raised after the write so undo and change events carry both old and new
					// text.
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion
		#region Property handling: CurrentNetworkOrderId

		/// <summary>
		/// The 'CurrentNetworkOrderId' domain property value handler for the Comment domain class.
		/// </summary>
		internal sealed partial class CurrentNetworkOrderIdPropertyHandler : DomainPropertyValueHandler<Comment, int>
		{
			#region Constructor

			/// <summary>
			/// Private constructor; Instance is the single shared handler.
			/// </summary>
			private CurrentNetworkOrderIdPropertyHandler()
			{
			}

			#endregion

			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					// Has to equal the DomainObjectId Guid on CurrentNetworkOrderId so that store
					// events are reported under this property.
					return Comment.CurrentNetworkOrderIdDomainPropertyId;
				}
			}

			/// <summary>
			/// Singleton handler instance.
			/// </summary>
			public static readonly CurrentNetworkOrderIdPropertyHandler Instance = new CurrentNetworkOrderIdPropertyHandler();

			/// <summary>
			/// Gets the value of the 'CurrentNetworkOrderId' domain property.
			/// </summary>
			/// <param name="element">An instance of Comment.</param>
			/// <returns>The value of the property.</returns>
			public sealed override int GetValue(Comment element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Returns the raw field, -1 until a value has been assigned.
				return element.currentNetworkOrderIdPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the 'CurrentNetworkOrderId' domain property.
			/// </summary>
			/// <param name="element">An instance of Comment.</param>
			/// <param name="newValue">The new value of the property.</param>
			public sealed override void SetValue(Comment element, int newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				int oldValue = this.GetValue(element);
				// Setting the same number again is a no-op and raises no events.
				if (newValue != oldValue)
				{
					// The old value is reported before the write and the new value after it; the
					// order lets undo restore the earlier number.
					this.ValueChanging(element, oldValue, newValue);
					element.currentNetworkOrderIdPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion
		#region Storage, and handling of multiplicities

		/// <summary>
		/// The backing store for the Text domain property.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("PersistenceRules", "PersistenceRules0005:Persistent properties must be serializable.", Justification="It is a primitive type.")]
		private string textPropertyStorage = string.Empty;
		/// <summary>
		/// Backing store for the CurrentNetworkOrderId domain property.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1306:FieldNamesMustBeginWithLowerCaseLetter", Justification="Generated code.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification="Generated code.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification="Generated code.")]
		private int currentNetworkOrderIdPropertyStorage = -1;
		
		/// <summary>
		/// Gets or sets the value of the 'Text' domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Comment/Text.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Comment/Text.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValueAttribute("")]
		[DomainObjectId("8eab789d-1290-4b12-b68a-7435a7411e19")]
		public string Text
		{
			// The getter skips the handler and store, so it can be read outside a transaction.
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.textPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// The setter goes through the handler so change events and undo apply; a direct
				// field write would skip both.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment.TextPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'CurrentNetworkOrderId' domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Comment/CurrentNetworkOrderId.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Comment/CurrentNetworkOrderId.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValueAttribute(-1)]
		[Browsable(false)]
		[DomainObjectId("1b0c02a3-4c02-4288-a638-1243bccf8617")]
		public int CurrentNetworkOrderId
		{
			// -1 is both the field start value and the DefaultValue, so a stored -1 is the same as
			// never set. The property is hidden from the property grid and is only set from code.
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.currentNetworkOrderIdPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Routed through the handler; needs an open transaction in the store.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment.CurrentNetworkOrderIdPropertyHandler.Instance.SetValue(this, value);
			}
		}

		#endregion

		#region Relationship roles

		/// <summary>
		/// SafetyApplication
		/// </summary>
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication SafetyApplication
		{
			// Reads the single SafetyApplication linked through SafetyApplicationHasComments; null
			// when there is no link.
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// Reads the element on the opposite end of the SafetyApplicationHasComments link,
				// or null when the comment has no such link or the linked element is not a
				// SafetyApplication.
				return DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments.CommentDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication;
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Setting this replaces the existing link through the store, so it runs inside a
				// transaction like any other model change; assigning null removes the link.
				DomainRoleInfo.SetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments.CommentDomainRoleId, value);
			}
		}

		/// <summary>
		/// Networks
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1306:FieldNamesMustBeginWithLowerCaseLetter", Justification="Generated code.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification="Generated code.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification="Generated code.")]
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network> Networks
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// The collection is backed by CommentReferencesNetworks links, so adding or
				// removing a network creates or deletes a link in the store, and the change can be
				// undone with it.
				return base.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network>(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks.CommentDomainRoleId);
			}
		}

		/// <summary>
		/// FunctionBlockBases
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1306:FieldNamesMustBeginWithLowerCaseLetter", Justification="Generated code.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification="Generated code.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification="Generated code.")]
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase> FunctionBlockBases
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// Backed by CommentReferencesFunctionBlockBases links; one comment can refer to
				// several function blocks, and an empty collection means the comment is attached
				// to none.
				return base.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase>(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases.CommentDomainRoleId);
			}
		}

		#endregion
	}
}
