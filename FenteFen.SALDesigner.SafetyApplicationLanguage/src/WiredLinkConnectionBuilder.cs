    using System;
using System.Linq;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region WiredLinkConnectionBuilder
    /// <summary>
    /// Toolbox support for WiredLinkConnectionBuilder
    /// </summary>
    public static class WiredLinkConnectionBuilder
    {
        #region static support methods
        #region candidate accepting methods
        /// <summary>
        /// Accepts an element as the source in a connection relationship
        /// </summary>
        /// <param name="candidate">Model Element of type InPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if the element can play a source role in the connection relationship.</returns>
        private static bool CanAcceptInPortAsSource(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort candidate)
        {
            // Single-element acceptance of an InPort as source is unconditional. The real checks
            // happen on the source and target pair in CanAcceptSourceAndTarget, so a drag may
            // always start on an input.
            return true;
        }
        /// <summary>
        /// Accepts an element as the source in a connection relationship
        /// </summary>
        /// <param name="candidate">Model Element of type OutPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if the element can play a source role in the connection relationship.</returns>
        private static bool CanAcceptInPortAsSource(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort candidate)
        {
            // Any OutPort may start a drag. Whether the wire is allowed is decided only once a
            // target is known.
            return true;
        }
        /// <summary>
        /// Accepts an element as the target in a connection relationship
        /// </summary>
        /// <param name="candidate">Model Element of type InPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if the element can play a target role in the connection relationship.</returns>
        private static bool CanAcceptInPortAsTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort candidate)
        {
            // Any InPort is offered as a drop target here. The unconnected-input and kind rules
            // are enforced later by the pair check, not at hover time.
            return true;
        }
        /// <summary>
        /// Accepts an element as the target in a connection relationship
        /// </summary>
        /// <param name="candidate">Model Element of type OutPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if the element can play a target role in the connection relationship.</returns>
        private static bool CanAcceptInPortAsTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort candidate)
        {
            // An OutPort is always accepted as a target at this stage. The pair methods narrow
            // this down.
            return true;
        }
        /// <summary>
        /// Accepts a pair of candidate source and target elements which are about to be hooked up to one another in the ConnectAction.Connect method.
        /// </summary>
        /// <param name="sourceInPort">Model Element of type InPort that will be an endpoint of the new connection.</param>
        /// <param name="targetInPort">Model Element of type InPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if both elements are of a class that can have the ConnectAction performed on</returns>
        private static bool CanAcceptInPortAndInPortAsSourceAndTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort sourceInPort, global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort targetInPort)
        {
            // Two inputs are never wired together. With this returning false,
            // CanAcceptSourceAndTarget refuses the pair and Connect throws before it would create
            // a WiredLink.
            return false;
        }
        /// <summary>
        /// Accepts a pair of candidate source and target elements which are about to be hooked up to one another in the ConnectAction.Connect method.
        /// </summary>
        /// <param name="sourceInPort">Model Element of type InPort that will be an endpoint of the new connection.</param>
        /// <param name="targetMetaInPort">Model Element of type MetaInPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if both elements are of a class that can have the ConnectAction performed on</returns>
        private static bool CanAcceptInPortAndMetaInPortAsSourceAndTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort sourceInPort, global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort targetMetaInPort)
        {
            // An InPort is never wired to a MetaInPort, because both are input-side ports. Because
            // this refuses the pair, Connect throws before ConnectInPortToMetaInPort is reached.
            return false;
        }

        /// <summary>
        /// This is reached only through Connect, which first requires
        /// CanAcceptInPortAndMetaInPortAsSourceAndTarget to pass. Since that check always returns
        /// false, this null result never reaches the caller through Connect.
        /// </summary>
        internal static global::Microsoft.VisualStudio.Modeling.ElementLink ConnectInPortToMetaInPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort sourceAccepted, global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort targetAccepted)
        {
            return null;
        }

        /// <summary>
        /// Accepts an element as the source in a connection relationship
        /// </summary>
        /// <param name="candidate">Model Element of type InPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if the element can play a source role in the connection relationship.</returns>
        private static bool CanAcceptOutPortAsSource(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort candidate)
        {
            // Any InPort passes this single-element check. The pair methods decide the actual
            // wire.
            return true;
        }
        /// <summary>
        /// Accepts an element as the source in a connection relationship
        /// </summary>
        /// <param name="candidate">Model Element of type OutPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if the element can play a source role in the connection relationship.</returns>
        private static bool CanAcceptOutPortAsSource(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort candidate)
        {
            // Any OutPort passes this single-element check.
            return true;
        }
        /// <summary>
        /// Accepts an element as the target in a connection relationship
        /// </summary>
        /// <param name="candidate">Model Element of type InPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if the element can play a target role in the connection relationship.</returns>
        private static bool CanAcceptOutPortAsTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort candidate)
        {
            // Any InPort passes as a target here.
            return true;
        }
        /// <summary>
        /// Accepts an element as the target in a connection relationship
        /// </summary>
        /// <param name="candidate">Model Element of type OutPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if the element can play a target role in the connection relationship.</returns>
        private static bool CanAcceptOutPortAsTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort candidate)
        {
            // Any OutPort passes as a target here.
            return true;
        }
        /// <summary>
        /// Accepts a pair of candidate source and target elements which are about to be hooked up to one another in the ConnectAction.Connect method.
        /// </summary>
        /// <param name="sourceOutPort">Model Element of type OutPort that will be an endpoint of the new connection.</param>
        /// <param name="targetOutPort">Model Element of type OutPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if both elements are of a class that can have the ConnectAction performed on</returns>
        private static bool CanAcceptOutPortAndOutPortAsSourceAndTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort sourceOutPort, global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort targetOutPort)
        {
            // Two outputs are never wired together, since neither end would be an input to feed.
            // Returning false makes Connect throw for this pair.
            return false;
        }

        /// <summary>
        /// Accepts a pair of candidate source and target elements which are about to be hooked up to one another in the ConnectAction.Connect method.
        /// </summary>
        /// <param name="sourceOutPort">Model Element of type OutPort that will be an endpoint of the new connection.</param>
        /// <param name="targetMetaOutPort">Model Element of type MetaOutPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if both elements are of a class that can have the ConnectAction performed on</returns>
        private static bool CanAcceptOutPortAndMetaOutPortAsSourceAndTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort sourceOutPort, global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort targetMetaOutPort)
        {
            // Output-to-meta-output pairs are refused for the same reason as output-to-output.
            return false;
        }

        /// <summary>
        /// This helper is reachable only after CanAcceptOutPortAndMetaOutPortAsSourceAndTarget
        /// passes, which it never does. Connect therefore throws instead of returning this null.
        /// </summary>
        internal static global::Microsoft.VisualStudio.Modeling.ElementLink ConnectOutPortToMetaOutPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort sourceAccepted, global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort targetAccepted)
        {
            return null;
        }

        /// <summary>
        /// Both of these take the common FunctionBlockPort type and accept every port. The dispatch
        /// methods below route each concrete port type to its own overload instead.
        /// </summary>
        private static bool CanAcceptConnectionAsSource(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort fbp)
        {
            return true;
        }
        /// <summary>
        /// Unconditional target acceptance for the common port type.
        /// </summary>
        private static bool CanAcceptConnectionAsTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort fbp)
        {
            return true;
        }
        /// <summary>
        /// Accepts a pair of candidate source and target elements which are about to be hooked up to one another in the ConnectAction.Connect method.
        /// </summary>
        /// <param name="sourceInPort">Model Element of type InPort that will be an endpoint of the new connection.</param>
        /// <param name="targetOutPort">Model Element of type OutPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if both elements are of a class that can have the ConnectAction performed on</returns>
        private static bool CanAcceptInPortAndOutPortAsSourceAndTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort sourceInPort, global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort targetOutPort)
        {
            // A port counts as analog if any one of its possible data types is analog. For
            // example, an input allowing {digital, analog} and an output allowing only {analog}
            // both give true and may be joined. An input allowing only {digital} and an analog
            // output give false and true and are refused. An empty PossibleDataTypes list gives
            // false, so such a port is treated as digital.
            var inPortHasAnalogDataType = sourceInPort.PossibleDataTypes.Any(t => t.IsAnalogValue());
            var outPortHasAnalogDataType = targetOutPort.PossibleDataTypes.Any(t => t.IsAnalogValue());

            // The InPort is the input side even though it is the drag source here. The "one
            // source" rule therefore counts its links in both directions: any existing wire,
            // whichever end it was drawn from, makes the sum nonzero and blocks a second one. Both
            // ports must sit on a function block inside a network, because FunctionBlockBase and
            // Network are dereferenced without checks. Networks are compared by Id, not by
            // reference.
            if (sourceInPort.FunctionBlockBase.Network.Id == targetOutPort.FunctionBlockBase.Network.Id && //Portlinks must be within the same network
                (sourceInPort.TargetFunctionBlockPorts.Count + sourceInPort.SourceFunctionBlockPorts.Count == 0) && //Inports can only attach to 1 source.
                inPortHasAnalogDataType == outPortHasAnalogDataType)
            {
                // True only when all three conditions hold. The duplicate-link check in
                // CanAcceptSourceAndTarget is applied afterwards.
                return true;
            }
            return false;
        }
        /// <summary>
        /// Accepts a pair of candidate source and target elements which are about to be hooked up to one another in the ConnectAction.Connect method.
        /// </summary>
        /// <param name="sourceInPort">Model Element of type InPort that will be an endpoint of the new connection.</param>
        /// <param name="targetMetaOutPort">Model Element of type MetaOutPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if both elements are of a class that can have the ConnectAction performed on</returns>
        private static bool CanAcceptInPortAndMetaOutPortAsSourceAndTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort sourceInPort, global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort targetMetaOutPort)
        {
            // The kind comparison is the same as for plain ports: any analog possible type makes
            // the side analog, and an empty list counts as digital.
            var inPortHasAnalogDataType = sourceInPort.PossibleDataTypes.Any(t => t.IsAnalogValue());
            var outPortHasAnalogDataType = targetMetaOutPort.PossibleDataTypes.Any(t => t.IsAnalogValue());

            // The InPort is the input end, so its link count in both directions must be zero. The
            // meta output needs no count, since an output may feed any number of inputs.
            if (sourceInPort.FunctionBlockBase.Network.Id == targetMetaOutPort.FunctionBlockBase.Network.Id && //Portlinks must be within the same network
                (sourceInPort.TargetFunctionBlockPorts.Count + sourceInPort.SourceFunctionBlockPorts.Count == 0) && //Inports can only attach to 1 source.
                inPortHasAnalogDataType == outPortHasAnalogDataType)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Accepts a pair of candidate source and target elements which are about to be hooked up to one another in the ConnectAction.Connect method.
        /// </summary>
        /// <param name="sourceMetaInPort">Model Element of type MetaInPort that will be an endpoint of the new connection.</param>
        /// <param name="targetOutPort">Model Element of type OutPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if both elements are of a class that can have the ConnectAction performed on</returns>
        private static bool CanAcceptMetaInPortAndOutPortAsSourceAndTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort sourceMetaInPort, global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort targetOutPort)
        {
            // Here the MetaInPort is the input end, so its data types form the input-side kind.
            var inPortHasAnalogDataType = sourceMetaInPort.PossibleDataTypes.Any(t => t.IsAnalogValue());
            var outPortHasAnalogDataType = targetOutPort.PossibleDataTypes.Any(t => t.IsAnalogValue());

            // The MetaInPort must be in the same network as the output and have no wire at all,
            // counting links where it is source and where it is target.
            if (sourceMetaInPort.FunctionBlockBase.Network.Id == targetOutPort.FunctionBlockBase.Network.Id && //Portlinks must be within the same network
                (sourceMetaInPort.TargetFunctionBlockPorts.Count + sourceMetaInPort.SourceFunctionBlockPorts.Count == 0) && //Inports can only attach to 1 source.
                inPortHasAnalogDataType == outPortHasAnalogDataType)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Accepts a pair of candidate source and target elements which are about to be hooked up to one another in the ConnectAction.Connect method.
        /// </summary>
        /// <param name="sourceMetaInPort">Model Element of type MetaInPort that will be an endpoint of the new connection.</param>
        /// <param name="targetMetaOutPort">Model Element of type MetaOutPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if both elements are of a class that can have the ConnectAction performed on</returns>
        private static bool CanAcceptMetaInPortAndMetaOutPortAsSourceAndTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort sourceMetaInPort, global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort targetMetaOutPort)
        {
            // Both ends are meta ports. The kind rule still compares only whether each side has
            // any analog possible type.
            var inPortHasAnalogDataType = sourceMetaInPort.PossibleDataTypes.Any(t => t.IsAnalogValue());
            var outPortHasAnalogDataType = targetMetaOutPort.PossibleDataTypes.Any(t => t.IsAnalogValue());

            // The input-side MetaInPort must be unconnected in both link directions, and both
            // ports must be in one network. Each port's FunctionBlockBase and Network must be
            // non-null.
            if (sourceMetaInPort.FunctionBlockBase.Network.Id == targetMetaOutPort.FunctionBlockBase.Network.Id && //Portlinks must be within the same network
                (sourceMetaInPort.TargetFunctionBlockPorts.Count + sourceMetaInPort.SourceFunctionBlockPorts.Count == 0) && //Inports can only attach to 1 source.
                inPortHasAnalogDataType == outPortHasAnalogDataType)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The casts to FunctionBlockPort pick the WiredLink constructor that takes the common port
        /// type. The link's ends are kept in drag order, so the input-side port is stored as the
        /// source.
        /// </summary>
        internal static global::Microsoft.VisualStudio.Modeling.ElementLink ConnectInPortToMetaOutPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort sourceAccepted, global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort targetAccepted)
        {
            // No unique name is assigned on this path, unlike the branches in Connect that build a
            // WiredLink directly.
            return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink((global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)sourceAccepted, (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)targetAccepted);
        }

        /// <summary>
        /// Meta input to meta output also builds a plain WiredLink over the common port type, with
        /// ends in drag order.
        /// </summary>
        internal static global::Microsoft.VisualStudio.Modeling.ElementLink ConnectMetaInPortToMetaOutPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort sourceAccepted, global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort targetAccepted)
        {
            return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink((global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)sourceAccepted, (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)targetAccepted);
        }

        /// <summary>
        /// Accepts a pair of candidate source and target elements which are about to be hooked up to one another in the ConnectAction.Connect method.
        /// </summary>
        /// <param name="sourceOutPort">Model Element of type OutPort that will be an endpoint of the new connection.</param>
        /// <param name="targetInPort">Model Element of type InPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if both elements are of a class that can have the ConnectAction performed on</returns>
        private static bool CanAcceptOutPortAndInPortAsSourceAndTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort sourceOutPort, global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort targetInPort)
        {
            // In this direction the target is the input end, so the variable names match their
            // roles: the InPort's types give the input-side kind.
            var inPortHasAnalogDataType = targetInPort.PossibleDataTypes.Any(t => t.IsAnalogValue());
            var outPortHasAnalogDataType = sourceOutPort.PossibleDataTypes.Any(t => t.IsAnalogValue());

            // The one-source rule is checked on the target InPort here, again summing both link
            // collections. This mirrors CanAcceptInPortAndOutPortAsSourceAndTarget, so dragging
            // either way gives the same verdict for the same two ports.
            if (sourceOutPort.FunctionBlockBase.Network.Id == targetInPort.FunctionBlockBase.Network.Id && //Portlinks must be within the same network
                (targetInPort.TargetFunctionBlockPorts.Count + targetInPort.SourceFunctionBlockPorts.Count == 0) && //Inports can only attach to 1 source.
                inPortHasAnalogDataType == outPortHasAnalogDataType)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Accepts a pair of candidate source and target elements which are about to be hooked up to one another in the ConnectAction.Connect method.
        /// </summary>
        /// <param name="sourceOutPort">Model Element of type OutPort that will be an endpoint of the new connection.</param>
        /// <param name="targetMetaInPort">Model Element of type MetaInPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if both elements are of a class that can have the ConnectAction performed on</returns>
        private static bool CanAcceptOutPortAndMetaInPortAsSourceAndTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort sourceOutPort, global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort targetMetaInPort)
        {
            // The MetaInPort is the input end. Its possible types decide the input-side kind.
            var inPortHasAnalogDataType = targetMetaInPort.PossibleDataTypes.Any(t => t.IsAnalogValue());
            var outPortHasAnalogDataType = sourceOutPort.PossibleDataTypes.Any(t => t.IsAnalogValue());

            // The target MetaInPort must have no links in either direction, and must be in the
            // output's network.
            if (sourceOutPort.FunctionBlockBase.Network.Id == targetMetaInPort.FunctionBlockBase.Network.Id && //Portlinks must be within the same network
                (targetMetaInPort.TargetFunctionBlockPorts.Count + targetMetaInPort.SourceFunctionBlockPorts.Count == 0) && //Inports can only attach to 1 source.
                inPortHasAnalogDataType == outPortHasAnalogDataType)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Accepts a pair of candidate source and target elements which are about to be hooked up to one another in the ConnectAction.Connect method.
        /// </summary>
        /// <param name="sourceMetaOutPort">Model Element of type MetaOutPort that will be an endpoint of the new connection.</param>
        /// <param name="targetInPort">Model Element of type InPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if both elements are of a class that can have the ConnectAction performed on</returns>
        private static bool CanAcceptMetaOutPortAndInPortAsSourceAndTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort sourceMetaOutPort, global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort targetInPort)
        {
            // The variable names here are swapped relative to the roles: the first reads the
            // MetaOutPort and the second the InPort. Only their equality is used, so the swap does
            // not change the result.
            var inPortHasAnalogDataType = sourceMetaOutPort.PossibleDataTypes.Any(t => t.IsAnalogValue());
            var outPortHasAnalogDataType = targetInPort.PossibleDataTypes.Any(t => t.IsAnalogValue());

            // The target InPort is the input end and must be unconnected in both directions. Both
            // blocks must be in one network.
            if (sourceMetaOutPort.FunctionBlockBase.Network.Id == targetInPort.FunctionBlockBase.Network.Id && //Portlinks must be within the same network
                (targetInPort.TargetFunctionBlockPorts.Count + targetInPort.SourceFunctionBlockPorts.Count == 0) && //Inports can only attach to 1 source.
                inPortHasAnalogDataType == outPortHasAnalogDataType)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Accepts a pair of candidate source and target elements which are about to be hooked up to one another in the ConnectAction.Connect method.
        /// </summary>
        /// <param name="sourceMetaOutPort">Model Element of type MetaOutPort that will be an endpoint of the new connection.</param>
        /// <param name="targetMetaInPort">Model Element of type MetaInPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if both elements are of a class that can have the ConnectAction performed on</returns>
        private static bool CanAcceptMetaOutPortAndMetaInPortAsSourceAndTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort sourceMetaOutPort, global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort targetMetaInPort)
        {
            // The names are swapped here too, with the first value coming from the output side.
            // Only the equality matters.
            var inPortHasAnalogDataType = sourceMetaOutPort.PossibleDataTypes.Any(t => t.IsAnalogValue());
            var outPortHasAnalogDataType = targetMetaInPort.PossibleDataTypes.Any(t => t.IsAnalogValue());

            // The target MetaInPort must have no links in either collection and must share the
            // output's network.
            if (sourceMetaOutPort.FunctionBlockBase.Network.Id == targetMetaInPort.FunctionBlockBase.Network.Id && //Portlinks must be within the same network
                (targetMetaInPort.TargetFunctionBlockPorts.Count + targetMetaInPort.SourceFunctionBlockPorts.Count == 0) && //Inports can only attach to 1 source.
                inPortHasAnalogDataType == outPortHasAnalogDataType)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The casts select the FunctionBlockPort overload of the WiredLink constructor. The source
        /// is the output, as dragged.
        /// </summary>
        internal static global::Microsoft.VisualStudio.Modeling.ElementLink ConnectOutPortToMetaInPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort sourceAccepted, global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort targetAccepted)
        {
            return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink((global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)sourceAccepted, (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)targetAccepted);
        }

        /// <summary>
        /// Meta output to meta input builds a WiredLink over the common port type. No unique name
        /// is assigned on this path.
        /// </summary>
        internal static global::Microsoft.VisualStudio.Modeling.ElementLink ConnectMetaOutPortToMetaInPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort sourceAccepted, global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort targetAccepted)
        {
            return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink((global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)sourceAccepted, (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)targetAccepted);
        }

        /// <summary>
        /// Accepts an element as the source in a connection relationship
        /// </summary>
        /// <param name="candidate">Model Element of type MetaInPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if the element can play a source role in the connection relationship.</returns>
        private static bool CanAcceptMetaInPortAsSource(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort candidate)
        {
            // Any MetaInPort may start a drag. The pair checks decide the result.
            return true;
        }
        /// <summary>
        /// Accepts a pair of candidate source and target elements which are about to be hooked up to one another in the ConnectAction.Connect method.
        /// </summary>
        /// <param name="sourceMetaInPort">Model Element of type MetaInPort that will be an endpoint of the new connection.</param>
        /// <param name="targetInPort">Model Element of type InPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if both elements are of a class that can have the ConnectAction performed on</returns>
        private static bool CanAcceptMetaInPortAndInPortAsSourceAndTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort sourceMetaInPort, global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort targetInPort)
        {
            // A meta input is never wired to an InPort, because both are input-side. Connect
            // throws for this pair.
            return false;
        }
        /// <summary>
        /// Accepts a pair of candidate source and target elements which are about to be hooked up to one another in the ConnectAction.Connect method.
        /// </summary>
        /// <param name="sourceMetaInPort">Model Element of type MetaInPort that will be an endpoint of the new connection.</param>
        /// <param name="targetInPort">Model Element of type MetaInPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if both elements are of a class that can have the ConnectAction performed on</returns>
        private static bool CanAcceptMetaInPortAndMetaInPortAsSourceAndTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort sourceMetaInPort, global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort targetInPort)
        {
            // Meta input to meta input is refused, so ConnectMetaInPortToMetaInPort is never
            // reached through Connect.
            return false;
        }

        /// <summary>
        /// Reached only after the refusing check above, so this null never leaves Connect.
        /// </summary>
        internal static global::Microsoft.VisualStudio.Modeling.ElementLink ConnectMetaInPortToMetaInPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort sourceAccepted, global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort targetAccepted)
        {
            return null;
        }

        /// <summary>
        /// Accepts an element as the source in a connection relationship
        /// </summary>
        /// <param name="candidate">Model Element of type MetaOutPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if the element can play a source role in the connection relationship.</returns>
        private static bool CanAcceptMetaOutPortAsSource(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort candidate)
        {
            // Any MetaOutPort may start a drag.
            return true;
        }
        /// <summary>
        /// Accepts a pair of candidate source and target elements which are about to be hooked up to one another in the ConnectAction.Connect method.
        /// </summary>
        /// <param name="sourceMetaOutPort">Model Element of type MetaOutPort that will be an endpoint of the new connection.</param>
        /// <param name="targetOutPort">Model Element of type OutPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if both elements are of a class that can have the ConnectAction performed on</returns>
        private static bool CanAcceptMetaOutPortAndOutPortAsSourceAndTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort sourceMetaOutPort, global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort targetOutPort)
        {
            // A meta output is never wired to an OutPort, since both are output-side.
            return false;
        }

        /// <summary>
        /// Accepts a pair of candidate source and target elements which are about to be hooked up to one another in the ConnectAction.Connect method.
        /// </summary>
        /// <param name="sourceMetaOutPort">Model Element of type MetaOutPort that will be an endpoint of the new connection.</param>
        /// <param name="targetMetaOutPort">Model Element of type MetaOutPort that will be an endpoint of the new connection.</param>
        /// <returns>Returns true if both elements are of a class that can have the ConnectAction performed on</returns>
        private static bool CanAcceptMetaOutPortAndMetaOutPortAsSourceAndTarget(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort sourceMetaOutPort, global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort targetMetaOutPort)
        {
            // Meta output to meta output is refused.
            return false;
        }

        /// <summary>
        /// Never reached through Connect, because the matching pair check always returns false.
        /// </summary>
        internal static global::Microsoft.VisualStudio.Modeling.ElementLink ConnectMetaOutPortToMetaOutPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort sourceAccepted, global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort targetAccepted)
        {
            return null;
        }
        #endregion

        #region // IAcceptor elements support methods
        /// <summary>
        /// Called to ask the target of the source and target roles whether it can accept the passed in source.
        /// If we can accept the element as a source, we will then ask the source element if it can be linked
        /// to a target. If the source element cannot accept the target, the target will then be asked if it can be linked
        /// to the source.
        /// The model can also directly implement CanAcceptSourceAndTarget() without having
        /// a dependency on the toolbox.
        /// </summary>
        /// <param name="candidate">Model element we want to make the source of a new connection</param>
        /// <returns>Returns true if the model accept the model element as the source to a new connection</returns>
        public static bool CanAcceptSource(global::Microsoft.VisualStudio.Modeling.ModelElement candidate)
        {
            // A null candidate is refused rather than thrown on. This lets the toolbox probe empty
            // hover positions.
            if (candidate == null)
            {
                return false;
            }

            // The meta types are tested before the plain port types. If a meta type derives from a
            // plain one, testing it first keeps it from being routed to the plain-port overload;
            // reordering these tests would then change which method answers.
            if (candidate is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)
            {
                return global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptMetaInPortAsSource((global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)candidate);
            }
            if (candidate is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)
            {
                return global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptMetaOutPortAsSource((global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)candidate);
            }
            if (candidate is global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)
            {
                return global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptInPortAsSource((global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)candidate);
            }
            if (candidate is global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)
            {
                return global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptOutPortAsSource((global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)candidate);
            }
            // Any element that is not one of the four port types is refused, so other shapes on
            // the diagram never become wire ends.
            return false;
        }

        /// <summary>
        /// Called to ask the source of the source and target roles whether it can accept the passed in target.
        /// If we can accept the element as a target, we will then ask the target element if it can be linked
        /// to a source. If the target element cannot accept the source, the source will then be asked if it can be linked
        /// to this target. This method is only called if the source element cannot handle the linkage.
        /// The model can also directly implement CanAcceptSourceAndTarget() without having
        /// a dependency on the toolbox.
        /// </summary>
        /// <param name="candidate">Model element we want to make the target of a new connection</param>
        /// <returns>Returns true if the model accept the model element as the target to a new connection</returns>
        public static bool CanAcceptTarget(global::Microsoft.VisualStudio.Modeling.ModelElement candidate)
        {
            // A null target is refused without throwing.
            if (candidate == null)
            {
                return false;
            }

            // Meta ports are accepted as targets directly, without a per-type method. They are
            // still subject to the pair checks.
            if (candidate is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)
            {
                return true;
            }
            if (candidate is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)
            {
                return true;
            }

            // Plain ports are tested after the meta types, in the same order as in
            // CanAcceptSource.
            if (candidate is global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)
            {
                return global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptInPortAsTarget((global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)candidate);
            }
            if (candidate is global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)
            {
                return global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptOutPortAsTarget((global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)candidate);
            }
            // Element types other than the four ports are never targets.
            return false;
        }
        /// <summary>
        /// Called to ask the source of the source and target roles if it can be linked to the target.
        /// This method is specifically called before the link is created.
        /// The method is either called on two ModelElements, or called on a source and a target inside
        /// a graph diagram
        /// The model can also directly implement CanAcceptSourceAndTarget() without having
        /// a dependency on the toolbox.
        /// </summary>
        /// <param name="candidateSource">Source model element we want to make the source of a new connection</param>
        /// <param name="candidateTarget">Target model element candidate target element we want to connect to</param>
        /// <returns>Returns true if the model accept the source and target model elements as a new connection</returns>
        public static bool CanAcceptSourceAndTarget(global::Microsoft.VisualStudio.Modeling.ModelElement candidateSource, global::Microsoft.VisualStudio.Modeling.ModelElement candidateTarget)
        {
            // Both null gives false. A null source with a non-null target throws
            // ArgumentNullException, since a target cannot be judged without knowing what feeds
            // it.
            if (candidateSource == null)
            {
                if (candidateTarget != null)
                {
                    throw new global::System.ArgumentNullException("candidateSource");
                }
                return false;
            }
            // The source must pass its single-element check before any pair check runs.
            bool flag = global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptSource(candidateSource);
            if (!flag)
            {
                return flag;
            }
            // A null target means only the source is being asked about. The single-element result
            // is returned as is, so a drag can start before a target is known.
            if (candidateTarget == null)
            {
                return flag;
            }
            // Each branch casts both ends to their concrete types and runs the pair rule first. It
            // then refuses the pair if a WiredLink already joins these exact two ports in this
            // direction. The null tests inside the branches cannot fire after the successful type
            // tests; they only guard the casts.
            if (candidateSource is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)
            {
                if (candidateTarget is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)
                {
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort sourceMetaInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)candidateSource;
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort targetMetaInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)candidateTarget;
                    if (!global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptMetaInPortAndMetaInPortAsSourceAndTarget(sourceMetaInPort, targetMetaInPort))
                    {
                        return false;
                    }
                    // GetLinks counts existing links from this source to this target. Any count
                    // above zero refuses the pair, so two identical wires are never created.
                    if ((targetMetaInPort == null) || (sourceMetaInPort == null) || (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinks(sourceMetaInPort, targetMetaInPort).Count > 0))
                    {
                        return false;
                    }
                    return true;
                }
                if (candidateTarget is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)
                {
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort sourceMetaInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)candidateSource;
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort targetMetaOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)candidateTarget;
                    // Meta input to meta output goes through the full network, unconnected and
                    // kind rule before the duplicate test.
                    if (!global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptMetaInPortAndMetaOutPortAsSourceAndTarget(sourceMetaInPort, targetMetaOutPort))
                    {
                        return false;
                    }
                    if ((targetMetaOutPort == null) || (sourceMetaInPort == null) || (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinks(sourceMetaInPort, targetMetaOutPort).Count > 0))
                    {
                        return false;
                    }
                    return true;
                }
                if (candidateTarget is global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)
                {
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort sourceMetaInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)candidateSource;
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort targetInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)candidateTarget;
                    // This pair is always refused by its rule method, so the duplicate test after
                    // it is never decisive.
                    if (!global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptMetaInPortAndInPortAsSourceAndTarget(sourceMetaInPort, targetInPort))
                    {
                        return false;
                    }
                    if ((targetInPort == null) || (sourceMetaInPort == null) || (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinks(sourceMetaInPort, targetInPort).Count > 0))
                    {
                        return false;
                    }
                    return true;
                }
                if (candidateTarget is global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)
                {
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort sourceMetaInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)candidateSource;
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort targetOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)candidateTarget;
                    // Meta input to plain output is checked by network, the input's zero link
                    // count, and matching kind.
                    if (!global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptMetaInPortAndOutPortAsSourceAndTarget(sourceMetaInPort, targetOutPort))
                    {
                        return false;
                    }
                    if ((targetOutPort == null) || (sourceMetaInPort == null) || (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinks(sourceMetaInPort, targetOutPort).Count > 0))
                    {
                        return false;
                    }
                    return true;
                }
            }
            // The source is a MetaOutPort. Only input-side targets can pass their rule methods.
            if (candidateSource is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)
            {
                if (candidateTarget is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)
                {
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort sourceMetaOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)candidateSource;
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort targetMetaInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)candidateTarget;
                    // The meta output feeds a meta input. The target must be unconnected, in the
                    // same network and of matching kind.
                    if (!global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptMetaOutPortAndMetaInPortAsSourceAndTarget(sourceMetaOutPort, targetMetaInPort))
                    {
                        return false;
                    }
                    if ((targetMetaInPort == null) || (sourceMetaOutPort == null) || (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinks(sourceMetaOutPort, targetMetaInPort).Count > 0))
                    {
                        return false;
                    }
                    return true;
                }
                if (candidateTarget is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)
                {
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort sourceMetaOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)candidateSource;
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort targetMetaOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)candidateTarget;
                    if (!global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptMetaOutPortAndMetaOutPortAsSourceAndTarget(sourceMetaOutPort, targetMetaOutPort))
                    {
                        return false;
                    }
                    if ((targetMetaOutPort == null) || (sourceMetaOutPort == null) || (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinks(sourceMetaOutPort, targetMetaOutPort).Count > 0))
                    {
                        return false;
                    }
                    return true;
                }
                if (candidateTarget is global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)
                {
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort sourceMetaOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)candidateSource;
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort targetInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)candidateTarget;
                    // The meta output feeds an InPort. The InPort must have no existing links in
                    // either direction.
                    if (!global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptMetaOutPortAndInPortAsSourceAndTarget(sourceMetaOutPort, targetInPort))
                    {
                        return false;
                    }
                    if ((targetInPort == null) || (sourceMetaOutPort == null) || (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinks(sourceMetaOutPort, targetInPort).Count > 0))
                    {
                        return false;
                    }
                    return true;
                }
                if (candidateTarget is global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)
                {
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort sourceMetaOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)candidateSource;
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort targetOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)candidateTarget;
                    if (!global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptMetaOutPortAndOutPortAsSourceAndTarget(sourceMetaOutPort, targetOutPort))
                    {
                        return false;
                    }
                    if ((targetOutPort == null) || (sourceMetaOutPort == null) || (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinks(sourceMetaOutPort, targetOutPort).Count > 0))
                    {
                        return false;
                    }
                    return true;
                }
            }
            // The source is an InPort. Only output-side targets can pass, so wires may be drawn
            // backwards from an input.
            if (candidateSource is global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)
            {
                if (candidateTarget is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)
                {
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort sourceInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)candidateSource;
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort targetMetaInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)candidateTarget;
                    if (!global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptInPortAndMetaInPortAsSourceAndTarget(sourceInPort, targetMetaInPort))
                    {
                        return false;
                    }
                    if ((targetMetaInPort == null) || (sourceInPort == null) || (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinks(sourceInPort, targetMetaInPort).Count > 0))
                    {
                        return false;
                    }
                    return true;
                }
                if (candidateTarget is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)
                {
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort sourceInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)candidateSource;
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort targetMetaOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)candidateTarget;
                    // The InPort is the input end here. Its own link count must be zero for the
                    // wire to be allowed.
                    if (!global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptInPortAndMetaOutPortAsSourceAndTarget(sourceInPort, targetMetaOutPort))
                    {
                        return false;
                    }
                    if ((targetMetaOutPort == null) || (sourceInPort == null) || (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinks(sourceInPort, targetMetaOutPort).Count > 0))
                    {
                        return false;
                    }
                    return true;
                }
                if (candidateTarget is global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)
                {
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort sourceInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)candidateSource;
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort targetInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)candidateTarget;
                    if (!global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptInPortAndInPortAsSourceAndTarget(sourceInPort, targetInPort))
                    {
                        return false;
                    }
                    if ((targetInPort == null) || (sourceInPort == null) || (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinks(sourceInPort, targetInPort).Count > 0))
                    {
                        return false;
                    }
                    return true;
                }
                if (candidateTarget is global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)
                {
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort sourceInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)candidateSource;
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort targetOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)candidateTarget;
                    // InPort to OutPort: this is the reverse drag of the usual output-to-input
                    // wire, and it is judged by the same three conditions.
                    if (!global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptInPortAndOutPortAsSourceAndTarget(sourceInPort, targetOutPort))
                    {
                        return false;
                    }
                    if ((targetOutPort == null) || (sourceInPort == null) || (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinks(sourceInPort, targetOutPort).Count > 0))
                    {
                        return false;
                    }
                    return true;
                }
            }
            // The source is an OutPort. Only InPort and MetaInPort targets can pass their rule
            // methods.
            if (candidateSource is global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)
            {
                if (candidateTarget is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)
                {
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort sourceOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)candidateSource;
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort targetMetaInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)candidateTarget;
                    if (!global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptOutPortAndMetaInPortAsSourceAndTarget(sourceOutPort, targetMetaInPort))
                    {
                        return false;
                    }
                    if ((targetMetaInPort == null) || (sourceOutPort == null) || (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinks(sourceOutPort, targetMetaInPort).Count > 0))
                    {
                        return false;
                    }
                    return true;
                }
                if (candidateTarget is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)
                {
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort sourceOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)candidateSource;
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort targetMetaOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)candidateTarget;
                    if (!global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptOutPortAndMetaOutPortAsSourceAndTarget(sourceOutPort, targetMetaOutPort))
                    {
                        return false;
                    }
                    if ((targetMetaOutPort == null) || (sourceOutPort == null) || (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinks(sourceOutPort, targetMetaOutPort).Count > 0))
                    {
                        return false;
                    }
                    return true;
                }
                if (candidateTarget is global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)
                {
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort sourceOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)candidateSource;
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort targetInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)candidateTarget;
                    // OutPort to InPort, the usual drag direction. The target must be unconnected,
                    // in the same network, and of matching kind.
                    if (!global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptOutPortAndInPortAsSourceAndTarget(sourceOutPort, targetInPort))
                    {
                        return false;
                    }
                    if ((targetInPort == null) || (sourceOutPort == null) || (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinks(sourceOutPort, targetInPort).Count > 0))
                    {
                        return false;
                    }
                    return true;
                }
                if (candidateTarget is global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)
                {
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort sourceOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)candidateSource;
                    global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort targetOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)candidateTarget;
                    if (!global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptOutPortAndOutPortAsSourceAndTarget(sourceOutPort, targetOutPort))
                    {
                        return false;
                    }
                    if ((targetOutPort == null) || (sourceOutPort == null) || (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinks(sourceOutPort, targetOutPort).Count > 0))
                    {
                        return false;
                    }
                    return true;
                }
            }
            // Any source type other than the four ports, or any target type other than the four,
            // reaches here and is refused.
            return false;
        }
        #endregion

        #region // Connect method support method
        /// <summary>
        /// Called to instantiate the source to target link
        /// </summary>
        /// <param name="source">Source model element;</param>
        /// <param name="target">Target model element</param>
        public static global::Microsoft.VisualStudio.Modeling.ElementLink Connect(global::Microsoft.VisualStudio.Modeling.ModelElement source, global::Microsoft.VisualStudio.Modeling.ModelElement target)
        {
            // Unlike CanAcceptSourceAndTarget, Connect requires both ends and throws on either
            // null.
            if (source == null)
            {
                throw new global::System.ArgumentNullException("source");
            }
            if (target == null)
            {
                throw new global::System.ArgumentNullException("target");
            }

            // Connect repeats the full pair check, including the duplicate-link test, so it never
            // depends on the caller having asked first. A refused pair falls through to the
            // InvalidOperationException at the end.
            if (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.CanAcceptSourceAndTarget(source, target))
            {
                if (source is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)
                {
                    if (target is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)
                    {
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort sourceMetaInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)source;
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort targetMetaInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)target;
                        // The pair check refuses meta input to meta input, so this branch is not
                        // reached after the check passes.
                        return global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.ConnectMetaInPortToMetaInPort(sourceMetaInPort, targetMetaInPort);
                    }
                    if (target is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)
                    {
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort sourceMetaInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)source;
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort targetMetaOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)target;
                        // The link is created by the helper, which does not call SetUniqueName.
                        return global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.ConnectMetaInPortToMetaOutPort(sourceMetaInPort, targetMetaOutPort);
                    }
                    if (target is global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)
                    {
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort sourceMetaInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)source;
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort targetInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)target;
                        // The WiredLink is built directly from the concrete ports, with ends in
                        // drag order. A unique name is assigned only if the link's domain class
                        // has a Name property.
                        global::Microsoft.VisualStudio.Modeling.ElementLink link = new WiredLink(sourceMetaInPort, targetInPort);
                        // SetUniqueName would be meaningless without a Name property, so the link
                        // is left unnamed in that case.
                        if (global::Microsoft.VisualStudio.Modeling.DomainClassInfo.HasNameProperty(link))
                        {
                            global::Microsoft.VisualStudio.Modeling.DomainClassInfo.SetUniqueName(link);
                        }
                        return link;
                    }
                    if (target is global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)
                    {
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort sourceMetaInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)source;
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort targetOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)target;
                        // Meta input to plain output: the link is built directly and named if it
                        // has a Name property.
                        global::Microsoft.VisualStudio.Modeling.ElementLink link = new WiredLink(sourceMetaInPort, targetOutPort);
                        if (global::Microsoft.VisualStudio.Modeling.DomainClassInfo.HasNameProperty(link))
                        {
                            global::Microsoft.VisualStudio.Modeling.DomainClassInfo.SetUniqueName(link);
                        }
                        return link;
                    }
                }
                if (source is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)
                {
                    if (target is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)
                    {
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort sourceMetaOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)source;
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort targetMetaInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)target;
                        // The helper builds the link without naming it.
                        return global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.ConnectMetaOutPortToMetaInPort(sourceMetaOutPort, targetMetaInPort);
                    }
                    if (target is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)
                    {
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort sourceMetaOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)source;
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort targetMetaOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)target;
                        // Meta output to meta output is refused by the pair check, so this branch
                        // is not reached after acceptance.
                        return global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.ConnectMetaOutPortToMetaOutPort(sourceMetaOutPort, targetMetaOutPort);
                    }
                    if (target is global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)
                    {
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort sourceMetaOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)source;
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort targetInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)target;
                        // Meta output to InPort: the link is built directly and named when
                        // possible.
                        global::Microsoft.VisualStudio.Modeling.ElementLink link = new WiredLink(sourceMetaOutPort, targetInPort);
                        if (global::Microsoft.VisualStudio.Modeling.DomainClassInfo.HasNameProperty(link))
                        {
                            global::Microsoft.VisualStudio.Modeling.DomainClassInfo.SetUniqueName(link);
                        }
                        return link;
                    }
                    if (target is global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)
                    {
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort sourceMetaOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)source;
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort targetOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)target;
                        // Meta output to OutPort is refused by its pair rule, so this branch
                        // follows a passed check only if that rule changes.
                        global::Microsoft.VisualStudio.Modeling.ElementLink link = new WiredLink(sourceMetaOutPort, targetOutPort);
                        if (global::Microsoft.VisualStudio.Modeling.DomainClassInfo.HasNameProperty(link))
                        {
                            global::Microsoft.VisualStudio.Modeling.DomainClassInfo.SetUniqueName(link);
                        }
                        return link;
                    }
                }
                if (source is global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)
                {
                    if (target is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)
                    {
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort sourceInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)source;
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort targetMetaInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)target;
                        // InPort to meta input is refused by its pair rule, so the helper's null
                        // is not returned through here.
                        return global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.ConnectInPortToMetaInPort(sourceInPort, targetMetaInPort);
                    }
                    if (target is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)
                    {
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort sourceInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)source;
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort targetMetaOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)target;
                        // InPort to meta output: the helper keeps the input port as the link's
                        // source, as dragged.
                        return global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.ConnectInPortToMetaOutPort(sourceInPort, targetMetaOutPort);
                    }
                    if (target is global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)
                    {
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort sourceInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)source;
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort targetInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)target;
                        // InPort to InPort is refused by its pair rule. This construction runs
                        // only if that rule starts returning true.
                        global::Microsoft.VisualStudio.Modeling.ElementLink link = new WiredLink(sourceInPort, targetInPort);
                        if (global::Microsoft.VisualStudio.Modeling.DomainClassInfo.HasNameProperty(link))
                        {
                            global::Microsoft.VisualStudio.Modeling.DomainClassInfo.SetUniqueName(link);
                        }
                        return link;
                    }
                    if (target is global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)
                    {
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort sourceInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)source;
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort targetOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)target;
                        // Reverse drag from an input to an output: the link's source is the
                        // InPort.
                        global::Microsoft.VisualStudio.Modeling.ElementLink link = new WiredLink(sourceInPort, targetOutPort);
                        if (global::Microsoft.VisualStudio.Modeling.DomainClassInfo.HasNameProperty(link))
                        {
                            global::Microsoft.VisualStudio.Modeling.DomainClassInfo.SetUniqueName(link);
                        }
                        return link;
                    }
                }
                if (source is global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)
                {
                    if (target is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)
                    {
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort sourceOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)source;
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort targetMetaInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPort)target;
                        // OutPort to meta input is created through the helper, unnamed.
                        return global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.ConnectOutPortToMetaInPort(sourceOutPort, targetMetaInPort);
                    }
                    if (target is global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)
                    {
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort sourceOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)source;
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort targetMetaOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPort)target;
                        // OutPort to meta output is refused by its pair rule, so the helper's null
                        // is not returned here.
                        return global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectionBuilder.ConnectOutPortToMetaOutPort(sourceOutPort, targetMetaOutPort);
                    }
                    if (target is global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)
                    {
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort sourceOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)source;
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort targetInPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)target;
                        // The usual output-to-input wire: it is built directly and given a unique
                        // name if the class has one.
                        global::Microsoft.VisualStudio.Modeling.ElementLink link = new WiredLink(sourceOutPort, targetInPort);
                        if (global::Microsoft.VisualStudio.Modeling.DomainClassInfo.HasNameProperty(link))
                        {
                            global::Microsoft.VisualStudio.Modeling.DomainClassInfo.SetUniqueName(link);
                        }
                        return link;
                    }
                    if (target is global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)
                    {
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort sourceOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)source;
                        global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort targetOutPort = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)target;
                        // OutPort to OutPort is refused by its pair rule, so this branch is not
                        // reached after acceptance.
                        global::Microsoft.VisualStudio.Modeling.ElementLink link = new WiredLink(sourceOutPort, targetOutPort);
                        if (global::Microsoft.VisualStudio.Modeling.DomainClassInfo.HasNameProperty(link))
                        {
                            global::Microsoft.VisualStudio.Modeling.DomainClassInfo.SetUniqueName(link);
                        }
                        return link;
                    }
                }
            }
            // Reached when the pair check fails or no type branch matches. Callers that do not
            // check first must expect this exception rather than a null result.
            throw new global::System.InvalidOperationException();
        }
        #endregion
        #endregion
    }
    #endregion
}
