/*
 * Holds the data the safe motion wizard pages show and edit for one project: its names, author,
 * target devices and the system manager it belongs to. The selection pages group projects by
 * SystemManagerKey and compare names only inside one key. They record each name problem in
 * NameError under its ErrorClass. The rename handler adds these entries, overwrites them with null
 * or removes them, so a key may be present with a null value.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    public class ProjectModel
    {
        #region Public Properties

        public string ProjectDevicesKey { get; set; }
        public string ProjectName { get; set; }
        public string ProjectNameInternal { get; set; }
        public string Author { get; set; }
        /// <summary>
        /// The selection page checks name validity only for projects with at least one device here,
        /// and ProjectViewModel reads channels from the first device only.
        /// </summary>
        public IList<DeviceModel> TargetDevices { get; set; }
        public TargetSystemTemplateSettings.TargetSystemSubType TargetSystemSubType { get; set; }
        /// <summary>
        /// Name uniqueness is checked only among projects and counterparts that share this key, and
        /// the selection page groups its list by it.
        /// </summary>
        public string SystemManagerKey { get; set; }
        public string SystemManagerProjectFolder { get; set; }
        public bool NameIsReadOnly { get; set; }
        public SafetyProjectNode ProjectNode { get; set; }
        public List<int> MultisettingIds { get; set; }
        /// <summary>
        /// One message per ErrorClass; uniqueNameSameType may hold null after a conflict clears
        /// instead of being removed, so a present key does not by itself mean an error.
        /// </summary>
        public Dictionary<ErrorClass, string> NameError { get; set; }
        /// <summary>
        /// Used for giving a hint in the UI when checking for name conflicts. 
        /// </summary>
        public ProjectModelType ProjectType { get; set; }

        /// <summary>
        /// Use for formatting the name error hint. 
        /// </summary>
        internal static Dictionary<ProjectModelType, string> ProjectModelTypeNameDict
        {
            get
            {
                // A new dictionary is built on every read, with just three keys; its values fill
                // the counterpart hint, e.g. MasterProject gives "Master".
                return new Dictionary<ProjectModelType, string>()
                {
                    { ProjectModelType.None, "None" },
                    { ProjectModelType.MasterProject, "Master" },
                    { ProjectModelType.SafeMotionProject, "Safe Motion" }
                };
            }
        }

        #endregion Public Properties
    }
}
