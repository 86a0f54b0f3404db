/*
 * Holds a user's name, password and list of access rights. For each of six access rights it
 * exposes two derived properties for a WPF view: a Visibility that is Visible only when that right
 * is present and selected, and the right's CheckBoxImage. Rights are found by comparing
 * CheckBoxText with a localized resource string, so a list built with other texts matches nothing.
 * Each getter searches AccesRights anew on every read, so results reflect the list's current
 * contents.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System.Windows.Media;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// Class to gather the needed user information
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// Name of the user
        /// </summary>
        public String UserName { get; set; }

        /// <summary>
        /// Password of the user
        /// </summary>
        public String Password { get; set; }

        /// <summary>
        /// List of the access rights of the user
        /// </summary>
        public Collection<AccessRights> AccesRights { get; set; }

        /// <summary>
        /// Indicates if the change password symbol should be viewed
        /// </summary>
        public Visibility VisibleChangePasswordAccesRight
        {
            get
            {
                // FirstOrDefault returns the first right with this text, or null when none
                // matches. AccesRights itself must not be null, since FirstOrDefault throws
                // ArgumentNullException for a null source.
                AccessRights changePasswordAccessRight = AccesRights.FirstOrDefault(ar => ar.CheckBoxText == Resources.UserAdministration_ChangePassword);
                if (changePasswordAccessRight == null)
                    return Visibility.Hidden;
                // Hidden rather than Collapsed keeps the icon's layout space reserved. A missing
                // right and an unselected one give the same result.
                if (!changePasswordAccessRight.IsSelected)
                    return Visibility.Hidden;

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// The change password image source
        /// </summary>
        public ImageSource ChangePasswordImage
        {
            get
            {
                // Returns the image whenever the right exists, selected or not; whether it shows
                // is decided by the matching Visible property.
                AccessRights changePasswordAccessRight = AccesRights.FirstOrDefault(ar => ar.CheckBoxText == Resources.UserAdministration_ChangePassword);
                if (changePasswordAccessRight == null)
                    return null;
                return changePasswordAccessRight.CheckBoxImage;
            }
        }

        /// <summary>
        /// Indicates if the safe logic symbol should be viewed
        /// </summary>
        public Visibility VisibleDwnSafeLogicAccesRight
        {
            get
            {
                // Same lookup as for changing the password, keyed by the download-safe-logic text.
                AccessRights dwnSafeLogicAccessRight = AccesRights.FirstOrDefault(ar => ar.CheckBoxText == Resources.UserAdministration_DownloadSafeLogicData);
                if (dwnSafeLogicAccessRight == null)
                    return Visibility.Hidden;
                if (!dwnSafeLogicAccessRight.IsSelected)
                    return Visibility.Hidden;

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// The dwn safe logic image source
        /// </summary>
        public ImageSource DwnSafeLogicImage
        {
            get
            {
                // Null when no right carries this text; otherwise the image of the first one that
                // does.
                AccessRights dwnSafeLogicAccessRight = AccesRights.FirstOrDefault(ar => ar.CheckBoxText == Resources.UserAdministration_DownloadSafeLogicData);
                if (dwnSafeLogicAccessRight == null)
                    return null;
                return dwnSafeLogicAccessRight.CheckBoxImage;
            }
        }

        /// <summary>
        /// Indicates if the mapping symbol should be viewed
        /// </summary>
        public Visibility VisibleDwnMappingAccesRight
        {
            get
            {
                // Keyed by the download-mapping text; only the first right with this text is
                // considered.
                AccessRights dwnMappingAccessRight = AccesRights.FirstOrDefault(ar => ar.CheckBoxText == Resources.UserAdministration_DownloadMappingData);
                if (dwnMappingAccessRight == null)
                    return Visibility.Hidden;
                if (!dwnMappingAccessRight.IsSelected)
                    return Visibility.Hidden;

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// The mapping image source
        /// </summary>
        public ImageSource DwnMappingImage
        {
            get
            {
                // The image does not depend on IsSelected, only on the right being listed.
                AccessRights dwnMappingAccessRight = AccesRights.FirstOrDefault(ar => ar.CheckBoxText == Resources.UserAdministration_DownloadMappingData);
                if (dwnMappingAccessRight == null)
                    return null;
                return dwnMappingAccessRight.CheckBoxImage;
            }
        }

        /// <summary>
        /// Indicates if the safe user symbol should be viewed
        /// </summary>
        public Visibility VisibleDwnSafeUserAccesRight
        {
            get
            {
                // Keyed by the text for downloading safe user data replacement values; if two
                // rights carry it, only the first counts.
                AccessRights dwnSafeUserAccessRight = AccesRights.FirstOrDefault(ar => ar.CheckBoxText == Resources.UserAdministration_DownloadSafeUserDataReplacementValues);
                if (dwnSafeUserAccessRight == null)
                    return Visibility.Hidden;
                if (!dwnSafeUserAccessRight.IsSelected)
                    return Visibility.Hidden;

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// The safe user image source
        /// </summary>
        public ImageSource DwnSafeUserImage
        {
            get
            {
                // Uses the same resource string as VisibleDwnSafeUserAccesRight, so both
                // properties always refer to the same right.
                AccessRights dwnSafeUserAccessRight = AccesRights.FirstOrDefault(ar => ar.CheckBoxText == Resources.UserAdministration_DownloadSafeUserDataReplacementValues);
                if (dwnSafeUserAccessRight == null)
                    return null;
                return dwnSafeUserAccessRight.CheckBoxImage;
            }
        }

        /// <summary>
        /// Indicates if the info symbol should be viewed
        /// </summary>
        public Visibility VisibleDwnInfoAccesRight
        {
            get
            {
                // Visible only when the info-download right is both listed and selected.
                AccessRights dwnInfoAccessRight = AccesRights.FirstOrDefault(ar => ar.CheckBoxText == Resources.UserAdministration_DownloadInfoData);
                if (dwnInfoAccessRight == null)
                    return Visibility.Hidden;
                if (!dwnInfoAccessRight.IsSelected)
                    return Visibility.Hidden;

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// The info image source
        /// </summary>
        public ImageSource DwnInfoImage
        {
            get
            {
                // Null when the info-download right is missing; otherwise its CheckBoxImage.
                AccessRights dwnSafeInfoAccessRight = AccesRights.FirstOrDefault(ar => ar.CheckBoxText == Resources.UserAdministration_DownloadInfoData);
                if (dwnSafeInfoAccessRight == null)
                    return null;
                return dwnSafeInfoAccessRight.CheckBoxImage;
            }
        }

        /// <summary>
        /// Indicates if the activate/deactivate groups symbol should be viewed
        /// </summary>
        public Visibility VisibleActivateGroupAccesRight
        {
            get
            {
                // Keyed by the activate/deactivate groups text; a missing or unselected right
                // hides the icon.
                AccessRights activateGroupAccessRight = AccesRights.FirstOrDefault(ar => ar.CheckBoxText == Resources.UserAdministration_ActivateDeactivateGroups);
                if (activateGroupAccessRight == null)
                    return Visibility.Hidden;
                if (!activateGroupAccessRight.IsSelected)
                    return Visibility.Hidden;

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// The activate/deactivate groups image source
        /// </summary>
        public ImageSource ActivateGroupImage
        {
            get
            {
                // Same lookup as VisibleActivateGroupAccesRight; the image is returned even when
                // the right is not selected.
                AccessRights activateGroupAccessRight = AccesRights.FirstOrDefault(ar => ar.CheckBoxText == Resources.UserAdministration_ActivateDeactivateGroups);
                if (activateGroupAccessRight == null)
                    return null;
                return activateGroupAccessRight.CheckBoxImage;
            }
        }
    }
}
