namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using System.Linq;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    
    #region FBViolationCNT
    
    /// <summary>
    /// Domain class FBViolationCNT.
    /// </summary>
    [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBViolationCNT.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBViolationCNT.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DomainObjectId("b66de6fd-8fe2-442d-916f-54805ed0feae")]
    [DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
    [global::System.CLSCompliant(true)]
    public abstract class FBViolationCNTBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock
    {
        /// <summary>
        /// Gets the domain class identifier.
        /// </summary>
        public new static readonly global::System.Guid DomainClassId = new global::System.Guid(0xB66DE6FD, 0x8FE2, 0x442D, 0x91, 0x6F, 0x54, 0x80, 0x5E, 0xD0, 0xFE, 0xAE);

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where the new element is created.</param>
        /// <param name="propertyAssignments">Domain property id/value pairs to set once the element is created.</param>
        protected FBViolationCNTBase(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion

        #region Domain Properties

        #region OutValue
        
        /// <summary>
        /// Provides access to the domain property handler instance.
        /// </summary>
        internal sealed class OutValuePropertyHandler : CalculatedPropertyValueHandler<FBViolationCNTBase, bool>
        {
            /// <summary>
            /// Private constructor to ensure the singleton is not publicly instantiable.
            /// </summary>
            private OutValuePropertyHandler()
            {
            }
            
            /// <summary>
            /// Gets the singleton instance of the OutValuePropertyHandler property handler.
            /// </summary>
            /// <value>The singleton instance.</value>
            public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();
            
            /// <summary>
            /// Gets the domain property identifier.
            /// </summary>
            /// <value>The domain property identifier.</value>
            public sealed override global::System.Guid DomainPropertyId
            {
                // The handler identifies its property by this id. It must stay equal to
                // OutValueDomainPropertyId.
                [global::System.Diagnostics.DebuggerStepThrough]
                get { return OutValueDomainPropertyId; }
            }
            
            /// <summary>
            /// Gets the value.
            /// </summary>
            /// <param name="element">The element that has the property.</param>
            /// <returns>The property value.</returns>
            public sealed override bool GetValue(FBViolationCNTBase element)
            {
            	// A calculated property has no storage. Each read asks the element to compute its
            	// value from its ports.
            	if (element != null)
            	{
                	// This delegates to GetOutValueValue, so the port lookup rules there decide
                	// the result.
                	return element.GetOutValueValue();
            	}
            	else
            	{
                	// A null element is reported as an argument error instead of defaulting to
                	// false.
                	throw new global::System.ArgumentNullException("element");
            	}
            }
        }
        
        /// <summary>
        /// Gets the OutValue domain property value.
        /// Indicates the current status of the functionblock output. If true, the functionblock has emitted a violation. 
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBViolationCNT/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBViolationCNT/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("0ddd79bd-c72e-4a71-8ca5-3484a9f19b51")]
        [global::System.ComponentModel.ReadOnly(true)]
        [global::System.ComponentModel.Browsable(false)]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
        public bool OutValue
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // The cast selects the handler's base type, and the call dispatches to the sealed
                // override, which computes the value from the ports. The property has no setter
                // and is hidden and read-only in the grid.
                return ((DomainPropertyValueHandler<FBViolationCNTBase, bool>)OutValuePropertyHandler.Instance).GetValue(this);
            }
        }
        
        /// <summary>
        /// Gets the OutValue domain property identifier.
        /// </summary>
        public static readonly global::System.Guid OutValueDomainPropertyId = new global::System.Guid(0x0DDD79BD, 0xC72E, 0x4A71, 0x8C, 0xA5, 0x34, 0x84, 0xA9, 0xF1, 0x9B, 0x51);
    
        /// <summary>
        /// Gets the value of the OutValue domain property.
        /// Indicates the current status of the functionblock output. If true, the functionblock has emitted a violation. 
        /// </summary>
        public bool GetOutValueValue()
        {
        	// Only the first out port whose ObjectIndex is 16 is read. If several ports share that
        	// index, the others are ignored; if none has it, the method returns false.
        	OutPort port = OutPorts.FirstOrDefault(p => p.ObjectIndex == 16);
        
        	// With no port at index 16, the block reports that no violation was emitted. A block
        	// whose ports are not created yet therefore reads as "no violation" instead of
        	// throwing.
        	if (port == null)
        	{
        		return false;
        	}
        
        	// The value is read from the port on every call and is never cached. The block's state
        	// follows whatever the port holds at the moment of reading.
        	return port.OutValue;
        }
        
        #endregion Domain Properties
        
        #endregion
    }
    #endregion
    #region FBSLI
    
    /// <summary>
    /// Domain class FBSLI.
    /// </summary>
    [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DomainObjectId("81b1a871-cfd5-44ba-89c6-7b4ba4702dee")]
    [DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
    [global::System.CLSCompliant(true)]
    public abstract class FBSLIBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock
    {
        /// <summary>
        /// Gets the domain class identifier.
        /// </summary>
        public new static readonly global::System.Guid DomainClassId = new global::System.Guid(0x81B1A871, 0xCFD5, 0x44BA, 0x89, 0xC6, 0x7B, 0x4B, 0xA4, 0x70, 0x2D, 0xEE);

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where the new element is created.</param>
        /// <param name="propertyAssignments">Domain property id/value pairs to set once the element is created.</param>
        protected FBSLIBase(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion

        #region Domain Properties

        #region OutValue
        
        /// <summary>
        /// Provides access to the domain property handler instance.
        /// </summary>
        internal sealed class OutValuePropertyHandler : CalculatedPropertyValueHandler<FBSLIBase, bool>
        {
            /// <summary>
            /// Private constructor to ensure the singleton is not publicly instantiable.
            /// </summary>
            private OutValuePropertyHandler()
            {
            }
            
            /// <summary>
            /// Gets the singleton instance of the OutValuePropertyHandler property handler.
            /// </summary>
            /// <value>The singleton instance.</value>
            public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();
            
            /// <summary>
            /// Gets the domain property identifier.
            /// </summary>
            /// <value>The domain property identifier.</value>
            public sealed override global::System.Guid DomainPropertyId
            {
                // The returned id must stay equal to OutValueDomainPropertyId for FBSLI.
                [global::System.Diagnostics.DebuggerStepThrough]
                get { return OutValueDomainPropertyId; }
            }
            
            /// <summary>
            /// Gets the value.
            /// </summary>
            /// <param name="element">The element that has the property.</param>
            /// <returns>The property value.</returns>
            public sealed override bool GetValue(FBSLIBase element)
            {
            	// A calculated value is always computed on demand from the element's ports.
            	if (element != null)
            	{
                	// The result depends on GetOutValueValue's lookup of the port with index 1.
                	return element.GetOutValueValue();
            	}
            	else
            	{
                	// A null element throws instead of yielding false.
                	throw new global::System.ArgumentNullException("element");
            	}
            }
        }
        
        /// <summary>
        /// Gets the OutValue domain property value.
        /// Indicates whether the input value is fake or not. True if the input value is validated as is; false when substituted with a known valid value.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("e385dd42-3545-4ebf-9065-29e98ce419a8")]
        [global::System.ComponentModel.ReadOnly(true)]
        [global::System.ComponentModel.Browsable(false)]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
        public bool OutValue
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // This is always recomputed through the handler. The property is read-only and not
                // shown in the property grid.
                return ((DomainPropertyValueHandler<FBSLIBase, bool>)OutValuePropertyHandler.Instance).GetValue(this);
            }
        }
        
        /// <summary>
        /// Gets the OutValue domain property identifier.
        /// </summary>
        public static readonly global::System.Guid OutValueDomainPropertyId = new global::System.Guid(0xE385DD42, 0x3545, 0x4EBF, 0x90, 0x65, 0x29, 0xE9, 0x8C, 0xE4, 0x19, 0xA8);
    
        /// <summary>
        /// Gets the value of the OutValue domain property.
        /// Indicates whether the input value is fake or not. True if the input value is validated as is; false when substituted with a known valid value.
        /// </summary>
        public bool GetOutValueValue()
        {
        	// Only the first out port with ObjectIndex 1 counts. A missing port gives false, the
        	// same result as a port whose OutValue is false.
        	OutPort port = OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
        
        	if (port == null)
        	{
        		// Callers cannot tell a missing port from a false output, because both return
        		// false.
        		return false;
        	}
        
        	return port.OutValue;
        }
        
        #endregion Domain Properties
        
        #endregion
    }
    #endregion
    #region FBSLI2
    
    /// <summary>
    /// Domain class FBSLI2.
    /// </summary>
    [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DomainObjectId("7c20cde7-8d53-458d-a83f-293502d01650")]
    [DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
    [global::System.CLSCompliant(true)]
    public abstract class FBSLI2Base : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock
    {
        /// <summary>
        /// Gets the domain class identifier.
        /// </summary>
        public new static readonly global::System.Guid DomainClassId = new global::System.Guid(0x7C20CDE7, 0x8D53, 0x458D, 0xA8, 0x3F, 0x29, 0x35, 0x02, 0xD0, 0x16, 0x50);
        /// <summary>
        /// The initial value must match the DefaultValue(true) attribute on OverflowAllowed. If the
        /// two differ, the property grid treats a freshly created block as already changed from its
        /// default.
        /// </summary>
        private bool overflowAllowedPropertyStorage = true;
        /// <summary>
        /// The initial value must match the DefaultValue(true) attribute on ExceededSupport. Change
        /// both together.
        /// </summary>
        private bool exceededSupportPropertyStorage = true;

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where the new element is created.</param>
        /// <param name="propertyAssignments">Domain property id/value pairs to set once the element is created.</param>
        protected FBSLI2Base(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion

        #region Domain Properties

        #region OverflowAllowed
        
        /// <summary>
        /// Gets the OverflowAllowed domain property identifier.
        /// </summary>
        public static readonly global::System.Guid OverflowAllowedDomainPropertyId = new global::System.Guid(0xCD726D71, 0xB87A, 0x4F7C, 0xA4, 0xD2, 0xAA, 0xF0, 0x82, 0x52, 0x0D, 0x05);
        
        /// <summary>
        /// Provides access to the domain property handler instance.
        /// </summary>
        internal sealed class OverflowAllowedPropertyHandler : DomainPropertyValueHandler<FBSLI2Base, bool>
        {
            /// <summary>
            /// Private constructor to ensure the singleton is not publicly instantiable.
            /// </summary>
            private OverflowAllowedPropertyHandler()
            {
            }
            
            /// <summary>
            /// Gets the singleton instance of the OverflowAllowedPropertyHandler property handler.
            /// </summary>
            /// <value>The singleton instance.</value>
            public static readonly OverflowAllowedPropertyHandler Instance = new OverflowAllowedPropertyHandler();
            
            /// <summary>
            /// Gets the domain property identifier.
            /// </summary>
            /// <value>The domain property identifier.</value>
            public sealed override global::System.Guid DomainPropertyId
            {
                // This id ties the handler to OverflowAllowed. It must match the DomainObjectId on
                // that property.
                [global::System.Diagnostics.DebuggerStepThrough]
                get { return OverflowAllowedDomainPropertyId; }
            }
            
            /// <summary>
            /// Gets the value.
            /// </summary>
            /// <param name="element">The element that has the property.</param>
            /// <returns>The property value.</returns>
            public sealed override bool GetValue(FBSLI2Base element)
            {
            	// This returns the stored field as it is, with no recomputation.
            	if (element != null)
            	{
                	// The value starts as true from the field initialiser until it is set.
                	return element.overflowAllowedPropertyStorage;
            	}
            	else
            	{
                	// A null element throws instead of yielding a default value.
                	throw new global::System.ArgumentNullException("element");
            	}
            }
            
            /// <summary>
            /// Sets the value.
            /// </summary>
            /// <param name="element">The element that has the property.</param>
            /// <param name="newValue">The new property value.</param>
            public sealed override void SetValue(FBSLI2Base element, bool newValue)
            {
            	if (element != null)
            	{
                	// The old value is read through the handler so the comparison and the change
                	// events use the same source as GetValue.
                	bool oldValue = this.GetValue(element);
                	// Assigning the value the property already holds does nothing. No
                	// ValueChanging or ValueChanged is raised, so listeners only see real changes.
                	if (newValue != oldValue)
                	{
                		// ValueChanging runs before the field is written. Observers therefore
                		// still see the old value stored while they are notified.
                		this.ValueChanging(element, oldValue, newValue);
                    	// This is the only place outside the constructor path that writes the
                    	// storage field. Writing the field directly elsewhere would skip the
                    	// change notifications.
                    	element.overflowAllowedPropertyStorage = newValue;
                    	// ValueChanged runs after the write, with both the old and new values.
                    	// Swapping this with the assignment would report a change that has not
                    	// happened yet.
                    	this.ValueChanged(element, oldValue, newValue);
                    }
            	}
            	else
            	{
                	// A null element is rejected here as it is in GetValue. The setter never
                	// silently ignores it.
                	throw new global::System.ArgumentNullException("element");
            	}
            }
        }
        
        /// <summary>
        /// Gets or sets the OverflowAllowed domain property value.
        /// Specifies if calculation overflows are allowed. If false, the functionblock will emit a violation in case of the overflow.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2/OverflowAllowed.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2/OverflowAllowed.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2/OverflowAllowed.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [global::System.ComponentModel.DefaultValue(true)]
        [DomainObjectId("cd726d71-b87a-4f7c-a4d2-aaf082520d05")]
        public bool OverflowAllowed
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get 
            {
                // The getter reads the field directly instead of going through the handler. Both
                // return the same stored value.
                return this.overflowAllowedPropertyStorage; 
            }
            [global::System.Diagnostics.DebuggerStepThrough]
            set
            {
                // Setting goes through the handler so the equality check and the change events
                // always run.
                OverflowAllowedPropertyHandler.Instance.SetValue(this, value);
            }
        }
        #endregion
        #region ExceededSupport
        
        /// <summary>
        /// Gets the ExceededSupport domain property identifier.
        /// </summary>
        public static readonly global::System.Guid ExceededSupportDomainPropertyId = new global::System.Guid(0x5D982037, 0x2539, 0x478C, 0x82, 0x80, 0x66, 0x7B, 0x0C, 0xDE, 0x57, 0x80);
        
        /// <summary>
        /// Provides access to the domain property handler instance.
        /// </summary>
        internal sealed class ExceededSupportPropertyHandler : DomainPropertyValueHandler<FBSLI2Base, bool>
        {
            /// <summary>
            /// Private constructor to ensure the singleton is not publicly instantiable.
            /// </summary>
            private ExceededSupportPropertyHandler()
            {
            }
            
            /// <summary>
            /// Gets the singleton instance of the ExceededSupportPropertyHandler property handler.
            /// </summary>
            /// <value>The singleton instance.</value>
            public static readonly ExceededSupportPropertyHandler Instance = new ExceededSupportPropertyHandler();
            
            /// <summary>
            /// Gets the domain property identifier.
            /// </summary>
            /// <value>The domain property identifier.</value>
            public sealed override global::System.Guid DomainPropertyId
            {
                // This id ties the handler to ExceededSupport. It must match the DomainObjectId on
                // that property.
                [global::System.Diagnostics.DebuggerStepThrough]
                get { return ExceededSupportDomainPropertyId; }
            }
            
            /// <summary>
            /// Gets the value.
            /// </summary>
            /// <param name="element">The element that has the property.</param>
            /// <returns>The property value.</returns>
            public sealed override bool GetValue(FBSLI2Base element)
            {
            	// This returns the stored field as it is.
            	if (element != null)
            	{
                	// The value starts as true from the field initialiser.
                	return element.exceededSupportPropertyStorage;
            	}
            	else
            	{
                	// A null element throws instead of yielding a default value.
                	throw new global::System.ArgumentNullException("element");
            	}
            }
            
            /// <summary>
            /// Sets the value.
            /// </summary>
            /// <param name="element">The element that has the property.</param>
            /// <param name="newValue">The new property value.</param>
            public sealed override void SetValue(FBSLI2Base element, bool newValue)
            {
            	if (element != null)
            	{
                	// As with OverflowAllowed, the comparison uses the handler's own GetValue.
                	bool oldValue = this.GetValue(element);
                	// Setting an equal value is a no-op and raises no events.
                	if (newValue != oldValue)
                	{
                		// Notification comes before the write, so the old value is still visible
                		// during ValueChanging.
                		this.ValueChanging(element, oldValue, newValue);
                    	// The storage is written only between the two notifications.
                    	element.exceededSupportPropertyStorage = newValue;
                    	// ValueChanged is raised after the new value has been stored.
                    	this.ValueChanged(element, oldValue, newValue);
                    }
            	}
            	else
            	{
                	// Passing a null element throws instead of doing nothing.
                	throw new global::System.ArgumentNullException("element");
            	}
            }
        }
        
        /// <summary>
        /// Gets or sets the ExceededSupport domain property value.
        /// Specifies if calculation with values outside the supported range are allowed. If false, the functionblock will emit a violation in that case.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2/ExceededSupport.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2/ExceededSupport.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2/ExceededSupport.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [global::System.ComponentModel.DefaultValue(true)]
        [DomainObjectId("5d982037-2539-478c-8280-667b0cde5780")]
        public bool ExceededSupport
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get 
            {
                // This reads the stored field directly. It agrees with
                // ExceededSupportPropertyHandler.GetValue.
                return this.exceededSupportPropertyStorage; 
            }
            [global::System.Diagnostics.DebuggerStepThrough]
            set
            {
                // The setter routes through the handler so the no-change check and the change
                // events apply.
                ExceededSupportPropertyHandler.Instance.SetValue(this, value);
            }
        }
        #endregion
        #region OutValue_01
        
        /// <summary>
        /// Provides access to the domain property handler instance.
        /// </summary>
        internal sealed class OutValue_01PropertyHandler : CalculatedPropertyValueHandler<FBSLI2Base, bool>
        {
            /// <summary>
            /// Private constructor to ensure the singleton is not publicly instantiable.
            /// </summary>
            private OutValue_01PropertyHandler()
            {
            }
            
            /// <summary>
            /// Gets the singleton instance of the OutValue_01PropertyHandler property handler.
            /// </summary>
            /// <value>The singleton instance.</value>
            public static readonly OutValue_01PropertyHandler Instance = new OutValue_01PropertyHandler();
            
            /// <summary>
            /// Gets the domain property identifier.
            /// </summary>
            /// <value>The domain property identifier.</value>
            public sealed override global::System.Guid DomainPropertyId
            {
                // The handler's id must match OutValue_01DomainPropertyId.
                [global::System.Diagnostics.DebuggerStepThrough]
                get { return OutValue_01DomainPropertyId; }
            }
            
            /// <summary>
            /// Gets the value.
            /// </summary>
            /// <param name="element">The element that has the property.</param>
            /// <returns>The property value.</returns>
            public sealed override bool GetValue(FBSLI2Base element)
            {
            	// OutValue_01 is calculated and never stored. Each read repeats the port lookup.
            	if (element != null)
            	{
                	// The result follows GetOutValue_01Value, so a missing port gives false.
                	return element.GetOutValue_01Value();
            	}
            	else
            	{
                	// A null element throws instead of yielding false.
                	throw new global::System.ArgumentNullException("element");
            	}
            }
        }
        
        /// <summary>
        /// Gets the OutValue_01 domain property value.
        /// Indicates whether the calculated value is inside = true or outside = false the supported range.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2/OutValue_01.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2/OutValue_01.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("02d32619-ab3f-4627-ba87-e082770ae2ba")]
        [global::System.ComponentModel.ReadOnly(true)]
        [global::System.ComponentModel.Browsable(false)]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
        public bool OutValue_01
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // This is computed through the handler on every read. The property has no setter
                // and is hidden from the grid.
                return ((DomainPropertyValueHandler<FBSLI2Base, bool>)OutValue_01PropertyHandler.Instance).GetValue(this);
            }
        }
        
        /// <summary>
        /// Gets the OutValue_01 domain property identifier.
        /// </summary>
        public static readonly global::System.Guid OutValue_01DomainPropertyId = new global::System.Guid(0x02D32619, 0xAB3F, 0x4627, 0xBA, 0x87, 0xE0, 0x82, 0x77, 0x0A, 0xE2, 0xBA);

        /// <summary>
        /// Gets the value of the OutValue_01 domain property.
        /// Indicates whether the calculated value is inside = true or outside = false the supported range.
        /// </summary>
        public bool GetOutValue_01Value()
        {
            // FBSLI2 maps OutValue_01 to index 1, OutValue_23 to index 2 and OutValue_45 to index
            // 3. Changing any of these indices moves the property to a different port.
            OutPort port = OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
            // The short-circuit keeps port.OutValue from being read when no port at index 1
            // exists. In that case the result is false.
            return port != null && port.OutValue;
        }
        
        #endregion

        #region OutValue_23
        
        /// <summary>
        /// Provides access to the domain property handler instance.
        /// </summary>
        internal sealed class OutValue_23PropertyHandler : CalculatedPropertyValueHandler<FBSLI2Base, bool>
        {
            /// <summary>
            /// Private constructor to ensure the singleton is not publicly instantiable.
            /// </summary>
            private OutValue_23PropertyHandler()
            {
            }
            
            /// <summary>
            /// Gets the singleton instance of the OutValue_23PropertyHandler property handler.
            /// </summary>
            /// <value>The singleton instance.</value>
            public static readonly OutValue_23PropertyHandler Instance = new OutValue_23PropertyHandler();
            
            /// <summary>
            /// Gets the domain property identifier.
            /// </summary>
            /// <value>The domain property identifier.</value>
            public sealed override global::System.Guid DomainPropertyId
            {
                // The handler's id must match OutValue_23DomainPropertyId.
                [global::System.Diagnostics.DebuggerStepThrough]
                get { return OutValue_23DomainPropertyId; }
            }
            
            /// <summary>
            /// Gets the value.
            /// </summary>
            /// <param name="element">The element that has the property.</param>
            /// <returns>The property value.</returns>
            public sealed override bool GetValue(FBSLI2Base element)
            {
            	// OutValue_23 has no backing field and is computed from the port at index 2.
            	if (element != null)
            	{
                	// The result follows GetOutValue_23Value.
                	return element.GetOutValue_23Value();
            	}
            	else
            	{
                	// A null element throws instead of yielding false.
                	throw new global::System.ArgumentNullException("element");
            	}
            }
        }
        
        /// <summary>
        /// Gets the OutValue_23 domain property value.
        /// Indicates whether the calculated value is inside = true or outside = false the supported range.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2/OutValue_23.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2/OutValue_23.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("a1b5876b-0b24-4442-a783-82d22ceba3f9")]
        [global::System.ComponentModel.ReadOnly(true)]
        [global::System.ComponentModel.Browsable(false)]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
        public bool OutValue_23
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // This is recomputed on every read. The property is read-only and not browsable.
                return ((DomainPropertyValueHandler<FBSLI2Base, bool>)OutValue_23PropertyHandler.Instance).GetValue(this);
            }
        }
        
        /// <summary>
        /// Gets the OutValue_23 domain property identifier.
        /// </summary>
        public static readonly global::System.Guid OutValue_23DomainPropertyId = new global::System.Guid(0xA1B5876B, 0x0B24, 0x4442, 0xA7, 0x83, 0x82, 0xD2, 0x2C, 0xEB, 0xA3, 0xF9);


        /// <summary>
        /// Gets the value of the OutValue_23 domain property.
        /// Indicates whether the calculated value is inside = true or outside = false the supported range.
        /// </summary>
        public bool GetOutValue_23Value()
        {
            // The port at index 2 backs OutValue_23. As with the other ranges, the first match
            // wins and a missing port reads as false.
            OutPort port = OutPorts.FirstOrDefault(p => p.ObjectIndex == 2);
            // The null check must come before the member access. A block without a port at index 2
            // reports false instead of throwing.
            return port != null && port.OutValue;
        }
        
        #endregion

        #region OutValue_45
        
        /// <summary>
        /// Provides access to the domain property handler instance.
        /// </summary>
        internal sealed class OutValue_45PropertyHandler : CalculatedPropertyValueHandler<FBSLI2Base, bool>
        {
            /// <summary>
            /// Private constructor to ensure the singleton is not publicly instantiable.
            /// </summary>
            private OutValue_45PropertyHandler()
            {
            }
            
            /// <summary>
            /// Gets the singleton instance of the OutValue_45PropertyHandler property handler.
            /// </summary>
            /// <value>The singleton instance.</value>
            public static readonly OutValue_45PropertyHandler Instance = new OutValue_45PropertyHandler();
            
            /// <summary>
            /// Gets the domain property identifier.
            /// </summary>
            /// <value>The domain property identifier.</value>
            public sealed override global::System.Guid DomainPropertyId
            {
                // The handler's id must match OutValue_45DomainPropertyId.
                [global::System.Diagnostics.DebuggerStepThrough]
                get { return OutValue_45DomainPropertyId; }
            }
            
            /// <summary>
            /// Gets the value.
            /// </summary>
            /// <param name="element">The element that has the property.</param>
            /// <returns>The property value.</returns>
            public sealed override bool GetValue(FBSLI2Base element)
            {
            	// OutValue_45 has no backing field and is computed from the port at index 3.
            	if (element != null)
            	{
                	// The result follows GetOutValue_45Value.
                	return element.GetOutValue_45Value();
            	}
            	else
            	{
                	// A null element throws instead of yielding false.
                	throw new global::System.ArgumentNullException("element");
            	}
            }
        }
        
        /// <summary>
        /// Gets the OutValue_45 domain property value.
        /// Indicates whether the calculated value is inside = true or outside = false the supported range.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2/OutValue_45.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2/OutValue_45.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("cf07e327-c8ce-4ebb-ac73-12ea52d330eb")]
        [global::System.ComponentModel.ReadOnly(true)]
        [global::System.ComponentModel.Browsable(false)]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
        public bool OutValue_45
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // This is recomputed on every read. The property is read-only and not browsable.
                return ((DomainPropertyValueHandler<FBSLI2Base, bool>)OutValue_45PropertyHandler.Instance).GetValue(this);
            }
        }
        
        /// <summary>
        /// Gets the OutValue_45 domain property identifier.
        /// </summary>
        public static readonly global::System.Guid OutValue_45DomainPropertyId = new global::System.Guid(0xCF07E327, 0xC8CE, 0x4EBB, 0xAC, 0x73, 0x12, 0xEA, 0x52, 0xD3, 0x30, 0xEB);
    
        /// <summary>
        /// Gets the value of the OutValue_45 domain property.
        /// Indicates whether the calculated value is inside = true or outside = false the supported range.
        /// </summary>
        public bool GetOutValue_45Value()
        {
            // The port at index 3 backs OutValue_45. The first matching port is used and any
            // duplicates are ignored.
            OutPort port = OutPorts.FirstOrDefault(p => p.ObjectIndex == 3);
            // A missing port at index 3 yields false, which is the same as "outside the supported
            // range".
            return port != null && port.OutValue;
        }
        
        #endregion

        #endregion
    }
    #endregion
    #region FBEnvelope
    
    /// <summary>
    /// Domain class FBEnvelope.
    /// </summary>
    [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEnvelope.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEnvelope.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DomainObjectId("69bc75df-c7e3-4ede-aeb1-e1ca95fbc3cf")]
    [DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
    [global::System.CLSCompliant(true)]
    public abstract class FBEnvelopeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock
    {
        /// <summary>
        /// Gets the domain class identifier.
        /// </summary>
        public new static readonly global::System.Guid DomainClassId = new global::System.Guid(0x69BC75DF, 0xC7E3, 0x4EDE, 0xAE, 0xB1, 0xE1, 0xCA, 0x95, 0xFB, 0xC3, 0xCF);

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where the new element is created.</param>
        /// <param name="propertyAssignments">Domain property id/value pairs to set once the element is created.</param>
        protected FBEnvelopeBase(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion

        #region Domain Properties

        #region OutValue
        
        /// <summary>
        /// Provides access to the domain property handler instance.
        /// </summary>
        internal sealed class OutValuePropertyHandler : CalculatedPropertyValueHandler<FBEnvelopeBase, bool>
        {
            /// <summary>
            /// Private constructor to ensure the singleton is not publicly instantiable.
            /// </summary>
            private OutValuePropertyHandler()
            {
            }
            
            /// <summary>
            /// Gets the singleton instance of the OutValuePropertyHandler property handler.
            /// </summary>
            /// <value>The singleton instance.</value>
            public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();
            
            /// <summary>
            /// Gets the domain property identifier.
            /// </summary>
            /// <value>The domain property identifier.</value>
            public sealed override global::System.Guid DomainPropertyId
            {
                // The handler's id must match the envelope's OutValueDomainPropertyId.
                [global::System.Diagnostics.DebuggerStepThrough]
                get { return OutValueDomainPropertyId; }
            }
            
            /// <summary>
            /// Gets the value.
            /// </summary>
            /// <param name="element">The element that has the property.</param>
            /// <returns>The property value.</returns>
            public sealed override bool GetValue(FBEnvelopeBase element)
            {
            	// The envelope output is calculated each time from the element's ports.
            	if (element != null)
            	{
                	// The result follows GetOutValueValue, so a missing port at index 1 gives
                	// false.
                	return element.GetOutValueValue();
            	}
            	else
            	{
                	// A null element throws instead of yielding false.
                	throw new global::System.ArgumentNullException("element");
            	}
            }
        }
        
        /// <summary>
        /// Gets the OutValue domain property value.
        /// Indicates whether the input value is fake or not. True if the input value is validated as is; false when substituted with a known valid value.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEnvelope/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEnvelope/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("bec9e513-7de3-4fd7-88bf-abc9576e9ac8")]
        [global::System.ComponentModel.ReadOnly(true)]
        [global::System.ComponentModel.Browsable(false)]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
        public bool OutValue
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // This is recomputed on every read through the handler. The property is read-only
                // and hidden from the grid.
                return ((DomainPropertyValueHandler<FBEnvelopeBase, bool>)OutValuePropertyHandler.Instance).GetValue(this);
            }
        }
        
        /// <summary>
        /// Gets the OutValue domain property identifier.
        /// </summary>
        public static readonly global::System.Guid OutValueDomainPropertyId = new global::System.Guid(0xBEC9E513, 0x7DE3, 0x4FD7, 0x88, 0xBF, 0xAB, 0xC9, 0x57, 0x6E, 0x9A, 0xC8);
    
        /// <summary>
        /// Gets the value of the OutValue domain property.
        /// Indicates whether the input value is fake or not. True if the input value is validated as is; false when substituted with a known valid value.
        /// </summary>
        public bool GetOutValueValue()
        {
        	// FBEnvelope reads its output from the port with ObjectIndex 1, the same index FBSLI
        	// uses. Only the first such port is considered.
        	OutPort port = OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
        
        	// With no port at index 1, the envelope output reads as false instead of raising an
        	// exception.
        	if (port == null)
        	{
        		return false;
        	}
        
        	// The value is taken live from the port each time and is not stored on the block.
        	return port.OutValue;
        }
        
        #endregion Domain Properties
        
        #endregion
    }
    #endregion
}
