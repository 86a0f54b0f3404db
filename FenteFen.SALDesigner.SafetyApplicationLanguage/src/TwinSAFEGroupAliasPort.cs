/*
 * Defines the model element for a group alias port in a modeling store: an abstract base that
 * holds the stored properties, the calculated IsInput flag and the relationship accessors, and a
 * concrete class that adds connectivity checks and management of global variable references. Every
 * stored property setter goes through a singleton handler. The handler ignores a value equal to
 * the current one, and otherwise raises ValueChanging and ValueChanged around the field write so
 * the store sees the change. The merge overrides let a GroupPortGlobalVariableReference be merged
 * onto the port and linked to it, or unlinked again. AddGlobalVariableReference and
 * RemoveGlobalVariableReference edit the same reference collection inside store transactions,
 * keyed by variable id.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Abstract base holding the port's storage; the derived TwinSAFEGroupAliasPort below is the
    /// class that gets instantiated. The id in DomainObjectId must stay equal to DomainClassId.
    /// </summary>
    [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
    [CLSCompliant(true)]
    [DomainObjectId("22bf349a-dccb-42ec-b60b-c066e2bcc2c3")]
    public abstract class TwinSAFEGroupAliasPortBase : NamedElement
    {
        /// <summary>
        /// The derived Store constructor uses this id to choose the default partition for new
        /// ports.
        /// </summary>
        public static readonly Guid DomainClassId = new Guid("22bf349a-dccb-42ec-b60b-c066e2bcc2c3");
        /// <summary>
        /// Each property id equals the DomainObjectId on its property and is returned by that
        /// property's handler. PropertyAssignment uses the same ids to set initial values.
        /// </summary>
        public static readonly Guid sdsIdDomainPropertyId = new Guid("7a6afbe0-4ab8-4f44-b9fc-f1f514fc5b28");
        public static readonly Guid channelIdDomainPropertyId = new Guid("06205eea-2013-4bab-a552-557c4ecc473c");
        public static readonly Guid TypeDomainPropertyId = new Guid("284cf353-03b8-44db-89c0-df61f28ea595");
        public static readonly Guid HintSdsFileDomainPropertyId = new Guid("7440b1b5-09e3-43d8-8a77-06abf6817d5a");
        public static readonly Guid IsInputDomainPropertyId = new Guid("a680d37f-dfe9-4ef2-ba31-e578677d2fdb");
        public static readonly Guid FunctionIdDomainPropertyId = new Guid("eeb25f70-9215-4eb9-a8c4-249e8a80f261");
        public static readonly Guid NotesDomainPropertyId = new Guid("f0c72c22-3ec3-464c-9b7a-b8f3aeabe217");

        /// <summary>
        /// Backing fields are read directly by the getters and handlers but written only inside
        /// handler SetValue, so every change passes through the store notifications. Numeric fields
        /// start at 0 and the type field starts at its enum default.
        /// </summary>
        private int sdsIdPropertyStorage;
        private int channelIdPropertyStorage;
        private TwinSAFEGroupAliasPortType typePropertyStorage;
        private int functionIdPropertyStorage;
        /// <summary>
        /// The strings start empty rather than null, but SetValue does not reject null, so a later
        /// assignment can still store null.
        /// </summary>
        private string hintSdsFilePropertyStorage = string.Empty;
        private string notesPropertyStorage = string.Empty;

        /// <summary>
        /// Forwards the partition and initial property assignments to the base element constructor;
        /// the base applies the assignments.
        /// </summary>
        protected TwinSAFEGroupAliasPortBase(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

		/// <summary>
		/// Derives the input flag from Type through the extension helper on every call.
		/// IsInputPropertyHandler calls this, so the calculated IsInput always follows the current
		/// Type and has no field of its own.
		/// </summary>
		public bool GetIsInputValue()
		{
			return TwinSAFEGroupAliasPortTypeExtensions.IsInput(this.Type);
		}

        #region Domain Properties

        /// <summary>
        /// The getter reads the field directly; the setter delegates to the handler, so assigning
        /// the current value does nothing. As with any store change, setting it needs an open
        /// transaction.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort/sdsId.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort/sdsId.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("7a6afbe0-4ab8-4f44-b9fc-f1f514fc5b28")]
        public int sdsId
        {
            [DebuggerStepThrough]
            get { return sdsIdPropertyStorage; }
            [DebuggerStepThrough]
            set { sdsIdPropertyHandler.Instance.SetValue(this, value); }
        }

        /// <summary>
        /// Stored the same way as sdsId: a direct read, and a write through the handler with change
        /// notification.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort/channelId.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort/channelId.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("06205eea-2013-4bab-a552-557c4ecc473c")]
        public int channelId
        {
            [DebuggerStepThrough]
            get { return channelIdPropertyStorage; }
            [DebuggerStepThrough]
            set { channelIdPropertyHandler.Instance.SetValue(this, value); }
        }

        /// <summary>
        /// Besides its own storage, Type drives IsInput and therefore
        /// IUsageTargetSpecifier.TargetAssignsValueToVariable on the derived class.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort/Type.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort/Type.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("284cf353-03b8-44db-89c0-df61f28ea595")]
        public TwinSAFEGroupAliasPortType Type
        {
            [DebuggerStepThrough]
            get { return typePropertyStorage; }
            [DebuggerStepThrough]
            set { TypePropertyHandler.Instance.SetValue(this, value); }
        }

        /// <summary>
        /// Starts as an empty string; writes go through HintSdsFilePropertyHandler.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort/HintSdsFile.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort/HintSdsFile.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("7440b1b5-09e3-43d8-8a77-06abf6817d5a")]
        public string HintSdsFile
        {
            [DebuggerStepThrough]
            get { return hintSdsFilePropertyStorage; }
            [DebuggerStepThrough]
            set { HintSdsFilePropertyHandler.Instance.SetValue(this, value); }
        }

        /// <summary>
        /// Calculated and read-only: there is no setter and no backing field, and each read asks
        /// the handler, which evaluates GetIsInputValue.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort/IsInput.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort/IsInput.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [ReadOnly(true)]
        [DomainProperty(Kind = DomainPropertyKind.Calculated)]
        [DomainObjectId("a680d37f-dfe9-4ef2-ba31-e578677d2fdb")]
        public bool IsInput
        {
            [DebuggerStepThrough]
            get { return IsInputPropertyHandler.Instance.GetValue(this); }
        }

        /// <summary>
        /// Integer property stored like sdsId, defaulting to 0.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort/FunctionId.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort/FunctionId.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("eeb25f70-9215-4eb9-a8c4-249e8a80f261")]
        public int FunctionId
        {
            [DebuggerStepThrough]
            get { return functionIdPropertyStorage; }
            [DebuggerStepThrough]
            set { FunctionIdPropertyHandler.Instance.SetValue(this, value); }
        }

        /// <summary>
        /// Free-text property that starts empty; writes go through NotesPropertyHandler.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort/Notes.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort/Notes.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainObjectId("f0c72c22-3ec3-464c-9b7a-b8f3aeabe217")]
        public string Notes
        {
            [DebuggerStepThrough]
            get { return notesPropertyStorage; }
            [DebuggerStepThrough]
            set { NotesPropertyHandler.Instance.SetValue(this, value); }
        }

        #endregion

        #region Role Properties

        /// <summary>
        /// Reads the element at the other end of the SafetyApplicationHasTwinSAFEGroupAliasPort
        /// relationship. The "as" cast gives null when the port is unlinked.
        /// AddGlobalVariableReference with a resolver returns false in that case.
        /// </summary>
        public virtual SafetyApplication SafetyApplication
        {
            [DebuggerStepThrough]
            get
            {
                return DomainRoleInfo.GetLinkedElement(this, SafetyApplicationHasTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId) as SafetyApplication;
            }
            [DebuggerStepThrough]
            set
            {
                DomainRoleInfo.SetLinkedElement(this, SafetyApplicationHasTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId, value);
            }
        }

        /// <summary>
        /// Live collection of GroupPortUsage elements that reference this port; IsConnected counts
        /// it.
        /// </summary>
        public virtual LinkedElementCollection<GroupPortUsage> GroupPortUsages
        {
            [DebuggerStepThrough]
            get
            {
                return GetRoleCollection<LinkedElementCollection<GroupPortUsage>, GroupPortUsage>(GroupPortUsageReferencesTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId);
            }
        }

        /// <summary>
        /// Live collection of the port's variable references. MergeRelate and
        /// AddGlobalVariableReference add to it; MergeDisconnect and RemoveGlobalVariableReference
        /// take from it.
        /// </summary>
        public virtual LinkedElementCollection<GroupPortGlobalVariableReference> GroupPortGlobalVariableReferences
        {
            [DebuggerStepThrough]
            get
            {
                return GetRoleCollection<LinkedElementCollection<GroupPortGlobalVariableReference>, GroupPortGlobalVariableReference>(TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.TwinSAFEGroupAliasPortDomainRoleId);
            }
        }

        #endregion

        #region Element Group Prototype Merging

        /// <summary>
        /// Accepts a prototype whose root class is GroupPortGlobalVariableReference or any class
        /// derived from it, so such a reference can be merged onto the port. A null root, or any
        /// other class, is decided by the base implementation.
        /// </summary>
        protected override bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
        {
            // The prototype is required even though only rootElement is inspected here.
            if (elementGroupPrototype == null) throw new ArgumentNullException("elementGroupPrototype");

            if (rootElement != null &&
                Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId).IsDerivedFrom(GroupPortGlobalVariableReference.DomainClassId))
            {
                return true;
            }
            return base.CanMerge(rootElement, elementGroupPrototype);
        }

        /// <summary>
        /// Runs for each merged element. A GroupPortGlobalVariableReference is linked by adding it
        /// to the collection and then returns, so the base does not relate it a second time.
        /// </summary>
        protected override void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
        {
            if (sourceElement == null) throw new ArgumentNullException("sourceElement");

            var sourceGroupPortGlobalVariableReference = sourceElement as GroupPortGlobalVariableReference;
            if (sourceGroupPortGlobalVariableReference != null)
            {
                GroupPortGlobalVariableReferences.Add(sourceGroupPortGlobalVariableReference);
                return;
            }

            // An ExtensionElement is left unrelated when the top-level transaction context carries
            // this exact key; the match is on the literal string.
            if (sourceElement is ExtensionElement &&
                sourceElement.Store.TransactionManager.CurrentTransaction.TopLevelTransaction.Context.ContextInfo.ContainsKey("{9DAFD42A-DC0E-4d78-8C3F-8266B2CF8B33}"))
            {
                return;
            }

            // Any other element is related by the base implementation.
            base.MergeRelate(sourceElement, elementGroup);
        }

        /// <summary>
        /// Reverse of MergeRelate. For a variable reference it removes the links between this port
        /// and that reference; other elements go to the base.
        /// </summary>
        protected override void MergeDisconnect(ModelElement sourceElement)
        {
            if (sourceElement == null) throw new ArgumentNullException("sourceElement");

            var sourceGroupPortGlobalVariableReference = sourceElement as GroupPortGlobalVariableReference;
            if (sourceGroupPortGlobalVariableReference != null)
            {
                // The cast requires the instance to be a TwinSAFEGroupAliasPort, which the
                // concrete class below satisfies. GetLinks returns every link between the pair, so
                // any duplicate links are removed too.
                foreach (ModelElement link in TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.GetLinks((TwinSAFEGroupAliasPort)this, sourceGroupPortGlobalVariableReference))
                {
                    link.Delete(TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.TwinSAFEGroupAliasPortDomainRoleId,
                                TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.GroupPortGlobalVariableReferenceDomainRoleId);
                }
                return;
            }

            base.MergeDisconnect(sourceElement);
        }

        #endregion

        #region Property Handlers

        /// <summary>
        /// Singleton handler for sdsId; the private constructor leaves Instance as the only object.
        /// The same pattern repeats for every stored property below.
        /// </summary>
        internal sealed class sdsIdPropertyHandler : DomainPropertyValueHandler<TwinSAFEGroupAliasPortBase, int>
        {
            public static readonly sdsIdPropertyHandler Instance = new sdsIdPropertyHandler();

            private sdsIdPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return sdsIdDomainPropertyId; }
            }

            /// <summary>
            /// Returns the raw field with no notification, and throws on a null element.
            /// </summary>
            public sealed override int GetValue(TwinSAFEGroupAliasPortBase element)
            {
                if (element == null) throw new ArgumentNullException("element");
                return element.sdsIdPropertyStorage;
            }

            public sealed override void SetValue(TwinSAFEGroupAliasPortBase element, int newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                // Compares first so equal writes raise no events. Example: a stored 5 set to 5
                // does nothing; set to 7, it calls ValueChanging(5, 7), stores 7, then calls
                // ValueChanged(5, 7).
                int oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element.sdsIdPropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        internal sealed class channelIdPropertyHandler : DomainPropertyValueHandler<TwinSAFEGroupAliasPortBase, int>
        {
            public static readonly channelIdPropertyHandler Instance = new channelIdPropertyHandler();

            private channelIdPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return channelIdDomainPropertyId; }
            }

            public sealed override int GetValue(TwinSAFEGroupAliasPortBase element)
            {
                if (element == null) throw new ArgumentNullException("element");
                return element.channelIdPropertyStorage;
            }

            public sealed override void SetValue(TwinSAFEGroupAliasPortBase element, int newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                int oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element.channelIdPropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Handler for Type; a real change here also changes what IsInput returns.
        /// </summary>
        internal sealed class TypePropertyHandler : DomainPropertyValueHandler<TwinSAFEGroupAliasPortBase, TwinSAFEGroupAliasPortType>
        {
            public static readonly TypePropertyHandler Instance = new TypePropertyHandler();

            private TypePropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return TypeDomainPropertyId; }
            }

            public sealed override TwinSAFEGroupAliasPortType GetValue(TwinSAFEGroupAliasPortBase element)
            {
                if (element == null) throw new ArgumentNullException("element");
                return element.typePropertyStorage;
            }

            public sealed override void SetValue(TwinSAFEGroupAliasPortBase element, TwinSAFEGroupAliasPortType newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                TwinSAFEGroupAliasPortType oldValue = GetValue(element);
                // Enum values compare by their underlying value, so only a different member
                // triggers the notifications.
                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element.typePropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Handler for HintSdsFile.
        /// </summary>
        internal sealed class HintSdsFilePropertyHandler : DomainPropertyValueHandler<TwinSAFEGroupAliasPortBase, string>
        {
            public static readonly HintSdsFilePropertyHandler Instance = new HintSdsFilePropertyHandler();

            private HintSdsFilePropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return HintSdsFileDomainPropertyId; }
            }

            public sealed override string GetValue(TwinSAFEGroupAliasPortBase element)
            {
                if (element == null) throw new ArgumentNullException("element");
                return element.hintSdsFilePropertyStorage;
            }

            public sealed override void SetValue(TwinSAFEGroupAliasPortBase element, string newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                string oldValue = GetValue(element);
                // String != compares contents, so an equal string in another instance changes
                // nothing, while null versus an empty string counts as a change and raises both
                // notifications.
                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element.hintSdsFilePropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Calculated handler: it has only GetValue and no storage, and recomputes from Type on
        /// every read.
        /// </summary>
        internal sealed class IsInputPropertyHandler : CalculatedPropertyValueHandler<TwinSAFEGroupAliasPortBase, bool>
        {
            public static readonly IsInputPropertyHandler Instance = new IsInputPropertyHandler();

            private IsInputPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return IsInputDomainPropertyId; }
            }

            public sealed override bool GetValue(TwinSAFEGroupAliasPortBase element)
            {
                if (element == null) throw new ArgumentNullException("element");
                return element.GetIsInputValue();
            }
        }

        /// <summary>
        /// Handler for FunctionId, with the same compare-then-notify write as sdsId.
        /// </summary>
        internal sealed class FunctionIdPropertyHandler : DomainPropertyValueHandler<TwinSAFEGroupAliasPortBase, int>
        {
            public static readonly FunctionIdPropertyHandler Instance = new FunctionIdPropertyHandler();

            private FunctionIdPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return FunctionIdDomainPropertyId; }
            }

            public sealed override int GetValue(TwinSAFEGroupAliasPortBase element)
            {
                if (element == null) throw new ArgumentNullException("element");
                return element.functionIdPropertyStorage;
            }

            public sealed override void SetValue(TwinSAFEGroupAliasPortBase element, int newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                int oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element.functionIdPropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Handler for Notes; like HintSdsFile, null and empty are distinct values.
        /// </summary>
        internal sealed class NotesPropertyHandler : DomainPropertyValueHandler<TwinSAFEGroupAliasPortBase, string>
        {
            public static readonly NotesPropertyHandler Instance = new NotesPropertyHandler();

            private NotesPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return NotesDomainPropertyId; }
            }

            public sealed override string GetValue(TwinSAFEGroupAliasPortBase element)
            {
                if (element == null) throw new ArgumentNullException("element");
                return element.notesPropertyStorage;
            }

            public sealed override void SetValue(TwinSAFEGroupAliasPortBase element, string newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                string oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element.notesPropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Concrete port class. It exposes its identity through IGroupPortSpecifier and its data
    /// direction through IUsageTargetSpecifier, and owns the add and remove operations for variable
    /// references.
    /// </summary>
    [CLSCompliant(true)]
    public class TwinSAFEGroupAliasPort : TwinSAFEGroupAliasPortBase, IGroupPortSpecifier, IUsageTargetSpecifier
    {    
        #region Constructors

        /// <summary>
        /// Resolves the partition from the store's default for DomainClassId; a null store passes a
        /// null partition on to the other constructor.
        /// </summary>
        public TwinSAFEGroupAliasPort(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(DomainClassId) : null, propertyAssignments)
        {
        }

        public TwinSAFEGroupAliasPort(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        #endregion

        #region Additional Members

        /// <summary>
        /// True when the port has at least one usage or at least one variable reference. For
        /// example, no usages and one reference gives true, and both collections empty gives false.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return GroupPortUsages != null && GroupPortUsages.Any() ||
                    GroupPortGlobalVariableReferences != null && GroupPortGlobalVariableReferences.Any();
            }
        }

        /// <summary>
        /// The group port id is the element's store Id, so it changes only if the element does.
        /// </summary>
        Guid IGroupPortSpecifier.GroupPortId
        {
            get { return base.Id; }
        }

        /// <summary>
        /// Exactly the negation of IsInput; when Type makes IsInput true, this returns false.
        /// </summary>
        bool IUsageTargetSpecifier.TargetAssignsValueToVariable
        {
            get { return !this.IsInput; }
        }

        #endregion

        #region Variable Manipulations

        /// Add a global variable reference to the port
        /// (if not already in the collection)
        internal bool AddGlobalVariableReference(Guid globalVariableId, IGlobalVariableReferenceResolver resolver)
        {
            // Without an owning application the method adds nothing, consults no resolver, and
            // returns false.
            if (SafetyApplication != null)
            {
                // Same duplicate test the path overload performs; doing it here first skips
                // resolving a path for a variable already present, and returns true.
                if (GroupPortGlobalVariableReferences.Any(
                    varref => varref.VariableId == globalVariableId))
                {
                    return true;
                }

                var lastKnownPath = String.Empty;
                // An explicit resolver takes precedence over the application's resolver. If both
                // are null, lastKnownPath stays empty and the reference is created with an empty
                // path.
                var usedResolver = resolver ?? SafetyApplication.GlobalVariableReferenceResolver;
                if (usedResolver != null)
                {
                    // The resolved text becomes the new reference's LastKnownPath and also part of
                    // the transaction name.
                    lastKnownPath = usedResolver.ToString(globalVariableId);
                }

                return AddGlobalVariableReference(globalVariableId, lastKnownPath);
            }
            return false;

        } 
        // Add a global variable reference to the port
        // (if not already in the collection)
        internal bool AddGlobalVariableReference(Guid globalVariableId, String lastKnownPath)
        {
            
            // The duplicate test looks only at VariableId. An existing reference therefore keeps
            // its old path even when a different lastKnownPath is passed.
            if (
                GroupPortGlobalVariableReferences.Any(
                    varref => varref.VariableId == globalVariableId))
            {
                return true;
            }

            // Creation and linking share one transaction, so they commit together; disposing the
            // transaction without reaching Commit rolls both back. For example, the path "A.B"
            // names it "Add Variable 'A.B'".
            using (var transaction = Store.TransactionManager.BeginTransaction("Add Variable '" + lastKnownPath + "'"))
            {
                // Initial values are passed as assignments so the reference is created already
                // holding its path and variable id.
                var propAssignments = new[] 
                {
                    new PropertyAssignment(GlobalVariableReference.LastKnownPathDomainPropertyId, lastKnownPath),
                    new PropertyAssignment(GlobalVariableReference.VariableIdDomainPropertyId, globalVariableId)
                };

                // The reference is created in the port's own partition.
                var reference = new GroupPortGlobalVariableReference(Partition, propAssignments);

                // Adding to the role collection creates the relationship link to the port.
                GroupPortGlobalVariableReferences.Add(reference);

                transaction.Commit();
            }

            // Returns true both after adding and when the id was already present; callers cannot
            // tell the two apart. Unlike the resolver overload, this one does not require an
            // owning application.
            return true;
        }

        internal bool RemoveGlobalVariableReference(Guid globalVariableId)
        {
            // ToList takes a snapshot, because deleting references changes the collection being
            // filtered. Every reference with the matching id is included, duplicates as well.
            var variablestoremove = GroupPortGlobalVariableReferences.Where(r => r.VariableId.Equals(globalVariableId)).ToList();
            var res = variablestoremove.Count;
            // No transaction is opened when nothing matches.
            if (res > 0)
            {
                // All matching references are deleted in one transaction and commit together.
                using (var locTransaction = Store.TransactionManager.BeginTransaction("Remove variable"))
                {
                    foreach (var varreference in variablestoremove)
                    {
                        varreference.Delete();
                    }
                    locTransaction.Commit();
                }
            }
            // True when at least one reference was removed, otherwise false.
            return res > 0;
        }

        #endregion // Variable Manipulations
    }
}
