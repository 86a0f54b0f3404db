/*
 * Unpacks the object array that the Visual Studio wizard host passes as context parameters: the
 * first element names the wizard kind, and the remaining elements are read by position into fields
 * exposed through read-only properties. New-project wizards use one layout, add-item and
 * add-subproject wizards share another, and the solution directory is derived from the local
 * directory.
 */
using System;
using EnvDTE;

namespace WizardToolLibrary
{
    /// <summary>
    /// Provides access to the WizardContext parameters of a
    /// IWizard.RunWizard() call.
    /// </summary>
    public class WizardContextParameters
    {

        #region ContextParams Identifiers
        public const string vsWizardNewProject = "{0F90E1D0-4999-11D1-B6D1-00A0C90F2744}";
        public const string vsWizardAddItem = "{0F90E1D1-4999-11D1-B6D1-00A0C90F2744}";
        public const string vsWizardAddSubProject = "{0F90E1D2-4999-11D1-B6D1-00A0C90F2744}";
        #endregion

        /// <summary>
        /// Members start at 1, so an instance whose wizard identifier matched none of the constants
        /// keeps the value 0, which names no member.
        /// </summary>
        public enum WizardType
        {
            NewProjectWizard = 1,
            AddItemWizard,
            AddSubProjectWizard
        }
        
        #region Fields

        private WizardType _type;

        private String _projectName;
        private String _localDirectory;
        private String _installationDirectory;

        // Wizard Context for ProjectWizards
        private bool _isFExclusive;
        private String _solutionDir;
        private String _solutionName;
        // Works with ProjectWizards and AddItem Wizard
        private bool _isSilent;

        private ProjectItems _projectItems = null;
        private String _itemName = null;
        #endregion

        public WizardContextParameters(ref object[] ContextParams)
        {
            
            // Compared case-insensitively with the three identifier constants; ToString on a null
            // first element throws, and an unknown identifier leaves every other field at its
            // default.
            string wizardID = ContextParams[0].ToString();

            if (wizardID.Equals(vsWizardNewProject, StringComparison.CurrentCultureIgnoreCase))
            {
                _type = WizardType.NewProjectWizard;
                GetAddProjectWizardParmaters(ref ContextParams);
            }
            else if (wizardID.Equals(vsWizardAddItem, StringComparison.CurrentCultureIgnoreCase))
            {
                _type = WizardType.AddItemWizard;
                GetAddItemOrAddSubProjectWizardParameters(ref ContextParams);
            }
            else if (wizardID.Equals(vsWizardAddSubProject, StringComparison.CurrentCultureIgnoreCase))
            {
                _type = WizardType.AddSubProjectWizard;
                GetAddItemOrAddSubProjectWizardParameters(ref ContextParams);
            }

        }

        public WizardType Type
        {
            get { return _type; }
        }

        public String LocalDirectory
        {
            get { return _localDirectory; }
        }

        /// <summary>
        /// Only add-item wizards return a project, taken from the ProjectItems in the third slot;
        /// add-subproject wizards also store that object but get null here.
        /// </summary>
        public Project Project
        { 
            get
            {
                if(_type == WizardType.AddItemWizard)
                {
                    return _projectItems.ContainingProject;
                 }
                return null;   
            }
        }

        public String ProjectName
        {
            get { return _projectName; }
        }

        public String SolutionName
        {
            get { return _solutionName; }
        }

        public String SolutionDirectory
        {
            get { return _solutionDir; }
        }

        public bool IsFExclusive
        {
            get { return _isFExclusive; }
        }

        public bool IsSilent
        {
            get { return _isSilent; }
        }

        public String ItemName
        {
            get { return _itemName; }
        }


        /// <summary>
        /// Expects at least seven elements; slots 4 and 6 must hold boxed bools or the casts throw
        /// InvalidCastException.
        /// </summary>
        private void GetAddProjectWizardParmaters(ref object[] ContextParams)
        {
            _projectName = ContextParams[1].ToString();
            _localDirectory = ContextParams[2].ToString();
            _installationDirectory = ContextParams[3].ToString();
            _isFExclusive = (bool) ContextParams[4];
            _solutionName = ContextParams[5].ToString();
            _isSilent = (bool) ContextParams[6];

            // With a solution name, the solution directory is the parent of the local directory,
            // e.g. "work\Sln\Proj" gives "work\Sln" on Windows; a separator at index 0 or none at
            // all keeps the whole local directory.
            if (String.IsNullOrEmpty(_solutionName))
            {
                _solutionDir = _localDirectory;
            }
            else
            {
                int lastDirSep = _localDirectory.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                if (lastDirSep > 0)
                {
                    _solutionDir = _localDirectory.Substring(0, lastDirSep);
                }
                else
                {
                    _solutionDir = _localDirectory;
                }
            }

        }

        private void GetAddItemOrAddSubProjectWizardParameters(ref object[] ContextParams)
        {
            _projectName = ContextParams[1].ToString();
            // The direct cast throws InvalidCastException if the third slot holds something other
            // than ProjectItems.
            _projectItems = (ProjectItems) ContextParams[2];
            _localDirectory = ContextParams[3].ToString();
            _itemName = ContextParams[4].ToString();
            _installationDirectory = ContextParams[5].ToString();
            // The silent flag in the seventh slot is optional; a six-element array reads it as
            // false.
            if (ContextParams.Length > 6)
            {
                _isSilent = (bool)ContextParams[6];
            }
            else
            {
                // The silent parameter is not always passed, e.g. for AddSubProject wizards
                _isSilent = false;
            }
        }

    }
}
