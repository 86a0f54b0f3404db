namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
    public partial class AddColumnsViewModel
    {
        /// <summary>
        /// The project's safety language and user FB handler, which the group and user FB items
        /// read their models from.
        /// </summary>
        internal ApplicationLanguageHandling.SafetyDsl SafetyDsl { get; set; }

        internal UserFbHandling.UserFbHandler UserFbHandler { get; set; }
    }
}
