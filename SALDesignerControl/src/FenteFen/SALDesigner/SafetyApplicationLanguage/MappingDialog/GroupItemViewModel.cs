/*
 * Builds the mapping-tree node for one TwinSAFE group folder and fills it from the folder's
 * visible children, in sibling order. Application-language files become safety application nodes
 * when a model can be found. Group-configuration files become group config nodes only when the
 * dialog's current object is a GroupConfig. FSOEDevices folders become alias folder nodes, and
 * anything else is skipped. IsLocalGroup compares the folder's ID with the dialog's current group;
 * it decides whether this node opens expanded, and child nodes read it to learn whether they
 * belong to the local group.
 */
using System;
using System.Windows.Media;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    /// <summary>
    /// The view model (wrapper) for a safety folders node in the mapping dialog.
    /// </summary>
    public class GroupItemViewModel : MappingItemViewModel<SafetyFolderNode>
    {
        /// <summary>
        /// This image is shared by every instance. The static constructor loads and freezes it
        /// once, so it is ready before the base constructor's UpdateImageSource call.
        /// </summary>
        private static ImageSource IMAGE_SOURCE_GROUP_DEACTIVATED = null;


        static GroupItemViewModel()
        {
            IMAGE_SOURCE_GROUP_DEACTIVATED = ImageConverter.GetImageSourceFromDrawingBitmap(Images.Mapping_DeactivateGroup);
            IMAGE_SOURCE_GROUP_DEACTIVATED.Freeze();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="GroupItemViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent item view model.</param>
        /// <param name="groupNode">The TwinSAFE group.</param>
        /// <param name="rootViewModel">The root item view model.</param>
        public GroupItemViewModel(BaseItemViewModel parent, SafetyFolderNode groupNode, MappingDialogViewModel rootViewModel)
            : base(parent, groupNode, rootViewModel)
        {
            // Overrides the collapsed default set by the base constructor, so only the current
            // group opens expanded.
            IsExpanded = IsLocalGroup;

            for (var fileItem = groupNode.FirstVisibleChild; fileItem != null; fileItem = fileItem.NextVisibleSibling)
            {
                #region Add safety applications
                var salFile = fileItem as SafetyFileNode;
                if (salFile != null)
                {
                    if (salFile.Type == SafetyFileType.ApplicationLanguage)
                    {
                        // When no model is found, the file gets no node.
                        SafetyApplication appl = GetSafetyApplication(salFile);

                        if (appl != null)
                        {
                            var applVM = new SafetyApplicationItemViewModel(this, appl, salFile, RootViewModel);
                            Children.Add(applVM);
                        }
                    }
                    else
                    {
                        if (salFile.Type == SafetyFileType.GroupConfig)
                        {
                            var grpConfFile = fileItem as SafetyFileNode;
                            // Config nodes are listed only when Settings.CurrentObject is a
                            // GroupConfig; its GroupConfigHandler then looks up the config that
                            // belongs to this file.
                            var projectConimpl = RootViewModel.Settings.CurrentObject as GroupConfig;
                            if (projectConimpl != null)
                            {
                                projectConimpl = projectConimpl.GroupConfigHandler.GetGroupConfig(grpConfFile);
                                var grpConVM = new GroupConfigItemViewModel(this, projectConimpl, RootViewModel);
                                Children.Add(grpConVM);
                            }


                        }
                    }
                }
                #endregion
                #region Add alias folder
                else
                {
                    // Entries that are not files count only when they are FSOEDevices folders;
                    // other folders are left out.
                    var aliasFolder = fileItem as SafetyFolderNode;
                    if (aliasFolder != null && aliasFolder.Type == Privalix.SALDesigner.TC3CustomCode.SafetyProject.FolderType.FSOEDevices)
                    {
                        var aliasFolderVM = new AliasFolderItemViewModel(this, aliasFolder, RootViewModel);
                        Children.Add(aliasFolderVM);
                    }
                }
                #endregion
            }
        }


        public override string Name
        {
            get
            {
                return Object.Caption;
            }
        }


        /// <summary>
        /// Determines whether this instance is the current/active group.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is the current group; otherwise, <c>false</c>.
        /// </value>
        public bool IsLocalGroup
        {
            get
            {
                // Groups are matched by ID, not by reference; when no current group is set, no
                // group is local.
                return (RootViewModel.Settings.CurrentGroup != null && RootViewModel.Settings.CurrentGroup.ID == Object.ID);
            }
        }


        /// <summary>
        /// Gets the safety application model that represents the specified safety file node.
        /// </summary>
        /// <param name="salFile">The safety file node.</param>
        /// <returns>The safety application.</returns>
        private SafetyApplication GetSafetyApplication(SafetyFileNode salFile)
        {
            SafetyApplication appl = null;
            var safetyDsl = RootViewModel.Settings.Applications.ApplicationLanguage as SafetyDsl;
            // Models are first looked up by file node in the freshest dictionary; when that
            // dictionary is null or lacks the file, the model is fetched by the file's ID instead.
            var dict = safetyDsl.GetFreshestModelsDictionary();
            if (dict == null || !dict.TryGetValue(salFile, out appl))
            {
                appl = safetyDsl.GetModel(salFile.ID);
            }

            return appl;
        }


        protected override void UpdateImageSource()
        {
            if (ImageSource == null)
            {
                // The image is assigned only while none is set, so later calls keep the
                // deactivated group image.
                ImageSource = IMAGE_SOURCE_GROUP_DEACTIVATED;
            }
        }
    }
}
