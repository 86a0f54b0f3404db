/*
 * Builds the add-columns tree level for a safety group folder by walking the folder's visible
 * children in order: a safety application file becomes an application node and an FSoE device
 * folder an alias folder node, and each node is kept only if it ended up with children. The model
 * for a file comes from the DSL's freshest-models dictionary when that holds the file, otherwise
 * it is loaded by file ID, and a file with no model is skipped. Group nodes share one frozen
 * deactivated-group icon.
 */
using System;
using System.Linq;
using System.Windows.Media;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog;
using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
    public class GroupItemViewModel : AddColumnsItemViewModel<SafetyFolderNode>
    {
        public override string Name
        {
            get
            {
                return Object.Caption;
            }
        }

        public GroupItemViewModel(BaseItemViewModel parent, SafetyFolderNode groupNode, AddColumnsViewModel rootViewModel) :
            base(parent, groupNode, rootViewModel)
        {
            // Group nodes start expanded, overriding the collapsed default of the base.
            IsExpanded = true;
            var child = groupNode.FirstVisibleChild;
            while (child != null)
            {
                // Child nodes of any other kind, and files of other types, are skipped.
                if (child is SafetyFileNode)
                {
                    var favChild = child as SafetyFileNode;
                    if (favChild.Type == SafetyFileType.ApplicationLanguage)
                    {
                        var appl = GetSafetyApplication(favChild);
                        if (appl != null)
                        {
                            var applVM = new SafetyApplicationItemViewModel(this, appl, favChild, this.RootViewModel);
                            if (applVM.Children.Any())
                            {
                                Children.Add(applVM);
                            }
                        }
                    }
                }
                else if (child is SafetyFolderNode)
                {
                    var safetyFolder = child as SafetyFolderNode; 
                    if (safetyFolder.Type == FolderType.FSOEDevices)
                    {
                        var aliasFolderVM = new AliasFolderItemViewModel(this, safetyFolder, this.RootViewModel);
                        if (aliasFolderVM.Children.Any())
                        {
                            Children.Add(aliasFolderVM);
                        }
                    }
                }

                child = child.NextVisibleSibling;
            }
        }

        private SafetyApplication GetSafetyApplication(SafetyFileNode salFile)
        {
            SafetyApplication applModel = null;

            var safetyDsl = RootViewModel.SafetyDsl;
            var dict = safetyDsl.GetFreshestModelsDictionary();

            // A null dictionary or a file missing from it falls back to GetModel with the file's
            // ID; that result can still be null, which the constructor checks before building a
            // node.
            if (dict == null || !dict.TryGetValue(salFile, out applModel))
            {
                applModel = safetyDsl.GetModel(salFile.ID);
            }

            return applModel;
        }

        /// <summary>
        /// One image for all group nodes, built once in the static constructor.
        /// </summary>
        private static ImageSource IMAGE_SOURCE_GROUP_DEACTIVATED;
        static GroupItemViewModel()
        {
            IMAGE_SOURCE_GROUP_DEACTIVATED = global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images.ImageConverter.GetImageSourceFromDrawingBitmap(global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Mapping_DeactivateGroup);
            // Freezing makes the shared image read-only, so every node on any thread can use it
            // without change tracking.
            IMAGE_SOURCE_GROUP_DEACTIVATED.Freeze();
        }

        protected override void UpdateImageSource()
        {
            // Only an unset icon is filled in, so an image set earlier is kept.
            if (ImageSource == null)
            {
                ImageSource = IMAGE_SOURCE_GROUP_DEACTIVATED;
            }
        }
    }

    /// <summary>
    /// Node for an FSoE device alias folder in the add-columns tree. The tree's columns are
    /// function block parameters, which no alias device holds, so the folder gets no child and
    /// the group leaves it out.
    /// </summary>
    public class AliasFolderItemViewModel : AddColumnsItemViewModel<SafetyFolderNode>
    {
        public override string Name
        {
            get
            {
                return Object.Caption;
            }
        }

        public AliasFolderItemViewModel(BaseItemViewModel parent, SafetyFolderNode aliasFolderNode, AddColumnsViewModel rootViewModel) :
            base(parent, aliasFolderNode, rootViewModel)
        {
        }
    }
}
