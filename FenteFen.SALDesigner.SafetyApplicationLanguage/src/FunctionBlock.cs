using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [CLSCompliant(true)]
    [DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
    [DomainObjectId("610a7f61-a888-461a-8869-0eb0e24d86c2")]
    [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [TypeDescriptionProvider(typeof(FunctionBlockTypeDescriptionProvider))]
    public abstract partial class FunctionBlock : FunctionBlockBase
    {
        #region Constructor, domain class Id

        /// <summary>
        /// FunctionBlock domain class Id.
        /// </summary>
        public static readonly Guid DomainClassId = new Guid(0x610a7f61, 0xa888, 0x461a,
            0x88, 0x69, 0x0e, 0xb0, 0xe2, 0x4d, 0x86, 0xc2);


        /// <summary>
        /// FunctionBlock constructor.
        /// </summary>
        /// <param name="partition">Partition where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once element is created. Can be empty.</param>
        protected FunctionBlock(Partition partition, PropertyAssignment[] propertyAssignments)
            :
                base(partition, propertyAssignments)
        {
        }

        /// <summary>
        /// Registers the custom type description provider once per AppDomain, before any
        /// FunctionBlock is used. Property grids then describe every block through that provider.
        /// </summary>
        static FunctionBlock()
        {
            TypeDescriptor.AddProvider(new FunctionBlockTypeDescriptionProvider(), typeof(FunctionBlock));
        }

        #endregion

        #region MapState domain property code

        /// <summary>
        /// MapState domain property id.
        /// </summary>
        public static readonly Guid MapStateDomainPropertyId = new Guid(0xde524f8b, 0x4e5b, 0x4f8a,
            0xa8, 0x0c, 0x97, 0x1f, 0x51, 0x67, 0xc2, 0x1e);

        /// <summary>
        /// Defaults to false. The setter below changes it only through the handler.
        /// </summary>
        private bool mapStatePropertyStorage = default(bool);

        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock/MapState.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock/MapState.Category", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock/MapState.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("de524f8b-4e5b-4f8a-a80c-971f5167c21e")]
        public bool MapState
        {
            [DebuggerStepThrough()]
            get
            {
                return this.mapStatePropertyStorage;
            }

            [DebuggerStepThrough()]
            set
            {
                // The setter goes through the handler so the store is told of the change before
                // and after the value moves. Writing the field directly would skip those
                // notifications.
                FunctionBlock.MapStatePropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// MapState domain property value handler class.
        /// </summary>
        internal sealed partial class MapStatePropertyHandler : DomainPropertyValueHandler<FunctionBlock, bool>
        {
            /// <summary>
            /// A singleton handler class instance.
            /// </summary>
            public static readonly MapStatePropertyHandler Instance = new MapStatePropertyHandler();

            private MapStatePropertyHandler()
                : base()
            {
            }
            /// <summary>
            /// MapState domain property Id.
            /// </summary>
            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough()]
                get
                {
                    return FunctionBlock.MapStateDomainPropertyId;
                }
            }
            /// <summary>
            /// Gets the value of MapState domain property.
            /// </summary>
            /// <param name="element">FunctionBlock instance whose property value is to be retrieved.</param>
            /// <returns></returns>
            public sealed override bool GetValue(FunctionBlock element)
            {
                // The handler rejects a null element before it reads the storage field.
                if (element == null) throw new ArgumentNullException("element");

                return element.mapStatePropertyStorage;
            }
            /// <summary>
            /// Sets the value of MapState domain property.
            /// </summary>
            /// <param name="element">FunctionBlock instance whose property value is to be set.</param>
            /// <param name="newValue">New value of the property.</param>
            public sealed override void SetValue(FunctionBlock element, bool newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                // The old value is read first so that an unchanged value can be detected.
                bool oldValue = GetValue(element);

                // Setting the same value raises no change events and records nothing.
                if (newValue != oldValue)
                {
                    // Order matters: ValueChanging sees the old stored value, and ValueChanged
                    // runs only after storage holds the new one.
                    ValueChanging(element, oldValue, newValue);
                    element.mapStatePropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        #endregion

        #region MapDiag domain property code

        /// <summary>
        /// MapDiag domain property id.
        /// </summary>
        public static readonly Guid MapDiagDomainPropertyId = new Guid(0x22fdd06f, 0x2078, 0x4c1a,
            0x83, 0x08, 0x61, 0xf3, 0x8c, 0x49, 0x8d, 0x0e);

        /// <summary>
        /// Defaults to false and follows the same handler rules as MapState.
        /// </summary>
        private bool mapDiagPropertyStorage = default(bool);

        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock/MapDiag.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock/MapDiag.Category", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock/MapDiag.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("22fdd06f-2078-4c1a-8308-61f38c498d0e")]
        public bool MapDiag
        {
            [DebuggerStepThrough()]
            get
            {
                return this.mapDiagPropertyStorage;
            }

            [DebuggerStepThrough()]
            set
            {
                // Routed through the handler for change notification, the same as MapState.
                FunctionBlock.MapDiagPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// MapDiag domain property value handler class.
        /// </summary>
        internal sealed partial class MapDiagPropertyHandler : DomainPropertyValueHandler<FunctionBlock, bool>
        {
            /// <summary>
            /// A singleton handler class instance.
            /// </summary>
            public static readonly MapDiagPropertyHandler Instance = new MapDiagPropertyHandler();

            private MapDiagPropertyHandler()
                : base()
            {
            }
            /// <summary>
            /// MapDiag domain property Id.
            /// </summary>
            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough()]
                get
                {
                    return FunctionBlock.MapDiagDomainPropertyId;
                }
            }
            /// <summary>
            /// Gets the value of MapDiag domain property.
            /// </summary>
            /// <param name="element">FunctionBlock instance whose property value is to be retrieved.</param>
            /// <returns></returns>
            public sealed override bool GetValue(FunctionBlock element)
            {
                if (element == null) throw new ArgumentNullException("element");

                return element.mapDiagPropertyStorage;
            }
            /// <summary>
            /// Sets the value of MapDiag domain property.
            /// </summary>
            /// <param name="element">FunctionBlock instance whose property value is to be set.</param>
            /// <param name="newValue">New value of the property.</param>
            public sealed override void SetValue(FunctionBlock element, bool newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                bool oldValue = GetValue(element);

                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element.mapDiagPropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        #endregion

        #region xmlid domain property code

        /// <summary>
        /// xmlid domain property id.
        /// </summary>
        public static readonly Guid xmlidDomainPropertyId = new Guid(0x342bdcdd, 0x989f, 0x4501,
            0xba, 0xc6, 0xd2, 0x23, 0x0d, 0x54, 0x1b, 0x3e);

        /// <summary>
        /// Defaults to 0 and is hidden from the property grid by Browsable(false).
        /// </summary>
        private int xmlidPropertyStorage = default(int);

        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock/xmlid.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [Browsable(false)]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock/xmlid.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("342bdcdd-989f-4501-bac6-d2230d541b3e")]
        public int xmlid
        {
            [DebuggerStepThrough()]
            get
            {
                return this.xmlidPropertyStorage;
            }

            [DebuggerStepThrough()]
            set
            {
                // Routed through the handler, so an equal id raises no events.
                FunctionBlock.xmlidPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// xmlid domain property value handler class.
        /// </summary>
        internal sealed partial class xmlidPropertyHandler : DomainPropertyValueHandler<FunctionBlock, int>
        {
            /// <summary>
            /// A singleton handler class instance.
            /// </summary>
            public static readonly xmlidPropertyHandler Instance = new xmlidPropertyHandler();

            private xmlidPropertyHandler()
                : base()
            {
            }
            /// <summary>
            /// xmlid domain property Id.
            /// </summary>
            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough()]
                get
                {
                    return FunctionBlock.xmlidDomainPropertyId;
                }
            }
            /// <summary>
            /// Gets the value of xmlid domain property.
            /// </summary>
            /// <param name="element">FunctionBlock instance whose property value is to be retrieved.</param>
            /// <returns></returns>
            public sealed override int GetValue(FunctionBlock element)
            {
                if (element == null) throw new ArgumentNullException("element");

                return element.xmlidPropertyStorage;
            }
            /// <summary>
            /// Sets the value of xmlid domain property.
            /// </summary>
            /// <param name="element">FunctionBlock instance whose property value is to be set.</param>
            /// <param name="newValue">New value of the property.</param>
            public sealed override void SetValue(FunctionBlock element, int newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                int oldValue = GetValue(element);

                // Integer equality, so for example setting 5 over 5 does nothing.
                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element.xmlidPropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        #endregion

        #region FunctionName domain property code

        /// <summary>
        /// FunctionName domain property id.
        /// </summary>
        public static readonly Guid FunctionNameDomainPropertyId = new Guid(0x77d3757c, 0x5ad7, 0x41cf,
            0xbc, 0xda, 0x44, 0xc6, 0xc2, 0x0a, 0x19, 0xc0);

        /// <summary>
        /// Starts as an empty string, not null. The property grid shows it read-only because of
        /// ReadOnly(true).
        /// </summary>
        private string functionNamePropertyStorage = string.Empty;

        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock/FunctionName.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [ReadOnly(true)]
        [CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock/FunctionName.Category", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock/FunctionName.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("77d3757c-5ad7-41cf-bcda-44c6c20a19c0")]
        public string FunctionName
        {
            [DebuggerStepThrough()]
            get
            {
                return this.functionNamePropertyStorage;
            }

            [DebuggerStepThrough()]
            set
            {
                // Code can still set this through the handler even though the grid treats it as
                // read-only.
                FunctionBlock.FunctionNamePropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// FunctionName domain property value handler class.
        /// </summary>
        internal sealed partial class FunctionNamePropertyHandler : DomainPropertyValueHandler<FunctionBlock, string>
        {
            /// <summary>
            /// A singleton handler class instance.
            /// </summary>
            public static readonly FunctionNamePropertyHandler Instance = new FunctionNamePropertyHandler();

            private FunctionNamePropertyHandler()
                : base()
            {
            }
            /// <summary>
            /// FunctionName domain property Id.
            /// </summary>
            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough()]
                get
                {
                    return FunctionBlock.FunctionNameDomainPropertyId;
                }
            }
            /// <summary>
            /// Gets the value of FunctionName domain property.
            /// </summary>
            /// <param name="element">FunctionBlock instance whose property value is to be retrieved.</param>
            /// <returns></returns>
            public sealed override string GetValue(FunctionBlock element)
            {
                if (element == null) throw new ArgumentNullException("element");

                return element.functionNamePropertyStorage;
            }
            /// <summary>
            /// Sets the value of FunctionName domain property.
            /// </summary>
            /// <param name="element">FunctionBlock instance whose property value is to be set.</param>
            /// <param name="newValue">New value of the property.</param>
            public sealed override void SetValue(FunctionBlock element, string newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                string oldValue = GetValue(element);

                // String != compares the contents, so assigning an equal but separate string
                // instance fires no events. A change from "" to null does count as a change.
                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element.functionNamePropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        #endregion

        #region InPorts role collection code

        /// <summary>
        /// Collection which represents source side of FunctioBlockHasInPorts domain role.
        /// </summary>
        public virtual LinkedElementCollection<InPort> InPorts
        {
            [DebuggerStepThrough()]
            get
            {
                // A live collection over the FunctioBlockHasInPorts links. Adding to it or
                // removing from it creates or deletes links. GetIInPortSettings checks membership
                // against it.
                return GetRoleCollection<LinkedElementCollection<InPort>, InPort>(FunctioBlockHasInPorts.FunctionBlockDomainRoleId);
            }
        }

        #endregion

        #region OutPorts role collection code

        /// <summary>
        /// Collection which represents source side of FunctionBlockHasOutPorts domain role.
        /// </summary>
        public virtual LinkedElementCollection<OutPort> OutPorts
        {
            [DebuggerStepThrough()]
            get
            {
                return GetRoleCollection<LinkedElementCollection<OutPort>, OutPort>(FunctionBlockHasOutPorts.FunctionBlockDomainRoleId);
            }
        }

        #endregion

        #region ParameterPorts role collection code

        /// <summary>
        /// Collection which represents source side of FunctionBlockHasParamPorts domain role.
        /// </summary>
        public virtual LinkedElementCollection<ParameterPort> ParameterPorts
        {
            [DebuggerStepThrough()]
            get
            {
                return GetRoleCollection<LinkedElementCollection<ParameterPort>, ParameterPort>(FunctionBlockHasParamPorts.FunctionBlockDomainRoleId);
            }
        }

        #endregion

        #region Network role code

        /// <summary>
        /// Network is the DomainRole instance of the project containing domain link type NetworkHasFunctionBlocks.
        /// </summary>
        public override Network Network
        {
            [DebuggerStepThrough()]
            get
            {
                // The as-cast gives null when the block has no linked network.
                return DomainRoleInfo.GetLinkedElement(this, NetworkHasFunctionBlocks.FunctionBlockDomainRoleId) as Network;
            }
            [DebuggerStepThrough()]
            set
            {
                // Setting null removes the block's link to its network.
                DomainRoleInfo.SetLinkedElement(this, NetworkHasFunctionBlocks.FunctionBlockDomainRoleId, value);
            }
        }

        #endregion

        #region Merge code

        /// <summary>
        /// Determines whether the given ProtoElement and ElementGroupPrototype can be merged with this element.
        /// </summary>
        protected override bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
        {
            // A null prototype is rejected before any class lookup.
            if (elementGroupPrototype == null) throw new ArgumentNullException("elementGroupPrototype");

            if (rootElement != null)
            {
                // Looking up the class by id means that subclasses of the port types are accepted
                // too, through IsDerivedFrom.
                DomainClassInfo classInfo = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);
                // Any kind of port can be dropped onto a block. Every other element goes to the
                // base rule.
                if (classInfo.IsDerivedFrom(InPort.DomainClassId))
                {
                    return true;
                }
                if (classInfo.IsDerivedFrom(OutPort.DomainClassId))
                {
                    return true;
                }
                if (classInfo.IsDerivedFrom(ParameterPort.DomainClassId))
                {
                    return true;
                }
            }

            // A null root element, or one that is not a port, is decided by the base
            // implementation.
            return base.CanMerge(rootElement, elementGroupPrototype);
        }

        /// <summary>
        /// Called when this newly created element is being merged with the given element.
        /// Derived class should call this implementation, in order to merge links to other elements.
        /// </summary>
        protected override void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
        {
            // A null source element is rejected before any type test.
            if (sourceElement == null) throw new ArgumentNullException("sourceElement");

            // Each port kind is added to its own role collection, which creates the ownership
            // link. The first match returns, so base merging is skipped for ports.
            InPort inPort = sourceElement as InPort;
            if (inPort != null)
            {
                this.InPorts.Add(inPort);
                return;
            }
            OutPort outPort = sourceElement as OutPort;
            if (outPort != null)
            {
                this.OutPorts.Add(outPort);
                return;
            }
            ParameterPort parameterPort = sourceElement as ParameterPort;
            if (parameterPort != null)
            {
                this.ParameterPorts.Add(parameterPort);
                return;
            }
            // An ExtensionElement is not linked when the top-level transaction carries this
            // context key. It is returned here so that base merging does not relate it a second
            // time.
            if (sourceElement is ExtensionElement 
                && sourceElement.Store.TransactionManager.CurrentTransaction.TopLevelTransaction.Context.ContextInfo.ContainsKey("{9DAFD42A-DC0E-4d78-8C3F-8266B2CF8B33}"))
            {
                return;
            }
            // Elements that no branch above handles are left to the base merge logic.
            base.MergeRelate(sourceElement, elementGroup);
        }

        /// <summary>
        /// Called when this copy is being removed from a merge operation due to failure of the merge.
        /// The intended behavior is that all elements related to this one will be removed.
        /// </summary>
        protected override void MergeDisconnect(ModelElement sourceElement)
        {
            // A null source element is rejected before any type test.
            if (sourceElement == null) throw new ArgumentNullException("sourceElement");

            InPort inPort = sourceElement as InPort;
            if (inPort != null)
            {
                // Only the links between this block and the given port are deleted. The port's
                // links to other elements stay.
                foreach (FunctioBlockHasInPorts link in FunctioBlockHasInPorts.GetLinks(this, inPort))
                {
                    // Naming both roles when deleting the link makes both ends of the link take
                    // part in the removal.
                    link.Delete(FunctioBlockHasInPorts.FunctionBlockDomainRoleId, FunctioBlockHasInPorts.InPortDomainRoleId);
                }
                return;
            }
            OutPort outPort = sourceElement as OutPort;
            if (outPort != null)
            {
                foreach (FunctionBlockHasOutPorts link in FunctionBlockHasOutPorts.GetLinks(this, outPort))
                {
                    link.Delete(FunctionBlockHasOutPorts.FunctionBlockDomainRoleId, FunctionBlockHasOutPorts.OutPortDomainRoleId);
                }
                return;
            }
            ParameterPort parameterPort = sourceElement as ParameterPort;
            if (parameterPort != null)
            {
                foreach (FunctionBlockHasParamPorts link in FunctionBlockHasParamPorts.GetLinks(this, parameterPort))
                {
                    link.Delete(FunctionBlockHasParamPorts.FunctionBlockDomainRoleId, FunctionBlockHasParamPorts.ParameterPortDomainRoleId);
                }
                return;
            }
            // Non-port elements fall through to the base disconnect.
            base.MergeDisconnect(sourceElement);
        }

        #endregion
    }
}
