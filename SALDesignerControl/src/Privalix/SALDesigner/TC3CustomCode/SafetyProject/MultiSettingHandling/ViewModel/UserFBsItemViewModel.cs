/*
 * Builds the add-columns tree level for the user function block folder. Each visible user FB file
 * whose model can be found becomes an application node, which is added only if it has children.
 * Models come from the root view model's user FB handler, first from its freshest-models
 * dictionary and otherwise by file ID. Nodes share one frozen deactivated-user-FB icon.
 */
using System;
using System.Linq;
using System.Windows.Media;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog;
using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
    public class UserFBsItemViewModel : AddColumnsItemViewModel<SafetyFolderNode>
    {
        public override string Name
        {
            get
            {
                return Object.Caption;
            }
        }

        public UserFBsItemViewModel(BaseItemViewModel parent, SafetyFolderNode userFbFolderNode, AddColumnsViewModel rootViewModel) :
            base(parent, userFbFolderNode, rootViewModel)
        {
            // User FB folders start expanded, overriding the base default.
            IsExpanded = true;
            var child = userFbFolderNode.FirstVisibleChild;
            while (child != null)
            {
                if (child is SafetyFileNode)
                {
                    var favChild = child as SafetyFileNode;
                    // Files of other types and any subfolders are ignored, so no alias folders
                    // appear at this level, unlike at the group level.
                    if (favChild.Type == SafetyFileType.UserFB)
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

                child = child.NextVisibleSibling;
            }
        }

        private SafetyApplication GetSafetyApplication(SafetyFileNode salFile)
        {
            SafetyApplication applModel = null;

            var dict = RootViewModel.UserFbHandler.GetFreshestModelsDictionary();

            // A null dictionary or a file missing from it falls back to GetModel with the file's
            // ID; a null result there leaves the file out of the tree.
            if (dict == null || !dict.TryGetValue(salFile, out applModel))
            {
                applModel = RootViewModel.UserFbHandler.GetModel(salFile.ID);
            }

            return applModel;
        }

        private static ImageSource IMAGE_SOURCE_USERFB_DEACTIVATED;
        static UserFBsItemViewModel()
        {
            IMAGE_SOURCE_USERFB_DEACTIVATED = global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images.ImageConverter.GetImageSourceFromDrawingBitmap(global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Mapping_DeactivateUserFb);
            IMAGE_SOURCE_USERFB_DEACTIVATED.Freeze();
        }
        protected override void UpdateImageSource()
        {
            // Only an unset icon is replaced.
            if (ImageSource == null)
            {
                ImageSource = IMAGE_SOURCE_USERFB_DEACTIVATED;
            }
        }
    }
}
