/*
 * Exports a safety project to a binary file through the project's active target system. The target
 * configuration is checked first. Problems are collected in ConversionMessages instead of being
 * thrown, so callers must inspect the returned messages.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using System;
using System.IO;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.BinaryConverter
{
    internal class BinaryExporter : ISafetyProjectExporter
    {
        #region Properties

        public string SaveFileDialogFilter
        {
            // Three dialog entries: .bin, .hex and all files. Every choice goes to the same
            // ExportBinary call.
            get { return "Binary File (*.bin)|*.bin|Binary File (*.hex)|*.hex|All files (*.*)|*.*"; }
        }

        public string IdentifierForAutomationInterface
        {
            get { return "Target System Binary File"; }
        }

        #endregion Properties

        public ConversionMessages Export(SafetyProjectNode safetyProjectNode, string fileName)
        {
            var conversionMessages = new ConversionMessages();
            // An active configuration that cannot save binaries is reported as an error instead of
            // being attempted.
            if (safetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.CanSaveBinFile == false)
            {
                conversionMessages.AddMessage(ConversionMessageKind.Error, ErrorLists.BinaryExporter_Export);
            }
            // Returns early when the messages report failure, so ExportBinary is never called in
            // that case.
            if (conversionMessages.Failed == true)
            {
                return conversionMessages;
            }

            try
            {
                safetyProjectNode.TargetSystemHandler.ExportBinary(fileName);
            }
            catch (Exception ex)
            {
                // Any exception from the export is turned into an error message, so the method
                // itself does not throw from this call.
                conversionMessages.AddMessage(ConversionMessageKind.Error, ex);
            }
            return conversionMessages;
        }
    }
}
