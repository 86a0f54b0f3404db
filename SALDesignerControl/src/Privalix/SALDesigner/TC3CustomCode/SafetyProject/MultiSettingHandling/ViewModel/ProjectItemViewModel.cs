/*
 * Root node of the add-columns tree for a safety project: it has no parent, starts expanded and
 * walks the project's visible children. Safety group folders become group nodes and user function
 * block folders become user FB nodes. Each is added only if it has children, so branches with
 * nothing to offer drop out of the tree.
 */
using System;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
    public class ProjectItemViewModel : AddColumnsItemViewModel<SafetyProjectNode>
    {
        public override string Name
        {
            get
            {
                return Object.Caption;
            }
        }

        /// <summary>
        /// With a null parent, OnVisibilityChanged stops at this node, because it only updates a
        /// non-null parent.
        /// </summary>
        public ProjectItemViewModel(SafetyProjectNode project, AddColumnsViewModel rootViewModel) :
            base(null, project, rootViewModel)
        {
            IsExpanded = true;
            var child = Object.FirstVisibleChild;

            while (child != null)
            {
                if (child is SafetyFolderNode)
                {
                    var safetyChild = child as SafetyFolderNode;
                    if (safetyChild.Type == FolderType.TwinSafeGroup)
                    {
                        var groupVM = new GroupItemViewModel(this, safetyChild, this.RootViewModel);
                        if (groupVM.Children.Any())
                        {
                            Children.Add(groupVM);
                        }
                    }
                    else if (safetyChild.Type == FolderType.UserFBs)
                    {
                        var userFbVM = new UserFBsItemViewModel(this, safetyChild, this.RootViewModel);
                        if (userFbVM.Children.Any())
                        {
                            Children.Add(userFbVM);
                        }
                    }
                }

                child = child.NextVisibleSibling;
            }
        }
    }
}
