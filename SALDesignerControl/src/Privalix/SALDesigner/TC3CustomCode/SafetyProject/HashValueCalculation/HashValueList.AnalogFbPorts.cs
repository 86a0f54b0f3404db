/*
 * Turns the settings of analog function blocks and their ports into ListItemLeaf entries and
 * appends them to this collection. Some methods cover one function block kind each (compare,
 * division, speed, SLP, SBT, scaling) and add that block's mode or parameter values under the
 * given parent. Others add one port node under the parent, hang fixed-key child leaves off it,
 * and, for in and out ports, then hand that node to the wired-link methods. PortHandledByMS
 * decides whether a port leaf shows the port's own value or the text "handled by Multi Settings".
 * Block comments are added as a separate group.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Text;

    using FenteFen.SALDesigner.SafetyApplicationLanguage;

    /// <summary>
    /// Derived class from ObservableCollection.
    /// </summary>
    public partial class HashValueList : ObservableCollection<IListItem>
    {
        #region Methods

        /// <summary>
        /// Appends the twin SAFE group logic fb specific in port analog compare.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The nw.</param>
        /// <param name="fb">The fb.</param>
        private void AppendTwinSAFEGroupLogicFBSpecificInPortAnalogCompare(
            IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb)
        {
            // The cast needs fb to be an FBCompareBase; any other block type throws
            // InvalidCastException before anything is added. The three mode flags become three
            // sibling leaves under parent, keyed FBCompParam1 to FBCompParam3.
            ListItemLeaf l1 = new ListItemLeaf(
                parent,
                "FBCompParam1",
                "1oo2",
                true,
                ((FBCompareBase)fb).CompareMode_1oo2,
                "Function Block in 1oo2 mode", NavigateToType.FunctionBlock, fb);
            // Each Add appends at the end of the collection, so the leaves keep the order in which
            // they are built.
            this.Add(l1);
            // The second mode flag follows the same pattern, with only the key, label, value and
            // description changed.
            ListItemLeaf l2 = new ListItemLeaf(
                parent,
                "FBCompParam2",
                "2oo3",
                true,
                ((FBCompareBase)fb).CompareMode_2oo3,
                "Function Block in 2oo3 mode", NavigateToType.FunctionBlock, fb);
            this.Add(l2);
            // The third and last mode leaf; this method never adds more than these three entries.
            ListItemLeaf l3 = new ListItemLeaf(
                parent,
                "FBCompParam3",
                "3oo5",
                true,
                ((FBCompareBase)fb).CompareMode_3oo5,
                "Function Block in 3oo5 mode", NavigateToType.FunctionBlock, fb);
            this.Add(l3);
        }

        /// <summary>
        /// Appends the twin SAFE group logic fb specific in port analog div.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The nw.</param>
        /// <param name="fb">The fb.</param>
        private void AppendTwinSAFEGroupLogicFBSpecificInPortAnalogDiv(
            IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb)
        {
            // The cast requires an FBDiv. Each of the three rounding flags becomes its own leaf
            // with key FBDivParam1 to FBDivParam3, so every mode's value is listed even when it is
            // off.
            ListItemLeaf l1 = new ListItemLeaf(
                parent,
                "FBDivParam1",
                "Floor",
                true,
                ((FBDiv)fb).DivisionRounding_Floor,
                "Function Block in floor mode", NavigateToType.FunctionBlock, fb);
            this.Add(l1);
            ListItemLeaf l2 = new ListItemLeaf(
                parent,
                "FBDivParam2",
                "Ceil",
                true,
                ((FBDiv)fb).DivisionRounding_Ceil,
                "Function Block in ceil mode", NavigateToType.FunctionBlock, fb);
            this.Add(l2);
            ListItemLeaf l3 = new ListItemLeaf(
                parent,
                "FBDivParam3",
                "Round",
                true,
                ((FBDiv)fb).DivisionRounding_Round,
                "Function Block in round mode", NavigateToType.FunctionBlock, fb);
            this.Add(l3);
        }

        /// <summary>
        /// Appends the twin SAFE group logic fb specific in port analog speed.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The nw.</param>
        /// <param name="fb">The fb.</param>
        private void AppendTwinSAFEGroupLogicFBSpecificInPortAnalogSpeed(
            IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb)
        {
            // A speed block adds just one leaf, with the value of its Overflow setting. The cast
            // requires an FBSpeed.
            ListItemLeaf l1 = new ListItemLeaf(
                parent,
                "FBSLPParam1",
                "Overflow check active for unsigned types",
                true,
                ((FBSpeed)fb).Overflow,
                "Overflow check active for unsigned types", NavigateToType.FunctionBlock, fb);
            this.Add(l1);
        }

        /// <summary>
        /// Appends the twin SAFE group logic fb specific in port analog SLP.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The nw.</param>
        /// <param name="fb">The fb.</param>
        private void AppendTwinSAFEGroupLogicFBSpecificInPortAnalogSLP(
            IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb)
        {
            // The cast to FBSLP is repeated for each value, so fb must be an FBSLP. Six leaves
            // follow, keyed FBSLPParam1 to FBSLPParam6 in this fixed order.
            ListItemLeaf l1 = new ListItemLeaf(
                parent, "FBSLPParam1", "Encoder Mask", true, ((FBSLP)fb).EncoderMask, "Encoder Mask", NavigateToType.FunctionBlock, fb);
            this.Add(l1);
            ListItemLeaf l2 = new ListItemLeaf(
                parent,
                "FBSLPParam2",
                "Encoder Sub Mask",
                true,
                ((FBSLP)fb).EncoderSubMask,
                "Encoder Sub Mask", NavigateToType.FunctionBlock, fb);
            this.Add(l2);
            // The operation mode is added between the two encoder masks and the scaling values.
            ListItemLeaf l3 = new ListItemLeaf(parent, "FBSLPParam3", "Operation Mode", true, ((FBSLP)fb).OperationMode, "Operation Mode", NavigateToType.FunctionBlock, fb);
            this.Add(l3);

            // The denominator leaf comes before the numerator leaf, so the denominator gets key 4
            // and the numerator key 5.
            ListItemLeaf l4 = new ListItemLeaf(
                parent,
                "FBSLPParam4",
                "Scaling Factor Denominator",
                true,
                ((FBSLP)fb).ScalingFactorDenominator,
                "Scaling Factor Denominator", NavigateToType.FunctionBlock, fb);
            this.Add(l4);
            // The numerator value is read from the property ScalingFactorNominator; the label and
            // description say "Numerator".
            ListItemLeaf l5 = new ListItemLeaf(
                parent,
                "FBSLPParam5",
                "Scaling Factor Numerator",
                true,
                ((FBSLP)fb).ScalingFactorNominator,
                "Scaling Factor Numerator", NavigateToType.FunctionBlock, fb);
            this.Add(l5);
            ListItemLeaf l6 = new ListItemLeaf(parent, "FBSLPParam6", "Scaling Unit", true, ((FBSLP)fb).ScalingUnit, "Scaling Unit", NavigateToType.FunctionBlock, fb);
            this.Add(l6);
        }

        /// <summary>
        /// Appends the twin SAFE group logic fb specific in port analog SBT.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The nw.</param>
        /// <param name="fb">The fb.</param>
        private void AppendTwinSAFEGroupLogicFBSpecificInPortAnalogSBT(
            IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb)
        {
            // The cast requires an FBSBT. Its four time and deviation limits are added in the
            // order interval, max duration, max position deviation, min duration, with keys
            // FBSBTParam1 to FBSBTParam4.
            ListItemLeaf l1 = new ListItemLeaf(
                parent,
                "FBSBTParam1",
                "Brake Test Interval",
                true,
                ((FBSBT)fb).BrakeTestInterval,
                "Maximum time between to Brake Tests", NavigateToType.FunctionBlock, fb);
            this.Add(l1);
            ListItemLeaf l2 = new ListItemLeaf(
                parent,
                "FBSBTParam2",
                "Max Duration",
                true,
                ((FBSBT)fb).MaxDuration,
                "Maximum duration of a Brake Test Process", NavigateToType.FunctionBlock, fb);
            this.Add(l2);
            ListItemLeaf l3 = new ListItemLeaf(
                parent,
                "FBSBTParam3",
                "Max Position Deviation",
                true,
                ((FBSBT)fb).MaxPositionDeviation,
                "Maximum allowed deviation of the position", NavigateToType.FunctionBlock, fb);
            this.Add(l3);
            ListItemLeaf l4 = new ListItemLeaf(
                parent,
                "FBSBTParam4",
                "Min Duration",
                true,
                ((FBSBT)fb).MinDuration,
                "Minimum time for the brake test process", NavigateToType.FunctionBlock, fb);
            this.Add(l4);
        }

        /// <summary>
        /// Appends the twin SAFE group logic fb specific in port analog scale.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The nw.</param>
        /// <param name="fb">The fb.</param>
        private void AppendTwinSAFEGroupLogicFBSpecificInPortAnalogScale(
            IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb)
        {
            // A scaling block has the same three rounding flags as the division block, with the
            // same keys FBDivParam1 to FBDivParam3. The values are read from FBScaling, and a
            // fourth leaf is added after them.
            ListItemLeaf l1 = new ListItemLeaf(
                parent,
                "FBDivParam1",
                "Division Rounding Floor",
                true,
                ((FBScaling)fb).DivisionRounding_Floor,
                "Function Block in floor mode", NavigateToType.FunctionBlock, fb);
            this.Add(l1);
            ListItemLeaf l2 = new ListItemLeaf(
                parent,
                "FBDivParam2",
                "Division Rounding Ceil",
                true,
                ((FBScaling)fb).DivisionRounding_Ceil,
                "Function Block in ceil mode", NavigateToType.FunctionBlock, fb);
            this.Add(l2);
            ListItemLeaf l3 = new ListItemLeaf(
                parent,
                "FBDivParam3",
                "Division Rounding Round",
                true,
                ((FBScaling)fb).DivisionRounding_Round,
                "Function Block in round mode", NavigateToType.FunctionBlock, fb);
            this.Add(l3);
            // The MultiplicationFirst flag is the only scaling-specific value and takes key
            // FBDivParam4.
            ListItemLeaf l4 = new ListItemLeaf(
                parent,
                "FBDivParam4",
                "Multiplication First",
                true,
                ((FBScaling)fb).MultiplicationFirst,
                "Multiplication is done first", NavigateToType.FunctionBlock, fb);
            this.Add(l4);
        }

        /// <summary>
        /// Appends the twin SAFE group logic fb specific in port analog.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The nw.</param>
        /// <param name="fb">The fb.</param>
        /// <param name="port">The port.</param>
        private void AppendTwinSAFEGroupLogicFBSpecificInPortAnalog(
            IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb, InPort port)
        {
            // The port node carries no value, so the key "_" plus ObjectIndex is what tells
            // sibling ports apart. Every later leaf in this method uses l1 as its parent, not the
            // parent that was passed in. For example, a port with ObjectIndex 3 gets key "_3".
            ListItemLeaf l1 = new ListItemLeaf(
                parent, "_" + port.ObjectIndex.ToString(CultureInfo.CurrentCulture), port.PortName, false, null, "Name of the port", NavigateToType.FunctionBlockPort, port);
            this.Add(l1);
            // Only ports that can make or break a contact get this child; on other ports the key
            // "_0" is left out.
            if (port.InPortSettings.CanMakeContact || port.InPortSettings.CanBreakContact)
            {
                ListItemLeaf l =
                    new ListItemLeaf(
                        l1, "_0", "Make/Break Contact", true, port.Deactivate1, "Make/Break configuration of the port", NavigateToType.FunctionBlockPort, port);
                this.Add(l);
            }

            // The data type is stored as the string returned by sTypeConverter rather than as the
            // raw PortDataType value.
            ListItemLeaf l6 = new ListItemLeaf(
                l1,
                "_1",
                "Data Type",
                true,
                (string)sTypeConverter.ConvertTo(port.PortDataType, typeof(string)),
                "Data type of the port", NavigateToType.FunctionBlockPort, port);
            this.Add(l6);
            // BOOL ports get no start deviation leaf, so for them no child keyed "_2" is added.
            if ((TwinSAFEFBPortDataType)port.PortDataType != TwinSAFEFBPortDataType.BOOL)
            {
                // When the multi settings own MaxDeviation, a leaf is still added under "_2", but
                // with the fixed text and false in place of the port's value.
                if (PortHandledByMS(safetyApplication, nw, fb, port, "MaxDeviation"))
                {
                    ListItemLeaf l2 = new ListItemLeaf(
                        l1,
                        "_2",
                        "Max Start Deviation",
                        false,
                        "handled by Multi Settings",
                        "Maximum deviation at startup of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(l2);
                }
                else
                {
                    // Otherwise the port's own MaxDeviation is shown with the flag true, and the
                    // key is the same "_2" as in the other branch.
                    ListItemLeaf l5 = new ListItemLeaf(
                        l1,
                        "_2",
                        "Max Start Deviation",
                        true,
                        port.MaxDeviation,
                        "Maximum deviation at startup of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(l5);
                }
            }

            // The connected state is always added as "_3", whatever data type the port has.
            ListItemLeaf l3 = new ListItemLeaf(
                l1, "_3", "Connected", true, port.IsConnected, "Port connected", NavigateToType.FunctionBlockPort, port);
            this.Add(l3);
            // For any block whose domain class is not FBCompareBase, the activated state is taken
            // directly from port.IsActivated.
            if (fb.GetDomainClass().Id != FBCompareBase.DomainClassId)
            {
                ListItemLeaf l4 = new ListItemLeaf(
                    l1, "_4", "Activated", true, port.IsActivated, "Port activated", NavigateToType.FunctionBlockPort, port);
                this.Add(l4);
            }
            else
            {
                // Compare blocks work out the activated state from ChannelInterface instead; it
                // starts as true and becomes false only on an exact match.
                bool value = true;
                // The match is an ordinal, case-sensitive string comparison, so for example
                // "deactivated" still leaves the value true.
                if (port.ChannelInterface == "Deactivated")
                {
                    value = false;
                }

                ListItemLeaf l4 = new ListItemLeaf(
                    l1,
                    "_4",
                    "Activated",
                    true,
                    value,
                    "Port activated", NavigateToType.FunctionBlockPort, port);
                this.Add(l4);
            }

            // The leaf is skipped only for an empty string. A null AssignedVariable is not equal
            // to string.Empty, so it would still add the "_5" leaf.
            if (port.AssignedVariable != string.Empty)
            {
                ListItemLeaf l7 = new ListItemLeaf(
                    l1, "_5", "Assigned Variable", true, port.AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                this.Add(l7);
            }

            // Notes are always added as "_6", even when they are empty.
            ListItemLeaf l9 = new ListItemLeaf(
                l1, "_6", "Comment", true, port.Notes, "Port activated", NavigateToType.FunctionBlockPort, port);
            this.Add(l9);

            // The wired links are added under the port node with the key "_7", after all the
            // port's own leaves, so they come last among this port's entries in the collection.
            this.AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(l1, safetyApplication, nw, fb, port, "_7", 0);
        }

        /// <summary>
        /// Appends the twin SAFE group logic fb specific out port analog.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The nw.</param>
        /// <param name="fb">The fb.</param>
        /// <param name="port">The port.</param>
        private void AppendTwinSAFEGroupLogicFBSpecificOutPortAnalog(
            IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb, OutPort port)
        {
            // The port key normally comes from ObjectIndex and is changed only for the port named
            // OverrunTDC.
            int index = port.ObjectIndex;
            // The check is on port.Name, not on the displayed PortName. A port named OverrunTDC
            // gets key "_1337" whatever its ObjectIndex is.
            if (port.Name == "OverrunTDC")
            {
                index = 1337;
            }

            // The port node has a null value; its children below use keys "_0" to "_6".
            ListItemLeaf l1 = new ListItemLeaf(
                parent, "_" + index.ToString(CultureInfo.CurrentCulture), port.PortName, false, null, "Information of the port", NavigateToType.FunctionBlockPort, port);
            this.Add(l1);
            // Connected is always the first child of an out port, unlike the in-port layout where
            // it is "_3".
            ListItemLeaf l3 = new ListItemLeaf(
                l1, "_0", "Port Connected", true, port.IsConnected, "Port connected", NavigateToType.FunctionBlockPort, port);
            this.Add(l3);
            // As with the in-port deviation, both branches add key "_1". Only the value and the
            // flag differ between the multi-settings text and port.ReplacementValue.
            if (PortHandledByMS(safetyApplication, nw, fb, port, "ReplacementValue"))
            {
                ListItemLeaf l2 = new ListItemLeaf(
                    l1,
                    "_1",
                    "Replacement Value",
                    false,
                    "handled by Multi Settings",
                    "Replacement value of the port", NavigateToType.FunctionBlockPort, port);
                this.Add(l2);
            }
            else
            {
                ListItemLeaf l4 = new ListItemLeaf(
                    l1, "_1", "Replacement Value", true, port.ReplacementValue, "Replacement value of the port", NavigateToType.FunctionBlockPort, port);
                this.Add(l4);
            }

            // The failsafe value used when the group is not in run is checked separately against
            // its own property name, so one port can show the placeholder for one value and a real
            // value for the other.
            if (PortHandledByMS(safetyApplication, nw, fb, port, "ReplacementValueGroupNotInRun"))
            {
                ListItemLeaf l2 = new ListItemLeaf(
                    l1,
                    "_2",
                    "Custom Failsafe Value",
                    false,
                    "handled by Multi Settings",
                    "Custom Failsafe value of the port", NavigateToType.FunctionBlockPort, port);
                this.Add(l2);
            }
            else
            {
                ListItemLeaf l5 = new ListItemLeaf(
                    l1,
                    "_2",
                    "Custom Failsafe Value",
                    true,
                    port.ReplacementValueGroupNotInRun,
                    "Custom Failsafe value of the port", NavigateToType.FunctionBlockPort, port);
                this.Add(l5);
            }

            // As in the in-port method, only an empty string skips the "_3" leaf.
            if (port.AssignedVariable != string.Empty)
            {
                ListItemLeaf l6 = new ListItemLeaf(
                    l1, "_3", "Assigned Variable", true, port.AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                this.Add(l6);
            }

            // Out ports list the data type after the assigned variable, as "_4", while in ports
            // list it as "_1".
            ListItemLeaf l9 = new ListItemLeaf(
                l1,
                "_4",
                "Data Type",
                true,
                (string)sTypeConverter.ConvertTo(port.PortDataType, typeof(string)),
                "Data Type of the port", NavigateToType.FunctionBlockPort, port);
            this.Add(l9);

            ListItemLeaf l7 = new ListItemLeaf(
                l1, "_5", "Comment", true, port.Notes, "Comment of the port", NavigateToType.FunctionBlockPort, port);
            this.Add(l7);

            // The wired links for the out port are added last, under key "_6"; this call passes no
            // extra numeric argument, unlike the in-port call.
            this.AppendTwinSAFEGroupLogicFBPortWiredLinksOutPort(l1, safetyApplication, nw, fb, port, "_6");
        }

        /// <summary>
        /// Appends the twin SAFE group logic fb specific param port analog.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The nw.</param>
        /// <param name="fb">The fb.</param>
        /// <param name="port">The port.</param>
        private void AppendTwinSAFEGroupLogicFBSpecificParamPortAnalog(
            IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb, ParameterPort port)
        {
            // The label falls back to the internal Name only when PortName is exactly empty; a
            // null PortName is kept as it is.
            string portName = port.PortName;
            // For example, a parameter port with PortName "" and Name "Timeout" is labelled
            // "Timeout".
            if (portName == string.Empty)
            {
                portName = port.Name;
            }

            // An empty property name is passed here, so the whole port is checked rather than one
            // named property. The result decides whether the single leaf shows the placeholder
            // text or the timing value.
            if (PortHandledByMS(safetyApplication, nw, fb, port, string.Empty))
            {
                ListItemLeaf l1 = new ListItemLeaf(
                    parent, "_" + port.Id, portName, false, "handled by Multi Settings", "Parameter port", NavigateToType.FunctionBlockPort, port);
                this.Add(l1);
            }
            else
            {
                // Parameter ports are added as one leaf directly under parent, keyed by port.Id
                // rather than ObjectIndex, with no child nodes.
                ListItemLeaf l1 = new ListItemLeaf(
                    parent, "_" + port.Id, portName, true, port.Timing, "Parameter port", NavigateToType.FunctionBlockPort, port);
                this.Add(l1);
            }
        }

        /// <summary>
        /// Appends the twin SAFE group logic fb comments.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The nw.</param>
        /// <param name="fb">The fb.</param>
        private void AppendTwinSAFEGroupLogicFBComments(
            IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb)
        {
            // When there are no comments, nothing is added, not even the "Comments" group node.
            if ((fb.Comments == null) || (fb.Comments.Count == 0))
            {
                return;
            }

            // The group node holds no value and is keyed "_C". Each comment becomes a child of
            // this node.
            ListItemLeaf l1 = new ListItemLeaf(
                parent, "_C", "Comments", false, null, "Comments connected to the Function Block", NavigateToType.FunctionBlock, fb);
            this.Add(l1);
            // The counter is used only for the labels, so they start at 1 whatever the comment Ids
            // are.
            int i = 0;
            foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.Comment comment in fb.Comments)
            {
                // The key comes from the comment's Id, while the label comes from its position in
                // the list. For example, the third comment in fb.Comments is labelled "Comment 3".
                ListItemLeaf l2 = new ListItemLeaf(
                    l1,
                    "_" + comment.Id,
                    "Comment " + (i + 1).ToString(CultureInfo.CurrentCulture),
                    true,
                    comment.Text,
                    "Comment text",
                    NavigateToType.Comment,
                    comment);
                this.Add(l2);
                i++;
            }
        }

        #endregion Methods
    }
}
