using System.Windows.Media.Imaging;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// One access right of a user as a check box of the user administration pages: its text, its
    /// image and whether it is chosen.
    /// </summary>
    public class AccessRights
    {
        public AccessRights()
        {
        }

        /// <summary>
        /// A copy of the given right, so the copy can be chosen on its own.
        /// </summary>
        public AccessRights(AccessRights accessRights)
        {
            CheckBoxText = accessRights.CheckBoxText;
            CheckBoxImage = accessRights.CheckBoxImage;
            IsSelected = accessRights.IsSelected;
        }

        public string CheckBoxText { get; set; }

        public BitmapSource CheckBoxImage { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// False locks the check box of a right the user may keep but not change.
        /// </summary>
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// The check box shows the text.
        /// </summary>
        public override string ToString()
        {
            return CheckBoxText;
        }
    }
}
