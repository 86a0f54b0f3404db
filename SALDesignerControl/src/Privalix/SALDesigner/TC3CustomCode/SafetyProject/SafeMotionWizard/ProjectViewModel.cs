/*
 * Is one entry on the project selection page. Beyond the base behaviour, it lists the safety
 * functions selected on the project's first target device and shows a one-line count per channel.
 * Both are computed once in the constructor from the model's current selections and do not follow
 * later changes.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Collections.ObjectModel;
using System.Text;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    public class ProjectViewModel : ProjectViewModelBase
    {
        #region Fields

        private ObservableCollection<SafetyFunctionViewModel> mSafetyFunctions;
        private ICollectionView mSafetyFunctionsCollView;
        private string mSafetyFunctionsSummary;

        #endregion Fields


        #region Public Properties

        public string NameHeader
        {
            get
            {
                return string.Format(Resources.SafeMotionWizard_ProjectName, ":");
            }
        }

        public string SafetyFunctionsHeader
        {
            get
            {
                return string.Format(Resources.SafeMotionWizard_SafetyFunction, ":");
            }
        }

        public string SafetyFunctionsSummary
        {
            get
            {
                return mSafetyFunctionsSummary;
            }
            set
            {
                if (value != mSafetyFunctionsSummary)
                {
                    mSafetyFunctionsSummary = value;
                    OnPropertyChanged("SafetyFunctionsSummary");
                }
            }
        }

        public ICollectionView SafetyFunctions
        {
            get { return mSafetyFunctionsCollView; }
            set
            {
                if (value != mSafetyFunctionsCollView)
                {
                    mSafetyFunctionsCollView = value;
                    OnPropertyChanged("SafetyFunctions");
                }
            }
        }

        #endregion Public Properties


        #region Constructors

        internal ProjectViewModel(ProjectSelectionViewModel viewModel, ProjectModel project) : base(viewModel, project)
        {
            mSafetyFunctions = new ObservableCollection<SafetyFunctionViewModel>();

            var sbSafetyFunctionSummary = new StringBuilder();

            // Only the first target device is read; with no device or no channels, the list stays
            // empty and the summary is an empty string.
            var firstDevice = project.TargetDevices.FirstOrDefault();

            if (firstDevice != null && firstDevice.Channels != null)
            {
                foreach (var c in firstDevice.Channels)
                {
                    var selectedSafetyFunctionCount = 0;

                    // Each selected function is added with its channel name, which the grouped
                    // view below uses.
                    foreach (var s in c.SafetyFunctions.Where(s => s.IsSelected))
                    {
                        selectedSafetyFunctionCount++;
                        var sfViewModel = new SafetyFunctionViewModel(s, c.Name);
                        mSafetyFunctions.Add(sfViewModel);
                    }

                    // Channels with nothing selected still appear with a count of 0.
                    sbSafetyFunctionSummary.AppendFormat("{0}: {1} selected | ", c.Name, selectedSafetyFunctionCount);
                }
            }

            // Removes the trailing separator: channels A with 2 and B with 0 give "A: 2 selected |
            // B: 0 selected".
            SafetyFunctionsSummary = sbSafetyFunctionSummary.ToString().TrimEnd(new char[] { ' ', '|' });

            SafetyFunctions = CollectionViewSource.GetDefaultView(mSafetyFunctions);
            // Groups the safety function list by ChannelName, matching the per-channel summary.
            SafetyFunctions.GroupDescriptions.Add(new PropertyGroupDescription("ChannelName"));
        }

        #endregion Constructors
    }
}
