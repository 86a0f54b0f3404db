using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design; // Needed for MultilineStringEditor
using System.Drawing.Design; // Needed for UITypeEditor
using System.Linq;
using System.Xml.Serialization;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// DomainClass Network.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectId("f1be2c08-6041-4da6-976e-893420da8b39")]
	[Microsoft.VisualStudio.Modeling.Validation.ValidationState(Microsoft.VisualStudio.Modeling.Validation.ValidationState.Enabled)]
	[System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(
		"FenteFen.SALDesigner.SafetyApplicationLanguage.Network.DisplayName",
		typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel),
		"FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(
		"FenteFen.SALDesigner.SafetyApplicationLanguage.Network.Description",
		typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel),
		"FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[TypeDescriptionProvider(typeof(NetworkTypeDescriptionProvider))]
	public class Network : NamedElement
	{
		#region DomainClass Id

		/// <summary>
		/// Network domain class Id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0xf1be2c08, 0x6041, 0x4da6, 0x97, 0x6e, 0x89, 0x34, 0x20, 0xda, 0x8b, 0x39);

		#endregion

		#region Constructor

		/// <summary>
		/// Registers the provider at runtime as well as through the attribute on the class, so
		/// TypeDescriptor lookups on Network use it.
		/// </summary>
		static Network()
		{
			TypeDescriptor.AddProvider(new NetworkTypeDescriptionProvider(), typeof(Network));
		}

		/// <summary>
		/// A null store gives a null partition, which skips id allocation in the partition
		/// constructor, and then the IntId check there throws.
		/// </summary>
		public Network(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
		{
		}
		
		/// <summary>
		/// Creates a network in the given partition and gives it the next free id from 1 to 255.
		/// Throws when the partition is null or no id is free, because IntId is still 0 in both
		/// cases.
		/// </summary>
		public Network(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
            if (partition != null)
            {
                int intIdUsed = 0;

                // This gets an ordered list of all used identifiers and picks the next free one after the highest.
                SortedList<int, Network> usedIdList = new SortedList<int, Network>();
                // Every element in the partition is scanned, not only the networks of one
                // application, so ids stay unique across the whole partition.
                foreach (ModelElement modelElement in partition.ElementDirectory.AllElements)
                {
                    Network network = modelElement as Network;
                    // The new element is already in the directory after the base constructor, so
                    // it is excluded to keep its own current id from counting as used.
                    if ((network != null) && (network != this))
                    {
                        // If two networks already share an id, Add throws; the first one found
                        // keeps the key and the duplicate is ignored, so the id stays marked as
                        // used either way.
                        try
                        {
                            usedIdList.Add(network.IntId, network);
                        }
                        // Can not happen in theory, but perhaps something with copy-paste?
                        catch (System.ArgumentException)
                        {
                        }
                    }
                }
                // With no other networks saveId stays 0 and the search below starts at 1.
                int saveId = 0;
                if (usedIdList.Count > 0)
                {
                    // SortedList keys are ascending, so the last key is the highest id in use.
                    saveId = usedIdList.Keys[ usedIdList.Count - 1 ];
                }

                // The search starts just after the highest id and wraps modulo 256, stopping when
                // it gets back to saveId or finds a free id. With ids {1, 5, 255} in use, saveId
                // is 255, i goes to 0 (skipped), then 1 (used), then 2, so 2 is chosen. With ids
                // {3, 7} in use, 8 is chosen even though 1 and 2 are free.
                for (int i = (saveId + 1) % 256; (i != saveId) && (intIdUsed == 0); i = (i + 1) % 256)
                {
                    // Zero is never handed out because it means no id is assigned, so the usable
                    // range is 1 to 255. If all 255 are taken the loop ends with intIdUsed still
                    // 0.
                    if ((i != 0) && (! usedIdList.ContainsKey(i)))
                    {
                        intIdUsed = i;
                    }
                }

                // During undo, redo, rollback or deserialization the element is rebuilt with its
                // stored id, which must be kept so references and saved files still match. It is
                // overwritten there only when no id came with the element. In any other
                // transaction the computed id always replaces what the property assignments set.
                if ((this.IntId == 0) || (!partition.Store.InUndoRedoOrRollback && !partition.Store.InSerializationTransaction))
                {
                    // This goes through the property handler, so change events fire and the
                    // assignment is part of the current transaction.
                    this.IntId = intIdUsed;
                }
            }

            // Actually this should never happen since it is impossible to open the dialog if there are no free ids left.
            if (this.IntId == 0)
                throw new Exception(ErrorLists.CustomNetwork_NetworkCtorIntId);
		}

		#endregion
		
		#region Methods

		/// <summary>
		/// This method is only used to prevent toolbox items from merging
		/// under them but not when one is moving in the model explorer.
		/// </summary>
		/// <param name="rootElement"></param>
		/// <param name="elementGroupPrototype"></param>
		/// <returns></returns>
		private bool CanMergeFunctionBlockBase(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
		{
			bool retVal = false;
			string elementGroupPrototypeCopyOrigin = CopyOriginContext.GetCopyOrigin(elementGroupPrototype);
			if (elementGroupPrototypeCopyOrigin == "Toolbox")
			{
				return true;
			}
			return retVal;
		}

		#endregion

        #region ValidationMethods
        /// <summary>
        /// Validation method that checks if network names are c compliant
        /// </summary>
        /// <param name="context"></param>
        [ValidationMethod(
            ValidationCategories.Menu | ValidationCategories.Open | ValidationCategories.Save | ValidationCategories.Custom,
            CustomCategory = "CCompliantNetworkName")]
        private void ValidateNetworkNameCCompliant(ValidationContext context)
        {
            // This only logs an error to the validation context and never blocks the edit.
            // Uniqueness is enforced by the property handler instead.
            if (!StringValidation.IsCCompliant(this.NetworkName))
            {
                String message = String.Format(global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Network_ValidateNetworkNameCCompliant, this.NetworkName);
                context.LogError(message, "CCompliantNetworkName", this);
            }
        }
        #endregion

		#region Properties

        #region NetworkName

        /// <summary>
		/// DomainProperty NetworkName.
		/// 
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("0ae0b9ee-87e3-49b3-b68b-0582bc3e4cfc")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.Network/NetworkName.DisplayName",
		 typeof(SafetyApplicationLanguageDomainModel),
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource(
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.Network/NetworkName.Category",
		 typeof(SafetyApplicationLanguageDomainModel),
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource(
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.Network/NetworkName.Description",
		 typeof(SafetyApplicationLanguageDomainModel),
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue("")]
		public string NetworkName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.networkNamePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				NetworkNamePropertyHandler.Instance.SetValue(this, value);
			}
		}
		private string networkNamePropertyStorage = string.Empty;

		/// <summary>
		/// Id of the domain property NetworkName.
		/// </summary>
		public static readonly System.Guid NetworkNameDomainPropertyId = new System.Guid(0xae0b9ee, 0x87e3, 0x49b3, 0xb6, 0x8b, 0x05, 0x82, 0xbc, 0x3e, 0x4c, 0xfc);

		internal sealed class NetworkNamePropertyHandler : DomainPropertyValueHandler<Network, string>
		{
			private NetworkNamePropertyHandler() : base() { }

			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return Network.NetworkNameDomainPropertyId;
				}
			}

			/// <summary>
			/// Returns the value for this property type by looking it up in the associated storage class.
			/// </summary>
			/// <param name="element">The element that must provide the value.</param>
			/// <returns>Selected property value of type string.</returns>
			public sealed override string GetValue(Network element)
			{
				if(element == null) throw new ArgumentNullException("element");
				return element.networkNamePropertyStorage;
			}

			/// <summary>
			/// Sets the value for this property type in the associated storage class.
			/// Will raise value changing and value changed events when necessary.
			/// </summary>
			/// <param name="element">The element that must store the value.</param>
			/// <param name="newValue">New value to assign (string).</param>
			public sealed override void SetValue(Network element, string newValue)
			{
				if(element == null) throw new ArgumentNullException("element");
				string oldValue = this.GetValue(element);
				// Assigning an equal value raises no events and records no change. The same holds
				// for the other property handlers below.
				if(newValue != oldValue)
				{
					// Raise changing event
					this.ValueChanging(element, oldValue, newValue);
					// Assign the new value
					element.networkNamePropertyStorage = newValue;
					// Raise changed event
				    this.ValueChanged(element, oldValue, newValue);
				}
			}
		
		    public static readonly NetworkNamePropertyHandler Instance = new NetworkNamePropertyHandler();

		    /// <summary>
		    /// The base changing logic runs first, and then the uniqueness check. An exception
		    /// thrown here comes before the value is stored, so the name stays unchanged and the
		    /// exception reaches the caller of the setter.
		    /// </summary>
		    protected override void OnValueChanging(Network element, string oldValue, string newValue)
            {
                base.OnValueChanging(element, oldValue, newValue);
                this.IsChangeValid(element, oldValue, newValue);
            }

            /// <summary>
            /// Rejects a name already used by another network of the same application. The check is
            /// skipped when the network has no application yet, and during undo, redo, rollback or
            /// deserialization, so restoring stored state never fails here. Names are compared with
            /// string equality, so it is case-sensitive and "Net1" and "net1" can both exist.
            /// </summary>
            private void IsChangeValid(Network network, string oldValue, string newValue)
            {
                if (newValue == oldValue)
                    return;

                SafetyApplication safetyApplication = network.SafetyApplication;
                if (null == safetyApplication)
                    return;

                Store store = network.Store;
                if (store.InUndoRedoOrRollback || store.InSerializationTransaction)
                    return;

                foreach (var otherNetwork in safetyApplication.Networks)
                {
                    // The network itself is skipped, so setting a name it already has never
                    // clashes with itself.
                    if (network != otherNetwork && newValue == otherNetwork.NetworkName)
                        throw new Exception(String.Format(ErrorLists.CustomNetwork_IsChangeValidNetworkName, newValue));
                }
            }
		}
		 
        #endregion

		#region IntId

        /// <summary>
		/// DomainProperty IntId.
		/// 
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("dd3c6a40-575f-4a20-b579-086bdc1627b4")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.Network/IntId.DisplayName",
		 typeof(SafetyApplicationLanguageDomainModel),
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource(
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.Network/IntId.Description",
		 typeof(SafetyApplicationLanguageDomainModel),
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.ReadOnly(true)]
		public int IntId
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.intIdPropertyStorage;
			}
			// The setter is private, and the property is read-only and hidden in the grid, so the
			// value comes only from the allocation in the constructor or from stored model data.
			[global::System.Diagnostics.DebuggerStepThrough]
			private set
			{
				IntIdPropertyHandler.Instance.SetValue(this, value);
			}
		}
		private int intIdPropertyStorage;

		/// <summary>
		/// Id of the domain property IntId.
		/// </summary>
		public static readonly System.Guid IntIdDomainPropertyId = new System.Guid(0xdd3c6a40, 0x575f, 0x4a20, 0xb5, 0x79, 0x08, 0x6b, 0xdc, 0x16, 0x27, 0xb4);

		internal sealed class IntIdPropertyHandler : DomainPropertyValueHandler<Network, int>
		{
			private IntIdPropertyHandler() : base() { }

			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return Network.IntIdDomainPropertyId;
				}
			}

			/// <summary>
			/// Returns the value for this property type by looking it up in the associated storage class.
			/// </summary>
			/// <param name="element">The element that must provide the value.</param>
			/// <returns>Selected property value of type int.</returns>
			public sealed override int GetValue(Network element)
			{
				if(element == null) throw new ArgumentNullException("element");
				return element.intIdPropertyStorage;
			}

			/// <summary>
			/// Sets the value for this property type in the associated storage class.
			/// Will raise value changing and value changed events when necessary.
			/// </summary>
			/// <param name="element">The element that must store the value.</param>
			/// <param name="newValue">New value to assign (int).</param>
			public sealed override void SetValue(Network element, int newValue)
			{
				if(element == null) throw new ArgumentNullException("element");
				int oldValue = this.GetValue(element);
				if(newValue != oldValue)
				{
					// Raise changing event
					this.ValueChanging(element, oldValue, newValue);
					// Assign the new value
					element.intIdPropertyStorage = newValue;
					// Raise changed event
				    this.ValueChanged(element, oldValue, newValue);
				}
			}
		
		    public static readonly IntIdPropertyHandler Instance = new IntIdPropertyHandler();

		}
		 
        #endregion

		#region NetworkOrderId

        /// <summary>
		/// DomainProperty NetworkOrderId.
		/// 
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("ea75c6a9-30fc-4b14-8ba3-b8a8df96b330")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.Network/NetworkOrderId.DisplayName",
		 typeof(SafetyApplicationLanguageDomainModel),
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource(
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.Network/NetworkOrderId.Category",
		 typeof(SafetyApplicationLanguageDomainModel),
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource(
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.Network/NetworkOrderId.Description",
		 typeof(SafetyApplicationLanguageDomainModel),
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::System.ComponentModel.DefaultValue((short)(-1))]
		public short NetworkOrderId
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.networkOrderIdPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				NetworkOrderIdPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// The storage starts at -1 to match the DefaultValue attribute. A different initial value
		/// would be written out as a non-default.
		/// </summary>
		private short networkOrderIdPropertyStorage = ((short)(-1));

		/// <summary>
		/// Id of the domain property NetworkOrderId.
		/// </summary>
		public static readonly System.Guid NetworkOrderIdDomainPropertyId = new System.Guid(0xea75c6a9, 0x30fc, 0x4b14, 0x8b, 0xa3, 0xb8, 0xa8, 0xdf, 0x96, 0xb3, 0x30);

		internal sealed class NetworkOrderIdPropertyHandler : DomainPropertyValueHandler<Network, short>
		{
			private NetworkOrderIdPropertyHandler() : base() { }

			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return Network.NetworkOrderIdDomainPropertyId;
				}
			}

			/// <summary>
			/// Returns the value for this property type by looking it up in the associated storage class.
			/// </summary>
			/// <param name="element">The element that must provide the value.</param>
			/// <returns>Selected property value of type short.</returns>
			public sealed override short GetValue(Network element)
			{
				if(element == null) throw new ArgumentNullException("element");
				return element.networkOrderIdPropertyStorage;
			}

			/// <summary>
			/// Sets the value for this property type in the associated storage class.
			/// Will raise value changing and value changed events when necessary.
			/// </summary>
			/// <param name="element">The element that must store the value.</param>
			/// <param name="newValue">New value to assign (short).</param>
			public sealed override void SetValue(Network element, short newValue)
			{
				if(element == null) throw new ArgumentNullException("element");
				short oldValue = this.GetValue(element);
				if(newValue != oldValue)
				{
					// Raise changing event
					this.ValueChanging(element, oldValue, newValue);
					// Assign the new value
					element.networkOrderIdPropertyStorage = newValue;
					// Raise changed event
				    this.ValueChanged(element, oldValue, newValue);
				}
			}
		
		    public static readonly NetworkOrderIdPropertyHandler Instance = new NetworkOrderIdPropertyHandler();

		}
		 
        #endregion

		#region Notes

        /// <summary>
		/// DomainProperty Notes.
		/// 
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("79af5790-91c8-460b-aa42-eb41db221bea")]
		[global::System.ComponentModel.Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.Network/Notes.DisplayName",
		 typeof(SafetyApplicationLanguageDomainModel),
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource(
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.Network/Notes.Category",
		 typeof(SafetyApplicationLanguageDomainModel),
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource(
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.Network/Notes.Description",
		 typeof(SafetyApplicationLanguageDomainModel),
		 "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		public string Notes
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.notesPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				NotesPropertyHandler.Instance.SetValue(this, value);
			}
		}
		private string notesPropertyStorage = string.Empty;

		/// <summary>
		/// Id of the domain property Notes.
		/// </summary>
		public static readonly System.Guid NotesDomainPropertyId = new System.Guid(0x79af5790, 0x91c8, 0x460b, 0xaa, 0x42, 0xeb, 0x41, 0xdb, 0x22, 0x1b, 0xea);

		internal sealed class NotesPropertyHandler : DomainPropertyValueHandler<Network, string>
		{
			private NotesPropertyHandler() : base() { }

			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return Network.NotesDomainPropertyId;
				}
			}

			/// <summary>
			/// Returns the value for this property type by looking it up in the associated storage class.
			/// </summary>
			/// <param name="element">The element that must provide the value.</param>
			/// <returns>Selected property value of type string.</returns>
			public sealed override string GetValue(Network element)
			{
				if(element == null) throw new ArgumentNullException("element");
				return element.notesPropertyStorage;
			}

			/// <summary>
			/// Sets the value for this property type in the associated storage class.
			/// Will raise value changing and value changed events when necessary.
			/// </summary>
			/// <param name="element">The element that must store the value.</param>
			/// <param name="newValue">New value to assign (string).</param>
			public sealed override void SetValue(Network element, string newValue)
			{
				if(element == null) throw new ArgumentNullException("element");
				string oldValue = this.GetValue(element);
				if(newValue != oldValue)
				{
					// Raise changing event
					this.ValueChanging(element, oldValue, newValue);
					// Assign the new value
					element.notesPropertyStorage = newValue;
					// Raise changed event
				    this.ValueChanged(element, oldValue, newValue);
				}
			}
		
		    public static readonly NotesPropertyHandler Instance = new NotesPropertyHandler();

		}
		 
        #endregion

		#endregion

		#region Role and Role Collection Accessors


        #region SafetyApplicationHasNetworks
		public virtual FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication SafetyApplication
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return DomainRoleInfo.GetLinkedElement(this, SafetyApplicationHasNetworks.NetworkDomainRoleId) as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, SafetyApplicationHasNetworks.NetworkDomainRoleId, value);
			}
		}
        #endregion


        #region CommentReferencesNetworks
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<FenteFen.SALDesigner.SafetyApplicationLanguage.Comment> Comments
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<FenteFen.SALDesigner.SafetyApplicationLanguage.Comment>, FenteFen.SALDesigner.SafetyApplicationLanguage.Comment>(CommentReferencesNetworks.NetworkDomainRoleId);
			}
		}
        #endregion


        #region NetworkHasFunctionBlockBases
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase> FunctionBlockBases
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase>, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase>(NetworkHasFunctionBlockBases.NetworkDomainRoleId);
			}
		}
        #endregion


        #region NetworkHasFunctionBlocks
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock> FunctionBlocks
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock>, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock>(NetworkHasFunctionBlocks.NetworkDomainRoleId);
			}
		}
        #endregion


        #region NetworkHasUserFunctionBlocks
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock> UserFunctionBlocks
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock>, FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock>(NetworkHasUserFunctionBlocks.NetworkDomainRoleId);
			}
		}
        #endregion


        #endregion

		#region MergeRelate overrides
		/// <summary>
		/// Checks whether this element can merge a given element that will relate to it
		/// via a given domain relationship.
		/// </summary>
		protected override bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
		{
			// A null prototype throws, but a null root element falls through to the base class.
			if(elementGroupPrototype == null)
			{
				throw new ArgumentNullException("elementGroupPrototype");
			}
			if (rootElement != null)
			{
				DomainClassInfo rootElementDomainInfo = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);
				// A type test also matches derived classes, so any class under one of these bases
				// may be dropped onto a network.
				if (rootElementDomainInfo.IsDerivedFrom(UserFunctionBlockBase.DomainClassId))
				{
					return true;
				}
				if (rootElementDomainInfo.IsDerivedFrom(FunctionBlock.DomainClassId))
				{
					return true;
				}
				if (rootElementDomainInfo.IsDerivedFrom(Network.DomainClassId))
				{
					return true;
				}
				if (rootElementDomainInfo.IsDerivedFrom(FunctionBlockBase.DomainClassId))
				{
					return true;
				}
				if (rootElementDomainInfo.IsDerivedFrom(Comment.DomainClassId))
				{
					return true;
				}
			}
			return base.CanMerge(rootElement, elementGroupPrototype);
		}
		/// <summary>
		/// Relates the given element to this element.
		/// Element can only be Related to this element after a call to CanMerge.
		/// Make connections that need to be done when two elements get merged.
		/// The call will only be performed for elements that return true in CanMerge.
		/// </summary>
		protected override void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
		{
			if(sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}
			UserFunctionBlock sourceUserFunctionBlock;
			// The branches are checked in order and the first match returns. Because "as" also
			// matches derived classes, the more specific types must come before FunctionBlockBase,
			// or they would land in the general FunctionBlockBases collection.
			if (null != (sourceUserFunctionBlock = sourceElement as UserFunctionBlock))
			{
				this.UserFunctionBlocks.Add(sourceUserFunctionBlock);
				return;
			}
			FunctionBlock sourceFunctionBlock;
			if (null != (sourceFunctionBlock = sourceElement as FunctionBlock))
			{
				this.FunctionBlocks.Add(sourceFunctionBlock);
				return;
			}
			Network sourceNetwork;
			// A network dropped on a network becomes a sibling in the parent application, not a
			// child. When this network has no application this throws, and nothing is related.
			if (null != (sourceNetwork = sourceElement as Network))
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplication = this.SafetyApplication;
				if (safetyApplication == null)
				{
					throw new System.InvalidOperationException(@"Null encountered while traversing path 'SafetyApplicationHasNetworks.SafetyApplication/!SafetyApplication/.Networks'.");
				}
				safetyApplication.Networks.Add(sourceNetwork);
				return;
			}
			FunctionBlockBase sourceFunctionBlockBase;
			if (null != (sourceFunctionBlockBase = sourceElement as FunctionBlockBase))
			{
				this.FunctionBlockBases.Add(sourceFunctionBlockBase);
				return;
			}
			Comment sourceComment;
			// Comments are owned by the application, so they are added there and not directly
			// linked to this network.
			if (null != (sourceComment = sourceElement as Comment))
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplication = this.SafetyApplication;
				if (safetyApplication == null)
				{
					throw new System.InvalidOperationException(@"Null encountered while traversing path 'SafetyApplicationHasNetworks.SafetyApplication/!SafetyApplication/SafetyApplicationHasComments.Comments'.");
				}
				safetyApplication.Comments.Add(sourceComment);
				return;
			}
			// An extension element is left unrelated when the top-level transaction carries this
			// context key. Otherwise it goes to the base implementation.
			if (sourceElement is ExtensionElement)
			{
				if (sourceElement.Store.TransactionManager.CurrentTransaction.TopLevelTransaction.Context.ContextInfo.ContainsKey("{9DAFD42A-DC0E-4d78-8C3F-8266B2CF8B33}"))
				{
					return;
				}
			}

			base.MergeRelate(sourceElement, elementGroup);
		}
		/// <summary>
		/// Disconnects an element that is about to be deleted during a merge operation because it conflicts with something
		/// else in the model. MergeDisconnect will be called only for elements that return true in CanMerge.
		/// </summary>
		protected override void MergeDisconnect(ModelElement sourceElement)
		{
			if(sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}
			UserFunctionBlock sourceUserFunctionBlock;
			if (null != (sourceUserFunctionBlock = sourceElement as UserFunctionBlock))
			{
				foreach (NetworkHasUserFunctionBlocks link in NetworkHasUserFunctionBlocks.GetLinks(this, sourceUserFunctionBlock))
				{
					link.Delete(NetworkHasUserFunctionBlocks.NetworkDomainRoleId, NetworkHasUserFunctionBlocks.UserFunctionBlockDomainRoleId);
				}
				return;
			}
			FunctionBlock sourceFunctionBlock;
			if (null != (sourceFunctionBlock = sourceElement as FunctionBlock))
			{
				foreach (NetworkHasFunctionBlocks link in NetworkHasFunctionBlocks.GetLinks(this, sourceFunctionBlock))
				{
					link.Delete(NetworkHasFunctionBlocks.NetworkDomainRoleId, NetworkHasFunctionBlocks.FunctionBlockDomainRoleId);
				}
				return;
			}
			Network sourceNetwork;
			// Only links between the parent application and the source network are deleted. When
			// there is no application this throws, just as in MergeRelate.
			if (null != (sourceNetwork = sourceElement as Network))
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplication = this.SafetyApplication;
				if (safetyApplication == null)
				{
					throw new System.InvalidOperationException(@"Null encountered while traversing path 'SafetyApplicationHasNetworks.SafetyApplication/!SafetyApplication/.Networks'.");
				}
				foreach (SafetyApplicationHasNetworks link in SafetyApplicationHasNetworks.GetLinks(safetyApplication, sourceNetwork))
				{
					link.Delete(SafetyApplicationHasNetworks.SafetyApplicationDomainRoleId, SafetyApplicationHasNetworks.NetworkDomainRoleId);
				}
				return;
			}
			FunctionBlockBase sourceFunctionBlockBase;
			if (null != (sourceFunctionBlockBase = sourceElement as FunctionBlockBase))
			{
				foreach (NetworkHasFunctionBlockBases link in NetworkHasFunctionBlockBases.GetLinks(this, sourceFunctionBlockBase))
				{
					link.Delete(NetworkHasFunctionBlockBases.NetworkDomainRoleId, NetworkHasFunctionBlockBases.FunctionBlockBaseDomainRoleId);
				}
				return;
			}
			Comment sourceComment;
			// The comment's link to the application is removed, and any link to this network is
			// left in place.
			if (null != (sourceComment = sourceElement as Comment))
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplication = this.SafetyApplication;
				if (safetyApplication == null)
				{
					throw new System.InvalidOperationException(@"Null encountered while traversing path 'SafetyApplicationHasNetworks.SafetyApplication/!SafetyApplication/SafetyApplicationHasComments.Comments'.");
				}
				foreach (SafetyApplicationHasComments link in SafetyApplicationHasComments.GetLinks(safetyApplication, sourceComment))
				{
					link.Delete(SafetyApplicationHasComments.SafetyApplicationDomainRoleId, SafetyApplicationHasComments.CommentDomainRoleId);
				}
				return;
			}
			base.MergeDisconnect(sourceElement);
		}
		#endregion
	}
}
