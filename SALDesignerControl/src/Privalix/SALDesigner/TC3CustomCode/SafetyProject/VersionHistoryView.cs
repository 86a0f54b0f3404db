using System.Collections.Generic;
using System.Windows.Forms;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Shows the version history read from the safety logic: one row per download with version
    /// number, date, user and project CRC.
    /// </summary>
    public class VersionHistoryView : Form
    {
        public VersionHistoryView(List<VersionHistoryItem> history)
        {
            Text = "Version history";
            Width = 560;
            Height = 400;
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                DataSource = history
            };
            Controls.Add(grid);
        }
    }
}
