/*
 * Tree node for one safety application model; it holds a child for each of the model's networks
 * that has children, in network order, and takes its name from the file that represents it.
 */
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
    public class SafetyApplicationItemViewModel :
        AddColumnsItemViewModel<FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication>
    {
        private SafetyFileNode mSafetyFileNode;
        public override string Name
        {
            get
            {
                // A caption "Guard.sal" gives "Guard"; without a file node the parent's name is
                // used, and with neither an empty string.
                if (mSafetyFileNode != null)
                {
                    return Path.GetFileNameWithoutExtension(mSafetyFileNode.Caption);
                }
                else 
                {
                    if (Parent != null)
                    {
                        return Parent.Name;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The parent must be a folder node, so group and user FB folders can hold applications but
        /// a project node cannot.
        /// </summary>
        public SafetyApplicationItemViewModel(AddColumnsItemViewModel<SafetyFolderNode> parent, FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication appl, SafetyFileNode representingFileNode, AddColumnsViewModel rootViewModel) :
            base(parent, appl, rootViewModel)
        {
            mSafetyFileNode = representingFileNode;

            IsExpanded = true;
            foreach (var netw in appl.Networks)
            {
                var networkVM = new NetworkItemViewModel(this, netw, this.RootViewModel);
                if (networkVM.Children.Any())
                {
                    Children.Add(networkVM);
                }
            }
        }
    }
}
