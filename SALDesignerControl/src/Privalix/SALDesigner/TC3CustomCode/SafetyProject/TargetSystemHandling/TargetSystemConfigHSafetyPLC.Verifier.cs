/*
 * Checks the user function blocks used by an HSafetyPLC target's safety applications and reports
 * problems as errors or warnings. It makes four passes. First, it checks every user function block
 * instance, in both the target's applications and the user FB models, for a missing local
 * schematic file or an unloaded library. Second, it walks each function block wrapper per target
 * safety file and validates local user FBs (compile checks, self-containment, variable
 * constraints, local links, CRC) and library user FBs (library file, library CRC, target system,
 * firmware, model CRC). Third, it inspects every library reference of the project. Fourth, it runs
 * per-instance verification. The lists and the dictionary declared at the start cache results
 * across iterations, so repeated instances of the same schematic or library are not checked again.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Project;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
    {
        /// <summary>
        /// Base class for TargetSystem HSafetyPLC, (PLC + HSCPU) verifier
        /// </summary>
        public abstract partial class VerifierHSafetyPLC : VerifierSafetyPLC
        {
            /// <summary>
            /// Verifies the FunctionBlocks
            /// </summary>
            /// <returns>Verification result</returns>
            public virtual VerificationResult VerifyFunctionBlocks(VerificationLevel verificationLevel)
            {
                // Starts as Valid. Each detected error assigns Invalid directly, while
                // sub-verifications are merged with &=, so a later Valid sub-result never
                // overrides an earlier Invalid.
                VerificationResult verificationResult = VerificationResult.Valid;
                // Schematic GUIDs whose compile checks already ran, so each local user FB
                // definition is compiled and checked only once per call, however many instances
                // use it.
                var verifiedUserFbShcAlready = new List<Guid>();
                // Pairs of library GUID and schematic GUID already checked. Two instances of the
                // same library block are verified once, but different blocks from one library are
                // each verified.
                var verifiedUserFbLibs = new List<Tuple<Guid, Guid>>();
                // Cached result of the library CRC check, keyed by library id, so IsCrcValid runs
                // at most once per library.
                var verifiedFwVersions = new List<Tuple<Guid, bool>>();
                // File CRC per user FB file node. A null entry means the file is missing or no CRC
                // comparison applies. A cached null still counts as present, so the file is not
                // read again.
                var userFbFileCrcs = new Dictionary<SafetyFileNode, uint?>();

                // Both the target's applications and the user FB models are collected, so user FBs
                // nested inside other user FBs are also checked in the first pass.
                var apps = new List<SafetyApplication>();
                apps.AddRange(mTscHSafetyPLC.ApplicationLanguage.GetAllModels());
                apps.AddRange(mSafetyProjectNode.UserFbHandler.GetAllModels());

                // Only UserFunctionBlock entries are selected; other function blocks are ignored
                // in this pass.
                foreach (UserFunctionBlock fb in from app in apps from block in app.Functionblocks where block is UserFunctionBlock select block)
                {
                    // An empty library GUID marks a locally defined user FB, whose definition must
                    // exist as a schematic file in the project.
                    if (fb.IsLibraryGuidEmpty)
                    {
                        // Triggers the error path when the project has no file node for the
                        // schematic, or when the node's file is gone from disk.
                        SafetyFileNode safetyFileNode = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(fb.SchematicGuid);
                        if (safetyFileNode == null || !File.Exists(safetyFileNode.Url))
                        {
                            SafetyFileNode currentSafetyFile = null;
                            // The file that contains the instance is located only to anchor the
                            // error message. Callback files are resolved from the model itself;
                            // other files are resolved through the containing application's
                            // UserFbId.
                            bool isSalCallbackFile = fb.Network.SafetyApplication.IsFileExtensionSalCallback();
                            if (isSalCallbackFile)
                            {
                                currentSafetyFile = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fb.Network.SafetyApplication);
                            }
                            else
                            {
                                currentSafetyFile = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(fb.Network.SafetyApplication.UserFbId);
                            }

                            // Reduces to: the instance sits in a callback file, or the containing
                            // user FB is used by some application. A missing definition inside an
                            // unused user FB is therefore silently skipped.
                            if (isSalCallbackFile || !isSalCallbackFile && mSafetyProjectNode.UserFbHandler.IsUserFunctionBlockUsedInAnyApplication(currentSafetyFile))
                            {
                                var message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserFb_NotExistAnymore, fb.InstanceName);
                                AddFunctionBlockError(message, currentSafetyFile, null, fb);
                                verificationResult = VerificationResult.Invalid;
                            }

                            continue;
                        }
                    }
                    else
                    {
                        // Returns the reference node and the loaded library as a key/value pair.
                        // Either part being null means the library is not available.
                        var userFbLib = mSafetyProjectNode.UserFbLibraryHandler.GetReferenceNodeAndUserFbLibraryById(fb.LibraryGuid);

                        if (userFbLib.Key == null || userFbLib.Value == null) // lib is not loaded
                        {
                            SafetyFileNode currentSafetyFile = null;
                            if (fb.Network.SafetyApplication.IsFileExtensionSalCallback())
                            {
                                currentSafetyFile = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fb.Network.SafetyApplication);
                            }
                            else
                            {
                                currentSafetyFile = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(fb.Network.SafetyApplication.UserFbId);
                            }

                            string msg = string.Format(
                                ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks,
                                fb.InstanceName);
                            AddFunctionBlockError(msg, currentSafetyFile, null, fb);
                            verificationResult = VerificationResult.Invalid;
                            // Skips the remaining handling for this instance once the library
                            // error is reported.
                            continue;
                        }
                    }
                }

                // The second pass only walks the target's own safety files. Nested user FBs reach
                // it through each wrapper's UserFunctionBlocks collection.
                foreach (var kvpSafetyFileApp in mTscHSafetyPLC.ApplicationLanguage.GetAllSafetyFileNodesAndModels())
                {
                    foreach (FunctionBlockWrapper fb in mTscHSafetyPLC.ApplicationLanguage.GetAllFunctionBlocksFromSafetyApp(kvpSafetyFileApp.Value))
                    {
                        // Wrappers that wrap no user FB have nothing to check here.
                        if (fb.UserFunctionBlock == null)
                        {
                            continue;
                        }

                        // A wrapper holding more than two user function blocks is an error. For
                        // example, a wrapper with three entries produces one error, and the loop
                        // below still checks all three entries.
                        if (fb.UserFunctionBlocks != null && fb.UserFunctionBlocks.Count > 2)
                        {
                            var message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_UserFunctionBlocks, fb.UserFunctionBlock.InstanceName);
                            AddFunctionBlockError(message, kvpSafetyFileApp.Key, null, fb.UserFunctionBlock);
                            verificationResult = VerificationResult.Invalid;
                        }

                        // This state is per wrapper. Once a library entry (or any entry taking the
                        // else branch) is seen, isFirmwareVersionValid becomes true. Every later
                        // entry of the same wrapper then goes down the library branch, even when
                        // its library GUID is empty.
                        bool isFirmwareVersionValid = false;
                        // Holds the library id across entries of the same wrapper. It is only
                        // replaced when an entry reports IsFromLibrary.
                        Guid libId = Guid.Empty;
                        foreach (var ufb in fb.UserFunctionBlocks)
                        {
                            // This is the file where messages for this entry are reported: the
                            // wrapper's own file for callback applications, otherwise the user FB
                            // file found by UserFbId.
                            SafetyFileNode safetyFile = null;
                            if (ufb.Network.SafetyApplication.IsFileExtensionSalCallback())
                            {
                                safetyFile = kvpSafetyFileApp.Key;
                            }
                            else
                            {
                                safetyFile = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(ufb.Network.SafetyApplication.UserFbId);
                            }

                            // A local definition is only processed while no library entry has been
                            // met in this wrapper.
                            if (ufb.IsLibraryGuidEmpty == true && isFirmwareVersionValid == false)
                            {
                                // When the schematic has no file node, both the compile checks and
                                // the CRC check are skipped without reporting anything. The
                                // missing-file case was already reported in the first pass.
                                SafetyFileNode safetyFileNode = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(ufb.SchematicGuid);
                                if (safetyFileNode != null)
                                {
                                    #region compile checks

                                    // The GUID is recorded before the model is loaded. If GetModel
                                    // returns null, the schematic is still marked as verified and
                                    // is not retried for later instances.
                                    if (!verifiedUserFbShcAlready.Contains(ufb.SchematicGuid)
                                        && File.Exists(safetyFileNode.Url))
                                    {
                                        verifiedUserFbShcAlready.Add(ufb.SchematicGuid);
                                        SafetyApplication app = mSafetyProjectNode.UserFbHandler.GetModel(ufb.SchematicGuid);
                                        if (app != null)
                                        {
                                            verificationResult &= ValidateUserFb(safetyFileNode, app);

                                            // A user FB definition without any function blocks is
                                            // rejected, and the error is reported against the
                                            // definition's own file.
                                            if (!app.Functionblocks.Any())
                                            {
                                                var message = string.Format(
                                                    ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_UserFunctionBlocksNotEmpty,
                                                    ufb.InstanceName);
                                                AddFunctionBlockError(message, safetyFileNode, null, app);
                                                verificationResult = VerificationResult.Invalid;
                                            }


                                            var usedUserFbsInUserFbKvps = new List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>();
                                            // Fills the list (passed by ref) with file nodes and
                                            // the user FBs used inside them. If any of those is a
                                            // local link to the same schematic GUID, the
                                            // definition refers to itself, and the error is
                                            // reported at the instance.
                                            mSafetyProjectNode.UserFbHandler.GetUsedUserFbsInUserFbs(ref usedUserFbsInUserFbKvps, ufb);
                                            if (usedUserFbsInUserFbKvps.Any(i => i.Value.Any(j => j.SchematicGuid == ufb.SchematicGuid && j.IsLibraryGuidEmpty)))
                                            {
                                                // is locally linked
                                                var message = ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_ContainItself;
                                                AddFunctionBlockError(message, safetyFile, fb, ufb);
                                                verificationResult = VerificationResult.Invalid;
                                            }

                                            // The checker is built once per definition and applied
                                            // to each of its variables. A null Variables
                                            // collection simply skips this step.
                                            var checker = CreateUserFbVariableConstraintsChecker(app, safetyFileNode, safetyFileNode.GetRelationalName());
                                            if (app.Variables != null)
                                            {
                                                foreach (var variable in app.Variables)
                                                {
                                                    verificationResult &= checker.Verify(variable);
                                                }
                                            }

                                            // Local reference links inside the definition are
                                            // checked after the variables, using the same
                                            // relational name for message locations.
                                            verificationResult &= VerifyLocalReferenceLinks(app, safetyFileNode, safetyFileNode.GetRelationalName());
                                        }
                                    }
                                    #endregion

                                    #region CRC check

                                    uint? fileCrc;
                                    // On a cache miss, TryGetValue leaves fileCrc null. It stays
                                    // null unless the file exists, IsCrcCheckNeeded succeeds, and
                                    // it reports that a CRC is needed. That result, null or not,
                                    // is then cached for the file node.
                                    if (!userFbFileCrcs.TryGetValue(safetyFileNode, out fileCrc))
                                    {
                                        // calc CRC only if crc is not yet in the dictionary
                                        if (File.Exists(safetyFileNode.Url))
                                        {
                                            uint crcOut = 0;
                                            bool crcNeeded;
                                            if (mSafetyProjectNode.UserFbHandler.IsCrcCheckNeeded(safetyFileNode.Url, out crcNeeded, out crcOut))
                                            {
                                                fileCrc = crcNeeded ? (uint?)crcOut : null;
                                            }
                                        }
                                        userFbFileCrcs.Add(safetyFileNode, fileCrc);
                                    }

                                    // The comparison runs per instance, even when the CRC came
                                    // from the cache. For example, if two instances store the
                                    // stored CRCs 5 and 7 and the file's CRC is 7, only the first
                                    // instance is reported as not up to date.
                                    if (fileCrc != null && ufb.UfbDefCrc != fileCrc.Value)
                                    {
                                        var message = string.Format(
                                            ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_UserFunctionBlocksNotUpToDate,
                                            ufb.InstanceName);
                                        AddFunctionBlockError(message, safetyFile, null, ufb);
                                        verificationResult = VerificationResult.Invalid;
                                    }

                                    #endregion
                                }
                            }
                            else
                            {
                                // Reached for library entries, and for any entry after the first
                                // library entry in this wrapper.
                                isFirmwareVersionValid = true;

                                if (ufb.IsFromLibrary)
                                {
                                    libId = ufb.LibraryGuid;
                                }

                                // When the entry is not IsFromLibrary, the lookup uses the id
                                // carried over from an earlier entry, or Guid.Empty if none was
                                // seen.
                                KeyValuePair<SafetyReferenceNode, Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling.UserFbLibrary> kvpUfbLib =
                                    mSafetyProjectNode.UserFbLibraryHandler.GetReferenceNodeAndUserFbLibraryById(libId);

                                // A null reference node skips every library check without a
                                // message. A pair that was already verified is also skipped, so
                                // each message below appears once per library/schematic pair.
                                if (kvpUfbLib.Key != null && !verifiedUserFbLibs.Contains(Tuple.Create(libId, ufb.SchematicGuid)))
                                {
                                    // The reference node is known here. A null library object
                                    // leads to the no-library-reference error in the else branch.
                                    if (kvpUfbLib.Key != null && kvpUfbLib.Value != null)
                                    {
                                        // The pair is recorded before any check. Even when the
                                        // library file turns out to be missing, later instances of
                                        // the same pair are not reported again.
                                        verifiedUserFbLibs.Add(Tuple.Create(libId, ufb.SchematicGuid));

                                        #region CRC check

                                        // For a missing library file, an error is reported and the
                                        // reference is refreshed. The continue then moves on to
                                        // the next entry of the wrapper, skipping the CRC, target
                                        // and model checks.
                                        if (!File.Exists(kvpUfbLib.Value.FilePath))
                                        {
                                            var message = string.Format(
                                                ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryNotExist,
                                                kvpUfbLib.Value.Name, ufb.InstanceName);
                                            AddFunctionBlockError(message, safetyFile, null, ufb);
                                            verificationResult = VerificationResult.Invalid;

                                            kvpUfbLib.Key.RefreshReference();

                                            continue;
                                        }

                                        // The cache is read by the loaded library's Id but written
                                        // under libId. A cached false result reproduces the CRC
                                        // mismatch error for every further schematic of that
                                        // library.
                                        var verifiedFwVersion = verifiedFwVersions.FirstOrDefault(i => i.Item1 == kvpUfbLib.Value.Id);
                                        var message2 = string.Format(
                                            ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryCRCMismatch,
                                            kvpUfbLib.Value.Name, ufb.InstanceName);
                                        bool returnValue = true;
                                        if (verifiedFwVersion == null)
                                        {
                                            returnValue = kvpUfbLib.Value.IsCrcValid();
                                            verifiedFwVersions.Add(Tuple.Create(libId, returnValue));
                                        }
                                        else
                                        {
                                            returnValue = verifiedFwVersion.Item2;
                                        }

                                        if (!returnValue)
                                        {
                                            AddFunctionBlockError(message2, safetyFile, null, ufb);
                                            verificationResult = VerificationResult.Invalid;
                                        }

                                        #endregion


                                        // These are warnings only and never change the result. The
                                        // firmware is compared only when the target subtype
                                        // matches. For example, a SoftwareVersionAsInt of 3
                                        // becomes "3", which must equal the library's
                                        // TargetSystemFirmwareVersion string exactly.
                                        if (mTscHSafetyPLC.TargetSystemSubType != kvpUfbLib.Value.TargetSystem)
                                        {
                                            var message3 = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryUsingAnotherTargetSystem,
                                                kvpUfbLib.Value.Name, kvpUfbLib.Value.TargetSystem);
                                            AddFunctionBlockWarning(message3, safetyFile, null, ufb);
                                        }
                                        else if (mTscHSafetyPLC.SoftwareVersionAsInt.ToString() != kvpUfbLib.Value.TargetSystemFirmwareVersion)
                                        {
                                            var message4 = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryUsingAnotherTargetSystemFirmware,
                                                kvpUfbLib.Value.Name, kvpUfbLib.Value.TargetSystemFirmwareVersion);
                                            AddFunctionBlockWarning(message4, safetyFile, null, ufb);
                                        }

                                        // Deeper validation of the library block runs only when
                                        // both its model and its name are found in the library.
                                        var libFb = mSafetyProjectNode.UserFbLibraryHandler.GetModelAndName(libId, ufb.SchematicGuid);
                                        if (libFb.Key != null && libFb.Value != null)
                                        {
                                            verificationResult &= ValidateUserFbFromLibrary(kvpUfbLib.Value, safetyFile, ufb, libFb);
                                        }

                                        // The library's current model CRC must match the
                                        // definition CRC stored in the instance, or the instance
                                        // is reported as not up to date.
                                        if (mSafetyProjectNode.UserFbLibraryHandler.GetModelCrc(libId, ufb.SchematicGuid) != ufb.UfbDefCrc)
                                        {
                                            var msg = string.Format(
                                                ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_UserFunctionBlocksNotUpToDate,
                                                ufb.InstanceName);
                                            AddFunctionBlockError(msg, safetyFile, null, ufb);
                                            verificationResult = VerificationResult.Invalid;
                                        }
                                    }
                                    else
                                    {
                                        var message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_UserFunctionBlockNoLibraryReference, ufb.InstanceName);
                                        AddFunctionBlockError(message, safetyFile, null, ufb);
                                        verificationResult = VerificationResult.Invalid;
                                    }
                                }
                            }
                        }
                    }
                }

                // check library references again
                if (mSafetyProjectNode.SafetyReferenceContainerNode != null)
                {
                    // The third pass checks every project library reference, whether or not the
                    // second pass reached it.
                    foreach (var node in mSafetyProjectNode.SafetyReferenceContainerNode.EnumReferences())
                    {
                        // Entries that are not SafetyReferenceNode are ignored.
                        var safetyRef = node as SafetyReferenceNode;
                        if (safetyRef != null)
                        {
                            Guid libId;
                            string libName;
                            string libDistributor;
                            string libVersion;
                            uint libCrc;
                            // refStatus reports whether the reference's stored library information
                            // could be read. It is only evaluated for valid references below.
                            bool refStatus = safetyRef.GetLibraryInfo(out libId, out libDistributor, out libName, out libVersion, out libCrc);

                            // For an invalid reference, every instance that uses its library GUID
                            // is reported as an error. These instances are searched in the
                            // target's applications and in user FB files that some application
                            // uses.
                            if (!safetyRef.IsReferenceValid())
                            {
                                var apps2 = new List<KeyValuePair<SafetyFileNode, SafetyApplication>>();
                                apps2.AddRange(mTscHSafetyPLC.ApplicationLanguage.GetAllSafetyFileNodesAndModels());
                                apps2.AddRange(mSafetyProjectNode.UserFbHandler.GetAllSafetyFileNodesAndModels());

                                bool errorAdded = false;
                                foreach (var kvpFbInstance2 in apps2)
                                {
                                    SafetyFileNode fnode = kvpFbInstance2.Key;
                                    SafetyApplication app = kvpFbInstance2.Value;

                                    // Target application files always count. A user FB file counts
                                    // only when it is used in an application, so unused
                                    // definitions do not produce errors.
                                    if (fnode.Type != SafetyFileType.UserFB
                                        || mSafetyProjectNode.UserFbHandler.IsUserFunctionBlockUsedInAnyApplication(fnode))
                                    {
                                        foreach (var ufb in
                                            app.Functionblocks.Where(i => i is UserFunctionBlock && ((UserFunctionBlock)i).LibraryGuid == libId))
                                        {
                                            var message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryNotLoaded, libName, ufb.InstanceName);
                                            AddFunctionBlockError(message, fnode, null, ufb);


                                            errorAdded = true;
                                            verificationResult = VerificationResult.Invalid;
                                        }
                                    }
                                }

                                // When no used instance refers to the library, the unusable
                                // reference is only logged as a warning against the project file,
                                // and the result stays unchanged.
                                if (!errorAdded)
                                {
                                    var message = string.Format(
                                        ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryUninstalled, libName);
                                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(message, "ProjectVerification",
                                        mSafetyProjectNode.ProjectFile, 0, 0, "warning", "libraryVerification");
                                }
                            }
                            else
                            {
                                // A valid reference is outdated if its information cannot be read,
                                // if no library file matches it, or if the file's Crc, Id, Version
                                // or Name differ from the stored values.
                                bool refIsOutdated = false;
                                if (!refStatus)
                                {
                                    refIsOutdated = true;
                                }
                                else
                                {
                                    var userFblibFile = mSafetyProjectNode.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(safetyRef);
                                    if (userFblibFile == null || (userFblibFile.Crc != libCrc
                                        || userFblibFile.Id != libId || userFblibFile.Version != libVersion
                                        || userFblibFile.Name != libName))
                                    {
                                        refIsOutdated = true;
                                    }

                                    if (userFblibFile != null)
                                    {
                                        // For each library block used in an application, its
                                        // nested user FBs that come from other libraries must have
                                        // those libraries loaded. One error is logged per nested
                                        // block that is missing.
                                        foreach (var libufb in userFblibFile.UserFbs)
                                        {
                                            if (mSafetyProjectNode.UserFbHandler.IsUserFunctionBlockUsedInAnyApplication(userFblibFile.Id, libufb.Model.UserFbId))
                                            {
                                                foreach (var ufb in
                                                    libufb.Model.Functionblocks.Where(i => i is UserFunctionBlock))
                                                {
                                                    if (!((UserFunctionBlock)ufb).IsLibraryGuidEmpty)
                                                    {
                                                        KeyValuePair<SafetyReferenceNode, Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling.UserFbLibrary> kvpUfbLib =
                                                            mSafetyProjectNode.UserFbLibraryHandler.GetReferenceNodeAndUserFbLibraryById(((UserFunctionBlock)ufb).LibraryGuid);
                                                        if (kvpUfbLib.Key == null || kvpUfbLib.Value == null)
                                                        {
                                                            var message = string.Format(
                                                                ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryNotFound,
                                                                libufb.Name, userFblibFile.Name);
                                                            mSafetyProjectNode.ErrorListHandler.AddErrorMessage(message, "ProjectVerification",
                                                                mSafetyProjectNode.ProjectFile, 0, 0, "error", "libraryVerification");

                                                            verificationResult = VerificationResult.Invalid;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // The outdated-library error carries a link to the reference node.
                                if (refIsOutdated)
                                {
                                    var message = string.Format(
                                        ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryModified, safetyRef.Caption);
                                    mSafetyProjectNode.ErrorListHandler.AddErrorMessageWithLink(message, "ProjectVerification",
                                        mSafetyProjectNode.ProjectFile, 0, 0, "error", "libraryVerification", safetyRef);
                                    verificationResult = VerificationResult.Invalid;
                                }
                            }

                            // Every reference node is refreshed after its checks, whatever their
                            // outcome.
                            safetyRef.RefreshReference();
                        }
                    }
                }
                #region verify FB instances

                // A single list is shared by all VerifySingleFunctionBlock calls, so the entries
                // collected for one instance remain visible to the instances checked after it.
                var possibleHiddenActivationTypes = new List<InPort>();
                // The project's in-port activation setting is copied into the field before the
                // per-instance pass starts.
                mFbInPortActivationVerification = mSafetyProjectNode.FbInPortActivationVerificationSetting;

                // Every function block instance of the target is verified, not only user function
                // blocks.
                foreach (var fbWrapper in mTscHSafetyPLC.ApplicationLanguage.AllFunctionBlocks)
                {
                    verificationResult &= VerifySingleFunctionBlock(verificationLevel, fbWrapper, possibleHiddenActivationTypes);
                }

                #endregion

                // Returns Invalid if any pass reported an error. Warnings alone leave the result
                // unchanged.
                return verificationResult;
            }
        }
    }
}
