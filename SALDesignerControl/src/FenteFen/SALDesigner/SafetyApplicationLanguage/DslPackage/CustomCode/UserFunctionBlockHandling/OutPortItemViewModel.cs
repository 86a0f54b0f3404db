//-------------------------------------------------------------------------------------
//Filename:     OutPortItemViewModel.cs
//
//Description:  This class defines the OutPort Item View Model
//-------------------------------------------------------------------------------------

using System;
using System.Linq;
using System.Windows.Media;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling
{
    /// <summary>
    /// This class defines OutPortItem ViewModel that represents one Port Mapping line
    /// </summary>
    public class OutPortItemViewModel : FunctionBlockPortItemViewModel
    {
        #region data

        /// <summary>
        /// The output port instance
        /// </summary>
        private OutPort mOutp;

        /// <summary>
        /// The Unselected Out Port ImageSource
        /// </summary>
        private static ImageSource IMAGE_SOURCE_BOOL_OUTPUT_UNUSED;

        /// <summary>
        /// The Selected Out Port ImageSource
        /// </summary>
        private static ImageSource IMAGE_SOURCE_BOOL_OUTPUT_USED;

        #endregion

        #region methods

        /// <summary>
        /// Static Constructor for OutPortItemViewModel
        /// </summary>
        static OutPortItemViewModel()
        {
            // Both images are built once per type in the static constructor and shared by every
            // instance; UpdateImageSource only chooses between them.
            IMAGE_SOURCE_BOOL_OUTPUT_UNUSED = ImageConverter.GetImageSourceFromDrawingBitmap(Images.Mapping_UnSelectFSoE_Out);
            IMAGE_SOURCE_BOOL_OUTPUT_USED = ImageConverter.GetImageSourceFromDrawingBitmap(Images.Mapping_SelectFSoE_Out);
            // Freezing makes each ImageSource read-only, so one instance can be shared by all view
            // models and used from threads other than the one that created it.
            IMAGE_SOURCE_BOOL_OUTPUT_UNUSED.Freeze();
            IMAGE_SOURCE_BOOL_OUTPUT_USED.Freeze();
        }

        /// <summary>
        /// OutPortItemViewModel Constructor
        /// </summary>
        /// <param name="parent">The parent</param>
        /// <param name="portWrapper">The FbPortWrapper</param>
        public OutPortItemViewModel(MappingDialog.BaseItemViewModel parent, FunctionBlockPortWrapper portWrapper, ChangePortConfigDialogViewModel rootViewModel) : base(parent, portWrapper, rootViewModel)
        {
            //PreventSettingCheckboxInSubroutine temporary variable is made, so that if in the next expression are used Or operators and
            //first term is "true" or "IsChecked == true", then it guarantees that IsChecked is still true after executing "IsChecked |= SomeExpression"
            bool PreventSettingCheckboxInSubroutine = true;
            //do not disable checkboxes of I/O variables and public variables mapped to FB
            bool ChangeCheckStatusOnly = false;
            // Without an output port the constructor sets nothing, so name, port name, IsEnabled
            // and IsChecked keep whatever the base constructor gave them.
            if (mPortWrapper.OutPort != null)
            {
                mOutp = mPortWrapper.OutPort;
                mName = mPortWrapper.Name;
                mPortName = mPortWrapper.PortName;

                // The global variable reference resolver is passed to each connection check below.
                var cpcrr = mOutp.SafetyApplication.GlobalVariableReferenceResolver;

                //TargetFunctionBlockPorts and SourceFunctionBlockPorts are used only for locally declared variables, so the checkbox will be enabled unconditionally for public variables
                if (!ChangeCheckStatusOnly == true && mOutp.FbPortUsages.Any())
                {
                    // Start from enabled and unchecked; the usage checks below only OR values into
                    // IsChecked, so once it turns true it stays true.
                    IsEnabled = true;
                    IsChecked = false;

                    // A connection to device I/O or to a port of the local or another group marks
                    // the port as used, whatever its usages are.
                    if (mOutp.IsConnectedToIAliasDeviceIO(cpcrr) ||
                    mOutp.IsConnectedToLocalGroupPort(cpcrr) ||
                    mOutp.IsConnectedToOtherGroupPort(cpcrr))
                    {
                        IsChecked = true;
                    }
                    else 
                    {
                        // For each usage: with no counterparts, the box is checked. A counterpart
                        // whose function block is not in FbbList also checks it. A counterpart
                        // whose block is in FbbList checks it only when the application is not a
                        // SAL callback file and the usage's variable is not local. For example,
                        // one usage whose single counterpart is inside FbbList and whose variable
                        // is local leaves IsChecked false.
                        foreach (FbPortUsage pourfpu in mOutp.FbPortUsages)
                        {
                            if (pourfpu.GetCounterParts<FbPortUsage>().Any())
                            {
                                foreach (FbPortUsage cpfpu in pourfpu.GetCounterParts<FbPortUsage>())
                                {
                                    if ((rootViewModel.FbbList.Any(i => i.Id == cpfpu.FunctionBlockPort.FbBase.Id)))
                                    {
                                        IsChecked |= ChangeCheckStatusOnly;
                                        if (!(mOutp.SafetyApplication.IsFileExtensionSalCallback() || pourfpu.Variable.IsLocal))
                                        {
                                            IsChecked |= PreventSettingCheckboxInSubroutine;
                                        }
                                        // Skips the unconditional check below, so a counterpart
                                        // inside FbbList can only check the box through the
                                        // condition above.
                                        continue;
                                    }
                                    IsChecked |= PreventSettingCheckboxInSubroutine;
                                }
                                // Skips the statement below, which handles usages without any
                                // counterpart.
                                continue;
                            }
                            IsChecked |= PreventSettingCheckboxInSubroutine;
                        }
                    }

                    // A checked port is locked: disabling it stops the user from clearing it.
                    // Setting ChangeCheckStatusOnly makes every later block skip, because each one
                    // runs only while that flag is false.
                    if (IsChecked == true)
                    {
                        IsEnabled = false;
                        ChangeCheckStatusOnly = true;
                    }
                }

                // Each linked InPort whose function block is in FbbList leaves the item enabled
                // and unchecked. The first InPort outside FbbList disables and checks the item and
                // sets the flag, which ends this loop's effect and every later block. Linked
                // elements that are not InPort are ignored.
                if (!ChangeCheckStatusOnly == true && mOutp.TargetFunctionBlockPorts.Count > 0)
                {
                    var outptarget = mOutp.TargetFunctionBlockPorts.SourceDomainRole.GetLinkedElements(mOutp);
                    for (int line = 0; line < outptarget.Count; line++)
                    {
                        InPort Inp;
                        Inp = outptarget[line] as InPort;
                        if (Inp != null && !ChangeCheckStatusOnly == true)
                        {
                            if (rootViewModel.FbbList.Contains(Inp.FunctionBlockBase))
                            {
                                IsEnabled = true;
                                IsChecked = false;
                            }
                            else
                            {
                                IsEnabled = false;
                                IsChecked = true;
                                ChangeCheckStatusOnly = true;
                            }
                        }
                    }
                }

                // Same rule as the target links above, applied to the port's source links.
                if (!ChangeCheckStatusOnly == true && mOutp.SourceFunctionBlockPorts.Count > 0)
                {
                    var outpsource = mOutp.SourceFunctionBlockPorts.SourceDomainRole.GetLinkedElements(mOutp);
                    for (int line = 0; line < outpsource.Count; line++)
                    {
                        InPort Inp; Inp = outpsource[line] as InPort;
                        if (Inp != null && !ChangeCheckStatusOnly == true)
                        {
                            if (rootViewModel.FbbList.Contains(Inp.FunctionBlockBase))
                            {
                                IsEnabled = true;
                                IsChecked = false;
                            }
                            else
                            {
                                IsEnabled = false;
                                IsChecked = true;
                                ChangeCheckStatusOnly = true;
                            }
                        }
                    }
                }

                // Same rule for local reference links to target ports; the inner flag check stops
                // further changes after the first port whose block is outside FbbList.
                if (!ChangeCheckStatusOnly == true && (mOutp.LocalRefLinkTargetFBPorts.Count > 0))
                {
                    foreach (var localRefLinkFBPort in mOutp.LocalRefLinkTargetFBPorts)
                    {
                        if (ChangeCheckStatusOnly != true)
                        {
                            InPort Inp = localRefLinkFBPort as InPort;
                            if (rootViewModel.FbbList.Contains(Inp.FunctionBlockBase))
                            {
                                IsEnabled = true;
                                IsChecked = false;
                            }
                            else
                            {
                                IsEnabled = false;
                                IsChecked = true;
                                ChangeCheckStatusOnly = true;
                            }
                        }
                    }
                }

                // Same rule for local reference links from source ports.
                if (!ChangeCheckStatusOnly == true && (mOutp.LocalRefLinkSourceFBPorts.Count > 0))
                {
                    foreach (var localRefLinkFBPort in mOutp.LocalRefLinkSourceFBPorts)
                    {
                        if (ChangeCheckStatusOnly != true)
                        {
                            InPort Inp = localRefLinkFBPort as InPort;
                            if (rootViewModel.FbbList.Contains(Inp.FunctionBlockBase))
                            {
                                IsEnabled = true;
                                IsChecked = false;
                            }
                            else
                            {
                                IsEnabled = false;
                                IsChecked = true;
                                ChangeCheckStatusOnly = true;
                            }
                        }
                    }
                }


                // Each remaining condition locks the port as checked and disabled. They are tested
                // in this order, and the first match wins.
                if (!ChangeCheckStatusOnly == true && mOutp.IsConnectedToOtherGroupFbPort(cpcrr))
                {

                    IsEnabled = false;
                    IsChecked = true;
                    ChangeCheckStatusOnly = true;
                }

                if (!ChangeCheckStatusOnly == true)
                {
                    // The same group-port checks were made earlier, but only for ports with
                    // usages. A port with usages and such a connection is already locked at this
                    // point, so these checks only decide the outcome for ports without
                    // FbPortUsages.
                    if (mOutp.IsConnectedToLocalGroupPort(cpcrr) || mOutp.IsConnectedToOtherGroupPort(cpcrr))
                    {
                        IsEnabled = false;
                        IsChecked = true;
                        ChangeCheckStatusOnly = true;
                    }
                }

                // A port referenced by any global variable is locked as used.
                if (!ChangeCheckStatusOnly == true && mOutp.FbPortGlobalVariableReferences.Any())
                {
                    IsEnabled = false;
                    IsChecked = true;
                    ChangeCheckStatusOnly = true;
                }
            }

        }

        /// <inheritdoc />
        protected override void UpdateImageSource()
        {
            // An item without an Object shows no image at all.
            if (Object != null)
            {
                // The image follows IsChecked at the moment of the call, so it only reflects a
                // later change if this method runs again.
                if (!IsChecked)
                {
                    ImageSource = IMAGE_SOURCE_BOOL_OUTPUT_UNUSED;
                }
                else
                {
                    ImageSource = IMAGE_SOURCE_BOOL_OUTPUT_USED;
                }
            }
            else
            {
                ImageSource = null;
            }

        }
        #endregion
    }
}
