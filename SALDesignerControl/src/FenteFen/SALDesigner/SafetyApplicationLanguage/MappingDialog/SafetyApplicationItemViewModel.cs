using System;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Microsoft.VisualStudio.Project;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    /// <summary>
    /// The view model (wrapper) for a safety application in the mapping dialog.
    /// </summary>
    public class SafetyApplicationItemViewModel : MappingItemViewModel<SafetyApplication>
    {
        private Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyFileNode mSafetyFileNode = null;


        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyApplicationItemViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent item view model.</param>
        /// <param name="appl">The safety application.</param>
        /// <param name="representingFileNode">The safety file node.</param>
        /// <param name="rootViewModel">The root item view model.</param>
        public SafetyApplicationItemViewModel(GroupItemViewModel parent, SafetyApplication appl, SafetyFileNode representingFileNode, MappingDialogViewModel rootViewModel)
            : base(parent, appl, rootViewModel)
        {
            mSafetyFileNode = representingFileNode;

            // A null parent counts as local. The only constructor takes a GroupItemViewModel, so
            // usually the parent group decides.
            if (parent == null || parent.IsLocalGroup)
            {
                IsLocalGroup = true;
            }

            #region Group ports
            // Group ports are listed only for callback SAL files, with one child for every group
            // port type. The port constructor throws for any value it does not list.
            if (appl.IsFileExtensionSalCallback())
            {
                var ports = TwinSAFEGroupAliasPortTypeExtensions.GroupPortTypes;
                foreach (var port in ports)
                {
                    var portVM = new GroupPortItemViewModel(this, appl, port, RootViewModel);
                    Children.Add(portVM);
                }
            }
            #endregion

            // Only add Variables if the SAL file is in the local group
            if (IsLocalGroup)
            {
                #region Variables
                foreach (var variabl in appl.Variables)
                {
                    foreach (var usage in variabl.Usages)
                    {
                        var usageVM = new VariableUsagesItemViewModel(this, usage, RootViewModel);
                        Children.Add(usageVM);
                    }
                }
                #endregion
            }

            #region Networks
            foreach (var network in appl.Networks)
            {
                var networkVM = new NetworkItemViewModel(this, network, RootViewModel);
                Children.Add(networkVM);
            }
            #endregion
        }


        public override string Name
        {
            get
            {
                // The file name is used without its extension; without a file node the parent's
                // name is used, and without a parent an empty string.
                if (mSafetyFileNode != null)
                {
                    return System.IO.Path.GetFileNameWithoutExtension(mSafetyFileNode.Caption);
                }
                else if (Parent != null)
                {
                    return Parent.Name;
                }

                return string.Empty;
            }
        }


        /// <summary>
        /// Gets a value indicating whether this instance represents a .SAL file in the local (current) group.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is local group; otherwise, <c>false</c>.
        /// </value>
        public bool IsLocalGroup
        {
            get;
            protected set;
        }
    }
}
