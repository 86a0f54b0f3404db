/*
 * Regenerates the safety PLC's TMI text from its application groups and alias devices, and
 * re-links the process image when the triggering event calls for it. UpdateSystemManagerTSafetyPLC
 * first removes links and builds the instance TMI string, then computes per-group standard bit
 * offsets. It then asks fresh link updaters to analyse the current process image, as decided by
 * the event type and the takeover settings. Next it collects TMI text for each application group
 * and its connections and exports everything in one call. Finally it clears the per-group offsets
 * and runs UpdateLinks on the updaters that did analyse. GetCounterValuesForTSG supplies a group's
 * counter values from the last build exchange data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using TwinCAT.Ads;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using System.IO.Packaging;
using TwinCAT.XAE.Automation;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {
        #region Methods

        #region Methods: TSafetyCheckSum-Tmi-string
        
        /// <summary>
        /// Returns the counters of the coding transformation object for the build group whose
        /// folder node equals folderNode (compared with ==). The result is null when there is no
        /// exchange data or no matching group, or when the match has other than exactly one bundle.
        /// Any exception also yields whatever was found so far.
        /// </summary>
        private Dictionary<string, int> GetCounterValuesForTSG(SafetyFolderNode folderNode)
        {
            Dictionary<string, int> counterValues = null;

            try
            {
                // No build has produced exchange data yet, so the caller gets null.
                if (mTscSafetyPLC.LastSafetyProjectBuildProcessExchangeData == null)
                {
                    return counterValues;
                }

                foreach (BuildGroupInfoCollection buildGroupInfo in mTscSafetyPLC.LastSafetyProjectBuildProcessExchangeData.BuildGroupInfoCollection)
                {
                    // A group with zero or several transformation bundles is skipped and leaves
                    // the result unchanged.
                    if ((buildGroupInfo.FolderNode == folderNode) && (buildGroupInfo.ListOfTransformationBundles.Count == 1) &&
                        (buildGroupInfo.ListOfTransformationBundles[0].CodingTransformationObject != null))
                    {
                        // The loop does not break, so if several entries match, the last one's
                        // counters are returned.
                        counterValues = buildGroupInfo.ListOfTransformationBundles[0].CodingTransformationObject.mCounters;
                    }
                }
            }
            catch
            {
                return counterValues;
            }

            return counterValues;
        }
        #endregion

        /// <summary>
        /// The event decides which link updaters analyse the process image. With e null, no
        /// analysis or prompt happens and only the TMI text is regenerated and exported.
        /// </summary>
        protected virtual void UpdateSystemManagerTSafetyPLC(EventArgs e)
        {
            LinkRemovals(e);
            CreateTmiString_SafetyPlcInstance(e);

            // The per-group bit offsets computed here are cleared after the export, so they are
            // valid only within this call.
            CalculateBitOffsetStandartInOutputsPerGroup();

            // These flags record which updaters analysed the process image. Only those run
            // UpdateLinks at the end.
            bool connectionLinkCreation = false;
            bool connectionInfoLinksCreation = false;
            bool stdConnectionLinksCreation = false;

            // New updater instances replace the previous ones on every call, so analysis state
            // from an earlier update is not reused.
            mConnectionLinksProcessImageUpdater = new ConnectionLinksProcessImageUpdater(this);
            mConnectionInfoLinksProcessImageUpdater = new ConnectionInfoLinksProcessImageUpdater(this);
            mStandardConnectionLinksProcessImageUpdater = new StandardConnectionLinksProcessImageUpdater(this, mSafetyProjectNode.AliasDeviceDirectory);
            // Each key is a new list of application name, group instance TMI and user application
            // TMI. Keys compare by reference, so equal names never collide. Each value holds one
            // caption/TMI pair per connection.
            Dictionary<List<string>, List<List<string>>> stringListForFileSaving = new Dictionary<List<string>, List<List<string>>>();

            if (e != null)
            {
                if (e is TargetSystemConfigSavedEventArgs)
                {
                    TargetSystemConfigSavedEventArgs e2 = e as TargetSystemConfigSavedEventArgs;

                    // Toggling safety alias name takeover analyses connection links and connection
                    // info links. The standard takeover setting is checked separately and analyses
                    // only standard links.
                    if (e2.NewValue.TakeOverSafetyAliasDeviceNamesInProcessImage != e2.OldValue.TakeOverSafetyAliasDeviceNamesInProcessImage)
                    {
                        mConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
                        connectionLinkCreation = true;
                        mConnectionInfoLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
                        connectionInfoLinksCreation = true;
                    }

                    if (e2.NewValue.TakeOverStandardAliasDeviceNamesInProcessImage != e2.OldValue.TakeOverStandardAliasDeviceNamesInProcessImage)
                    {
                        stdConnectionLinksCreation = true;
                        mStandardConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage();

                    }

                    //AutomationInterface
                    IServiceProvider provider = mSafetyProjectNode.Site;
                    
                    // The user is asked only when there is no service provider or the environment
                    // is not running an automation call. Under automation the flags stay as set
                    // and links are taken over without asking.
                    if (!(provider != null && Microsoft.VisualStudio.Project.Utilities.IsInAutomationFunction(provider)))
                    {
                        if (connectionInfoLinksCreation || stdConnectionLinksCreation || connectionLinkCreation)
                        {
                            int diaRes = MessageBoxHelper.ShowMessageBox(provider, "Try to take over existing links?", null, OLEMSGICON.OLEMSGICON_QUERY, OLEMSGBUTTON.OLEMSGBUTTON_YESNO, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
                            // Any answer other than Yes clears all three flags, so the analysis is
                            // discarded and no UpdateLinks runs.
                            if (diaRes != (int)System.Windows.Forms.DialogResult.Yes)
                            {
                                connectionLinkCreation = false;
                                connectionInfoLinksCreation = false;
                                stdConnectionLinksCreation = false;
                            }
                        }
                    }
                }
                else if (e is AliasDeviceDirectoryChangedEventArgs)
                {
                    AliasDeviceDirectoryChangedEventArgs e2 = e as AliasDeviceDirectoryChangedEventArgs;

                    //rename events:
                    if (e2.ChangedType == AliasDeviceDirectoryChangedType.AliasRenamed)
                    {
                        // Only a renamed safety alias device, with safety takeover enabled,
                        // triggers this analysis. The event is passed so the updaters can use the
                        // rename.
                        if (mTscSafetyPLC.TakeOverSafetyAliasDeviceNamesInProcessImage && (e2.NewValue is SafetyAliasDevice))
                        {
                            mConnectionInfoLinksProcessImageUpdater.AnalyzeCurrentProcessImage(e2);
                            connectionInfoLinksCreation = true;
                            mConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage(e2);
                            connectionLinkCreation = true;
                        }

                        // A renamed standard alias device re-analyses without passing the event.
                        // The application language branch does pass it.
                        if (mTscSafetyPLC.TakeOverStandardAliasDeviceNamesInProcessImage && (e2.NewValue is StandardAliasDevice))
                        {
                            stdConnectionLinksCreation = true;
                            mStandardConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
                        }
                    }
                }
                else if (e is ApplicationLanguageChangedEventArgs)
                {
                    ApplicationLanguageChangedEventArgs e2 = e as ApplicationLanguageChangedEventArgs;

                    //rename events:
                    if (e2.ChangedType == ApplicationLanguageChangedType.AppLangRenamed)
                    {
                        // Application renames have no device type check. Each takeover setting
                        // alone decides whether its updaters analyse.
                        if (mTscSafetyPLC.TakeOverSafetyAliasDeviceNamesInProcessImage)
                        {
                            mConnectionInfoLinksProcessImageUpdater.AnalyzeCurrentProcessImage(e2);
                            connectionInfoLinksCreation = true;
                            mConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage(e2);
                            connectionLinkCreation = true;
                        }

                        if (mTscSafetyPLC.TakeOverStandardAliasDeviceNamesInProcessImage)
                        {
                            stdConnectionLinksCreation = true;
                            mStandardConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage(e2);
                        }
                    }
                }
            }

            // Each application name produces one dictionary entry, whether or not it has
            // connections.
            List<string> listOfApplicationNames = mApplicationLanguage.GetAllApplicationNames();

            foreach (string applicationName in listOfApplicationNames)
            {
                List<string> appNameAndGroupTmiText = new List<string>();

                SafetyFolderNode groupFolder = (SafetyFolderNode)mSafetyProjectNode.FindChild(applicationName);

                List<List<string>> connectionList = new List<List<string>>();

                foreach (SafetyAliasDevice safetyAliasDevice in mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(groupFolder))
                {
                    // FSoE devices get a "FSoE Stack" entry, and all nine TwinSAFE SC variants
                    // share one builder. PROFIsafe and any other type are only traced, so they add
                    // no connection entry.
                    switch (safetyAliasDevice.ConnectionType)
                    {
                        case ConnectionTypeEnum.FSoE:
                            List<string> FSoEMasterTmiList = new List<string>();
                            FSoEMasterTmiList.Add(safetyAliasDevice.Name + " FSoE Stack");
                            FSoEMasterTmiList.Add(CreateTmiString_FSoEMasterConnectionInstance(e, safetyAliasDevice, GroupObjectId(applicationName)));
                            connectionList.Add(FSoEMasterTmiList);
                            break;
                        case ConnectionTypeEnum.TwinSafeScCrc1:
                        case ConnectionTypeEnum.TwinSafeScCrc2:
                        case ConnectionTypeEnum.TwinSafeScCustomCrc:
                        case ConnectionTypeEnum.TwinSafeScCrc3:
                        case ConnectionTypeEnum.TwinSafeScCrc4:
                        case ConnectionTypeEnum.TwinSafeScCrc5:
                        case ConnectionTypeEnum.TwinSafeScCrc6:
                        case ConnectionTypeEnum.TwinSafeScCrc7:
                        case ConnectionTypeEnum.TwinSafeScCrc8:
                            List<string> TwinSAFESCMasterTmiList = new List<string>();
                            TwinSAFESCMasterTmiList.Add(safetyAliasDevice.Name + " TwinSAFE SC Stack");
                            TwinSAFESCMasterTmiList.Add(CreateTmiString_TwinSAFESCConnectionInstance(e, safetyAliasDevice, GroupObjectId(applicationName)));
                            connectionList.Add(TwinSAFESCMasterTmiList);
                            break;
                        case ConnectionTypeEnum.PROFIsafe:
                            System.Diagnostics.Trace.WriteLine("The connection type " + safetyAliasDevice.ConnectionType.ToString() + " is currently not supported by the TwinCAT SafetyPLC version.");
                            break;
                        default:
                            System.Diagnostics.Trace.WriteLine("The connection type " + safetyAliasDevice.ConnectionType.ToString() + " is currently not supported by the TwinCAT SafetyPLC version.");
                            break;
                    }
                }

                // The key holds the application name, the group instance TMI and the user
                // application TMI in that order. The user application TMI takes the counters
                // (possibly null), the member debug information and the DLL checksum.
                appNameAndGroupTmiText.Add(applicationName);
                appNameAndGroupTmiText.Add(CreateTmiString_GroupInstance(e, groupFolder));
                appNameAndGroupTmiText.Add(CreateTmiString_GroupUserApplication(e, groupFolder, GetCounterValuesForTSG(groupFolder), GetMemberDebugInformation(groupFolder), GetDLLSHA256Checksum(groupFolder)));

                stringListForFileSaving.Add(appNameAndGroupTmiText, connectionList);

                // Reset variables ByteSize and Bit
                mByteOffsDataPointerLink_SafetyInputsUncoded = 0;
                mByteOffsDataPointerLink_SafetyOutputsUncoded = 0;
                mByteOffsDataPointerLink_SafetyInputCoded = 0;
                mByteOffsDataPointerLink_SafetyOutputsCoded = 0;

                mByteSize_SafetyInputsUncoded_Group = 0;
                mByteSize_SafetyOutputsUncoded_Group = 0;
                mByteSize_SafetyInputsCoded_Group = 0;
                mByteSize_SafetyOutputsCoded_Group = 0;

                mBitSize_StandardInput_Group = 0;
                mBitSize_StandardOutput_Group = 0;
            }

            // All groups and their connections are exported together, after every application has
            // been processed.
            ExportTmiString(stringListForFileSaving);

            // The per-group standard offsets from the start of this call are dropped, so the next
            // update recomputes them.
            mBitOffsetStandartInputsPerGroup.Clear();
            mBitOffsetStandartOutputsPerGroup.Clear();

            // The UpdateLinks overload is chosen by event type, mirroring the analysis call. A
            // saved target system configuration uses the parameterless overload.
            if (connectionLinkCreation)
            {
                if (e is AliasDeviceDirectoryChangedEventArgs)
                {
                    AliasDeviceDirectoryChangedEventArgs e2 = e as AliasDeviceDirectoryChangedEventArgs;
                    mConnectionLinksProcessImageUpdater.UpdateLinks(e2);
                }
                else if (e is ApplicationLanguageChangedEventArgs)
                {
                    ApplicationLanguageChangedEventArgs e2 = e as ApplicationLanguageChangedEventArgs;
                    mConnectionLinksProcessImageUpdater.UpdateLinks(e2);
                }
                else
                {
                    mConnectionLinksProcessImageUpdater.UpdateLinks();
                }
            }

            // Connection info links follow the same dispatch as connection links.
            if (connectionInfoLinksCreation)
            {
                if (e is AliasDeviceDirectoryChangedEventArgs)
                {
                    AliasDeviceDirectoryChangedEventArgs e2 = e as AliasDeviceDirectoryChangedEventArgs;
                    mConnectionInfoLinksProcessImageUpdater.UpdateLinks(e2);
                }
                else if (e is ApplicationLanguageChangedEventArgs)
                {
                    ApplicationLanguageChangedEventArgs e2 = e as ApplicationLanguageChangedEventArgs;
                    mConnectionInfoLinksProcessImageUpdater.UpdateLinks(e2);
                }
                else
                {
                    mConnectionInfoLinksProcessImageUpdater.UpdateLinks();
                }
            }

            // The standard updater has no alias-directory branch. Alias renames fall through to
            // the parameterless UpdateLinks, matching their parameterless analysis.
            if (stdConnectionLinksCreation)
            {
                if (e is ApplicationLanguageChangedEventArgs)
                {
                    ApplicationLanguageChangedEventArgs e2 = e as ApplicationLanguageChangedEventArgs;
                    mStandardConnectionLinksProcessImageUpdater.UpdateLinks(e2);
                }
                else
                {
                    mStandardConnectionLinksProcessImageUpdater.UpdateLinks();
                }
            }
        }
        #endregion Methods
    }
}
