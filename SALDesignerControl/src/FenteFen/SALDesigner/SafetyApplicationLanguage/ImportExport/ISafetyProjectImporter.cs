 #pragma warning disable 618

using System.Collections.ObjectModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport 
{
    /// <summary>
    /// Error is -1 and None, the state of an importer that has not started, is 0; every other state
    /// counts upward in the order the conversion passes through them.
    /// </summary>
    internal enum SafetyProjectImporterState
    {
        Error = -1, None, Finished, Started, Preaggregated, Postaggregated
    }

    /// <summary>
    /// Calls go in order: StartNewConversion, PreAggregate, PostAggregate with the node that was
    /// created, then EndConversion. State follows each step, and messages build up along the way.
    /// </summary>
    internal interface ISafetyProjectImporter
    {
        ReadOnlyCollection<string> SupportedExtensions { get; }

        SafetyProjectImporterState State { get; }
        bool HasCollectedMessages { get; }
        ConversionMessages CollectedMessages { get; }

        bool IsExtensionSupported(string extension);
        void StartNewConversion(SafetyApplicationLanguagePackage package, TCatSysManagerLib.ITcSysManager6 sysManHierarchy, uint idNestedNode, string fileName);
        string PreAggregate();
        void PostAggregate(Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode safetyProjectNode);
        void EndConversion();
    }

    /// <summary>
    /// Definitions for conversion messages 
    /// </summary>
    public enum ConversionMessageKind
    {
        /// <summary>
        /// Debug messages, for analysis during import/export development.
        /// </summary>
        Debug,
        /// <summary>
        /// Informational message.
        /// </summary>
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// The identifier names this exporter when export is driven from outside the IDE rather than
    /// through the save dialog.
    /// </summary>
    internal interface ISafetyProjectExporter
    {
        /// <summary>
        /// The filter for userfriendly selection of the export location and fileformat, 
        /// e.g. XML|*.xml|All Files (*.*)|*.*"
        /// </summary>
        /// <seealso cref="System.Windows.Forms.SaveFileDialog"/>
        string SaveFileDialogFilter { get; }

        string IdentifierForAutomationInterface { get; }
        ConversionMessages Export(Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode safetyProjectNode, string fileName);
    }

}
