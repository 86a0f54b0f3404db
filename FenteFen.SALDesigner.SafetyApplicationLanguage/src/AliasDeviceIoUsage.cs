/*
 * AliasDeviceIoUsage is a modeling-store element that marks a variable usage pointing at a device
 * I/O, identified by three integer ids: sdsId, channelId and FunctionId. A resolver supplies its
 * data type, its resolved target object and the text form of its online values. That resolver is
 * reached through VariableUsages.Variable.SafetyApplication, and when the chain is broken the
 * results fall back to NONE, null or plain hex text. The online value is kept in a private field
 * and not in domain property storage, and a read falls back to sibling usages in the same target
 * or source list. Each id is written through a singleton value handler that skips unchanged values
 * and brackets the write with changing/changed callbacks.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Resources;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Privalix.TwinCAT.XAE.Vsx;
	using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
	using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
	using Microsoft.VisualStudio.Shell;

	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("85af16cf-b123-483f-a74c-c201f5a49e32")]
	public class AliasDeviceIoUsage : VariableUsage, IOnlineValueContainer, IAliasDeviceIoUsage, IVariableUsage, IAliasDeviceIoSpecifier, IUsageTargetSpecifier
	{
		#region Constructor, domain class Id
		/// <summary>
		/// AliasDeviceIoUsage domain class Id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0x85af16cf, 0xb123, 0x483f, 0xa7, 0x4c, 0xc2, 0x01, 0xf5, 0xa4, 0x9e, 0x32);
		#endregion
		#region Custom code
		#region IOnlineValueContainer methods
        /// <summary>
        /// Walks VariableUsages, then Variable, then SafetyApplication, and returns null if any
        /// link is missing. Nothing is cached, so every access repeats the walk and a change to the
        /// model shows up at once.
        /// </summary>
        protected IAliasDeviceIoUsageResolver AliasDeviceIoUsageResolver
        {
            get
            {
                IAliasDeviceIoUsageResolver resolver = null;
                if (this.VariableUsages != null && this.VariableUsages.Variable != null && this.VariableUsages.Variable.SafetyApplication != null)
                {
                    resolver = this.VariableUsages.Variable.SafetyApplication.AliasDeviceIoUsageResolver;
                }
                return resolver;
            }
        }

        /// <summary>
        /// Casts to IAliasDeviceIoSpecifier so the resolver sees this element only through its
        /// three ids. The result is null when no resolver can be reached.
        /// </summary>
        public override object UsingObject
        {
            get
            {
                return AliasDeviceIoUsageResolver?.Resolve((IAliasDeviceIoSpecifier)this);
            }
        }

        /// <summary>
        /// Returns the port data type as its int value. It is NONE both when no resolver is
        /// reachable and when the resolver reports that it found nothing.
        /// </summary>
        public override int GetDataTypeValue()
        {
            var dataType = TwinSAFEFBPortDataType.NONE;
            if (AliasDeviceIoUsageResolver != null)
            {
                // The out value is used only when GetDataType returns true. On false it is
                // discarded and NONE is kept.
                if (AliasDeviceIoUsageResolver.GetDataType(this, out TwinSAFEFBPortDataType foundDataType))
                {
                    dataType = foundDataType;
                }
            }
            return (int)dataType;
        }

        /// <summary>
        /// The online value for this usage, set only by SetOnlineValueValue. Because it sits
        /// outside domain property storage, the store raises no change event for it on its own.
        /// SetOnlineValueValue raises that notification by hand.
        /// </summary>
        private OnlineValue mOnlineValue;

        /// <summary>
        /// Returns this element's own value when it has one. Otherwise it borrows one from a usage
        /// in the same list of Variable. If the element has no VariableUsages, or no matching list
        /// is found, it returns default(OnlineValue).
        /// </summary>
        public override OnlineValue GetOnlineValueValue()
        {
            var onlineValue = default(OnlineValue);
            if (this.VariableUsages != null)
            {
                VariableUsages usages = null;
                // A target variable takes precedence over a source variable. The list that gets
                // searched is taken from this.Variable, not from the variable that was tested.
                if (this.VariableUsages.TargetVariable != null)
                {
                    usages = this.Variable.TargetUsages;
                }
                else if (this.VariableUsages.SourceVariable != null)
                {
                    usages = this.Variable.SourceUsages;
                }
                if (usages != null)
                {
                    // The element's own stored value wins, and the sibling scan runs only when
                    // that value is null.
                    if (mOnlineValue != null)
                    {
                        onlineValue = mOnlineValue;
                    }
                    else
                    {
                        // The scan order decides the result. Alias usages without a stored value
                        // are skipped, and the first alias with a value, or the first non-alias
                        // usage, ends the loop. Example: for the list [alias A (null), alias B
                        // (x), plain C] the result is x. For [alias A (null), plain C] it is
                        // C.OnlineValue, even if that is null.
                        foreach (var usage in usages.Usages)
                        {

                            if (usage is AliasDeviceIoUsage aliasUsage)
                            {

                                // The private field of the sibling is read directly rather than
                                // its OnlineValue. This avoids running another sibling scan from
                                // inside this one.
                                if (aliasUsage.mOnlineValue != null)
                                {
                                    onlineValue = aliasUsage.mOnlineValue;
                                    break;
                                }
                            }
                            else
                            {
                                // A non-alias usage stops the search at once, whatever its
                                // OnlineValue holds.
                                onlineValue = usage.OnlineValue;
                                break;
                            }

                        }
                    }

                }
            }
            return onlineValue;
        }

        /// <summary>
        /// Implements SetOnlineValueValue method.
        /// </summary>
        /// <param name="value">Value to set the OnlineValue property to.</param>
        internal virtual void SetOnlineValueValue(OnlineValue value)
        {
            // The new value is always stored. Only the notification below depends on the store's
            // state.
            var oldValue = this.mOnlineValue;
            this.mOnlineValue = value;
            // The Store null check must stay ahead of OnlineValueDomainPropertyInfo, because that
            // getter dereferences Store. The comparison uses OnlineValue's != operator, so setting
            // an equal value notifies nobody.
            if (oldValue != this.mOnlineValue 
                && this.Store != null && this.Store.TransactionActive && !this.Store.InUndoRedoOrRollback && !this.Store.InSerializationTransaction 
                && this.OnlineValueDomainPropertyInfo != null)
            {
                // This fires only inside an active transaction that is not undo, redo, rollback or
                // serialization. A value set outside a transaction is stored silently.
                this.OnlineValueDomainPropertyInfo.NotifyValueChange(this);
            }
        }

        /// <summary>
        /// The property info is looked up lazily by OnlineValueDomainPropertyId and cached per
        /// instance. If the lookup returns null, nothing is cached and the lookup is tried again on
        /// the next access. This getter needs a non-null Store.
        /// </summary>
        protected DomainPropertyInfo OnlineValueDomainPropertyInfo
        {
            get
            {
                if (mOnlineValueDomainPropertyInfo == null)
                {
                        mOnlineValueDomainPropertyInfo = Store.DomainDataDirectory.FindDomainProperty(OnlineValueDomainPropertyId);
                }
                return mOnlineValueDomainPropertyInfo;
            }
        }
        private DomainPropertyInfo mOnlineValueDomainPropertyInfo;

        /// <summary>
        /// When a resolver is reachable it alone decides the text. The fallback formats each
        /// element of the value as two uppercase hex digits joined by single spaces. For example,
        /// elements 10 and 255 become "0A FF", and an empty value gives an empty string.
        /// </summary>
        public string ConvertOnlineValueToString(OnlineValue value)
        {
            var result = string.Empty;
            var resolver = AliasDeviceIoUsageResolver;
            if (resolver != null)
            {
                // The element itself is passed along with the value, so the resolver can format
                // according to this usage's ids or data type.
                result = resolver.ConvertOnlineValueToString(this, value);
            }
            else
            {
                result = string.Join(" ", value.Select(b => string.Format("{0:X2}", b)));
            }
            return result;
        }

        /// <summary>
        /// The desired format is ignored, so every format yields the same text as the one-argument
        /// overload.
        /// </summary>
        public string ConvertOnlineValueToString(OnlineValue value, OnlineValueDesiredTextFormat desiredFormat)
        {
            return this.ConvertOnlineValueToString(value);
        }


        #endregion
		#endregion



        #region IUsageTargetSpecifier

        #region IAliasDeviceIoSpecifier
        /// <summary>
        /// These explicit interface members expose the three domain properties to the resolver.
        /// Each reads the current stored value with no transaction needed.
        /// </summary>
        int IAliasDeviceIoSpecifier.SdsId => this.sdsId;
        int IAliasDeviceIoSpecifier.ChannelId => this.channelId;
        int IAliasDeviceIoSpecifier.FunctionId => this.FunctionId;
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// AliasDeviceIoUsage domain class constructor.
        /// </summary>
        /// <param name="store">Store where the element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public AliasDeviceIoUsage(Store store, params PropertyAssignment[] propertyAssignments)
            : this((store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
        {
        }

        /// <summary>
        /// AliasDeviceIoUsage domain class constructor.
        /// </summary>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public AliasDeviceIoUsage(Partition partition, params PropertyAssignment[] propertyAssignments) :
                base(partition, propertyAssignments)
        {
        }
		#endregion

        /// <summary>
        /// DomainProperty Id for Domain Property sdsId.
        /// </summary>
        public static readonly Guid sdsIdDomainPropertyId = new Guid(0x9b78909a, 0x8c6e, 0x4df5, 0x85, 0xfc, 0x70, 0x15, 0x64, 0xc, 0x62, 0x6);

        #region Domain Property sdsId pseudo-private class
        /// <summary>
        /// This is the store's value handler for sdsId. Code outside the class reaches it only
        /// through the single Instance.
        /// </summary>
        internal sealed class sdsIdPropertyHandler : DomainPropertyValueHandler<AliasDeviceIoUsage, int>
        {
        #region Constructor, domain property Id, singleton property
            /// <summary>
            /// The constructor is private, so Instance stays the only handler for this property.
            /// </summary>
            private sdsIdPropertyHandler() 
            {
            }

            /// <summary>
            /// Gets the Id of the domain property handled by this singleton.
            /// </summary>
            public sealed override System.Guid DomainPropertyId
            {
                [System.Diagnostics.DebuggerStepThrough]
                get
                {
                    return sdsIdDomainPropertyId;
                }
            }

            /// <summary>
            /// Singleton property value handler.
            /// </summary>
            public static readonly sdsIdPropertyHandler Instance = new sdsIdPropertyHandler();
        #endregion

            /// <summary>
            /// Gets the value of the property.
            /// </summary>
            /// <param name="element">element which will provide the value of this property.</param>
            /// <returns>Returns current value of the property.</returns>
            public sealed override int GetValue(AliasDeviceIoUsage element)
            {
                // A null element throws at once instead of failing on the field access.
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                return element.sdsIdPropertyStorage;
            }

            /// <summary>
            /// Sets the value of the property.
            /// </summary>
            /// <param name="element">element on which to set the property value.</param>
            /// <param name="newValue">New value.</param>
            public sealed override void SetValue(AliasDeviceIoUsage element, int newValue)
            {
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                // The current value is read through the handler's own GetValue, so the same null
                // check and field are used.
                int oldValue = this.GetValue(element);
                // An equal value returns without any callback, so assigning the same id twice
                // raises no events.
                if (newValue != oldValue)
                {
                    // The order matters here. ValueChanging sees the field still holding the old
                    // value, and ValueChanged runs only after the new value is in place.
                    this.ValueChanging(element, oldValue, newValue);
                    element.sdsIdPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
        }
        #endregion
        #region Domain Property sdsId Storage and Handling
        /// <summary>
        /// This is the backing field for sdsId. The public getter reads it directly, and only
        /// writes go through the handler.
        /// </summary>
        private int sdsIdPropertyStorage;
        /// <summary>
        /// Gets or sets the value of domain property 'sdsId'.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage/sdsId.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage/sdsId.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("9b78909a-8c6e-4df5-85fc-7015640c6206")]
        public int sdsId
        {
            [DebuggerStepThrough]
            get
            {
                return this.sdsIdPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                // Every assignment goes through the handler, so equal values are filtered out and
                // change callbacks fire for real changes.
                sdsIdPropertyHandler.Instance.SetValue(this, value);
            }
        }
        #endregion

        /// <summary>
        /// DomainProperty Id for Domain Property channelId.
        /// </summary>
        public static readonly Guid channelIdDomainPropertyId = new Guid(0x50d5f88e, 0x03c0, 0x4c76, 0x89, 0xea, 0x5c, 0xb7, 0x6e, 0x3a, 0xad, 0x92);

        #region Domain Property channelId pseudo-private class
        /// <summary>
        /// The handler for channelId follows the same pattern as the sdsId handler, but works on
        /// channelIdPropertyStorage.
        /// </summary>
        internal sealed class channelIdPropertyHandler : DomainPropertyValueHandler<AliasDeviceIoUsage, int>
        {
        #region Constructor, domain property Id, singleton property
            /// <summary>
            /// The private constructor keeps channelIdPropertyHandler.Instance as the only
            /// instance.
            /// </summary>
            private channelIdPropertyHandler() 
            {
            }

            /// <summary>
            /// Gets the Id of the domain property handled by this singleton.
            /// </summary>
            public sealed override System.Guid DomainPropertyId
            {
                [System.Diagnostics.DebuggerStepThrough]
                get
                {
                    return channelIdDomainPropertyId;
                }
            }

            /// <summary>
            /// Singleton property value handler.
            /// </summary>
            public static readonly channelIdPropertyHandler Instance = new channelIdPropertyHandler();
        #endregion

            /// <summary>
            /// Gets the value of the property.
            /// </summary>
            /// <param name="element">element which will provide the value of this property.</param>
            /// <returns>Returns current value of the property.</returns>
            public sealed override int GetValue(AliasDeviceIoUsage element)
            {
                // Passing a null element throws ArgumentNullException before the field is touched.
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                return element.channelIdPropertyStorage;
            }

            /// <summary>
            /// Sets the value of the property.
            /// </summary>
            /// <param name="element">element on which to set the property value.</param>
            /// <param name="newValue">New value.</param>
            public sealed override void SetValue(AliasDeviceIoUsage element, int newValue)
            {
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                // The old value is taken through GetValue so that the comparison and both
                // callbacks share one reading.
                int oldValue = this.GetValue(element);
                // Writing an unchanged channel id is a no-op with no callbacks.
                if (newValue != oldValue)
                {
                    // ValueChanging runs before the field changes and ValueChanged after. Swapping
                    // these lines would show the callbacks the wrong values.
                    this.ValueChanging(element, oldValue, newValue);
                    element.channelIdPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
        }
        #endregion
        #region Domain Property channelId Storage and Handling
        /// <summary>
        /// This is the backing field for channelId. It is read straight by the getter and by
        /// IAliasDeviceIoSpecifier.ChannelId.
        /// </summary>
        private int channelIdPropertyStorage;
        /// <summary>
        /// Gets or sets the value of domain property 'channelId'.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage/channelId.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage/channelId.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("50d5f88e-03c0-4c76-89ea-5cb76e3aad92")]
        public int channelId
        {
            [DebuggerStepThrough]
            get
            {
                return this.channelIdPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                // The setter delegates to the singleton handler rather than writing the field
                // itself.
                channelIdPropertyHandler.Instance.SetValue(this, value);
            }
        }
        #endregion

        /// <summary>
        /// DomainProperty Id for Domain Property FunctionId.
        /// </summary>
        public static readonly Guid FunctionIdDomainPropertyId = new Guid(0x88a4ea5e, 0x85a2, 0x48e8, 0xad, 0xcb, 0xa2, 0x58, 0xd6, 0xf0, 0xcf, 0x7b);

        #region Domain Property FunctionId pseudo-private class
        /// <summary>
        /// The handler for FunctionId has the same shape, storing its value in
        /// functionIdPropertyStorage.
        /// </summary>
        internal sealed class FunctionIdPropertyHandler : DomainPropertyValueHandler<AliasDeviceIoUsage, int>
        {
        #region Constructor, domain property Id, singleton property
            /// <summary>
            /// The private constructor means the static Instance below is the only
            /// FunctionIdPropertyHandler.
            /// </summary>
            private FunctionIdPropertyHandler() 
            {
            }

            /// <summary>
            /// Gets the Id of the domain property handled by this singleton.
            /// </summary>
            public sealed override System.Guid DomainPropertyId
            {
                [System.Diagnostics.DebuggerStepThrough]
                get
                {
                    return FunctionIdDomainPropertyId;
                }
            }

            /// <summary>
            /// Singleton property value handler.
            /// </summary>
            public static readonly FunctionIdPropertyHandler Instance = new FunctionIdPropertyHandler();
        #endregion

            /// <summary>
            /// Gets the value of the property.
            /// </summary>
            /// <param name="element">element which will provide the value of this property.</param>
            /// <returns>Returns current value of the property.</returns>
            public sealed override int GetValue(AliasDeviceIoUsage element)
            {
                // A null element is rejected before any field access.
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                return element.functionIdPropertyStorage;
            }

            /// <summary>
            /// Sets the value of the property.
            /// </summary>
            /// <param name="element">element on which to set the property value.</param>
            /// <param name="newValue">New value.</param>
            public sealed override void SetValue(AliasDeviceIoUsage element, int newValue)
            {
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                // The old value is read once and reused for both the comparison and the callback
                // arguments.
                int oldValue = this.GetValue(element);
                // An equal function id ends the call with no events and no write.
                if (newValue != oldValue)
                {
                    // The old value is still visible during ValueChanging, and the new one is
                    // visible by the time ValueChanged runs.
                    this.ValueChanging(element, oldValue, newValue);
                    element.functionIdPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
        }
        #endregion
        #region Domain Property FunctionId Storage and Handling
        /// <summary>
        /// This is the backing field for FunctionId. It is read directly by the getter and by
        /// IAliasDeviceIoSpecifier.FunctionId.
        /// </summary>
        private int functionIdPropertyStorage;
        /// <summary>
        /// Gets or sets the value of domain property 'FunctionId'.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage/FunctionId.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage/FunctionId.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("88a4ea5e-85a2-48e8-adcb-a258d6f0cf7b")]
        public int FunctionId
        {
            [DebuggerStepThrough]
            get
            {
                return this.functionIdPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                // Writes pass through FunctionIdPropertyHandler so that only real changes reach
                // the callbacks.
                FunctionIdPropertyHandler.Instance.SetValue(this, value);
            }
        }
        #endregion

	}
}
