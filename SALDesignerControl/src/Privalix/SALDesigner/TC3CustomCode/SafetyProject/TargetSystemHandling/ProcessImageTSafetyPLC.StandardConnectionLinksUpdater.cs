#region Using Directives

	using System;
	using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using EnvDTE80;
	using EnvDTE;
	using System.Linq;
	using Microsoft.VisualStudio.Project;
	using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
	using TCatSysManagerLib;

#endregion
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling {
	public abstract partial class ProcessImageTSafetyPLC {

		/// <summary>
		/// Updates the links to standard connectors for TwinSAFE Logic and TwinSAFE Group Hardware
		/// </summary>
		protected partial class StandardConnectionLinksProcessImageUpdater : InitialProcessImageUpdater {

			public override void UpdateLinks() {
				if(!mUpdateLinks)
					return;
				try {
					// Only visible top-level children of the safety project are scanned. Groups
					// nested deeper are not reached.
					for(Microsoft.VisualStudio.Project.HierarchyNode fileNode = AliasDeviceDirectory.SafetyProjectNode.FirstVisibleChild; fileNode != null; fileNode = fileNode.NextVisibleSibling) {
						SafetyFolderNode groupNode = fileNode as SafetyFolderNode; // Safety GroupNode
						if(groupNode != null && groupNode.Type == FolderType.TwinSafeGroup) {
							int i = 1; //we are starting at index 1 of the TwinSafeGroup-StandardOutputs Array variable (for instance ".StandardOutputs[1]")
							//getting all devices of the current safety group which have standardAliasDevices (currently TwinSafe privalix standard)
							List<StandardAliasDevice> StandardAliasDevices = AliasDeviceDirectory.GetStandardAliasDevices(groupNode);

							// when IN task is executed (StandardOutput Variables have Group representative links)
							foreach(var stad in StandardAliasDevices.Where(@alias => @alias.IOs.Count(io => io.Direction == IoDirection.Out) > 0)) {
								// Here the group is looked up by the device's own group caption,
								// not by a rename argument. Every TwinSafe group is therefore
								// restored from the shared backup dictionaries.
								ITcVariable2 var = TargetSystemProcessImage.GroupObjectTreeItem(stad.SafetyFileNode.GroupNode.Caption).LookupChild("StandardOutputs")[i] as ITcVariable2;
								//restore link and variable name
								mStandardConnectionInVars.FirstOrDefault(par => par.Key == stad.SdsId).Value.Restore(var);
								i++;
							}

							// when OUT task is executed (StandardInput Variables have Group representative links)
							i = 1;
							// Inputs are numbered separately and again from 1. A device with both
							// inputs and outputs takes one slot in each array.
							foreach(var stad in StandardAliasDevices.Where(@alias => @alias.IOs.Count(io => io.Direction == IoDirection.In) > 0)) {
								// Restoring onto StandardInputs reads mStandardConnectionOutVars.
								// The names follow the task direction, not the array name.
								ITcVariable2 var = TargetSystemProcessImage.GroupObjectTreeItem(stad.SafetyFileNode.GroupNode.Caption).LookupChild("StandardInputs")[i] as ITcVariable2;
								//restore link and variable name
								mStandardConnectionOutVars.FirstOrDefault(par => par.Key == stad.SdsId).Value.Restore(var);
								i++;
							}
						}
					}
				} catch {
					//tolerated
				}
			}

			/// <summary>
			/// Analyzes the standard connectors and saves their links of the previous plc group object
			/// </summary>
			/// <param name="e">ApplicationLanguageChangedEventArgs</param>
			public void AnalyzeCurrentProcessImage(ApplicationLanguageChangedEventArgs e) {
				try {
					for(Microsoft.VisualStudio.Project.HierarchyNode fileNode = AliasDeviceDirectory.SafetyProjectNode.FirstVisibleChild; fileNode != null; fileNode = fileNode.NextVisibleSibling) {
						SafetyFolderNode groupNode = fileNode as SafetyFolderNode; // Safety GroupNode
						// This runs after the rename, so the group is found by e.NewName. Its
						// previous links are still read from the item under e.OldName.
						if(groupNode != null && groupNode.Type == FolderType.TwinSafeGroup && groupNode.Caption.Equals(e.NewName)) {
							int i = 1; //we are starting at index 1 of the TwinSafeGroup-StandardOutputs Array variable (for instance ".StandardOutputs[1]")
							//getting all devices of the current safety group which have standardAliasDevices (currently TwinSafe privalix standard)
							List<StandardAliasDevice> StandardAliasDevices = AliasDeviceDirectory.GetStandardAliasDevices(groupNode);

							// when IN task is executed (StandardOutput Variables have Group representative links)
							foreach(var stad in StandardAliasDevices.Where(@alias => @alias.IOs.Count(io => io.Direction == IoDirection.Out) > 0)) {
								// Slot i of the old group's StandardOutputs is paired with the
								// i-th alias device that has an output, in list order. Restore
								// relies on the renamed group keeping that same order: the third
								// such device restores from StandardOutputs[3].
								VarBackup varBU = new VarBackup(TargetSystemProcessImage.GroupObjectTreeItem(e.OldName).LookupChild("StandardOutputs")[i] as ITcVariable2, i);
								//save link and variable name to backup dictionary
								mStandardConnectionInVars.Add(stad.SdsId, varBU);
								i++;
							}

							// when OUT task is executed (StandardInput Variables have Group representative links)
							i = 1;
							foreach(var stad in StandardAliasDevices.Where(@alias => @alias.IOs.Count(io => io.Direction == IoDirection.In) > 0)) {
								VarBackup varBU = new VarBackup(TargetSystemProcessImage.GroupObjectTreeItem(e.OldName).LookupChild("StandardInputs")[i] as ITcVariable2, i);
								//save link and variable name to backup dictionary
								mStandardConnectionOutVars.Add(stad.SdsId, varBU);
								i++;
							}
							// The search stops after the first group matching the new name. The
							// backup dictionaries are filled from one group only.
							break; //need to break, otherwise iteration continues over all safety groups
						}
					}
				} catch {
					// Any failure while saving, such as a missing old group item or an index past
					// the array, turns off both UpdateLinks overloads. This stops restoring from a
					// partial backup.
					mUpdateLinks = false;
				}
			}

			/// <summary>
			/// Updates the links to standard connectors for TwinSAFE Logic and TwinSAFE Group Hardware with back propagation
			/// when safety group was changed
			/// </summary>
			/// <param name="e">ApplicationLanguageChangedEventArgs</param>
			public void UpdateLinks(ApplicationLanguageChangedEventArgs e) {
				if(!mUpdateLinks)
					return;
				try {
					for(Microsoft.VisualStudio.Project.HierarchyNode fileNode = AliasDeviceDirectory.SafetyProjectNode.FirstVisibleChild; fileNode != null; fileNode = fileNode.NextVisibleSibling) {
						SafetyFolderNode groupNode = fileNode as SafetyFolderNode; // Safety GroupNode
						// Only the group now carrying the new name is restored. The backup was
						// keyed by SdsId while that group still had its old name.
						if(groupNode != null && groupNode.Type == FolderType.TwinSafeGroup && groupNode.Caption.Equals(e.NewName)) {
							int i = 1; //we are starting at index 1 of the TwinSafeGroup-StandardOutputs Array variable (for instance ".StandardOutputs[1]")
							//getting all devices of the current safety group which have standardAliasDevices (currently TwinSafe privalix standard)
							List<StandardAliasDevice> StandardAliasDevices = AliasDeviceDirectory.GetStandardAliasDevices(groupNode);

							// when IN task is executed (StandardOutput Variables have Group representative links)
							foreach(var stad in StandardAliasDevices.Where(@alias => @alias.IOs.Count(io => io.Direction == IoDirection.Out) > 0)) {
								// The alias device's group caption equals e.NewName here, so this
								// resolves to the renamed group's process image item.
								ITcVariable2 var = TargetSystemProcessImage.GroupObjectTreeItem(stad.SafetyFileNode.GroupNode.Caption).LookupChild("StandardOutputs")[i] as ITcVariable2;
								//restore link and variable name
								mStandardConnectionInVars.FirstOrDefault(par => par.Key == stad.SdsId).Value.Restore(var);
								i++;
							}

							// when OUT task is executed (StandardInput Variables have Group representative links)
							i = 1;
							foreach(var stad in StandardAliasDevices.Where(@alias => @alias.IOs.Count(io => io.Direction == IoDirection.In) > 0)) {
								ITcVariable2 var = TargetSystemProcessImage.GroupObjectTreeItem(stad.SafetyFileNode.GroupNode.Caption).LookupChild("StandardInputs")[i] as ITcVariable2;
								//restore link and variable name
								mStandardConnectionOutVars.FirstOrDefault(par => par.Key == stad.SdsId).Value.Restore(var);
								i++;
							}
							break; //need to break, otherwise iteration continues over all safety groups
						}
					}
				} catch {
					//tolerated
				}
			}
		}
	}
}
