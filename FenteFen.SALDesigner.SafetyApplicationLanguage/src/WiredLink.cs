/*
 * Defines the relationship that wires one function block port to another, with a source role and a
 * target role, each played by a FunctionBlockPort. The InPort and OutPort properties look at both
 * ends and return whichever one has the wanted port type, so callers do not need to know which way
 * the link was drawn. Two validation methods run on save, open, menu and custom validation. One
 * logs an error when the wired ports' data types do not fit together; the other logs a warning
 * when the sending block's order value is greater than or equal to the receiving block's. The rest
 * supplies constructors, role accessors, static lookups of linked ports and links, and the
 * identifiers the modeling store keys them by.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Modeling.Design;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// The enabled validation state lets the validation framework find and run the
    /// ValidationMethod-marked methods below on links of this type.
    /// </summary>
    [ValidationState(ValidationState.Enabled)]
    [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
    [CLSCompliant(true)]
    [DomainRelationship]
    [DomainObjectId("09236e3d-824c-46ce-841e-d7efb380596d")]
    public class WiredLink : global::Microsoft.VisualStudio.Modeling.ElementLink
    {

        #region Non-Generated Code
        /// <summary>
        /// Null when neither end is an InPort; if both ends are InPorts, the source end is
        /// returned.
        /// </summary>
        public InPort InPort
        {
            get
            {
                return GetSourceOrTargetAs<InPort>();
            }
        }

        /// <summary>
        /// Resolved the same way as InPort, so a link drawn from an InPort to an OutPort still
        /// yields the OutPort here.
        /// </summary>
        public OutPort OutPort
        {
            get
            {
                return GetSourceOrTargetAs<OutPort>();
            }
        }

        /// <summary>
        /// Checks the source end before the target end and returns the first one that is a T, or
        /// null otherwise. For a link with an OutPort as source and an InPort as target, T = InPort
        /// gives the target and T = OutPort gives the source.
        /// </summary>
        protected T GetSourceOrTargetAs<T>() where T : FunctionBlockPort
        {
            T port = null;

            if (SourceFunctionBlockPort != null && SourceFunctionBlockPort is T)
            {
                port = SourceFunctionBlockPort as T;
            }
            else if (TargetFunctionBlockPort != null && TargetFunctionBlockPort is T)
            {
                port = TargetFunctionBlockPort as T;
            }

            return port;
        }

        /// <summary>
        /// Registered for save, menu, open and custom runs; the second attribute adds the custom
        /// category name SameFbPortDataTypes, which is also the code passed with every error logged
        /// below.
        /// </summary>
        [ValidationMethod(ValidationCategories.Save | ValidationCategories.Menu | ValidationCategories.Open | ValidationCategories.Custom)]
        [ValidationMethod(CustomCategory = "SameFbPortDataTypes")]
        private void ValidateSameFbPortDataTypes(ValidationContext context)
        {
            // Find the InPort and OutPort
            InPort inPort = null;
            // Both locals start null, so the check after the orientation tests catches every link
            // that is not exactly one OutPort plus one InPort.
            OutPort outPort = null;
            // Either orientation is accepted; any other pairing, such as two InPorts, two OutPorts
            // or a port of another kind, leaves at least one local null.
            if (SourceFunctionBlockPort is OutPort && TargetFunctionBlockPort is InPort)
            {
                outPort = SourceFunctionBlockPort as OutPort;
                inPort = TargetFunctionBlockPort as InPort;
            }
            else if (SourceFunctionBlockPort is InPort && TargetFunctionBlockPort is OutPort)
            {
                outPort = TargetFunctionBlockPort as OutPort;
                inPort = SourceFunctionBlockPort as InPort;
            }
            // Each check below logs at most one error and returns, so a link reports only the
            // first problem found, in this order: wrong port pairing, unknown type, boolean
            // mismatch, analog mismatch, differing analog types.
            if (inPort == null || outPort == null)
            {
                // The error is attached to the link and to both ports; in this branch one or both
                // of those ports are null.
                context.LogError(
                   "Wired link does not connect an OutPort with an InPort",
                   "SameFbPortDataTypes",
                   this, outPort, inPort);

                return;
            }

            // Check if the port data types are compatible
            TwinSAFEFBPortDataType outPortDataType = (TwinSAFEFBPortDataType)outPort.PortDataType;
            // Both values are cast to the port data type enum so that its classification helpers
            // (IsBoolValue, IsAnalogValue, GetBitSize, IsSigned) can be called on them.
            TwinSAFEFBPortDataType inPortDataType = (TwinSAFEFBPortDataType)inPort.PortDataType;

            // NONE on either end counts as an unknown type and stops all further checks.
            if (outPortDataType == TwinSAFEFBPortDataType.NONE || inPortDataType == TwinSAFEFBPortDataType.NONE)
            {
                context.LogError(
                   "Wired link connects a port with unknown data type to another port",
                   "SameFbPortDataTypes",
                   this, outPort, inPort);

                return;
            }

            // A boolean port may only be wired to another boolean port; a boolean output wired
            // into an analog input is rejected here, before any size comparison.
            if (outPortDataType.IsBoolValue() != inPortDataType.IsBoolValue())
            {
                context.LogError(
                   "Wired link connects a port with a boolean data type to a port with a non boolean data type",
                   "SameFbPortDataTypes",
                   this, outPort, inPort);

                return;
            }

            // The same rule applies to analog values. Two ports that are neither boolean nor
            // analog pass both checks and, like two boolean ports of different types, leave the
            // method without an error.
            if (outPortDataType.IsAnalogValue() != inPortDataType.IsAnalogValue())
            {
                context.LogError(
                   "Wired link connects a port with an integer data type to a port with a non integer data type",
                   "SameFbPortDataTypes",
                   this, outPort, inPort);

                return;
            }

            if (outPortDataType.IsAnalogValue() && inPortDataType.IsAnalogValue())
            {
                // Two analog types pass only when they are the same enum value; otherwise the
                // message is assembled from ErrorLists resource text, starting with a format that
                // receives both type names.
                if (outPortDataType != inPortDataType)
                {
                    // Bit size and signedness are compared separately so that the message can name
                    // which of the two differs.
                    bool analogSignSizesNonMatching = outPortDataType.GetBitSize() != inPortDataType.GetBitSize();
                    bool analogSignednessNonMatching = outPortDataType.IsSigned() != inPortDataType.IsSigned();

                    string errorString = string.Format(ErrorLists.WiredLink_ValidateSameFbPortDataTypes1, outPortDataType, inPortDataType);
                    // Clauses are appended according to what differs: bit size alone adds text 2,
                    // signedness alone adds text 4, and both together add 2, 3 and 4 in that
                    // order; if neither differs, only text 1 and the closing period remain.
                    if (analogSignSizesNonMatching)
                    {
                        errorString += " " + ErrorLists.WiredLink_ValidateSameFbPortDataTypes2;
                    }
                    if (analogSignSizesNonMatching && analogSignednessNonMatching)
                    {
                        errorString += " " + ErrorLists.WiredLink_ValidateSameFbPortDataTypes3;
                    }
                    if (analogSignednessNonMatching)
                    {
                        errorString += " " + ErrorLists.WiredLink_ValidateSameFbPortDataTypes4;
                    }
                    errorString += ".";

                    context.LogError(
                        errorString,
                        "SameFbPortDataTypes",
                        this, outPort, inPort);
                    return;
                }
            }
        }

        /// <summary>
        /// Registered for the same categories as the type check, but its custom category is named
        /// VariablesUsageCounts, which is also the code given with the warnings it logs.
        /// </summary>
        [ValidationMethod(ValidationCategories.Save | ValidationCategories.Menu | ValidationCategories.Open | ValidationCategories.Custom)]
        [ValidationMethod(CustomCategory = "VariablesUsageCounts")]
        private void ValidateOrderOfExecutionOrder(ValidationContext context)
        {
            // Uses the InPort and OutPort properties, so the link direction does not matter; a
            // link without one of each, or whose ports have no owning block, is skipped silently.
            if (this.InPort != null && this.OutPort != null)
            {
                FunctionBlockBase inFBlock = null;
                FunctionBlockBase outFBlock = null;

                // FbBase gives the block that owns each port: the in block owns the InPort and the
                // out block owns the OutPort.
                inFBlock = this.InPort.FbBase;
                outFBlock = this.OutPort.FbBase;

                if (inFBlock != null && outFBlock != null)
                {
                    long inFbExecutionIndex = 0;
                    long outFbExecutionIndex = 0;

                    FunctionBlockPort inPort = this.InPort;
                    FunctionBlockPort outPort = this.OutPort;

                    // The message is built from five ErrorLists pieces joined by spaces; the
                    // equal-order case below swaps pieces 2 to 4 and keeps pieces 1 and 5.
                    string errorString1 = ErrorLists.WiredLink_ValidateOrderOfExecutionOrder1 + " ";
                    string errorString2 = ErrorLists.WiredLink_ValidateOrderOfExecutionOrder2 + " ";
                    string errorString3 = ErrorLists.WiredLink_ValidateOrderOfExecutionOrder3 + " ";
                    string errorString4 = ErrorLists.WiredLink_ValidateOrderOfExecutionOrder4 + " ";
                    string errorString5 = ErrorLists.WiredLink_ValidateOrderOfExecutionOrder5;

                    // Compares Item2 of the receiving block's order range with Item1 of the
                    // sending block's range; a value of zero or less on either side disables both
                    // warnings.
                    inFbExecutionIndex = inFBlock.OrderOfExecutionRange.Item2;
                    outFbExecutionIndex = outFBlock.OrderOfExecutionRange.Item1;

                    // check for normal execution order issues
                    if (outFbExecutionIndex > 0 && inFbExecutionIndex > 0 && outFbExecutionIndex > inFbExecutionIndex)
                    {
                        // With a sending value of 5 and a receiving value of 3, 5 > 3 produces
                        // this warning, while 3 and 5 produce none. The format arguments are
                        // passed in this order: output port name, sending block instance name,
                        // input port name, receiving block instance name.
                        context.LogWarning(
                        string.Format(errorString1 + errorString2 + errorString3 + errorString4 + errorString5, outPort.PortName, outFBlock.InstanceName, inPort.PortName, inFBlock.InstanceName),
                        "VariablesUsageCounts",
                        this, inPort, outPort);

                        return;
                    }
                    else if (outFbExecutionIndex > 0 && inFbExecutionIndex > 0 && outFbExecutionIndex == inFbExecutionIndex)
                    {
                        // Reached only when both values are positive and equal, such as 4 and 4;
                        // the warning uses the alternate middle pieces but the same format
                        // arguments.
                        errorString2 = ErrorLists.WiredLink_ValidateOrderOfExecutionOrder2_2 + " ";
                        errorString3 = ErrorLists.WiredLink_ValidateOrderOfExecutionOrder2_3 + " ";
                        errorString4 = ErrorLists.WiredLink_ValidateOrderOfExecutionOrder2_4 + " ";

                        context.LogWarning(
                        string.Format(errorString1 + errorString2 + errorString3 + errorString4 + errorString5, outPort.PortName, outFBlock.InstanceName, inPort.PortName, inFBlock.InstanceName),
                        "VariablesUsageCounts",
                        this, inPort, outPort);
                    }
                }
            }
        }
        #endregion

        #region Constructors with role player and property assignments
        /// <summary>
        /// WiredLink domain class constructor
        /// </summary>
        /// <param name="source"><see cref="FunctionBlockPort"/> for the <see cref="WiredLink.SourceFunctionBlockPort"/> role.</param>
        /// <param name="target"><see cref="FunctionBlockPort"/> for the <see cref="WiredLink.TargetFunctionBlockPort"/> role.</param>
        public WiredLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort target)
            : base(source == null ? (global::Microsoft.VisualStudio.Modeling.Partition)null : source.Partition, new global::Microsoft.VisualStudio.Modeling.RoleAssignment[] { new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.SourceFunctionBlockPortDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.TargetFunctionBlockPortDomainRoleId, target) }, (global::Microsoft.VisualStudio.Modeling.PropertyAssignment[])null)
        {
        }

        /// <summary>
        /// WiredLink domain class constructor
        /// </summary>
        /// <param name="store"><see cref="Store"/> where the element is to be created.</param>
        /// <param name="roleAssignments">List of <see cref="RoleAssignment"/> for the element being created</param>
        public WiredLink(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
            : base(store == null ? (global::Microsoft.VisualStudio.Modeling.Partition)null : store.DefaultPartitionForClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.DomainClassId), roleAssignments, (global::Microsoft.VisualStudio.Modeling.PropertyAssignment[])null)
        {
        }

        /// <summary>
        /// WiredLink domain class constructor
        /// </summary>
        /// <param name="store"><see cref="Store"/> where the element is to be created.</param>
        /// <param name="roleAssignments">List of <see cref="RoleAssignment"/> for the element being created</param>
        /// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> values for the element being created.</param>
        public WiredLink(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : base(store == null ? (global::Microsoft.VisualStudio.Modeling.Partition)null : store.DefaultPartitionForClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.DomainClassId), roleAssignments, propertyAssignments)
        {
        }

        /// <summary>
        /// WiredLink domain class constructor
        /// </summary>
        /// <param name="partition"><see cref="Partition"/> where the element is to be created.</param>
        /// <param name="roleAssignments">List of <see cref="RoleAssignment"/> for the element being created.</param>
        public WiredLink(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
            : base(partition, roleAssignments, (global::Microsoft.VisualStudio.Modeling.PropertyAssignment[])null)
        {
        }

        /// <summary>
        /// WiredLink domain class constructor
        /// </summary>
        /// <param name="partition"><see cref="Partition"/> where the element is to be created.</param>
        /// <param name="roleAssignments">List of <see cref="RoleAssignment"/> for the element being created</param>
        /// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> values for the element being created.</param>
        public WiredLink(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : base(partition, roleAssignments, propertyAssignments)
        {
        }

        #endregion

        #region Domain Roles

        /// <summary>
        /// DomainRole SourceFunctionBlockPort, which implements property SourceFunctionBlockPort.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink/SourceFunctionBlockPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink/SourceFunctionBlockPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainRole(DomainRoleOrder.Source, PropertyName = "TargetFunctionBlockPorts", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink/SourceFunctionBlockPort.PropertyDisplayName", PropagatesCopy = PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.ZeroMany)]
        [DomainObjectId("72cbb993-89cb-4e74-aedf-b477754724af")]
        public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort SourceFunctionBlockPort
        {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get
            {
                // Reads the port that currently plays the source role from the store; the setter
                // below replaces it through the same role id.
                return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.SourceFunctionBlockPortDomainRoleId)));
            }
            [global::System.Diagnostics.DebuggerStepThrough()]
            set
            {
                global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.SourceFunctionBlockPortDomainRoleId, value);
            }
        }

        /// <summary>
        /// Get the collection of linked model elements of type 'FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort' on the other end of links.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort> GetSourceFunctionBlockPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort element)
        {
            // The element is passed as the target role player, so the collection holds the ports
            // at the source end of its links, which matches the method name.
            return global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort>(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.TargetFunctionBlockPortDomainRoleId);
        }

        /// <summary>
        /// DomainRole TargetFunctionBlockPort, which implements property TargetFunctionBlockPort.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink/TargetFunctionBlockPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink/TargetFunctionBlockPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DomainRole(DomainRoleOrder.Target, PropertyName = "SourceFunctionBlockPorts", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink/TargetFunctionBlockPort.PropertyDisplayName", PropagatesCopy = PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.ZeroMany)]
        [DomainObjectId("c948878f-53f0-42d3-807e-96d193b59de7")]
        public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort TargetFunctionBlockPort
        {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get
            {
                // Reads the target role player the same way the source property does, using the
                // target role id.
                return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.TargetFunctionBlockPortDomainRoleId)));
            }
            [global::System.Diagnostics.DebuggerStepThrough()]
            set
            {
                global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.TargetFunctionBlockPortDomainRoleId, value);
            }
        }

        /// <summary>
        /// Get the collection of linked model elements of type 'FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort' on the other end of links.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort> GetTargetFunctionBlockPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort element)
        {
            // Mirrors GetSourceFunctionBlockPorts: the element is taken as the source, so the
            // result holds the ports wired as targets from it.
            return global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort>(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.SourceFunctionBlockPortDomainRoleId);
        }

        #endregion

        #region Domain Role GetLinks methods

        /// <summary>
        /// Get the collection of links to instances of 'FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink' targeting 'FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort' of type 'SourceFunctionBlockPort'.
        /// </summary>
        /// <returns>ReadOnlyCollection</returns>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink> GetLinksToTargetFunctionBlockPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort sourceFunctionBlockPortInstance)
        {
            // Returns the links in which the given port plays the source role.
            return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink>(sourceFunctionBlockPortInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.SourceFunctionBlockPortDomainRoleId);
        }

        /// <summary>
        /// Get the collection of links to instances of 'FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink' targeting 'FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort' of type 'TargetFunctionBlockPort'.
        /// </summary>
        /// <returns>ReadOnlyCollection</returns>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink> GetLinksToSourceFunctionBlockPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort targetFunctionBlockPortInstance)
        {
            // Returns the links in which the given port plays the target role; together with the
            // source-side method, this covers both directions a port can be wired in.
            return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink>(targetFunctionBlockPortInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.TargetFunctionBlockPortDomainRoleId);
        }

        /// <summary>
        /// Find instances of 'FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink' from the instance of 'FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort' that plays the role of 'SourceFunctionBlockPort'
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort target)
        {
            System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink> links = new System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink>();
            // Scans every link that leaves source and keeps those whose target equals the given
            // port. target must not be null, since Equals is called on it, and if several links
            // join the same two ports, all of them are returned.
            foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink>(source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.SourceFunctionBlockPortDomainRoleId))
            {
                if (target.Equals(link.TargetFunctionBlockPort))
                {
                    links.Add(link);
                }
            }
            // When no link matches, an empty read-only list is returned, not null.
            return links.AsReadOnly();
        }

        /// <summary>
        /// Find instance of 'FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink' from the instance of 'FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort' that plays the role of 'SourceFunctionBlockPort'
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort target)
        {
            // Same scan as GetLinks, but returns the first matching link, or null when none
            // exists.
            foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink>(source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.SourceFunctionBlockPortDomainRoleId))
            {
                if (target.Equals(link.TargetFunctionBlockPort))
                {
                    return link;
                }
            }
            return null;
        }

        #endregion

        #region Domain Relationship Id

        /// <summary>
        /// Domain Relationship WiredLink domain class Id.
        /// </summary>
        public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x09236E3D, 0x824C, 0x46CE, 0x84, 0x1E, 0xD7, 0xEF, 0xB3, 0x80, 0x59, 0x6D);

        /// <summary>
        /// Domain Role SourceFunctionBlockPort Id.
        /// </summary>
        public static readonly global::System.Guid SourceFunctionBlockPortDomainRoleId = new global::System.Guid(0x72CBB993, 0x89CB, 0x4E74, 0xAE, 0xDF, 0xB4, 0x77, 0x75, 0x47, 0x24, 0xAF);

        /// <summary>
        /// Domain Role TargetFunctionBlockPort Id.
        /// </summary>
        public static readonly global::System.Guid TargetFunctionBlockPortDomainRoleId = new global::System.Guid(0xC948878F, 0x53F0, 0x42D3, 0x80, 0x7E, 0x96, 0xD1, 0x93, 0xB5, 0x9D, 0xE7);

        #endregion
    }
}
