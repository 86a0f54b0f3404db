using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Interface wrapper for the TargetSystemPropertyPage
    /// COM object must be visible and have a GUID.
    /// The property of the TabName needs to be present to show a nice tabname
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("AE66F093-6EC8-4B54-8703-6E9882AF20BD")]
    public class TargetSystemPropertyPage : PropertyPageWrapper
    {
        /// <summary>
        /// Set the name of the class objekt to instantiate
        /// </summary>
        public TargetSystemPropertyPage()
        {
            // Name handed to the package's GetClassInstance to load the page matching the
            // installed version.
            _ClassName = "TargetSystemPropertyPage";
        }
        /// <summary>
        /// Override to return name of page for display in VS
        /// </summary>
        public override string TabName
        {
            get
            {
                // Also passed to the placeholder page as its title if the real page cannot be
                // loaded.
                return FenteFen.SALDesigner.SafetyApplicationLanguage.Properties.Resources.PropertyPage_TargetSystem; 
            }
        }
    }
    /// <summary>
    /// Interface wrapper for the UserAdministrationPropertyPage
    /// COM object must be visible and have a GUID.
    /// The property of the TabName needs to be present to show a nice tabname
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("656306E2-2B75-43FF-8B90-7C69ECFC3CA6")]
    public class UserAdministrationPropertyPage : PropertyPageWrapper
    {
        /// <summary>
        /// Set the name of the class objekt to instantiate
        /// </summary>
        public UserAdministrationPropertyPage()
        {
            // Name handed to the package's GetClassInstance to load the page matching the
            // installed version.
            _ClassName = "UserAdministrationPropertyPage";
        }
        /// <summary>
        /// Override to return name of page for display in VS
        /// </summary>
        public override string TabName
        {
            get
            {
                // Also used as the placeholder title when loading fails.
                return FenteFen.SALDesigner.SafetyApplicationLanguage.Properties.Resources.PropertyPage_UserAdministration;
            }
        }
    }
    /// <summary>
    /// Interface wrapper for the BackupRestorePropertyPage
    /// COM object must be visible and have a GUID.
    /// The property of the TabName needs to be present to show a nice tabname
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("5FD3A233-5EA6-4F0F-A3EB-C17EE6FA4E78")]
   public class BackupRestorePropertyPage : PropertyPageWrapper
   {
        /// <summary>
        /// Set the name of the class objekt to instantiate
        /// </summary>
        public BackupRestorePropertyPage()
        {
            // Name handed to the package's GetClassInstance to load the page matching the
            // installed version.
            _ClassName = "BackupRestorePropertyPage";
        }
        /// <summary>
        /// Override to return name of page for display in VS
        /// </summary>
        public override string TabName
        {
            get
            {
                // Also used as the placeholder title when loading fails.
                return FenteFen.SALDesigner.SafetyApplicationLanguage.Properties.Resources.PropertyPage_BackupRestore;
            }
        }
   }



    /// <summary>
    /// Interface wrapper for the CRCDistributionPropertyPage
    /// COM object must be visible and have a GUID.
    /// The property of the TabName needs to be present to show a nice tabname
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("54DD83D1-1607-4BD0-88CE-DFC00863AF88")]
    public class CRCDistributionPropertyPage : PropertyPageWrapper
    {
        /// <summary>
        /// Set the name of the class objekt to instantiate
        /// </summary>
        public CRCDistributionPropertyPage()
        {
            // Name handed to the package's GetClassInstance to load the page matching the
            // installed version.
            _ClassName = "CRCDistributionPropertyPage";
        }
        /// <summary>
        /// Override to return name of page for display in VS
        /// </summary>
        public override string TabName
        {
            get
            {
                // Also used as the placeholder title when loading fails.
                return FenteFen.SALDesigner.SafetyApplicationLanguage.Properties.Resources.PropertyPage_CRCDistribution;
            }
        }
    }

    /// <summary>
    /// Interface wrapper for the ProjectSettingsPropertyPage
    /// COM object must be visible and have a GUID.
    /// The property of the TabName needs to be present to show a nice tabname
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("8A4E65D7-4E57-4E14-A149-02F9FDEE3C47")]
    public class ProjectSettingsPropertyPage : PropertyPageWrapper
    {
        /// <summary>
        /// Set the name of the class objekt to instantiate
        /// </summary>
        public ProjectSettingsPropertyPage()
        {
            // Name handed to the package's GetClassInstance to load the page matching the
            // installed version.
            _ClassName = "ProjectSettingsPropertyPage";
        }
        /// <summary>
        /// Override to return name of page for display in VS
        /// </summary>
        public override string TabName
        {
            get
            {
                // This title is a fixed literal rather than a resource string, so it is not
                // localized.
                return "Project Settings";
            }
        }
    }

    /// <summary>
    /// Interface wrapper for the ProjectDocumentationPropertyPage
    /// COM object must be visible and have a GUID.
    /// The property of the TabName needs to be present to show a nice tabname
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("65A600FB-4452-4BB6-9D36-154B473B9E10")]
    public class ProjectDocumentationPropertyPage : PropertyPageWrapper
    {
        /// <summary>
        /// Set the name of the class objekt to instantiate
        /// </summary>
        public ProjectDocumentationPropertyPage()
        {
            // Name handed to the package's GetClassInstance to load the page matching the
            // installed version.
            _ClassName = "ProjectDocumentationPropertyPage";
        }
        /// <summary>
        /// Override to return name of page for display in VS
        /// </summary>
        public override string TabName
        {
            get
            {
                // This title is a fixed literal rather than a resource string, so it is not
                // localized.
                return "Documentation";
            }
        }
    }

}
