/*
 * Runs verification checks for a safety PLC target system of the HSafetyPLC family. These checks
 * validate user function block diagrams, check alias device links for COM error acknowledge and
 * for the dynamic portion of the safe address, and check the backup and restore CRC settings. Each
 * check builds a VerificationResult that starts as Valid and reports problems as error list tasks
 * through mSafetyProjectNode.ErrorListHandler. Alias device links that pass their checks are
 * recorded with AddUsage, so later usage checks account for those bits. The checks read shared
 * state from mSafetyProjectNode, mTsc and mTscHSafetyPLC and do not change it, apart from the
 * callback set on a library SafetyApplication.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Shell;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
   /// <summary>
   /// Base class for the TargetSystemConfig specific to TargetSystems that belong to family "HSafetyPLC".
   /// </summary>
   public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
   {
      /// <summary>
      /// Base class for the verifiers of TargetSystemConfigHSafetyPLC classes that handle the safety PLC related verification.
      /// </summary>
      public abstract partial class VerifierHSafetyPLC : VerifierSafetyPLC
      {
         /// <summary>
         /// Validates the SafetyApplication that is stored in the SafetyFileNode.
         /// </summary>
         /// <param name="sfn">The related UserFB which exists on the filesystem. SafetyFileNode can be safely null. It will be determined in that case.</param>
         /// <param name="sapp">The related SafetyApplication of the UserFB which might not exist on the filesystem but in this instance.</param>
         /// <returns>VerificationResult</returns>
         public VerificationResult ValidateUserFb(SafetyFileNode sfn, SafetyApplication sapp)
         {
            // The result turns Invalid only when Validate returns false and at least one error or
            // fatal message exists. A failed validation that produced only warnings still returns
            // Valid.
            VerificationResult retVal = VerificationResult.Valid;
            // Stays null unless the open document supplies a controller. The fallback below then
            // creates one.
            VsValidationController vsc = null;
            if (sfn == null)
            {
               // If no SafetyFileNode is provided, this is not the right method to handle. Tough, only the "internal" variant doing that work is realized.
               sfn = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByModel(sapp);
            }
            // Store and controller are taken together, either both from the open document data or
            // both from the fallback, so the controller always validates the store it belongs to.
            Store store = null;
            // When true, the final step adds no extra summary task. The document's own controller
            // has already placed its entries in the error list.
            bool vscFromDocData = false;

            #region retrieve ValidationController and Store
            // sfn can still be null here if the lookup by model found no file node. In that case
            // the document lookup is skipped and the fallback is used.
            if (sfn != null)
            {
               // prefer look up of existing store and validation controller
               if (mSafetyProjectNode.ErrorListHandler.SuppressMessages == false)
               {
                  // This lookup happens only while the error list handler does not suppress
                  // messages. With suppression on, a fresh controller is always created instead.
                  DocumentManager docMgr = sfn.GetDocumentManager();// GetCachedDocMgr() does not really help to get the document manager unfortunately hence take the the slower variant
                  if (docMgr != null)
                  {
                     bool isCdoCreatedNewly = false;
                     bool isCdoCreatedInSccEnv = false;
                     bool isOpenedByUs = false;
                     uint cookie = 0;
                     IVsPersistDocData pDd = null;
                     // Of the out values, only the persisted document data pDd is used. The flags
                     // and cookie are read but ignored.
                     docMgr.GetDocInfo(out isCdoCreatedNewly, out isCdoCreatedInSccEnv, out isOpenedByUs, out cookie, out pDd);
                     // If the document data is of another type, or no document is open, the cast
                     // gives null and the fallback path is taken.
                     SafetyApplicationLanguageDocData sdd = pDd as SafetyApplicationLanguageDocData;
                     // All three values must be present. A document data whose store or controller
                     // is not set yet also falls back.
                     if (sdd != null && sdd.Store != null && sdd.ValidationController != null)
                     {
                        vsc = sdd.ValidationController;
                        store = sdd.Store;
                        vscFromDocData = true;
                     }
                  }
               }
            }

            // The fallback reads sapp.Store, so sapp must not be null on this path or a
            // NullReferenceException follows.
            if (vsc == null || store == null)
            {
               // if this did not work, fallback to SafetyApplication's Store and create new ValidationController
               vsc = new SafetyApplicationLanguageValidationController(mSafetyProjectNode.Site);
               store = sapp.Store;
               vscFromDocData = false;
            }
            #endregion

            // Only rules in the Menu category run, which is the same category the library variant
            // below uses.
            if(false == vsc.Validate(store, ValidationCategories.Menu))
            { // error list task entries are add by the SafetyApplicationLanguageValidationController. In case of a failure, validation stopped at any state regardless how "deep" validation happened.
               // ToArray materialises the message sequences so they can be counted. A count above
               // zero in either one marks the result as Invalid.
               if (vsc.ErrorMessages.ToArray().Length > 0
                  || vsc.FatalMessages.ToArray().Length > 0)
               {
                  // The summary task is added only for a freshly created controller and only when
                  // a file node is known to attach it to. Without a file node the result is still
                  // Invalid, but no summary task appears.
                  if (false == vscFromDocData && sfn != null)
                  {
                     // The message is formatted with the file node caption. The empty ModelElement
                     // array means the task points to the file itself and not to any element in
                     // it.
                     Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling.SALErrorListTask errorListTask = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling.SALErrorListTask(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_ValidateUserFb_ValidationFailed, sfn.Caption), TaskErrorCategory.Error, "singleUserFbVerification", sfn, new ModelElement[0]);
                     mSafetyProjectNode.ErrorListHandler.AddErrorTask(errorListTask);
                  }
                  retVal = VerificationResult.Invalid;
               }
            }

            // Returns Valid unless the message check above set Invalid.
            return retVal;
         }

         /// <summary>
         /// Validates the UserFB from a UserFbLibrary.
         /// </summary>
         /// <param name="ufbLib">The library the UFB belongs to.</param>
         /// <param name="applSfn">The actual file that is used for diagnostics etc.</param>
         /// <param name="ufb">The user function block that is subject to verification.</param>
         /// <param name="sapp">The favored SafetyApplication instance of the UserFB.</param>
         /// <returns>VerificationResult of the verification.</returns>
	      private VerificationResult ValidateUserFbFromLibrary(UserFbLibrary ufbLib, SafetyFileNode applSfn, UserFunctionBlock ufb, KeyValuePair<string, SafetyApplication> sapp)
         {
            // Unlike ValidateUserFb, this method never looks up an open document. It always
            // creates a new controller over the store of sapp.Value.
            VerificationResult retVal = VerificationResult.Valid;
            VsValidationController vsc = null;
            Store store = null;
            // Always false here, so the summary task condition below depends only on applSfn.
            bool vscFromDocData = false;

            #region retrieve ValidationController and Store
            vsc = new SafetyApplicationLanguageValidationController(mSafetyProjectNode.Site);
            store = sapp.Value.Store;
            vscFromDocData = false;
            #endregion

            // Before validation, the callback is replaced so that it always returns false on this
            // SafetyApplication instance. Nothing in this method restores it, so the callback
            // stays set after the call.
            sapp.Value.IsFileExtensionSalCallback = delegate() { return false; };

            // Same Menu category validation as ValidateUserFb. The failure rules are the same:
            // Invalid only when error or fatal messages exist.
            if (false == vsc.Validate(store, ValidationCategories.Menu))
            {  // error list task entries are add by the SafetyApplicationLanguageValidationController. In case of a failure, validation stopped at any state regardless how "deep" validation happened.
               if (vsc.ErrorMessages.ToArray().Length > 0
                  || vsc.FatalMessages.ToArray().Length > 0)
               {
                  // vscFromDocData is constant false, so a task is added whenever applSfn is not
                  // null.
                  if (false == vscFromDocData && applSfn != null)
                  {
                     // The message names the application by sapp.Key, together with the library
                     // name and the instance name of the UFB. Passing ufb as the model element
                     // ties the task to that block inside applSfn.
                     Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling.SALErrorListTask errorListTask = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling.SALErrorListTask(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_ValidateUserFbFromLibrary_DiagramValidation, sapp.Key, ufbLib.Name, ufb.InstanceName), TaskErrorCategory.Error, "singleUserFbVerification", applSfn, new ModelElement[] { ufb });
                     mSafetyProjectNode.ErrorListHandler.AddErrorTask(errorListTask);
                  }
                  retVal = VerificationResult.Invalid;
               }
            }

            // Returns Valid unless validation failed with error or fatal messages.
            return retVal;
         }

         /// <summary>
         /// Verifies the alias device's COM error ack setting.
         /// </summary>
         /// <param name="safetyAliasDevice">The safety alias device.</param>
         /// <returns>VerificationResult of the verification.</returns>
         protected override VerificationResult VerifyAliasDeviceComErrAckSetting(SafetyAliasDevice safetyAliasDevice)
         {
            // The base check runs first. If it already returns Invalid, no usage is recorded, and
            // this override never makes the result worse on its own.
            VerificationResult retVal = base.VerifyAliasDeviceComErrAckSetting(safetyAliasDevice);
            // Only a link of type AliasDevice is recorded. Unset links and any other link types
            // pass through with the base result.
            if (retVal != VerificationResult.Invalid && safetyAliasDevice.ComErrAck != null && safetyAliasDevice.ComErrAck.Type != SafetyAliasDeviceComErrAck.LinkType.Unset && SafetyAliasDeviceComErrAck.LinkType.AliasDevice == safetyAliasDevice.ComErrAck.Type)
            {
               // Value1 to Value4 of the link hold, in that order, the SDS id, the IO direction,
               // the bit offset and the function id. The dynamic safe address check reads the same
               // layout.
               int sdsId = (int)safetyAliasDevice.ComErrAck.Value1;
               IoDirection direction = (IoDirection)safetyAliasDevice.ComErrAck.Value2;
               int bitOffs = (int)safetyAliasDevice.ComErrAck.Value3;
               int funcId = (int)safetyAliasDevice.ComErrAck.Value4;

               bool bIsInput = (IoDirection.In == direction);
               // The bit offset is passed plus one. For example, a Value3 of 7 is recorded as 8,
               // the same as in the dynamic safe address check.
               AddUsage(sdsId, bitOffs + 1, bIsInput, funcId, safetyAliasDevice.ComErrAck);
            }
            return retVal;
         }

         /// <summary>
         /// Verifies the alias device's 'Dynamic Portion of Safe Address' setting.
         /// </summary>
         /// <param name="safetyAliasDevice">The safety alias device.</param>
         /// <returns>VerificationResult of the verification.</returns>
         protected virtual VerificationResult VerifyAliasDeviceDynamicPortionSafeAddressSetting(SafetyAliasDevice safetyAliasDevice)
         {
            // Returns Valid for every connection type except FSoE_slave, and for an FSoE slave
            // with no link configured.
            VerificationResult retVal = VerificationResult.Valid;
            if (safetyAliasDevice.ConnectionTypeAndMode != ConnectionTypeAndModeEnum.FSoE_slave)
            {
               return retVal;
            }

            // A missing link, or one whose type is Unset, means the feature is not used. Nothing
            // else is checked in that case.
            if (safetyAliasDevice.DynamicPortionSafetyAddress != null && safetyAliasDevice.DynamicPortionSafetyAddress.Type != SafetyAliasDeviceComErrAck.LinkType.Unset)
            {
               // If the target system does not support the feature, one error is reported and the
               // link itself is not examined further.
               if (!mTscHSafetyPLC.IsDynamicPortionSafeAddressSupported)
               {
                  string errMsg = String.Format(Resources.ProjectConfigVerification_DynamicPortionSafeAddressNotSupported, mTscHSafetyPLC.TargetSystemSubType, safetyAliasDevice.Name);
                  AddSdsConfigurationError(errMsg, "sdsConfigurationVerification", safetyAliasDevice, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab);
                  retVal = VerificationResult.Invalid;
               }
               else if (SafetyAliasDeviceComErrAck.LinkType.AliasDevice == safetyAliasDevice.DynamicPortionSafetyAddress.Type)
               {
                  // Same value layout as the COM error acknowledge link: SDS id, direction, bit
                  // offset and function id.
                  int sdsId = (int)safetyAliasDevice.DynamicPortionSafetyAddress.Value1;
                  IoDirection direction = (IoDirection)safetyAliasDevice.DynamicPortionSafetyAddress.Value2;
                  int bitOffs = (int)safetyAliasDevice.DynamicPortionSafetyAddress.Value3;
                  int funcId = (int)safetyAliasDevice.DynamicPortionSafetyAddress.Value4;

                  // Usage is recorded only if all three flags end up true. The direction check and
                  // the device check both run, so several errors can be reported for one link.
                  bool bOk = false, bAliasDeviceIoExists = false, bDataTypeValid = false;
                  bool bIsInput = (IoDirection.In == direction);
                  // The linked IO must be an input. An output link is reported but the device
                  // lookup still runs.
                  if (!bIsInput)
                  {
                     string errMsg = String.Format(Resources.ProjectConfigVerification_DynamicPortionSafeAddressIsNotAnInput, safetyAliasDevice.Name);
                     AddSdsConfigurationError(errMsg, "sdsConfigurationVerification", safetyAliasDevice, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab);
                     retVal = VerificationResult.Invalid;
                  }
                  else
                  {
                     bOk = true;
                  }

                  // Looks up the linked alias device by its SDS id in the project's alias device
                  // directory.
                  AliasDevice aliasDevice = mTscHSafetyPLC.mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(sdsId);

                  if(aliasDevice == null)
                  {
                     string errMsg = String.Format(Resources.ProjectConfigVerification_DynamicPortionSafeAddressAliasDeviceIoDoesNotExist, safetyAliasDevice.Name);
                     AddSdsConfigurationError(errMsg, "sdsConfigurationVerification", safetyAliasDevice, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab);
                     retVal = VerificationResult.Invalid;
                  }
                  else
                  {
                     bAliasDeviceIoExists = true;
                     // The linked IO must be exactly 8 bits of type USINT.
                     int bitSize = 8;
                     string dataType = "USINT";

                     // Picks the first IO of the device whose direction and BitOffsData both match
                     // the link values.
                     IAliasDeviceIO ioMatch = aliasDevice.IOs.FirstOrDefault(i => i.Direction == direction && i.BitOffsData == bitOffs);
                     if (ioMatch == null)
                     {
                        string errMsg = String.Format(Resources.ProjectConfigVerification_DynamicPortionSafeAddressAliasDeviceIoDoesNotExist, safetyAliasDevice.Name);
                        AddSdsConfigurationError(errMsg, "sdsConfigurationVerification", safetyAliasDevice, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab);
                        retVal = VerificationResult.Invalid;
                     }
                     else if (funcId != 0 && ioMatch.FunctionId != 0 && funcId != ioMatch.FunctionId)
                     {
                        // Function ids are compared only when both are non-zero, so zero on either
                        // side acts as a wildcard. For example, a link funcId of 0 matches an IO
                        // with FunctionId 5, but 3 against 5 fails. The message is the same as for
                        // a missing IO.
                        string errMsg = String.Format(Resources.ProjectConfigVerification_DynamicPortionSafeAddressAliasDeviceIoDoesNotExist, safetyAliasDevice.Name);
                        AddSdsConfigurationError(errMsg, "sdsConfigurationVerification", safetyAliasDevice, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab);
                        retVal = VerificationResult.Invalid;
                     }
                     else if ((bitSize != ioMatch.BitSize) || (dataType != ioMatch.DataType))
                     {
                        // The message shows the actual size and type next to the required 8 and
                        // USINT. For example, a 16 bit UINT IO fails here.
                        string errMsg = String.Format(Resources.ProjectConfigVerification_DynamicPortionSafeAddressAliasDeviceIoDataTypeInvalid, safetyAliasDevice.Name, ioMatch.BitSize, ioMatch.DataType, bitSize, dataType);
                        AddSdsConfigurationError(errMsg, "sdsConfigurationVerification", safetyAliasDevice, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab);
                        retVal = VerificationResult.Invalid;
                     }
                     else
                     {
                        bDataTypeValid = true;
                     }
                  }

                  // The non-short-circuit & gives the same result as && for these bool flags.
                  if (bOk & bAliasDeviceIoExists & bDataTypeValid)
                  {
                     // Recorded with bitOffs + 1, the same way as the COM error acknowledge link.
                     AddUsage(sdsId, bitOffs + 1, bIsInput, funcId, safetyAliasDevice.DynamicPortionSafetyAddress);
                  }
               }
               else
               {
                  // Any configured link type other than AliasDevice is rejected for this setting.
                  string errMsg = String.Format(Resources.ProjectConfigVerification_DynamicPortionSafeAddressLinkTypeInvalid, safetyAliasDevice.Name);
                  AddSdsConfigurationError(errMsg, "sdsConfigurationVerification", safetyAliasDevice, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab);
                  retVal = VerificationResult.Invalid;
               }
            }
            // Invalid if any of the error branches above ran, otherwise Valid.
            return retVal;
         }

         /// <summary>
	      /// Verifies the backup and restore settings of the target system.
	      /// </summary>
	      /// <returns>VerificationResult of the verification.</returns>
         public virtual VerificationResult VerifyBackupAndRestore(VerificationLevel verLevel)
         {
            // While the target system is not activated, every check is skipped and the method
            // returns Valid.
            VerificationResult retVal = VerificationResult.Valid;

            // all checks related to BackupRestore can be omitted if the TargetSystem is not activated.
            if (mTscHSafetyPLC.Activated)
            {
               // At least one backup and restore object must have StoreProjectCrcInSlave or
               // ReadProjectCrcFromMaster set. Otherwise a task is reported.
               if (mTscHSafetyPLC.SafetyAliasDeviceBackupRestoreObjectList.Count(obj => obj.StoreProjectCrcInSlave ||
                                                                                        obj.ReadProjectCrcFromMaster
                                                                                  ) == 0)
               {
                  TargetSystemErrorListTask task = new TargetSystemErrorListTask(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfig_BackupRestoreCRCNotStoredOnDevice, TaskErrorCategory.Error, "verifyBackupAndRestore", mSafetyProjectNode);
                  // Setting TargetGuid to the GUID of BackupRestorePropertyPage ties the task to
                  // that property page.
                  task.TargetGuid = typeof(BackupRestorePropertyPage).GUID;
                  mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                  retVal = VerificationResult.Invalid;
               }

               // gather info
               int countConfigured = 0;
               int countSupported = 0; // meaning missing support

               // A device counts as present if its SDS id appears in either the safety alias
               // device list or the local safety alias device list of the target system.
               var allTscSafetyAliasDevices = mTsc.SafetyAliasDevices;
               var allTscLocalSafetyAliasDevices = mTsc.LocalSafetyAliasDevices;
               // Unlike the check above, any one of the four store and read flags qualifies an
               // object for this loop.
               foreach (var brObj in mTscHSafetyPLC.SafetyAliasDeviceBackupRestoreObjectList.Where(obj => obj.StoreProjectCrcInSlave || 
                                                                                                          obj.StoreMasterProjectCrcInSlave ||
                                                                                                          obj.StoreSlaveProjectCrcInMaster ||
                                                                                                          obj.ReadProjectCrcFromMaster
                                                   ))
               {
                  // An object whose SDS id is in neither list counts as configured for a device
                  // that does not exist.
                  if (
                        (allTscSafetyAliasDevices.Count(sad => sad.SdsId == brObj.SdsId) == 0)
                        &&
                        (allTscLocalSafetyAliasDevices.Count(sad => sad.SdsId == brObj.SdsId) == 0)
                     )
                  {
                     // SafetyAliasDeviceBackupRestoreObject is configured but does not exist in the TSC.
                     countConfigured++;
                  }
                  else
                  {
                     // The device is first resolved through the project directory. If it is not a
                     // SafetyAliasDevice there, it is taken from the local list instead.
                     SafetyAliasDevice sad = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(brObj.SdsId) as SafetyAliasDevice;

                     if (sad == null)
                     {
                        // Instead of a user device the SDS ID might point to a non-safety local alias device
                        sad = allTscLocalSafetyAliasDevices.FirstOrDefault(lsad => lsad.SdsId == brObj.SdsId) as SafetyAliasDevice;
                     }

                     // If neither lookup yields a SafetyAliasDevice, the object is counted in
                     // neither counter.
                     if (sad != null)
                     {
                        // restore : Master->Slave
                        // store : Slave->Master
                        // store All : Master->Slave && Slave->Master

                        if (mTscHSafetyPLC.IsSupportedUserAccessRight == true)
                        {
                           // With user access rights supported, a device is counted only when it
                           // supports none of the four CRC operations, whichever flags the object
                           // sets.
                           if (false == sad.SupportsStoreProjectCrcInSlave &&
                               false == sad.SupportsStoreSlaveProjectCrcInMaster &&
                               false == sad.SupportsStoreMasterProjectCrcInSlave &&
                               false == sad.SupportsReadProjectCrcFromMaster)
                           {
                               countSupported++;
                           }
                        }
                        else
                        {
                            // Without user access rights, a device is counted only when the object
                            // requests StoreProjectCrcInSlave and the device does not support it.
                            if (false == sad.SupportsStoreProjectCrcInSlave &&
                                brObj.StoreProjectCrcInSlave)
                            {
                                countSupported++;
                            }
                        }
                     }
                  }
               }

               if (countConfigured > 0)
               {
                  // A single task covers all missing devices. The count picks the singular or
                  // plural wording; for example, 1 gives singular and 2 gives plural.
                  TargetSystemErrorListTask task = new TargetSystemErrorListTask(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_Configured, countConfigured, countConfigured == 1 ? Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_ConfiguredWhichSingular : Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_ConfiguredWhichPlural), TaskErrorCategory.Error, "verifyBackupAndRestore", mSafetyProjectNode);
                  task.TargetGuid = typeof(BackupRestorePropertyPage).GUID;
                  mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                  retVal = VerificationResult.Invalid;
               }

               if (countSupported > 0)
               {
                  // A single task covers all devices without support, with the same choice between
                  // singular and plural wording.
                  TargetSystemErrorListTask task = new TargetSystemErrorListTask(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_Support, countSupported, countSupported == 1 ? Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_SupportSingular : Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_SupportPlural), TaskErrorCategory.Error, "verifyBackupAndRestore", mSafetyProjectNode);
                  task.TargetGuid = typeof(BackupRestorePropertyPage).GUID;
                  mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                  retVal = VerificationResult.Invalid;
               }

               // Needed is compared with the number of objects that have StoreProjectCrcInSlave or
               // ReadProjectCrcFromMaster set. For example, Needed 3 with 2 such objects reports
               // both numbers.
               if (mTscHSafetyPLC.Needed > mTscHSafetyPLC.SafetyAliasDeviceBackupRestoreObjectList.Count(obj => obj.StoreProjectCrcInSlave || obj.ReadProjectCrcFromMaster))
               {
                  TargetSystemErrorListTask task = new TargetSystemErrorListTask(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_EnableRestoring, mTscHSafetyPLC.Needed, mTscHSafetyPLC.SafetyAliasDeviceBackupRestoreObjectList.Count(obj => obj.StoreProjectCrcInSlave || obj.ReadProjectCrcFromMaster)), TaskErrorCategory.Error, "verifyBackupAndRestore", mSafetyProjectNode);
                  task.TargetGuid = typeof(BackupRestorePropertyPage).GUID;
                  mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                  retVal = VerificationResult.Invalid;
               }
               else
               {
                  // This branch runs when Needed is not above the count. When Needed is 0, any
                  // object selected to store or read is reported. Combined with the first check,
                  // an activated target with Needed of 0 always ends Invalid.
                  if (mTscHSafetyPLC.Needed == 0)
                  {
                     if (mTscHSafetyPLC.SafetyAliasDeviceBackupRestoreObjectList.Count(obj => obj.StoreProjectCrcInSlave || obj.ReadProjectCrcFromMaster
                                                                                        ) > 0)
                     {
                        TargetSystemErrorListTask task = new TargetSystemErrorListTask(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_SelectedToStore, mTscHSafetyPLC.Needed, mTscHSafetyPLC.SafetyAliasDeviceBackupRestoreObjectList.Count(obj => obj.StoreProjectCrcInSlave || obj.ReadProjectCrcFromMaster)), TaskErrorCategory.Error, "verifyBackupAndRestore", mSafetyProjectNode);
                        task.TargetGuid = typeof(BackupRestorePropertyPage).GUID;
                        mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                        retVal = VerificationResult.Invalid;
                     }
                  }
               }
            }
            // Each failed check adds its own task, so one call can report several backup and
            // restore errors.
            return retVal;
         }

         /// <summary>
         /// Gets the XML path for verifying PLC Configurator device module ident CDs against AliasDevices
         /// </summary>
         /// <returns>XML path</returns>
         protected virtual string GetPathToVerifyDeviceModuleIdentAgainstLocalSafetyAliasdevice()
         {
            // Returns a fixed relative XML path that selects ModuleIdent under Slot, under Slave,
            // under EtherCAT in the tree item. Derived verifiers can override it to point
            // elsewhere.
            return "TreeItem/EtherCAT/Slave/Slot/ModuleIdent";
         }
      }
   }
}
