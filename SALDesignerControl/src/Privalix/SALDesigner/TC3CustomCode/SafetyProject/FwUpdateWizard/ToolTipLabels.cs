/*
 * Exposes localized label strings as static properties so XAML tooltips can bind to them. Each
 * getter reads the resource again on every access instead of caching it.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    using TSRes = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

    public static class ToolTipLabels
    {
        /// <summary>
        /// Returned unchanged; whether it ends with a colon depends on the resource text.
        /// </summary>
        public static string ItemToolTipEtherCATAddressLabel
        {
            get
            {
                return Resources.FwUpdateWizard_EtherCATAddressLabel;
            }
        }

        public static string ItemToolTipFromVersionLabel
        {
            get
            {
                return Resources.FwUpdateWizard_FromLabel;
            }
        }

        /// <summary>
        /// Appends the colon itself, while the name and serial-number labels below use ready-made
        /// colon variants from the shared resources.
        /// </summary>
        public static string ItemToolTipLogMessageLabel
        {
            get
            {
                return string.Format(
                    "{0}:",
                    Resources.FwUpdateWizard_MessageLabel);
            }
        }

        public static string ItemToolTipLogMessagesLabel
        {
            get
            {
                return Resources.FwUpdateWizard_MessagesLabel;
            }
        }

        public static string ItemToolTipNameLabel
        {
            get
            {
                return TSRes.GeneralStrings_Name_Colon;
            }
        }

        public static string ItemToolTipSerialNumberLabel
        {
            get
            {
                return TSRes.GeneralStrings_SerialNumber_Colon;
            }
        }

        public static string ItemToolTipStateLabel
        {
            get
            {
                return Resources.FwUpdateWizard_StatusLabel;
            }
        }

        public static string ItemToolTipToVersionLabel
        {
            get
            {
                return Resources.FwUpdateWizard_ToLabel;
            }
        }
    }
}
