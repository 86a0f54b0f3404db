/*
 * Adds entries to this observable collection that describe one function block's ports, the options
 * specific to its block type, and the wired links of its ports. Every entry is added flat to the
 * collection. Nesting is carried only by the parent item passed to each ListItemLeaf, so a header
 * is added before its children and they follow it in order. Analog blocks go to their own method.
 * Other blocks get Inports, Outports and Parameter Ports headers, each filled one port at a time
 * in ObjectIndex order. The wired-link methods list source links before target links under one
 * shared counter.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

using Microsoft.VisualStudio.Modeling.Shell;

using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    public partial class HashValueList : System.Collections.ObjectModel.ObservableCollection<IListItem>
    {
        /// <summary>
        /// Each header here is created only when its port collection is non-empty, so a block with
        /// no outports gets no _O item at all. Headers pass false with a null value; the port
        /// leaves are added by the per-port methods.
        /// </summary>
        private void AppendTwinSAFEGroupLogicFBSpecific(IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb)
        {
            // Analog blocks return here, so none of the headers or type-specific options below are
            // added for them.
            if (IsAnalogFB(fb))
            {
                AppendTwinSAFEGroupLogicFBSpecificAnalog(parent, safetyApplication, nw, fb);
                return;
            }
            if (fb.InPorts.OrderBy(p => p.ObjectIndex).Count() > 0)
            {
                IListItem inPorts = new ListItemLeaf(parent, "_I", "Inports", false, null, "Incoming ports of the Function Block", NavigateToType.FunctionBlock, fb);
                Add(inPorts);
                // Iterating in ObjectIndex order gives a stable item sequence regardless of how
                // the model stores the ports.
                foreach (InPort currentItem in fb.InPorts.OrderBy(p => p.ObjectIndex))
                {
                    AppendTwinSAFEGroupLogicFBSpecificInPort(inPorts, safetyApplication, nw, fb, currentItem);
                }
            }
            if (fb.OutPorts.OrderBy(p => p.ObjectIndex).Count() > 0)
            {
                IListItem outPorts = new ListItemLeaf(parent, "_O", "Outports", false, null, "Outgoing ports of the Function Block", NavigateToType.FunctionBlock, fb);
                Add(outPorts);
                foreach (OutPort currentItem in fb.OutPorts.OrderBy(p => p.ObjectIndex))
                {
                    AppendTwinSAFEGroupLogicFBSpecificOutPort(outPorts, safetyApplication, nw, fb, currentItem);
                }
            }
            if (fb.ParameterPorts.OrderBy(p => p.ObjectIndex).Count() > 0)
            {
                IListItem paramPorts = new ListItemLeaf(parent, "_P", "Parameter Ports", false, null, "Parameter ports of the Function Block", NavigateToType.FunctionBlock, fb);
                Add(paramPorts);
                foreach (ParameterPort currentItem in fb.ParameterPorts.OrderBy(p => p.ObjectIndex))
                {
                    AppendTwinSAFEGroupLogicFBSpecificParamPort(paramPorts, safetyApplication, nw, fb, currentItem);
                }

                // The type-specific option leaves hang under the Parameter Ports header, so they
                // are only emitted when the block has at least one parameter port.
                Guid domainClassId = fb.GetDomainClass().Id;
                // This compares exact domain class ids, so each branch matches only a block whose
                // own class id equals that base id.
                if (domainClassId == FBMutingBase.DomainClassId)
                {
                    IListItem ossdCheckOptionalItem;
                    IListItem backwardsModeItem;
                    // These three options get the ids FBParamport1 to FBParamport3 under
                    // paramPorts. The estop, mon and ton2 branches reuse FBParamport1 for their
                    // single option, since only one branch runs per block.
                    IListItem sequentialInputsItem = new ListItemLeaf(paramPorts, "FBParamport1", "Sequential Inputs", true, ((FBMuting)(fb as FBMutingBase)).SequentialInputs, "Function Block uses sequential inputs", NavigateToType.FunctionBlock, fb);
                    this.Add(sequentialInputsItem);
                    backwardsModeItem = new ListItemLeaf(paramPorts, "FBParamport2", "Backwards Mode", true, ((FBMuting)(fb as FBMutingBase)).BackwardsMode, "Function Block in backwards mode", NavigateToType.FunctionBlock, fb);
                    this.Add(backwardsModeItem);
                    ossdCheckOptionalItem = new ListItemLeaf(paramPorts, "FBParamport3", "OSSD Check Optional", true, ((FBMuting)(fb as FBMutingBase)).OSSDCheckOptional, "OSSD check is optional", NavigateToType.FunctionBlock, fb);
                    this.Add(ossdCheckOptionalItem);
                }
                else if (domainClassId == FBEstopBase.DomainClassId)
                {
                    IListItem safeInputsAfterDiscErrorItem = new ListItemLeaf(paramPorts, "FBParamport1", "Safe Inputs After Disc Error", true, ((FBEstop)(fb as FBEstopBase)).SafeInputsAfterDiscError, "Safe Inputs After Disc Error", NavigateToType.FunctionBlock, fb);
                    this.Add(safeInputsAfterDiscErrorItem);
                }
                else if (domainClassId == FBMonBase.DomainClassId)
                {
                    IListItem safeInputsAfterDiscErrorItem = new ListItemLeaf(paramPorts, "FBParamport1", "Safe Inputs After Disc Error", true, ((FBMon)(fb as FBMonBase)).SafeInputsAfterDiscError, "Safe Inputs After Disc Error", NavigateToType.FunctionBlock, fb);
                    this.Add(safeInputsAfterDiscErrorItem);
                }
                else if (domainClassId == FBTon2Base.DomainClassId)
                {
                    IListItem startsWithRemainingTimeItem = new ListItemLeaf(paramPorts, "FBParamport1", "Starts With Remaining Time", true, ((FBTon2)(fb as FBTon2Base)).StartsWithRemainingTime, "Starts With Remaining Time", NavigateToType.FunctionBlock, fb);
                    this.Add(startsWithRemainingTimeItem);
                }
            }
        }

        /// <summary>
        /// Adds one leaf per parameter port with the id "_" plus the port Id. When Multi Settings
        /// handle the port, the leaf gets false and a fixed text instead of true and the port's
        /// Timing, so Timing is not listed for that port.
        /// </summary>
        private void AppendTwinSAFEGroupLogicFBSpecificParamPort(IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb, ParameterPort port)

        {
            IListItem item;



            if (this.PortHandledByMS(safetyApplication, nw, fb, port, string.Empty))
            {

                item = new ListItemLeaf(parent, "_" + port.Id.ToString(), port.PortName, false, "handled by Multi Settings", "Parameter port of the Function Block", NavigateToType.FunctionBlock, fb);

                this.Add(item);

            }

            else
            {

                item = new ListItemLeaf(parent, "_" + port.Id.ToString(), port.PortName, true, port.Timing, "Parameter port of the Function Block", NavigateToType.FunctionBlock, fb);

                this.Add(item);

            }

        }

        /// <summary>
        /// Adds a Wired Links header and one Link leaf per connected port, and adds nothing when
        /// the port has no links in either direction. A non-zero channelId appends a channel suffix
        /// to the header name: channelId 2 gives "Wired Links Channel 2", and the default 0 leaves
        /// it plain.
        /// </summary>
        private void AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb, InPort port, string id, int channelId = 0)

        {

            IListItem item;

            IListItem child;

            // A single counter runs across both loops, so ids stay unique under the header. For
            // example, two sources and one target give _0, _1 and _2, labelled Link 1 to Link 3.
            int i = 0;



            if (port.SourceFunctionBlockPorts.Count > 0 || port.TargetFunctionBlockPorts.Count > 0)

            {

                string s = string.Empty;



                if (channelId != 0)

                    s = " Channel " + channelId.ToString();



                item = new ListItemLeaf(parent, id, "Wired Links" + s, false, null, "Wired links of the port", NavigateToType.FunctionBlockPort, port);



                this.Add(item);



                foreach (FunctionBlockPort p in port.SourceFunctionBlockPorts)
                {

                    // The value is the connected port named as "InstanceName.PortName". Navigation
                    // still points to this port, not to the one at the other end of the link.
                    string s2 = p.FbBase.InstanceName + "." + p.PortName;



                    child = new ListItemLeaf(item, "_" + i.ToString(), "Link " + (i + 1).ToString(), true, s2, "Wired link of the port", NavigateToType.FunctionBlockPort, port);



                    this.Add(child);



                    i++;

                }



                // Target links continue the numbering where the source links stopped instead of
                // restarting at zero.
                foreach (FunctionBlockPort p in port.TargetFunctionBlockPorts)
                {

                    string s2 = p.FbBase.InstanceName + "." + p.PortName;



                    child = new ListItemLeaf(item, "_" + i.ToString(), "Link " + (i + 1).ToString(), true, s2, "Wired links of the port", NavigateToType.FunctionBlockPort, port);



                    this.Add(child);



                    i++;

                }

            }

        }

        /// <summary>
        /// Same layout as the inport version but without a channel suffix. The caller supplies the
        /// header id, and the children's ids are only unique beneath this header.
        /// </summary>
        private void AppendTwinSAFEGroupLogicFBPortWiredLinksOutPort(IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb, OutPort port, string id)

        {

            IListItem item;

            IListItem child;

            int i = 0;



            if (port.SourceFunctionBlockPorts.Count > 0 || port.TargetFunctionBlockPorts.Count > 0)

            {

                item = new ListItemLeaf(parent, id, "Wired Links", false, null, "Wired links of the port", NavigateToType.FunctionBlockPort, port);



                this.Add(item);



                foreach (FunctionBlockPort p in port.SourceFunctionBlockPorts)
                {

                    string s2 = p.FbBase.InstanceName + "." + p.PortName;



                    child = new ListItemLeaf(item, "_" + i.ToString(), "Link " + (i + 1).ToString(), true, s2, "Link of the port", NavigateToType.FunctionBlockPort, port);



                    this.Add(child);



                    i++;

                }



                foreach (FunctionBlockPort p in port.TargetFunctionBlockPorts)
                {

                    // Each link's value is the connected block's instance name and port name
                    // joined by a dot.
                    string s2 = p.FbBase.InstanceName + "." + p.PortName;



                    child = new ListItemLeaf(item, "_" + i.ToString(), "Link " + (i + 1).ToString(), true, s2, "Link of the port", NavigateToType.FunctionBlockPort, port);



                    this.Add(child);



                    i++;

                }

            }

        }
    }
}
