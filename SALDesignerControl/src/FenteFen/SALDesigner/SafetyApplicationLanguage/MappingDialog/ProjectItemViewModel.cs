/*
 * Builds the root node of the mapping tree for a safety project; this node has no parent. Its
 * children come in a fixed order: first one node per latest global variable list, then one group
 * node per visible folder of type TwinSafeGroup directly under the project. It sets no image of
 * its own, so the base class's empty UpdateImageSource leaves ImageSource null.
 */
using System;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    /// <summary>
    /// The view model (wrapper) for the safety project in the mapping dialog.
    /// </summary>
    public class ProjectItemViewModel : MappingItemViewModel<SafetyProjectNode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectItemViewModel"/> class.
        /// </summary>
        /// <param name="project">The safety project.</param>
        /// <param name="rootViewModel">The root item view model.</param>
        public ProjectItemViewModel(SafetyProjectNode project, MappingDialogViewModel rootViewModel)
            : base(null, project, rootViewModel)
        {
            #region Global variable lists
            foreach (var latestGlobalVariableList in project.GlobalVariablesDirectory.LatestGlobalVariableLists)
            {
                var globalVariableListVM = new GlobalVariableListViewModel(this,
                    latestGlobalVariableList, RootViewModel);
                Children.Add(globalVariableListVM);
            }
            #endregion

            #region SafetyFolderNodes which can either be TwinSafe groups or grouping safety folders
            // Only the project's direct visible children are checked; other folder types, and any
            // groups nested inside them, get no node.
            for (var folderItem = Object.FirstVisibleChild; folderItem != null; folderItem = folderItem.NextVisibleSibling)
            {
                var folder = folderItem as SafetyFolderNode;
                if (folder != null && folder.Type == Privalix.SALDesigner.TC3CustomCode.SafetyProject.FolderType.TwinSafeGroup)
                {
                    var groupVM = new GroupItemViewModel(this, folder, RootViewModel);
                    Children.Add(groupVM);
                }
            }
            #endregion
        }

        public override string Name
        {
            get
            {
                // The project's caption is both its displayed name and the name the search filter
                // matches.
                return Object.Caption;
            }
        }
    }
}
