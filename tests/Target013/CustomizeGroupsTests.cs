using System.Collections.ObjectModel;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Xunit;

namespace Tests.Target013
{
    // Group activation: the customize page of the download wizard (its view is WPF, its model
    // runs). The rows come as the communicator reads them back from the logic: the group's state
    // marked and taken as the current one. The publisher that turns the rows into the customizing
    // data set and the logic's answer are followed through the code (TargetSystemConfigEL6910
    // holds WPF views and does not load under Mono).
    public class CustomizeGroupsTests
    {
        private static CustomizeGroups Row(string name, bool activatable, bool deactivated)
        {
            var row = new CustomizeGroups
            {
                TwinSAFEGroupName = name,
                IsEnabledActivate = activatable,
                IsEnabledDeactivateTemporarily = true,
                Activate = !deactivated,
                DeactivateTemporarily = deactivated
            };
            row.MarkAsCurrentState();
            return row;
        }

        [Fact]
        public void ActivatingAllGroupsChangesOnlyTheDeactivatedOnesThatMayBeActivated()
        {
            var page = new CustomizeGroupsViewModel
            {
                CustomizeGroupsCollection = new ObservableCollection<CustomizeGroups>
                {
                    Row("Group1", true, false), Row("Group2", true, true), Row("Group3", false, true)
                }
            };

            page.SelectAllActivateCmd.Execute(null);

            CustomizeGroups[] rows = page.CustomizeGroupsCollection.ToArray();
            Assert.Equal(new[] { true, true, false }, rows.Select(r => r.Activate));
            Assert.Equal(new[] { false, false, true }, rows.Select(r => r.DeactivateTemporarily));
            Assert.Equal(new[] { false, true, false }, rows.Select(r => r.CustomizationHasChanged));
        }
    }
}
