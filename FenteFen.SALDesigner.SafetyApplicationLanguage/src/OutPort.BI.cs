/*
 * Defines an output port element for the modeling store, along with the property-grid editor and
 * type converter for its replacement values. The port has two calculated flags and two
 * custom-stored replacement values. Each public property goes through a singleton handler. The
 * flags call GetOutValueValue or GetOutCircuitValue. The replacement values are kept raw in
 * private fields and passed through the data type's GetValidValue on every read. A write follows a
 * fixed path: the handler's SetValue, then OnValueChanging checks the value against the port data
 * type's range, then the field is written, then ValueChanged reports the re-read value. The editor
 * and converter both look up the OutPort behind the grid context and choose their behaviour from
 * its PortDataType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.CodeDom;
using System.Drawing.Design;
using System.Text;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Dialogs;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

using Microsoft.Internal.VisualStudio.PlatformUI;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region Domain Element

    /// <summary>
    /// OutPort keeps two values in its own fields instead of the store's property slots. It exposes
    /// two read-only flags that are hidden from the grid and recomputed on every read.
    /// PortDataType, ObjectIndex, OnlineValue, AssignedVariable and the port collections are used
    /// here but not declared here.
    /// </summary>
    [DomainObjectId("6B000787-91CD-4E4F-89F0-BDEC630C27BF")]
    [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
    [TypeDescriptionProvider(typeof(OutPortTypeDescriptionProvider))]
    [CLSCompliant(true)]
    public class OutPort : FunctionBlockPort
    {
        #region Fields

        /// <summary>
        /// Raw replacement value exactly as last written. It is not range-checked when stored.
        /// Every read passes it through GetValidValue for the current PortDataType, so changing the
        /// data type later changes what is read without rewriting this field.
        /// </summary>
        private long mReplacementValue;
        /// <summary>
        /// Raw second replacement value. It follows the same storage and read rule as
        /// mReplacementValue but is set and validated independently of it.
        /// </summary>
        private long mReplacementValueGroupNotInRun;

        /// <summary>
        /// Identifiers for this class and its four properties. Each one equals, ignoring case, the
        /// DomainObjectId attribute text on its member and the DomainPropertyId its handler
        /// returns. The three must stay identical when one of them is changed.
        /// </summary>
        public static readonly global::System.Guid DomainClassId = new global::System.Guid("6b000787-91cd-4e4f-89f0-bdec630c27bf");
        public static readonly global::System.Guid OutValueDomainPropertyId = new global::System.Guid("3f1e9c4b-d819-43f6-b3af-4aba6bcdac09");
        public static readonly global::System.Guid OutCircuitDomainPropertyId = new global::System.Guid("1e0fe64c-c576-4596-b0ad-a03e193f99d6");
        public static readonly global::System.Guid ReplacementValueDomainPropertyId = new global::System.Guid("bc8232fb-f6f4-4b1e-8e31-79194b7110d5");
        public static readonly global::System.Guid ReplacementValueGroupNotInRunDomainPropertyId = new global::System.Guid("41956f16-5ecc-4612-a6a4-bfae319e4c2c");

        #endregion

        #region Constructors

        /// <summary>
        /// Registers OutPortTypeDescriptionProvider at runtime in addition to the attribute.
        /// TypeDescriptor queries on OutPort, such as those the property grid makes, therefore go
        /// through this provider. A static constructor runs once, before the type is first used.
        /// </summary>
        static OutPort()
        {
            TypeDescriptor.AddProvider(new OutPortTypeDescriptionProvider(), typeof(OutPort));
        }

        /// <summary>
        /// Looks up the store's default partition for this class id and delegates to the partition
        /// constructor. A null store becomes a null partition, and the base constructor decides
        /// what follows.
        /// </summary>
        public OutPort(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(DomainClassId) : null, propertyAssignments)
        {
        }

        /// <summary>
        /// Adds no OutPort-specific setup, so both replacement fields start at zero until something
        /// assigns them.
        /// </summary>
        public OutPort(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        #endregion

        #region Domain Properties

        #region OutValue

        /// <summary>
        /// Calculated flag that is hidden and read-only in the grid and has no setter. Each read
        /// goes through the handler to GetOutValueValue, so the result reflects the port's current
        /// links and online state.
        /// </summary>
        [DomainObjectId("3F1E9C4B-D819-43F6-B3AF-4ABA6BCDAC09")]
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [Browsable(false)]
        [ReadOnly(true)]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
        public bool OutValue
        {
            [DebuggerStepThrough]
            get
            {
                // Calls through the base handler type. The handler rejects a null element and then
                // asks the element itself for the value.
                return ((DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort, bool>)global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.OutValuePropertyHandler.Instance).GetValue(this);
            }
        }

        /// <summary>
        /// An Instance of <see cref="CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort, bool>"/> class implementing the property-specific logic for the Calculated property.
        /// </summary>
        internal sealed class OutValuePropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort, bool>
        {
            /// <summary>
            /// Private ctor to hide default ctor of sealed class with no instance members.
            /// </summary>
            private OutValuePropertyHandler()
            {
            }

            /// <summary>
            /// Retrieves the Id of the property ("OutValue") in the domain model, for which this property handler was generated.
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.OutValueDomainPropertyId; }
            }

            /// <summary>
            /// Throws ArgumentNullException for a null element; otherwise returns GetOutValueValue
            /// of that element.
            /// </summary>
            public sealed override bool GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort element)
            {
                if (element == null)
                    throw new global::System.ArgumentNullException("element");
                return element.GetOutValueValue();
            }

            /// <summary>Gets the singleton handler instance for this property.</summary>
            public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.OutValuePropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.OutValuePropertyHandler();
        }
        #endregion

        #region OutCircuit

        /// <summary>
        /// Calculated flag built on OutValue. GetOutCircuitValue can only return true when
        /// GetOutValueValue does, and then only for certain ports.
        /// </summary>
        [DomainObjectId("1E0FE64C-C576-4596-B0AD-A03E193F99D6")]
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort/OutCircuit.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort/OutCircuit.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [Browsable(false)]
        [ReadOnly(true)]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
        public bool OutCircuit
        {
            [DebuggerStepThrough]
            get
            {
                return ((DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort, bool>)global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.OutCircuitPropertyHandler.Instance).GetValue(this);
            }
        }

        /// <summary>
        /// An Instance of <see cref="CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort, bool>"/> class implementing the property-specific logic for the Calculated property.
        /// </summary>
        internal sealed class OutCircuitPropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort, bool>
        {
            /// <summary>
            /// Private ctor to hide default ctor of sealed class with no instance members.
            /// </summary>
            private OutCircuitPropertyHandler()
            {
            }

            /// <summary>
            /// Retrieves the Id of the property ("OutCircuit") in the domain model, for which this property handler was generated.
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.OutCircuitDomainPropertyId; }
            }

            /// <summary>
            /// Null-checks the element and forwards to GetOutCircuitValue, with no caching between
            /// reads.
            /// </summary>
            public sealed override bool GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort element)
            {
                if (element == null)
                    throw new global::System.ArgumentNullException("element");
                return element.GetOutCircuitValue();
            }

            /// <summary>Gets the singleton handler instance for this property.</summary>
            public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.OutCircuitPropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.OutCircuitPropertyHandler();
        }
        #endregion

        #region ReplacementValue

        /// <summary>
        /// Replacement value with custom storage. The grid edits it with the modal byte dialog of
        /// ReplacementValueUIEditor and shows or parses it with ReplacementValueTypeConverter, both
        /// driven by the port's data type.
        /// </summary>
        [DomainObjectId("BC8232FB-F6F4-4B1E-8E31-79194B7110D5")]
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort/ReplacementValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort/ReplacementValue.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort/ReplacementValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [Editor(typeof(ReplacementValueUIEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(ReplacementValueTypeConverter))]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.CustomStorage)]
        public long ReplacementValue
        {
            [DebuggerStepThrough]
            get
            {
                return ((DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort, long>)global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.ReplacementValuePropertyHandler.Instance).GetValue(this);
            }
            // Assigning through this setter validates the range and raises change notifications.
            // Calling SetReplacementValueValue directly skips both.
            [DebuggerStepThrough]
            set
            {
                ((DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort, long>)global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.ReplacementValuePropertyHandler.Instance).SetValue(this, value);
            }
        }
        /// <summary>
        /// Couples range validation with the custom storage methods. Its single Instance serves
        /// every OutPort.
        /// </summary>
        internal sealed class ReplacementValuePropertyHandler : DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort, long>
        {
            /// <summary>
            /// Runs from ValueChanging inside SetValue, before the field is written, so a throw
            /// here leaves mReplacementValue unchanged. A port whose data type is NONE is rejected
            /// before any range lookup.
            /// </summary>
            protected override void OnValueChanging(OutPort element, long oldValue, long newValue)
            {
                // Validate
                if (element.PortDataType == (int)TwinSAFEFBPortDataType.NONE)
                {
                    throw new InvalidOperationException(ErrorLists.CustomOutPortProperty_SettingReplacementValueIsForbidden);
                }

                // Bounds come from the port's data type and are inclusive. For a type reporting 0
                // and 255, the value 300 fails the upper test, -1 fails the lower test and 255
                // passes; both failures give the formatted range message.
                long minValue = (long)((TwinSAFEFBPortDataType)element.PortDataType).GetMinValue();
                long maxValue = (long)((TwinSAFEFBPortDataType)element.PortDataType).GetMaxValue();

                if (minValue > newValue || newValue > maxValue)
                {
                    throw new ArgumentException(string.Format(ErrorLists.CustomOutPortProperty_OnValueChangingIsNotValidRange, newValue, minValue, maxValue));
                }

                // The base processing is reached only after both checks pass, so it never sees an
                // out-of-range value.
                base.OnValueChanging(element, oldValue, newValue);
            }

            private ReplacementValuePropertyHandler()
            {
            }

            public sealed override global::System.Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.ReplacementValueDomainPropertyId; }
            }

            /// <summary>
            /// Returns the value after GetValidValue, not the raw field. SetValue depends on this
            /// when it compares old and new values.
            /// </summary>
            public sealed override long GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort element)
            {
                if (element == null)
                    throw new global::System.ArgumentNullException("element");
                return element.GetReplacementValueValue();
            }

            /// <summary>
            /// The old value is the validated one. If the raw field holds a number that
            /// GetValidValue turns into 10, writing 10 counts as no change and fires no events.
            /// </summary>
            public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort element, long newValue)
            {
                if (element == null)
                    throw new global::System.ArgumentNullException("element");
                long oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    // Fixed order: validate, which may throw, then store the raw value, then
                    // notify. The notification carries the value as re-read through GetValidValue,
                    // which can differ from newValue.
                    this.ValueChanging(element, oldValue, newValue);
                    element.SetReplacementValueValue(newValue);
                    this.ValueChanged(element, oldValue, GetValue(element));
                }
            }

            /// <summary>Gets the singleton handler instance for this property.</summary>
            public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.ReplacementValuePropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.ReplacementValuePropertyHandler();
        }
        #endregion

        #region ReplacementValueGroupNotInRun
        /// <summary>
        /// Second replacement value. It uses the same editor, converter, range checks and change
        /// path as ReplacementValue but is backed by mReplacementValueGroupNotInRun. Its attribute
        /// id is written in lower case yet still equals
        /// ReplacementValueGroupNotInRunDomainPropertyId.
        /// </summary>
        [DomainObjectId("41956f16-5ecc-4612-a6a4-bfae319e4c2c")]
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort/ReplacementValueGroupNotInRun.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort/ReplacementValueGroupNotInRun.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort/ReplacementValueGroupNotInRun.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [Editor(typeof(ReplacementValueUIEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(ReplacementValueTypeConverter))]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.CustomStorage)]
        public long ReplacementValueGroupNotInRun
        {
            [DebuggerStepThrough]
            get
            {
                return ((DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort, long>)global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.ReplacementValueGroupNotInRunPropertyHandler.Instance).GetValue(this);
            }
            [DebuggerStepThrough]
            set
            {
                ((DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort, long>)global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.ReplacementValueGroupNotInRunPropertyHandler.Instance).SetValue(this, value);
            }
        }
        /// <summary>
        /// Its validation and its SetValue order match ReplacementValuePropertyHandler step for
        /// step; only the storage methods differ.
        /// </summary>
        internal sealed class ReplacementValueGroupNotInRunPropertyHandler : DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort, long>
        {
            /// <summary>
            /// Same rules as the first handler: NONE raises InvalidOperationException, and a value
            /// outside [min, max] raises ArgumentException. Both happen before the field changes.
            /// </summary>
            protected override void OnValueChanging(OutPort element, long oldValue, long newValue)
            {
                // Validate
                if (element.PortDataType == (int)TwinSAFEFBPortDataType.NONE)
                {
                    throw new InvalidOperationException(ErrorLists.CustomOutPortProperty_SettingReplacementValueIsForbidden);
                }

                long minValue = (long)((TwinSAFEFBPortDataType)element.PortDataType).GetMinValue();
                long maxValue = (long)((TwinSAFEFBPortDataType)element.PortDataType).GetMaxValue();

                if (minValue > newValue || newValue > maxValue)
                {
                    throw new ArgumentException(string.Format(ErrorLists.CustomOutPortProperty_OnValueChangingIsNotValidRange, newValue, minValue, maxValue));
                }

                base.OnValueChanging(element, oldValue, newValue);
            }

            private ReplacementValueGroupNotInRunPropertyHandler()
            {
            }

            public sealed override global::System.Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.ReplacementValueGroupNotInRunDomainPropertyId; }
            }

            /// <summary>
            /// Reads through GetReplacementValueGroupNotInRunValue, so the caller gets the
            /// data-type-adjusted value rather than the raw field.
            /// </summary>
            public sealed override long GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort element)
            {
                if (element == null)
                    throw new global::System.ArgumentNullException("element");
                return element.GetReplacementValueGroupNotInRunValue();
            }

            /// <summary>
            /// The no-op test compares against the adjusted old value, so re-entering the shown
            /// value raises no change events.
            /// </summary>
            public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort element, long newValue)
            {
                if (element == null)
                    throw new global::System.ArgumentNullException("element");
                long oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    // Validation may throw here, before SetReplacementValueGroupNotInRunValue
                    // runs, so a rejected value is never stored.
                    this.ValueChanging(element, oldValue, newValue);
                    element.SetReplacementValueGroupNotInRunValue(newValue);
                    this.ValueChanged(element, oldValue, GetValue(element));
                }
            }

            /// <summary>Gets the singleton handler instance for this property.</summary>
            public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.ReplacementValueGroupNotInRunPropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.ReplacementValueGroupNotInRunPropertyHandler();
        }
        #endregion
        #endregion

        #region Domain Properties Custom code

        /// <summary>
        /// Virtual so that derived ports can override it. The result can be true only when the
        /// block is online and the application is in its online data view; outside that view it is
        /// always false.
        /// </summary>
        public virtual bool GetOutValueValue()
        {
            TwinSAFEFBPortDataType portDataType = (TwinSAFEFBPortDataType)PortDataType;

            // True only for analog types that have a target or source port link, or a non-empty
            // AssignedVariable. A null collection and an empty one both count as no link. An
            // analog port with one target and no variable gives true; a bool port with links gives
            // false here.
            bool HasInputConnection = portDataType.IsAnalogValue() && ((TargetFunctionBlockPorts != null && TargetFunctionBlockPorts.Count > 0) || (SourceFunctionBlockPorts != null && SourceFunctionBlockPorts.Count > 0) || !string.IsNullOrEmpty(AssignedVariable));

            // Each step of the chain is null-checked, so a port with no block, network or
            // application returns false instead of throwing.
            if (FunctionBlockBase != null && FunctionBlockBase.IsOnline
                && FunctionBlockBase.Network != null
                && FunctionBlockBase.Network.SafetyApplication != null
                && FunctionBlockBase.Network.SafetyApplication.IsInOnlineDataView)
            {
                // Bool ports report true when an online value exists and is marked for
                // highlighting. Analog ports report true whenever they are connected, whatever the
                // online value is.
                return (portDataType.IsBoolValue() && null != OnlineValue && OnlineValue.HasToBeHighlighted) || HasInputConnection;
            }
            return false;
        }

        /// <summary>
        /// True only when ObjectIndex is 8 or more, the parent FunctionBlock exists, its class is
        /// one of the two bases below, and GetOutValueValue is true. Every other case returns
        /// false.
        /// </summary>
        public bool GetOutCircuitValue()
        {
            var retVal = false;
            if (this.ObjectIndex >= 8 &&
                this.FunctionBlock != null)
            {
                // Compares the element's own domain class id, so only an element whose id equals
                // FBDecoupleBase.DomainClassId or FBOpmodeBase.DomainClassId passes.
                var classId = this.FunctionBlock.GetDomainClass().Id;
                if (classId == FBDecoupleBase.DomainClassId ||
                    classId == FBOpmodeBase.DomainClassId)
                {
                    retVal = this.GetOutValueValue();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Return the replacement value, made valid for the data type of the OutPort object
        /// </summary>
        /// <returns></returns>
        public long GetReplacementValueValue()
        {
            // Applies GetValidValue for the current data type at read time. The stored field keeps
            // whatever was last written.
            return ((TwinSAFEFBPortDataType)PortDataType).GetValidValue(this.mReplacementValue);
        }

        /// <summary>
        /// Set the value of the replacement value
        /// </summary>
        /// <param name="newValue"></param>
        public void SetReplacementValueValue(long newValue)
        {
            // Raw write with no range check and no change events.
            // ReplacementValuePropertyHandler.SetValue calls it only after validation has passed.
            this.mReplacementValue = newValue;
        }

        /// <summary>
        /// Return the replacement value in group not onRun, made valid for the data type of the OutPort object
        /// </summary>
        /// <returns></returns>
        public long GetReplacementValueGroupNotInRunValue()
        {
            // Same read-time adjustment as GetReplacementValueValue, applied to the second field.
            return ((TwinSAFEFBPortDataType)PortDataType).GetValidValue(this.mReplacementValueGroupNotInRun);
        }

        /// <summary>
        /// Set the value of the replacement value in group not onRun
        /// </summary>
        /// <param name="newValue"></param>
        public void SetReplacementValueGroupNotInRunValue(long newValue)
        {
            // Raw write. Validation and notification happen only when the value is set through the
            // ReplacementValueGroupNotInRun property.
            this.mReplacementValueGroupNotInRun = newValue;
        }
        #endregion

        #region Domain Roles


        #region Function Block Base

        /// <summary>
        /// Element linked through the FunctionBlockBaseHasOutPorts role. It is null when no link
        /// exists or the linked element is not a FunctionBlockBase. GetOutValueValue reads the
        /// online state through it.
        /// </summary>
        public virtual FunctionBlockBase FunctionBlockBase
        {
            [DebuggerStepThrough]
            get { return DomainRoleInfo.GetLinkedElement(this, FunctionBlockBaseHasOutPorts.OutPortDomainRoleId) as FunctionBlockBase; }
        }
        #endregion

        #region Function Block Parent

        /// <summary>
        /// Parent through FunctionBlockHasOutPorts. The setter relinks the port, and
        /// GetOutCircuitValue reads this parent's class id.
        /// </summary>
        public virtual FunctionBlock FunctionBlock
        {
            [DebuggerStepThrough]
            get { return DomainRoleInfo.GetLinkedElement(this, FunctionBlockHasOutPorts.OutPortDomainRoleId) as FunctionBlock; }
            [DebuggerStepThrough]
            set { DomainRoleInfo.SetLinkedElement(this, FunctionBlockHasOutPorts.OutPortDomainRoleId, value); }
        }
        #endregion

        #region User Function Block Parent

        /// <summary>
        /// Parent through UserFunctionBlockHasOutPorts, a relationship separate from FunctionBlock,
        /// so each may be null independently.
        /// </summary>
        public virtual UserFunctionBlock UserFunctionBlock
        {
            [DebuggerStepThrough]
            get { return DomainRoleInfo.GetLinkedElement(this, UserFunctionBlockHasOutPorts.OutPortDomainRoleId) as UserFunctionBlock; }
            [DebuggerStepThrough]
            set { DomainRoleInfo.SetLinkedElement(this, UserFunctionBlockHasOutPorts.OutPortDomainRoleId, value); }
        }
        #endregion
        #endregion
    }

    #endregion

    /// <summary>
    /// Grid editor for both replacement values. It converts the long into a byte view sized to the
    /// port's data type, lets the user edit it in a modal dialog, and rebuilds a long from the
    /// result.
    /// </summary>
    public class ReplacementValueUIEditor : UITypeEditor
    {
        #region ODesigner funcs

        /// <summary>
        /// Gets the editor style. This editor only applies to a replacement value property.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Offers a modal editor only when the descriptor is bound to an OutPort. Otherwise it
            // uses the base style, which for UITypeEditor is None.
            if (context != null && context.PropertyDescriptor is Microsoft.VisualStudio.Modeling.Design.ElementPropertyDescriptor)
            {
                OutPort outPort = (context.PropertyDescriptor as Microsoft.VisualStudio.Modeling.Design.ElementPropertyDescriptor).ModelElement as OutPort;
                if (outPort != null)
                {
                    return UITypeEditorEditStyle.Modal;
                }
            }
            return base.GetEditStyle(context);
        }

        /// <summary>
        /// Show bytes array editor depend on <see cref="OutPort.PortDataType"/>
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Missing context, provider or value, a value that is not a long, or an element that
            // is not an OutPort all fall back to the base, which returns the value unchanged.
            if (context == null || provider == null || value == null)
            {
                return base.EditValue(context, provider, value);
            }
            if (value.GetType() != typeof(long))
            {
                return base.EditValue(context, provider, value);
            }

            OutPort outPort = null;
            if (context.PropertyDescriptor is Microsoft.VisualStudio.Modeling.Design.ElementPropertyDescriptor)
            {
                outPort = (context.PropertyDescriptor as Microsoft.VisualStudio.Modeling.Design.ElementPropertyDescriptor).ModelElement as OutPort;
            }
            if (outPort == null)
            {
                return base.EditValue(context, provider, value);
            }

            TwinSAFEFBPortDataType portDataType = (TwinSAFEFBPortDataType)outPort.PortDataType;

            return this.EditValue(provider, (long)value, portDataType);
        }

        /// <summary>
        /// Can be called without a type descriptor context. It returns the original value when no
        /// dialog applies or the user does not confirm.
        /// </summary>
        public long EditValue(IServiceProvider provider, long value, TwinSAFEFBPortDataType portDataType)
        {
            // Builds an eight-byte image with the lowest byte at index 0, reversing it on
            // big-endian machines so the later byte slicing works either way.
            byte[] intInBytes = BitConverter.GetBytes(value);
            if (!BitConverter.IsLittleEndian)
                Array.Reverse(intInBytes);

            // Rounds the bit count up to whole bytes: 1 bit gives 1 byte, 16 bits give 2, and 17
            // bits give 3.
            int byteSizeOfElement = (portDataType.GetBitSize() + 7) / 8;

            byte[] bytesOfValue = new byte[byteSizeOfElement];
            // Keeps only the low bytes of the image. For -1 and a 16-bit type this gives {0xFF,
            // 0xFF}.
            Array.Copy(intInBytes, 0, bytesOfValue, 0, byteSizeOfElement);

            ByteArrayEditorDialog byteArrayEditorDialog = null;
            // A bool type gets a dialog with names for 0 and 1, which render as "False" and
            // "True". An analog type gets a dialog told whether it is signed. Any other type gets
            // no dialog.
            if (portDataType.IsBoolValue())
            {
                Dictionary<int, string> names = new Dictionary<int, string>();
                names.Add(0, false.ToString());
                names.Add(1, true.ToString());
                byteArrayEditorDialog = new ByteArrayEditorDialog(bytesOfValue, portDataType.GetBitSize(), names);
            }
            else if (portDataType.IsAnalogValue())
            {
                byteArrayEditorDialog = new ByteArrayEditorDialog(bytesOfValue, portDataType.GetBitSize(), portDataType.IsSigned());
            }

            if (byteArrayEditorDialog == null)
            {
                return value;
            }

            byteArrayEditorDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            // Blocks until the dialog closes. The code then reads the edited bytes back from
            // bytesOfValue, the same array passed to the dialog.
            WindowHelper.ShowModal(byteArrayEditorDialog);

            // DialogResult is a nullable bool, and both null and false keep the original value.
            if (byteArrayEditorDialog.DialogResult != null)
            {
                if ((bool)byteArrayEditorDialog.DialogResult)
                {
                    // Writes the edited low bytes over the original eight-byte image. The upper
                    // bytes are filled from the edited value's sign bit (or zero for unsigned
                    // types), and GetValidValue below brings the result into the data type's range.
                    Array.Copy(bytesOfValue, 0, intInBytes, 0, byteSizeOfElement);
                    // Example: a signed 16-bit type with edited bytes {0x00, 0x80} has signBit 15,
                    // which tests bit 7 of byte 1. The bit is set, so the upper six bytes become
                    // 0xFF and the result is -32768. An unsigned type gets zero bytes and 32768.
                    int signBit = portDataType.GetBitSize() - 1;
                    bool isNegative = portDataType.IsSigned() && byteSizeOfElement > 0 && signBit >= 0
                        && (bytesOfValue[signBit / 8] & (1 << (signBit % 8))) != 0;
                    for (int i = byteSizeOfElement; i < intInBytes.Length; i++)
                        intInBytes[i] = isNegative ? (byte)0xFF : (byte)0x00;
                    if (!BitConverter.IsLittleEndian)
                        Array.Reverse(intInBytes);

                    // Rebuilds the long in machine order after the reversal above and adjusts it
                    // to the data type before returning.
                    long valueToStore = BitConverter.ToInt64(intInBytes, 0);
                    return portDataType.GetValidValue(valueToStore);
                }
            }
            return value;
        }

        #endregion
    }

    /// <summary>
    /// Converter for both replacement values. It formats a value as text for any data type except
    /// NONE. It accepts text input, and offers an exclusive list of 0 and 1, only for BOOL ports.
    /// </summary>
    public class ReplacementValueTypeConverter : TypeConverter
    {
        /// <summary>
        /// Finds the OutPort behind the grid context, including when the descriptor is wrapped by
        /// IsReadOnlyPropertyDescriptor, and reports its data type. It returns false, with NONE,
        /// when there is no context, no instance or no OutPort.
        /// </summary>
        private bool TryGetTwinSAFEFBPortDataType(ITypeDescriptorContext context, out TwinSAFEFBPortDataType portDataType)
        {
            portDataType = TwinSAFEFBPortDataType.NONE;
            if (context == null)
            {
                return false;
            }
            if (context.Instance == null)
            {
                return false;
            }

            Microsoft.VisualStudio.Modeling.Design.ElementPropertyDescriptor p = null;
            if (context.PropertyDescriptor is Microsoft.VisualStudio.Modeling.Design.ElementPropertyDescriptor)
            {
                p = (Microsoft.VisualStudio.Modeling.Design.ElementPropertyDescriptor)context.PropertyDescriptor;
            }
            else if (context.PropertyDescriptor is IsReadOnlyPropertyDescriptor)
            {
                // Unwraps the read-only wrapper to reach the element descriptor underneath, so
                // read-only displays format the value the same way.
                p = (Microsoft.VisualStudio.Modeling.Design.ElementPropertyDescriptor)((IsReadOnlyPropertyDescriptor)context.PropertyDescriptor).WrappedPropertyDescriptor;
            }

            if (p != null && p.ModelElement is OutPort)
            {
                OutPort port = p.ModelElement as OutPort;
                portDataType = (TwinSAFEFBPortDataType)port.PortDataType;
                return true;
            }

            return false;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            TwinSAFEFBPortDataType portDataType;
            // String output is claimed only for a known, non-NONE type. Everything else is left to
            // the base converter.
            if (typeof(string) == destinationType && this.TryGetTwinSAFEFBPortDataType(context, out portDataType) && portDataType != TwinSAFEFBPortDataType.NONE)
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            TwinSAFEFBPortDataType portDataType;
            // Needs the value to be a long. Formatting is left to ProduceString of the data type,
            // so each type decides its own text.
            if (typeof(string) == destinationType && value is long && this.TryGetTwinSAFEFBPortDataType(context, out portDataType) && portDataType != TwinSAFEFBPortDataType.NONE)
            {
                long valueToConvert = (long)value;
                return portDataType.ProduceString(valueToConvert);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            TwinSAFEFBPortDataType portDataType;
            // Only BOOL ports accept text. Every other case returns false without asking the base
            // converter, so the grid cannot type text into analog values.
            if (typeof(string) == sourceType && this.TryGetTwinSAFEFBPortDataType(context, out portDataType) && TwinSAFEFBPortDataType.BOOL == portDataType)
            {
                return true;
            }
            return false;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Only string input for a BOOL port is handled here. Other input goes to the base
            // TypeConverter, which throws NotSupportedException for a plain string.
            if (value.GetType() != typeof(string))
            {
                return base.ConvertFrom(context, culture, value);
            }

            TwinSAFEFBPortDataType portDataType;
            if (!TryGetTwinSAFEFBPortDataType(context, out portDataType))
            {
                return base.ConvertFrom(context, culture, value);
            }

            if (TwinSAFEFBPortDataType.BOOL != portDataType)
            {
                return base.ConvertFrom(context, culture, value);
            }

            bool valueToStore;

            // Text that StringParsing.TryParseBool cannot read also falls through to the base
            // converter.
            if (!StringParsing.TryParseBool((string)value, out valueToStore))
            {
                return base.ConvertFrom(context, culture, value);
            }

            // Returns a long so the result matches the property type and passes the handler's
            // range check.
            return valueToStore ? 1L : 0L;
        }

        /// <summary>
        /// Specifies whether displaying standard list of values is supported or not.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            TwinSAFEFBPortDataType portDataType;
            if (this.TryGetTwinSAFEFBPortDataType(context, out portDataType) && TwinSAFEFBPortDataType.BOOL == portDataType)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the standard list of values.
        /// Valid boolean values are 0/1.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            TwinSAFEFBPortDataType portDataType;
            // Rechecks the port type so that portDataType is assigned here. The list holds longs,
            // which ConvertTo shows as text through ProduceString.
            if (!this.GetStandardValuesSupported(context)
                || !this.TryGetTwinSAFEFBPortDataType(context, out portDataType)
                || TwinSAFEFBPortDataType.BOOL != portDataType)
            {
                return base.GetStandardValues(context);
            }

            return new StandardValuesCollection(new long[] {
                0L,
                1L
            });
        }

        /// <summary>
        /// Specifies if the list of standard values is an exclusive list  or not.
        /// Replacement value of bool data type input pin is an exclusive list.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            base.GetStandardValuesExclusive(context);

            TwinSAFEFBPortDataType portDataType;
            // For BOOL the list is exclusive, so the grid offers only 0 and 1. Any other type
            // leaves free entry.
            if (!this.GetStandardValuesSupported(context)
                || !this.TryGetTwinSAFEFBPortDataType(context, out portDataType)
                || TwinSAFEFBPortDataType.BOOL != portDataType)
            {
                return false;
            }

            return true;
        }
    }
}
