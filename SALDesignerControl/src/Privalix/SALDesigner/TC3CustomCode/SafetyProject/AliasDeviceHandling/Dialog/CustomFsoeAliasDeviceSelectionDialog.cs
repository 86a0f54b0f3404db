using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.Dialog
{
    /// <summary>
    /// Dialog in which the user picks the counterpart a custom FSoE alias device is linked to, out
    /// of the custom FSoE alias devices of the other open projects; the current counterparts are
    /// selected at the start.
    /// </summary>
    public class CustomFsoeAliasDeviceSelectionDialog : Form
    {
        private readonly ListBox mCandidates;

        private CustomFsoeAliasDeviceSelectionDialog(List<CustomFsoeAliasDeviceAutoLinkingInfo> candidates, List<CustomFsoeAliasDeviceAutoLinkingInfo> selection, CustomFsoeAliasDeviceAutoLinkingInfo map)
        {
            Text = map.GetPath(true);
            Width = 500;
            Height = 400;
            StartPosition = FormStartPosition.CenterParent;

            mCandidates = new ListBox { Dock = DockStyle.Fill, SelectionMode = SelectionMode.One };
            foreach (var candidate in candidates)
            {
                mCandidates.Items.Add(new Entry(candidate));
            }
            foreach (Entry entry in mCandidates.Items.Cast<Entry>().Where(e => selection.Contains(e.Info)).ToList())
            {
                mCandidates.SelectedItem = entry;
            }

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.Add(mCandidates);
            Controls.Add(buttons);
        }

        /// <summary>
        /// A list entry: the device shown by its path in the project tree.
        /// </summary>
        private class Entry
        {
            public Entry(CustomFsoeAliasDeviceAutoLinkingInfo info)
            {
                Info = info;
            }

            public CustomFsoeAliasDeviceAutoLinkingInfo Info { get; private set; }

            public override string ToString()
            {
                return Info.GetPath(true);
            }
        }

        /// <summary>
        /// Shows the dialog; on OK, selection holds the device chosen (empty when none is).
        /// </summary>
        public static DialogResult ShowModal(List<CustomFsoeAliasDeviceAutoLinkingInfo> candidates, ref List<CustomFsoeAliasDeviceAutoLinkingInfo> selection, CustomFsoeAliasDeviceAutoLinkingInfo map)
        {
            using (var dialog = new CustomFsoeAliasDeviceSelectionDialog(candidates, selection ?? new List<CustomFsoeAliasDeviceAutoLinkingInfo>(), map))
            {
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    var entry = dialog.mCandidates.SelectedItem as Entry;
                    selection = entry != null ? new List<CustomFsoeAliasDeviceAutoLinkingInfo> { entry.Info } : new List<CustomFsoeAliasDeviceAutoLinkingInfo>();
                }
                return result;
            }
        }
    }
}
