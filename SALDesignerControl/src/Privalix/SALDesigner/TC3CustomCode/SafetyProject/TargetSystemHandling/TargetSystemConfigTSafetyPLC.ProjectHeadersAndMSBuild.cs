/*
 * Generates per-build-group C header files for the project LUT and DTS definitions, and records
 * each DTS header's CRC32 in the SafetyC target's per-folder include list. Runs the safety build
 * or clean through TSafetyPLCBuildProcess, skipping the build when the last successful run still
 * matches. Checks edit rights and republishes headers before a build, and activates the project on
 * the target over ADS once the user's CRC matches the online CRC.
 * EnsureBuildProcessFileAccessibility resets and refills CurrentIncludedHeaderFileInfo, and Build
 * later copies those entries into each group's include whitelist, so the first must run before the
 * second for those headers to be included. mLastSafetyProjectBuildProcessExchangeData carries the
 * previous build between calls to Build, and the nested verifier adds a project CRC distribution
 * check to the base verification.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using TCatSysManagerLib;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.SafetyPlcActivationProcess;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Microsoft.Build.Evaluation;
using Microsoft.Build.Execution;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling.Validation;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.Templating;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.LUTHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.TypeSystem;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using TwinCAT.Ads;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigTSafetyPLC : TargetSystemConfig
    {
        private void BuildProjectLUTSHeaderFileUncoded(BuildGroupInfoCollection groupInfo, StreamWriter streamWriter)
        {
            // One renderer, built from the group folder's caption, renders every template fragment
            // written by this method.
            var renderer = new TemplateContentRenderer(groupInfo.FolderNode.Caption);
            streamWriter.WriteLine(renderer.RenderString(ProjectLUTSUncodedTemplate.PreambleFileContent));

            // The configuration is fetched once per call, so every LUT region in this header comes
            // from the same snapshot.
            var projectConfig = mSafetyProjectNode.ProjectLUTSConfigHandler.GetProjectLUTSConfig(false);
            foreach (ProjectLUTConfig pLut in projectConfig.ProjectLUTS)
            {
                // Each LUT is wrapped in its own named region, which the matching endregion at the
                // end of the loop closes.
                streamWriter.WriteLine(string.Format("#pragma region PLUT definition for {0}", pLut.Name));
                // Write comment section
                if (!string.IsNullOrEmpty(pLut.Comment))
                {
                    // The user's comment text is written raw, between two rendered fragments, and
                    // is not passed through the renderer.
                    streamWriter.WriteLine(renderer.RenderString(ProjectLUTSUncodedTemplate.LutCommentPreamble));
                    streamWriter.WriteLine(pLut.Comment);                                          
                    // The comment postamble and the LUT preamble are joined and rendered as one
                    // string, so the LUT preamble follows in both branches.
                    streamWriter.WriteLine(renderer.RenderString(ProjectLUTSUncodedTemplate.LutCommentPostamble + ProjectLUTSUncodedTemplate.LutPreamble));
                }
                else
                {
                    // No comment needed
                    streamWriter.WriteLine(renderer.RenderString(ProjectLUTSUncodedTemplate.LutPreamble));
                }

                // Generate definition
                streamWriter.WriteLine(ProjectLUTConverter.CreateLUTCDefinition(groupInfo.FolderNode.Caption, pLut));
                // Closes the LUT body whose C definition was written on the line above.
                streamWriter.WriteLine(renderer.RenderString(ProjectLUTSUncodedTemplate.LutPostamble));
                // WriteLine adds a second line break after the literal one, which leaves a blank
                // line between regions.
                streamWriter.WriteLine("#pragma endregion\r\n");
            }
            // Written once after all LUTs; with no LUTs configured, the file holds only the
            // preamble and this postamble.
            streamWriter.WriteLine(renderer.RenderString(ProjectLUTSUncodedTemplate.PostambleFileContent));
        }

        /// <summary>
        /// Publishes the header files containing the DTS definitions.
        /// </summary>
        /// <returns>true if publishing was successful and allowed</returns>
        public bool PublishHeaderFilesProjectDTS(int projectCRC)
        {
            // Returns false without touching any file when ActivateUpdate is off. Otherwise, after
            // clearing earlier messages of the DTS generation code, it writes ProjectDTS.h for
            // each build group and appends a CRC entry for it to CurrentIncludedHeaderFileInfo.
            if (!mSafetyProjectNode.TargetSystemHandler.ActivateUpdate)
            {
                // If the target system is not activated, do not generate the DTS files and no other task.
                return false;
            }
            // Remove Pre-Build Error and warning
            mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("ProjectDTSDataGeneration");

            var desTarget = mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage;
            // Only a SafetyC application language is handled; any other language reaches the
            // NotImplementedException in the else branch.
            if (desTarget is SafetyC)
            {
                try
                {
                    var safetyC = desTarget as SafetyC;

                    // Each build group gets its own header file in its own folder, so the steps
                    // below repeat once per group.
                    foreach (BuildGroupInfoCollection bgInfo in safetyC.BuildGroupInfoCollection)
                    {
                        Trace.WriteLine("Rebuilding Project DTS Header for Group with name: " + bgInfo.FolderNode.Caption);

                        // Example: a folder Url of C:\Proj\Group1 gives C:\Proj\Group1\Header
                        // Files\ProjectDTS.h.
                        string headerFilePath = Path.Combine(bgInfo.FolderNode.Url, "Header Files", "ProjectDTS.h");
                        var projectDTSHeaderFileNode = bgInfo.FolderNode.FindChild(headerFilePath) as SafetyFileNode ;

                        // Three cases: no node and no file creates an empty file and adds it to
                        // the hierarchy; no node but a file on disk only adds it; an existing node
                        // is used as found.
                        if (projectDTSHeaderFileNode == null && !File.Exists(headerFilePath))
                        {                           
                            FileStream streamToCopy = File.Create(headerFilePath);
                            // The stream is closed at once so that later writes and reads of the
                            // same path do not meet an open handle.
                            streamToCopy.Close();
                            mSafetyProjectNode.AddHeaderFileToHierarchy(bgInfo, headerFilePath);
                            // The node is looked up again after it is added to the hierarchy; if
                            // it is still null, the Url access below throws and the catch returns
                            // false.
                            projectDTSHeaderFileNode = bgInfo.FolderNode.FindChild(headerFilePath) as SafetyFileNode;
                        }
                        else if (projectDTSHeaderFileNode == null && File.Exists(headerFilePath))
                        {
                            mSafetyProjectNode.AddHeaderFileToHierarchy(bgInfo, headerFilePath);
                            projectDTSHeaderFileNode = bgInfo.FolderNode.FindChild(headerFilePath) as SafetyFileNode;
                        }

                        // The header files are part of the hierarchy, ready for source control.
                        if (mSafetyProjectNode.CanEditFile(projectDTSHeaderFileNode.Url))
                        {
                            // FileMode.Create truncates an existing file, so the header is fully
                            // regenerated rather than appended to.
                            using (FileStream streamToCopy = new FileStream(projectDTSHeaderFileNode.GetMkDocument(), FileMode.Create))
                            {
                                StreamWriter streamWriter = new StreamWriter(streamToCopy);
                                this.BuildProjectDTSHeaderFileUncoded(bgInfo, streamWriter);
                                // The writer is closed first so that its buffered text is flushed
                                // into the stream before the stream closes.
                                streamWriter.Close();
                                streamToCopy.Close();
                            }                      
                        }
                        // Calculate its CRC
                        byte[] outputFileData = File.ReadAllBytes(headerFilePath);
                        // The CRC is taken from the file on disk, so it is computed and recorded
                        // even when CanEditFile refused the rewrite and the old content stays.
                        Crc32 crc32Calc = new Crc32();
                        uint crc = crc32Calc.ComputeChecksum(outputFileData);

                        //Create new file DTS entry
                        SafetyPLCIncludedHeaderFileInfo projectDTSEntry = new SafetyPLCIncludedHeaderFileInfo();
                        projectDTSEntry.FolderNode = bgInfo.FolderNode;
                        projectDTSEntry.FileInfo = new FileInfo(headerFilePath);
                        // The include path is the bare file name, relative to the group's header
                        // folder, and Build uses it as the whitelist key.
                        projectDTSEntry.IncludePath = "ProjectDTS.h";
                        projectDTSEntry.CRC = crc;                     

                        // Update the master DTS file info collection of this build group
                        if (!safetyC.CurrentIncludedHeaderFileInfo.ContainsKey(bgInfo.FolderNode))
                        {
                            // The first entry for a folder creates its list. Later calls made
                            // after the same reset, such as the LUT publishing step, append to it.
                            var newDTSInfoList = new List<SafetyPLCIncludedHeaderFileInfo>();
                            newDTSInfoList.Add(projectDTSEntry);
                            safetyC.CurrentIncludedHeaderFileInfo.Add(bgInfo.FolderNode, newDTSInfoList);
                        }
                        else
                        {
                            safetyC.CurrentIncludedHeaderFileInfo[bgInfo.FolderNode].Add(projectDTSEntry);
                        }
                    }
                    // True is returned only after every build group has been written and recorded.
                    return true;          
                }     
                catch (Exception e)
                {
                    // Any exception ends the loop here; entries already added for earlier groups
                    // stay in CurrentIncludedHeaderFileInfo.
                    Trace.WriteLine("Error generating Project DTS Header File:" + e.Message);
                }

                return false;
            }
            else
            {
                throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Build Project DTS Header File
        /// </summary>
        private void BuildProjectDTSHeaderFileUncoded(BuildGroupInfoCollection groupInfo, StreamWriter streamWriter)
        {
            var renderer = new TemplateContentRenderer(groupInfo.FolderNode.Caption);
            streamWriter.WriteLine(renderer.RenderString(ProjectDTSUncodedTemplate.PreambleFileContent));

            // Like the LUT header, the DTS list is read once and every entry in this file comes
            // from that snapshot.
            var projectConfig = mSafetyProjectNode.ProjectDTSConfigHandler.GetProjectDTSConfig(false);
            foreach (ProjectDTGeneralConfig pDTS in projectConfig.ProjectDTSList)
            {
                // Write comment section
                if (!string.IsNullOrEmpty(pDTS.Comment))
                {
                    // A non-empty comment is written raw between rendered comment fragments,
                    // followed by a rendered preamble for the definition.
                    streamWriter.WriteLine(renderer.RenderString(ProjectDTSUncodedTemplate.LutCommentPreamble));
                    streamWriter.WriteLine(pDTS.Comment);
                    streamWriter.WriteLine(renderer.RenderString(ProjectDTSUncodedTemplate.LutCommentPostamble + ProjectLUTSUncodedTemplate.LutPreamble));
                }
                else
                {
                    // No comment needed
                    streamWriter.WriteLine(renderer.RenderString(ProjectDTSUncodedTemplate.LutPreamble));
                }

                // Generate definition
                streamWriter.WriteLine(pDTS.Name + " : " + pDTS.TypeInstance.CDeclaration);
                streamWriter.WriteLine(renderer.RenderString(ProjectDTSUncodedTemplate.LutPostamble));
            }
            // With an empty DTS list, the header holds only the rendered preamble and postamble.
            streamWriter.WriteLine(renderer.RenderString(ProjectDTSUncodedTemplate.PostambleFileContent));
        }


        /// <summary>
        /// Activates the project on the target only after the CRC the user typed matches the online
        /// project CRC. A false return means the input was rejected, no AMS port was found, or an
        /// ADS call threw.
        /// </summary>
        private bool DelegateActivateProject()
        {
            // The progress bar is advanced before any check, and each rejection path below aborts
            // it.
            mVsProgressBar.ProgressBarIncreaseValue();

            bool inputValidated = false;
            bool inputValidatedDecimal = false;
            // Stays 0 unless one of the two parses succeeds.
            uint configurationCrc = 0;
            // We will accept hex or decimal and not nitpick which is sent by the backend
            try
            {
                // The text is read as hexadecimal first, so a plain digit string such as "12"
                // becomes 18 and never reaches the decimal parse.
                configurationCrc = Convert.ToUInt32(mSafetyPlcActivationViewModel.ProjectCRCUser, 16);
                inputValidated = true;
            }
            catch
            {
                inputValidated = false;
            }
            // The decimal parse only runs after the hex parse threw. Example: "4294967295"
            // overflows as hex, since it has ten hex digits, but parses here as decimal
            // 4294967295.
            if (!inputValidated && uint.TryParse(mSafetyPlcActivationViewModel.ProjectCRCUser, out configurationCrc))
            {
                inputValidatedDecimal = true;
            }
            // Neither parse succeeded, so the wizard shows a format error and nothing is sent to
            // the target.
            if (!inputValidated && !inputValidatedDecimal)
            {
                mVsProgressBar.ProgressBarAbort();
                mHostWizardViewModel.StatusMessage = "Input in incorrect format";
                return false;
            }
            // Check against the saved project CRC
            if (configurationCrc != mSafetyPlcActivationViewModel.ProjectCRCOnline)
            {
                // The parsed value must equal the online project CRC exactly; the stored CRC is
                // never shown back to the user as a hint.
                mVsProgressBar.ProgressBarAbort();
                mHostWizardViewModel.StatusMessage = "CRC not matching";
                return false;
            }

            // The system manager hierarchy supplies both the task's XML description and the
            // target's AMS net id used below.
            ITcSysManager5 systemManager = mSafetyProjectNode.GetSysManagerHierarchy();
            // The tree item is found by TaskId, and its XML is parsed to read the task's AMS port.
            var xmlString = systemManager.LookupTreeItemById(0, TaskId).ProduceXml(true);
            var retainsXmlDocument = new System.Xml.XmlDocument();
            retainsXmlDocument.LoadXml(xmlString);
            // The XPath selects the text node of TaskDef/AmsPort under the root TreeItem; a
            // missing element leaves amsPortNode null.
            var amsPortNode = retainsXmlDocument.SelectSingleNode("/TreeItem/TaskDef/AmsPort/text()") as XmlText;
            var amsPortString = amsPortNode != null && amsPortNode.Value != null ? amsPortNode.Value : string.Empty;

            // A missing or empty port returns false before any connection is made; the progress
            // bar is left as it is.
            if (amsPortString == null || amsPortString == string.Empty)
            {
                return false;
            }

            int amsPort;
            if (int.TryParse(amsPortString, out amsPort))
            {
                // The net id comes from the system manager, and the port comes from the task's
                // XML.
                AmsNetId remoteNetId = new AmsNetId(systemManager.GetTargetNetId());
                try
                {
                    // The using block disposes the ADS client even when a write throws into the
                    // catch below.
                    using (var client = new TcAdsClient())
                    {
                        client.Connect(remoteNetId, amsPort);

                        // Calculate the internal Hash for the LUT config
                        Tuple<uint, uint> aZBase16Number = CalculateOfflineProjectCrcCoded();
                        // A 16-bit CCITT CRC is taken over the online CRC's bytes followed by 4
                        // bytes each of the two offline coded values.
                        Crc16Ccitt crcFet = new Crc16Ccitt(0);
                        List<byte> listOfBytesSF = new List<byte>();
                        // BitConverter uses the machine's byte order, so the checksum depends on
                        // both the values and that order.
                        listOfBytesSF.AddRange(BitConverter.GetBytes(mSafetyPlcActivationViewModel.ProjectCRCOnline));
                        listOfBytesSF.AddRange(BitConverter.GetBytes(aZBase16Number.Item1));
                        listOfBytesSF.AddRange(BitConverter.GetBytes(aZBase16Number.Item2));

                        var sumSFLocal = crcFet.ComputeChecksum(listOfBytesSF.ToArray());

                        // Both values are linear in the checksum and are computed in 64 bits.
                        // Example: a checksum of 2 gives 2*42701+42698 = 128100 and
                        // 2*(-42703)-42699 = -128105.
                        long lutProjectHashDataLocal1 = (long)sumSFLocal * 42701 + 42698;
                        long lutProjectHashDataLocal2 = (long)sumSFLocal * (-42703) - 42699;

                        List<byte> listOfBytes = new List<byte>();
                        // The payload is 4 bytes of checksum plus two 8-byte longs, 20 bytes in
                        // all, and the stream below is sized to match.
                        listOfBytes.AddRange(BitConverter.GetBytes((uint)sumSFLocal));
                        listOfBytes.AddRange(BitConverter.GetBytes(lutProjectHashDataLocal1));
                        listOfBytes.AddRange(BitConverter.GetBytes(lutProjectHashDataLocal2));

                        var data1 = listOfBytes.ToArray();
                        // The stream is allocated with exactly the payload length, and the binary
                        // writer fills it before the write.
                        using (AdsStream spw = new AdsStream(data1.Length))
                        using (BinaryWriter bw = new BinaryWriter(spw))
                        {
                            bw.Write(data1);
                            bw.Flush();
                            // The first write sends the checksum data using TargetSystemObjectId
                            // as the index group and 258 as the offset, and it happens before the
                            // activation signal.
                            client.Write(TargetSystemObjectId, 258, spw);
                        }
                        // The bar advances only after the hash write has returned without an
                        // exception.
                        mVsProgressBar.ProgressBarIncreaseValue();

                        // Signal to the System to activate
                        List<byte> listOfBytes2 = new List<byte>();
                        // The second payload is a 1-byte true followed by two fixed 8-byte
                        // constants, 17 bytes in all.
                        listOfBytes2.AddRange(BitConverter.GetBytes(true));
                        long lutProjectHashDataEx1 = 85399;
                        listOfBytes2.AddRange(BitConverter.GetBytes(lutProjectHashDataEx1));
                        long lutProjectHashDataEx2 = -85402;
                        listOfBytes2.AddRange(BitConverter.GetBytes(lutProjectHashDataEx2));
                        var data = listOfBytes2.ToArray();
                        using (AdsStream spw = new AdsStream(data.Length))
                        using (BinaryWriter bw = new BinaryWriter(spw))
                        {
                            bw.Write(data);
                            bw.Flush();
                            // The activation signal goes to offset 257 of the same index group,
                            // after the hash data has been written.
                            client.Write(TargetSystemObjectId, 257, spw);
                        }

                        // The bar is marked finished only after both writes have returned.
                        mVsProgressBar.ProgressBarFinish();

                        client.Disconnect();
                    }
                }
                catch
                {
                    // Any failure in connect or in either write aborts the progress bar and
                    // reports false; the exception itself is not logged.
                    mVsProgressBar.ProgressBarAbort();
                    return false;
                }
            }
            // Reached after both ADS writes succeed, and also when the port text does not parse as
            // an integer.
            return true;
        }

        /// <summary>
        /// This operation sets debug mode.
        /// </summary>
        [Conditional("DEBUG")]
        private void SetDebugMode()
        {
            // Because of the Conditional attribute, calls to this method are removed from callers
            // built without the DEBUG symbol, so the flag is set only in debug builds.
            mDebuggingMode = true;
        }

        /// <summary>
        /// Clean method to cleanup build process files
        /// </summary>
        /// <param name="output">the main output window</param>
        /// <param name="buildTarget">The target of the build</param>
        /// <param name="configName">The solution configuration to build</param>
        /// <param name="configPlatform">The configuration platform of the solution. Can be null.</param>
        /// <returns>Returns if build was successful through MSBuildResult</returns>
        public MSBuildResult Clean(IVsOutputWindowPane output, string buildTarget, string configName, string configPlatForm)
        {
            // Get just the project instance
            ProjectInstance project = mSafetyProjectNode.GetProjectInstance();
            // Builds a TSafetyPLCBuildProcess for a clean with the same exchange data as Build,
            // except that no ProjectCRC or Hierarchy is set and the last argument is true.
            TSafetyPLCBuildProcess tSafetyPLCBuildProcess = new TSafetyPLCBuildProcess(new ExtendedSafetyProjectBuildProcessExchangeData()
            {
                BuildType = BuildType.SafeBuild,
                BuildTarget = buildTarget,
                ConfigName = configName,
                ConfigPlatForm = configPlatForm,
                ProjectDirectory = new DirectoryInfo(mSafetyProjectNode.ProjectFolder),
                BuildGroupInfoCollection = (mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage as SafetyC).BuildGroupInfoCollection,
                ErrorListHandler = mSafetyProjectNode.ErrorListHandler,
                OutputPane = output
            }, (List<Toolset>)mSafetyProjectNode.BuildEngine.Toolsets, project.ToolsVersion,
               (mSafetyProjectNode.Package as SafetyApplicationLanguagePackage).TwinSafeOptionsSafetyC.ChosenToolsetVersion, true);
            // Only the result flag is returned; the exchange data from Clean is not stored as the
            // last build.
            return tSafetyPLCBuildProcess.Clean().BuildResult;
        }


        /// <summary>
        /// Public build method to supplement the mock build provided by the project system.
        /// </summary>
        /// <param name="output">the main output window</param>
        /// <param name="buildTarget">The target of the build</param>
        /// <param name="configName">The solution configuration to build</param>
        /// <param name="configPlatform">The configuration platform of the solution. Can be null.</param>
        /// <returns>Returns if build was successful through MSBuildResult</returns>
        public MSBuildResult Build(IVsOutputWindowPane output, string buildTarget, string configName, string configPlatForm)
        {
            // Get just the project instance
            ProjectInstance project = mSafetyProjectNode.GetProjectInstance();
            // The exchange data collects settings, groups, error list, output pane and the current
            // offline CRC for the build process and for the skip check below.
            ExtendedSafetyProjectBuildProcessExchangeData safetyProjectBuild = new ExtendedSafetyProjectBuildProcessExchangeData();
            safetyProjectBuild.BuildType = BuildType.SafeBuild;
            safetyProjectBuild.BuildTarget = buildTarget;
            safetyProjectBuild.ConfigName = configName;
            safetyProjectBuild.ConfigPlatForm = configPlatForm;
            safetyProjectBuild.ProjectDirectory = new DirectoryInfo(mSafetyProjectNode.ProjectFolder);
            safetyProjectBuild.BuildGroupInfoCollection = (mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage as SafetyC).BuildGroupInfoCollection;
            safetyProjectBuild.ErrorListHandler = mSafetyProjectNode.ErrorListHandler;
            safetyProjectBuild.OutputPane = output;
            // The offline CRC stored here is compared with the last build's value to decide
            // whether a rebuild is needed.
            safetyProjectBuild.ProjectCRC = mIntOfflineProjectCRC;
        
            // Hierarchy to access the file system
            safetyProjectBuild.Hierarchy = mSafetyProjectNode;

            // Populate the include safety plc header file lists
            // Make sure we will have the essential header files.
            SafetyC desTarget = (SafetyC)mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage;
            // Each group's include whitelist is recreated on every Build, so stale entries from an
            // earlier build do not survive.
            foreach (BuildGroupInfoCollection bgInfo in safetyProjectBuild.BuildGroupInfoCollection)
            {
                // Rebuild the structure
                bgInfo.IncludeFileWhiteListInfoCollection = new Dictionary<string, SafetyPLCIncludedHeaderFileInfo>();

                // add file includes from whitelist, generated as it is serialized in the xml
                if (desTarget.CurrentIncludedHeaderFileInfo.ContainsKey(bgInfo.FolderNode))
                {
                    // These are the entries published by the DTS and LUT header steps for this
                    // folder.
                    foreach (var includeFileInfo in desTarget.CurrentIncludedHeaderFileInfo[bgInfo.FolderNode])
                    {
                        // Dictionary.Add throws on a repeated include path, so two entries with
                        // the same file name for one folder end the build with an exception.
                        bgInfo.IncludeFileWhiteListInfoCollection.Add(includeFileInfo.IncludePath, includeFileInfo);
                    }
                }

                // Add the default safety header file "SafeModuleHelper.h"
                SafetyPLCIncludedHeaderFileInfo safetyPLC_IncludeFileInfo = new SafetyPLCIncludedHeaderFileInfo();
                safetyPLC_IncludeFileInfo.FolderNode = bgInfo.FolderNode;
                // The path is joined by plain concatenation, so it depends on the folder Url
                // ending in a separator.
                safetyPLC_IncludeFileInfo.FileInfo = new FileInfo(bgInfo.FolderNode.Url + "Header Files\\" + "SafeModuleHelper.h");
                safetyPLC_IncludeFileInfo.IncludePath = "SafeModuleHelper.h";
                // ReadAllBytes throws if SafeModuleHelper.h is missing, and Build has no catch, so
                // the exception reaches the caller.
                byte[] outputFileData = File.ReadAllBytes(safetyPLC_IncludeFileInfo.FileInfo.FullName);
                Crc32 crc32Calc = new Crc32();
                uint crc = crc32Calc.ComputeChecksum(outputFileData);
                // The CRC is taken from the file's current bytes on every build.
                safetyPLC_IncludeFileInfo.CRC = crc;
                // Add the safe module helper header file
                bgInfo.IncludeFileWhiteListInfoCollection.Add(safetyPLC_IncludeFileInfo.IncludePath, safetyPLC_IncludeFileInfo);


                // Add the essential include files as well
                SafetyPLCIncludedHeaderFileInfo safetyPLC_IncludeFileInfo1 = new SafetyPLCIncludedHeaderFileInfo();
                safetyPLC_IncludeFileInfo1.FolderNode = bgInfo.FolderNode;
                // The IO header is read from its own node's Url, and the entry is keyed by its
                // bare file name.
                safetyPLC_IncludeFileInfo1.FileInfo = new FileInfo(bgInfo.IoHeaderFileNode.Url);
                safetyPLC_IncludeFileInfo1.IncludePath = bgInfo.IoHeaderFileNode.FileName;
                outputFileData = File.ReadAllBytes(safetyPLC_IncludeFileInfo1.FileInfo.FullName);
                crc32Calc = new Crc32();
                crc = crc32Calc.ComputeChecksum(outputFileData);
                safetyPLC_IncludeFileInfo1.CRC = crc;
                // Add the header safe IO file
                bgInfo.IncludeFileWhiteListInfoCollection.Add(safetyPLC_IncludeFileInfo1.IncludePath, safetyPLC_IncludeFileInfo1);
            }

            // This flag stays false and is handed to the build process; Clean passes true in the
            // same argument position.
            bool performBuildOperation = false;
            bool possibleLibraryDeletion = false;
            // A rebuild is needed unless a previous build exists, it succeeded, the project CRC is
            // unchanged, every compared bundle pair matches, and every earlier DLL still exists.
            if (safetyProjectBuild.BuildGroupInfoCollection != null && this.mLastSafetyProjectBuildProcessExchangeData != null)
            {
                if (this.mLastSafetyProjectBuildProcessExchangeData.BuildResult == MSBuildResult.Successful)
                {
                    // Any change of the offline project CRC since the last successful build forces
                    // a rebuild.
                    if (this.mLastSafetyProjectBuildProcessExchangeData.ProjectCRC != safetyProjectBuild.ProjectCRC)
                    {
                        possibleLibraryDeletion = true;
                    }
                    else
                    {
                        // Groups from the last build are paired with current groups by FolderNode,
                        // and within a pair each old bundle is compared with each new bundle.
                        foreach (BuildGroupInfoCollection existingBgInfo in this.mLastSafetyProjectBuildProcessExchangeData.BuildGroupInfoCollection)
                        {
                            foreach (BuildGroupInfoCollection bgInfo in safetyProjectBuild.BuildGroupInfoCollection)
                            {
                                if (existingBgInfo.FolderNode == bgInfo.FolderNode)
                                {
                                    // Always one iteration is enough by using the ID of the Node and the content length
                                    foreach (TransformationBundle existingTransformationBundle in existingBgInfo.ListOfTransformationBundles)
                                    {
                                        foreach (TransformationBundle existingTransformationBundle2 in bgInfo.ListOfTransformationBundles)
                                        {
                                            // A pair differs when the header file node IDs or the
                                            // second tuple items differ; the source tuples below
                                            // are checked the same way.
                                            if (existingTransformationBundle.HeaderFileTuple.Item1.ID != existingTransformationBundle2.HeaderFileTuple.Item1.ID || existingTransformationBundle.HeaderFileTuple.Item2 != existingTransformationBundle2.HeaderFileTuple.Item2)
                                            {
                                                possibleLibraryDeletion = true;
                                                break;
                                            }
                                            else if (existingTransformationBundle.SourceFileTuple.Item1.ID != existingTransformationBundle2.SourceFileTuple.Item1.ID || existingTransformationBundle.SourceFileTuple.Item2 != existingTransformationBundle2.SourceFileTuple.Item2)
                                            {
                                                possibleLibraryDeletion = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // Even with matching bundles, a missing DLL for an earlier group
                            // forces a rebuild.
                            if (!possibleLibraryDeletion && !File.Exists(existingBgInfo.DLLPath))
                            {
                                possibleLibraryDeletion = true;
                            }
                        }
                    }
                }
                else
                {
                    // A failed or incomplete last build always leads to a new build.
                    possibleLibraryDeletion = true;
                }
            }
            else
            {
                // The first build in this session, or a null group collection, always builds.
                possibleLibraryDeletion = true;
            }
            if (possibleLibraryDeletion)
            {
                // Build all the simple safetyCBuildGroups
                TSafetyPLCBuildProcess tSafetyPLCBuildProcess = new TSafetyPLCBuildProcess(safetyProjectBuild, (List<Toolset>)mSafetyProjectNode.BuildEngine.Toolsets, project.ToolsVersion,
                (mSafetyProjectNode.Package as SafetyApplicationLanguagePackage).TwinSafeOptionsSafetyC.ChosenToolsetVersion, performBuildOperation);
                // Build returns the exchange data after the run, which replaces the local object
                // and carries its BuildResult.
                safetyProjectBuild = tSafetyPLCBuildProcess.Build();
        
                // Only builds that actually ran are stored, so a skipped build keeps the earlier
                // data as the reference for the next call.
                mLastSafetyProjectBuildProcessExchangeData = safetyProjectBuild;

                // Refresh just the simple implementation of the twin safety activation page
                // Implementation is the same as a background mechanism would be run, but quicker.
                (this.TargetSystemProcessImage as ProcessImageTSafetyPLC).UpdateProcessImage(null);
                // Called after every completed build run, before the result is returned.
                CalculateOfflineProjectCrc();
                return safetyProjectBuild.BuildResult;
            }
            else
            {
                // The skip path reports success without running the build process or refreshing
                // the process image.
                return MSBuildResult.Successful;
            }
        }

        /// <summary>
        /// Method to perform filesystem operations for building the project without the native build process
        /// Provide windows access rights to IO header file and Project LUTs and DTS header files
        /// </summary>
        /// <returns></returns>
        public bool EnsureBuildProcessFileAccessibility(IVsOutputWindowPane output, string buildTarget, string configName, string configPlatForm)
        {
            // Get just the project instance
            ProjectInstance project = mSafetyProjectNode.GetProjectInstance();
            // Only the group collection of this exchange data is read below; it is not handed to a
            // build process.
            ExtendedSafetyProjectBuildProcessExchangeData safetyProjectBuild = new ExtendedSafetyProjectBuildProcessExchangeData();
            safetyProjectBuild.BuildType = BuildType.SafeBuild;
            safetyProjectBuild.BuildTarget = buildTarget;
            safetyProjectBuild.ConfigName = configName;
            safetyProjectBuild.ConfigPlatForm = configPlatForm;
            safetyProjectBuild.ProjectDirectory = new DirectoryInfo(mSafetyProjectNode.ProjectFolder);
            safetyProjectBuild.BuildGroupInfoCollection = (mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage as SafetyC).BuildGroupInfoCollection;
            safetyProjectBuild.ErrorListHandler = mSafetyProjectNode.ErrorListHandler;
            safetyProjectBuild.OutputPane = output;
            safetyProjectBuild.ProjectCRC = mIntOfflineProjectCRC;

            // Hierarchy to access the file system
            safetyProjectBuild.Hierarchy = mSafetyProjectNode;

            // Files required for build
            var filesToQueryForWriteAccessRight = TSafetyPLCBuildProcess.FileListBuildProcessAccessibilityNeeded;
            // With no required file list, the edit-rights query is skipped and publishing starts
            // at once.
            if (filesToQueryForWriteAccessRight != null)
            {
                List<string> fileList = new List<string>();
                foreach (BuildGroupInfoCollection group in safetyProjectBuild.BuildGroupInfoCollection)
                {
                    // Adding the IO Header File as they are project dependent
                    fileList.Add(Path.Combine(group.FolderNode.Url, group.IoHeaderFileNode.Url));
                    // Example: with two groups and three listed names, the query covers eight
                    // paths, one IO header and three names per group.
                    foreach (string fileName in filesToQueryForWriteAccessRight)
                    {
                        fileList.Add(Path.Combine(group.FolderNode.Url, fileName));
                    }
                }

                // The Visual Studio query-edit service decides whether the files may be edited,
                // for example under source control.
                IVsQueryEditQuerySave2 queryEditQuerySave = (IVsQueryEditQuerySave2)mSafetyProjectNode.GetService(typeof(SVsQueryEditQuerySave));
                string[] files = fileList.ToArray();
                uint result, outFlags;
                // This flag makes the query fail instead of allowing edits held only in memory.
                tagVSQueryEditFlags flags = tagVSQueryEditFlags.QEF_DisallowInMemoryEdits;
                uint[] pFileAttributes = new uint[files.Count()];
                VSQEQS_FILE_ATTRIBUTE_DATA[] pFileAttributesDetails = new VSQEQS_FILE_ATTRIBUTE_DATA[files.Count()];
                // A failing HRESULT from the query means no publishing is attempted.
                if (ErrorHandler.Failed(queryEditQuerySave.QueryEditFiles((uint)flags, files.Count(), files, pFileAttributes, pFileAttributesDetails, out result, out outFlags)))
                {
                    return false;
                }
                // Any result other than QER_EditOK, such as a cancelled checkout, also stops
                // before any header is rewritten.
                if (result != (uint)tagVSQueryEditResult.QER_EditOK)
                {
                    return false;
                }
            }

            
            // Publish IO data files
            // Check if IO Code data could be published so far.
            if (!PublishHeaderIoData.UpdateHeaderFilesIoData(null, OfflineProjectCRC))
            {
                // IO data headers are published first; a failure there leaves the LUT and DTS
                // headers untouched.
                return false;
            }
            
            // Re-Generate all .pro files and build header files 
            SafetyC desTarget = (SafetyC)mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage;
            // The include map is emptied here so that LUT and DTS publishing refill it from
            // scratch; Build later reads this map.
            desTarget.CurrentIncludedHeaderFileInfo = new Dictionary<FolderNode, List<SafetyPLCIncludedHeaderFileInfo>>();

            // Publish LUT IO data files
            if (!PublishHeaderFilesProjectLUTS(mIntOfflineProjectCRC) || !PublishHeaderFilesProjectDTS(mIntOfflineProjectCRC))
            {
                // The || stops at the first failure, so the DTS headers are not generated when LUT
                // publishing returns false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts a data type name only with its matching bit size. Example: ("INT", 16) and
        /// ("BIT", 1) return true, while ("INT", 8) and ("REAL", 32) return false.
        /// </summary>
        public bool IsSupportedIODataType(string name, int bitSize)
        {
            switch (name)
            {
                case "BIT":
                    if (bitSize == 1) return true;
                    break;
                case "INT":
                case "UINT":
                    if (bitSize == 16) return true;
                    break;
                case "DINT":
                case "UDINT":
                    if (bitSize == 32) return true;
                    break;
                // A null or empty name is accepted whatever bit size is given.
                case null:
                    return true;
                case "":
                    return true;
                default:
                    return false;
            }
            // Reached when a known name comes with the wrong size, because those cases break out
            // instead of returning.
            return false;
        }

        /// <summary>
        /// TSafetyPLC implementation of Verifier class
        /// </summary>
        public partial class VerifierTSafetyPLC : VerifierSafetyPLC
        {
            public VerifierTSafetyPLC(SafetyProjectNode spn, TargetSystemConfig tsc)
                : base(spn, tsc)
            {
            }

            /// <summary>
            /// Verify the target system to activate updates
            /// </summary>
            /// <param name="verLevel">Verification level indicating message display</param>
            /// <returns>Verifcation result</returns>
            public override VerificationResult VerifyTargetSystem(VerificationLevel verLevel)
            {
                // The non-short-circuit & runs both the base verification and the CRC distribution
                // check and combines their results with Valid.
                return VerificationResult.Valid & base.VerifyTargetSystem(verLevel) & VerifyConfigurationProjectCRCDistribution();
            }
        }
    }

    
}
