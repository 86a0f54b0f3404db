/*
 * Carries out the Visual Studio project upgrade for a safety project node.
 * UpgradeProject_CheckOnly first compares the saved project version with the latest one, and only
 * if that does not decide it does it walk the project tree and ask each upgradable file node.
 * UpgradeProject backs up the project, upgrades the files, ensures the data types and lookup
 * tables configurations exist, and rewrites the project file last. Each step runs only if the
 * previous one succeeded, and any failure restores the backup. IsUpgrading and UpgradeSession hold
 * values only while UpgradeProject runs.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
	using FenteFen.SALDesigner.SafetyApplicationLanguage;

	#region using directives
	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.Project;
	using Microsoft.VisualStudio.Shell;
	using Microsoft.VisualStudio.Shell.Interop;
	using System;
	using System.IO;
	#endregion

	internal class SafetyProjectNodeRenovator : IVsProjectUpgrade
	{
		public SafetyProjectNodeRenovator(SafetyProjectNode projectNode)
		{
			this.ProjectNode = projectNode;
		}

		public SafetyProjectNode ProjectNode { get; private set; }
		/// <summary>
		/// Per-call name handed to both the backup and the restore, so a rollback finds the files
		/// backed up in the same run. It is null outside an upgrade.
		/// </summary>
		public string UpgradeSession { get; private set; }
		public bool IsUpgrading { get; private set; }

		#region IVsProjectUpgrade Members

		public int UpgradeProject_CheckOnly(out int upgradeRequired)
		{
			int retVal = VSConstants.S_OK;
			using (new MethodTraceSAF()) 
			{
				//Default 
				upgradeRequired = 0;

				// A saved version older than the latest is enough to require an upgrade, so the
				// file scan is skipped.
				if (SafetyProjectNode.LatestSafetyProjectVersion > this.ProjectNode.SavedSafetyProjectVersion)
				{
					upgradeRequired = 1;
					return VSConstants.S_OK;
				}

				//Check if there is something to renovate
				IVsUpgradeLogger upgradeLogger = this.ProjectNode.GetService(typeof(SVsUpgradeLogger)) as IVsUpgradeLogger;
				retVal = this.UpgradeFiles_CheckOnly(this.ProjectNode, upgradeLogger, out upgradeRequired);
			}
			return retVal;
		}

		public int UpgradeProject(uint grfUpgradeFlags)
		{
			int retVal = VSConstants.S_OK;
			using (new MethodTraceSAF()) 
			{
				// The project file is later saved through BuildProject, so without one the call
				// reports success and touches no file.
				if (this.ProjectNode.BuildProject == null)
					return retVal;
				
				try
				{
					//Start upgrade
					this.IsUpgrading = true;
					// GetRandomFileName yields an eight-character name plus a three-character
					// extension. Dropping the extension leaves an eight-character session id.
					this.UpgradeSession = Path.GetFileNameWithoutExtension(Path.GetRandomFileName());

					//Check if there is something to renovate
					IVsUpgradeLogger upgradeLogger = this.ProjectNode.GetService(typeof(SVsUpgradeLogger)) as IVsUpgradeLogger;
					IVsQueryEditQuerySave2 queryEditQuerySave = this.ProjectNode.GetService(typeof(SVsQueryEditQuerySave)) as IVsQueryEditQuerySave2;
					// The query-save service is needed later to write the project file, so its
					// absence fails the migration before any backup is taken.
					if (queryEditQuerySave == null)
						return VSConstants.VS_E_PROJECTMIGRATIONFAILED;

					string prjFileName = this.ProjectNode.GetMkDocument();
					SafetyModule.Trace.TraceInformation("Upgrading project from version '{0}' to version '{1}'.", this.ProjectNode.SavedSafetyProjectVersion, SafetyProjectNode.LatestSafetyProjectVersion);

					// make a backup copy to everything to be upgraded
					RenovatorHelper.BackupFile(ProjectNode.ProjectFolder, prjFileName, this.ProjectNode.UpgradeFlags, this.UpgradeSession, upgradeLogger);

					// First verify we can change the project file
					if (this.ProjectNode.CanEditFile(prjFileName, tagVSQueryEditFlags.QEF_SilentMode, false))
					{
						// upgrade all the files
						retVal = this.UpgradeFiles(this.ProjectNode, upgradeLogger);
						// Each later step runs only while retVal is still a success code. The
						// first failing step therefore stops the chain, and its code reaches the
						// rollback below.
						if (ErrorHandler.Succeeded(retVal))
						{
							retVal = this.ProjectNode.EnsureProjectDTSConfigurationExists();
							if (ErrorHandler.Failed(retVal) && (!Object.ReferenceEquals(upgradeLogger, null)))
								upgradeLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_STATUSMSG, this.ProjectNode.Caption, prjFileName, "Project can not be converted because project data types configuration cannot be created!");
						}
						if (ErrorHandler.Succeeded(retVal))
						{
							retVal = this.ProjectNode.EnsureProjectLUTSConfigurationExists();
							if (ErrorHandler.Failed(retVal) && (!Object.ReferenceEquals(upgradeLogger, null)))
								upgradeLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_STATUSMSG, this.ProjectNode.Caption, prjFileName, "Project can not be converted because project lookup tables configuration cannot be created!");
						}
						// upgrade the project file at the end
						if (ErrorHandler.Succeeded(retVal))
							retVal = this.UpgradeProjectFile(queryEditQuerySave, prjFileName, upgradeLogger);
					}
					else
					{
						if (!Object.ReferenceEquals(upgradeLogger, null))
							upgradeLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_STATUSMSG, this.ProjectNode.Caption, prjFileName, "Project can not be converted because this file is read only!");
						retVal = VSConstants.VS_E_PROJECTMIGRATIONFAILED;
					}

					// rollback the upgrade
					if (ErrorHandler.Failed(retVal))
					{
						// Rollback: file-change notifications for the project file are suspended
						// while the backup is restored, and SyncFile records the restored state.
						// The finally block turns notifications back on even if the restore
						// throws.
						IVsFileChangeEx fileChangeService = Package.GetGlobalService(typeof(SVsFileChangeEx)) as IVsFileChangeEx;
						fileChangeService.IgnoreFile(0, this.ProjectNode.GetMkDocument(), 1);
						try
						{
							RenovatorHelper.RestoreProjectBackup(this.ProjectNode.ProjectFolder, this.ProjectNode.UpgradeFlags, this.UpgradeSession, upgradeLogger);
							fileChangeService.SyncFile(this.ProjectNode.GetMkDocument());
						}
						finally
						{
							fileChangeService.IgnoreFile(0, this.ProjectNode.GetMkDocument(), 0);
						}
					}
				}
				finally
				{
					// Runs on early return and on exception too, so IsUpgrading and UpgradeSession
					// never keep their values past the call.
					this.IsUpgrading = false;
					this.UpgradeSession = null;
				}
			}
			return retVal;
		}
		#endregion

		/// <summary>
		/// Check if there is something to renovate
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="logger"></param>
		/// <param name="upgradeRequired"></param>
		/// <returns></returns>
		private int UpgradeFiles_CheckOnly(HierarchyNode parent, IVsUpgradeLogger logger, out int upgradeRequired)
		{
			int retVal = VSConstants.S_OK;
			upgradeRequired = 0;
			// Stops at the first failed HRESULT or as soon as any file needs an upgrade. For
			// example, with children [folder, file] where the folder holds a file needing an
			// upgrade, the recursive call sets upgradeRequired to 1 and the sibling file is never
			// asked.
			for (HierarchyNode node = parent.FirstChild; !Object.ReferenceEquals(node, null) && Microsoft.VisualStudio.ErrorHandler.Succeeded(retVal) && upgradeRequired == 0; node = node.NextSibling)
			{
				if (node is FolderNode)
				{
					retVal = this.UpgradeFiles_CheckOnly(node, logger, out upgradeRequired);
				}
				else if (node is IVsFileUpgrade && node is FileNode)
				{
					string fileName = node.GetMkDocument();
					// 0 when the project's upgrade flags include PUVFF_BACKUPSUPPORTED and 1
					// otherwise, passed straight to the file node.
					int flags = this.ProjectNode.UpgradeFlags.HasFlag(__VSPPROJECTUPGRADEVIAFACTORYFLAGS.PUVFF_BACKUPSUPPORTED) ? 0 : 1;
					retVal = ((IVsFileUpgrade)node).UpgradeFile_CheckOnly(this.ProjectNode.Caption, fileName, flags, logger, out upgradeRequired);
				}
			}

			return retVal;
		}

		/// <summary>
		/// Recursively find all files that are upgradable.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="logger"></param>
		private int UpgradeFiles(HierarchyNode parent, IVsUpgradeLogger logger)
		{
			int retVal = VSConstants.S_OK;
			// Unlike the check-only walk, this visits every upgradable file and stops only on a
			// failed HRESULT.
			for (HierarchyNode node = parent.FirstChild; !Object.ReferenceEquals(node, null) && ErrorHandler.Succeeded(retVal); node = node.NextSibling)
			{
				if (node is FolderNode)
				{
					retVal = this.UpgradeFiles(node, logger);
				}
				else if (node is IVsFileUpgrade && node is FileNode)
				{
					// found a file that needs to upgraded
					string fileName = node.GetMkDocument();
					// A listed file that is missing on disk is logged and skipped without changing
					// retVal, so it does not fail the upgrade.
					if (!File.Exists(fileName))
					{
						if (!Object.ReferenceEquals(logger, null))
						{
							logger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_WARNING, this.ProjectNode.Caption, fileName, "File not found.");
							logger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_STATUSMSG, this.ProjectNode.Caption, fileName, "Not upgraded.");
						}
						continue;
					}
					// First verify that we need to actually upgrade the file
					int upgradeRequired = 0;
					int flags = this.ProjectNode.UpgradeFlags.HasFlag(__VSPPROJECTUPGRADEVIAFACTORYFLAGS.PUVFF_BACKUPSUPPORTED) ? 0 : 1;
					retVal = ((IVsFileUpgrade)node).UpgradeFile_CheckOnly(this.ProjectNode.Caption, fileName, flags, logger, out upgradeRequired);
					// The file is upgraded only when its own check returned exactly S_OK and asked
					// for an upgrade. Any other success code skips it, and a failure ends the loop
					// through the loop condition.
					if (upgradeRequired != 0 && retVal == VSConstants.S_OK)
					{
						// Upgrade is required
						SafetyModule.Trace.TraceInformation("Upgrading Project '{0}', Document '{1}'", this.ProjectNode.Caption, fileName);
						retVal = ((IVsFileUpgrade)node).UpgradeFile(this.ProjectNode.Caption, node.GetMkDocument(), flags, logger, out upgradeRequired);
					}
				}
			}
			return retVal;
		}
		
		private int UpgradeProjectFile(IVsQueryEditQuerySave2 queryEditQuerySave, string prjFileName, IVsUpgradeLogger logger)
		{
			int retVal = VSConstants.S_OK;
			using (new MethodTraceSAF("Project File: {0}", prjFileName))
			{
				uint result;
				// Asks silently first. Only a QSR_NoSave_Cancel answer repeats the query with the
				// default operation.
				retVal = queryEditQuerySave.QuerySaveFiles((uint)tagVSQuerySaveFlags.QSF_SilentMode, 1, new string[] { prjFileName }, new uint[0], new VSQEQS_FILE_ATTRIBUTE_DATA[0], out result);
				if (result == (uint)tagVSQuerySaveResult.QSR_NoSave_Cancel)
					retVal = queryEditQuerySave.QuerySaveFiles((uint)tagVSQuerySaveFlags.QSF_DefaultOperation, 1, new string[] { prjFileName }, new uint[0], new VSQEQS_FILE_ATTRIBUTE_DATA[0], out result);

				// Writes the file only when the query succeeded and answered QSR_SaveOK. Any other
				// answer takes the failure branch.
				if (ErrorHandler.Succeeded(retVal) && result == (uint)tagVSQuerySaveResult.QSR_SaveOK)
				{
					// save project file
					try
					{
						// Paths are fixed and the version is raised before saving, so both changes
						// go into the written file.
						this.ProjectNode.FixAbsolutePaths();

						// Mark it with the latest version
						this.ProjectNode.SavedSafetyProjectVersion = SafetyProjectNode.LatestSafetyProjectVersion;

						// Save the project file
						IVsFileChangeEx fileChangeService = Package.GetGlobalService(typeof(SVsFileChangeEx)) as IVsFileChangeEx;
						fileChangeService.IgnoreFile(0, this.ProjectNode.GetMkDocument(), 1);
						try
						{
							// When a stream setter is available, the project is written into a
							// memory stream, rewound, and handed to the setter with the project's
							// full path. Otherwise BuildProject saves itself directly.
							Microsoft.VisualStudio.Project.ProjectNode.SetProjectMemoryStream sput = SafetyProjectNode.CreateSetProjectMemoryStream(this.ProjectNode);
							if (sput != null) 
							{
								MemoryStream st = new System.IO.MemoryStream();
								TextWriter txtWriter = new StreamWriterEx(st);
								this.ProjectNode.BuildProject.Save( txtWriter );
								st.Seek(0, SeekOrigin.Begin);
								txtWriter.Close();
								sput(this.ProjectNode.BuildProject.FullPath, st);
							}
							else 
							{
								this.ProjectNode.BuildProject.Save();
							}
							fileChangeService.SyncFile(this.ProjectNode.GetMkDocument());
						}
						finally
						{
							fileChangeService.IgnoreFile(0, this.ProjectNode.GetMkDocument(), 0);
						}
						
						// Notify of save in case it is open in non-upgradable mode.
						retVal = queryEditQuerySave.OnAfterSaveUnreloadableFile(prjFileName, 0, new VSQEQS_FILE_ATTRIBUTE_DATA[0]);
						// A service that does not implement this notification counts as success,
						// because the file is already saved.
						if (retVal == VSConstants.E_NOTIMPL)
							retVal = VSConstants.S_OK;
						
						//Mark as saved
						this.ProjectNode.SetProjectFileDirty(false);
					}
					catch (Exception ex)
					{
						if (!Object.ReferenceEquals(logger, null))
							logger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_ERROR, this.ProjectNode.Caption, prjFileName, "Can not save project file!");
						SafetyModule.Trace.TraceError(ex);
						// Any exception while saving becomes VS_E_PROJECTMIGRATIONFAILED, which
						// makes UpgradeProject restore the backup.
						retVal = VSConstants.VS_E_PROJECTMIGRATIONFAILED;
					}
				}
				else
				{
					// we failed. Unfortunately there is no way to say stop loading so we basically have to annoy the user for every file that did not succeed in loading.
					// check the logger for messages.
					if (!Object.ReferenceEquals(logger, null))
						logger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_ERROR, this.ProjectNode.Caption, prjFileName, "Failed to upgrade project file!");
					SafetyModule.Trace.TraceError("Migration of '{0}' failed!", prjFileName);
					retVal = VSConstants.VS_E_PROJECTMIGRATIONFAILED;
				}
			}
			return retVal;
		}
	}
}
