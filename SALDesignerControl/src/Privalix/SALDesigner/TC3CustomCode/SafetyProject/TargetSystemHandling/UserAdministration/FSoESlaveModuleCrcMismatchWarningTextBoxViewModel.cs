/*
 * Builds the text of a download wizard page from the alias device directory. Each
 * EsiFsoeAliasDevice whose module CRC is specified but not valid adds one line giving its name,
 * one of two device descriptions chosen by IsTwinSafeScConnection, its vendor and its module. When
 * at least one line was written, the page text is the description, a blank line and those lines.
 * Otherwise UserInfoText keeps the empty default it inherits from TextPageViewModel.
 */
using System.Linq;
using System.Text;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// Download wizard page warning of FSoE slaves whose module CRC is given but is not the one
    /// known for the module; one line per such alias device, no text when there is none.
    /// </summary>
    public class FSoESlaveModuleCrcMismatchWarningTextBoxViewModel : TextPageViewModel
    {
        public FSoESlaveModuleCrcMismatchWarningTextBoxViewModel(AliasDeviceDirectory aliasDeviceDirectory)
        {
            DisplayName = Resources.DownloadProcess_WizardPage_FwMismatchWarning_Caption;

            StringBuilder text = new StringBuilder();
            // OfType keeps only EsiFsoeAliasDevice entries, so other safety alias devices in the
            // directory never add a line.
            foreach (EsiFsoeAliasDevice fsoeDevice in aliasDeviceDirectory.SafetyAliasDevices.OfType<EsiFsoeAliasDevice>())
            {
                // A device with no specified CRC is not checked; only a given CRC that is invalid
                // is reported.
                if (fsoeDevice.Crc32Specified && !fsoeDevice.Crc32IsValid)
                {
                    string fsoeDeviceType = fsoeDevice.IsTwinSafeScConnection ? Resources.Warning_Crc32ModuleDescr_TscSlave : Resources.Warning_Crc32ModuleDescr_FSoESlave;
                    // Each line reads "name: prefix, device kind, vendor, module, mismatch text",
                    // and AppendLine ends it so the lines stack.
                    text.Append(fsoeDevice.Name).Append(": ")
                        .Append(Resources.Warning_Crc32ModuleDescr_Prefix)
                        .Append(fsoeDeviceType).Append(" ")
                        .AppendFormat(Resources.Warning_Crc32ModuleDescr_VendorFormat, fsoeDevice.VendorName, fsoeDevice.Type.VendorId)
                        .Append(" ")
                        .AppendFormat(Resources.Warning_Crc32ModuleDescr_ModuleFormat, fsoeDevice.Type.SubType)
                        .Append(" ")
                        .AppendLine(Resources.Warning_Crc32ModuleDescr_Mismatch);
                }
            }

            // An empty builder means no mismatch was found.
            if (text.Length > 0)
            {
                // "\r\n\r\n" leaves one blank line between the description and the list of
                // devices.
                UserInfoText = Resources.DownloadProcess_WizardPage_FwMismatchWarning_Description + "\r\n\r\n" + text.ToString();
            }
        }
    }
}
