/*
 * Provides the project node's command status, its text images for the Visual Studio text-image
 * provider, and the ordering of its tree nodes. OpenItemTextImage first looks for a live document
 * in the running document table and otherwise builds transient document data from the models held
 * by the language and user-FB handlers. CloseItemTextImage tears that transient data down again.
 * Sorting flows from SortGroupFolders and SortAliasDeviceFolders into CompareNodes, which
 * dispatches by node kind to per-kind comparers. Those comparers read the cached GroupSortMode or
 * each device folder's AliasDeviceSortMode and fall back to case-insensitive alphabetical order
 * whenever the data they need is absent.
 */
#region Using directives

using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Project;
using __VSPTIP_MODE = Microsoft.VisualStudio.Project.__VSPTIP_MODE;
using Microsoft.VisualStudio.OLE.Interop;

using EnvDTE;

using TCatSysManagerLib;


using TwinCAT.Ads;

using EnvDTE80;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
// 3rd party PDF
using PdfSharp.Pdf;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;

using System.Net.NetworkInformation;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

#endregion

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject {
	public partial class SafetyProjectNode : ProjectNode, IVsProjectUpgrade, ISafetyProjectNode {

		/// <summary>
		/// Asks the error-list clearing command first and returns its answer only when it reports
		/// S_OK. After that it applies the command-1113 special case, and any other command goes to
		/// the base project node.
		/// </summary>
		public override int QueryStatus(ref Guid guidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText) {

			// Stays "not supported" when mClearErrorList is null, so control falls through to the
			// later checks.
			int returnCode = OleConstants.OLECMDERR_E_NOTSUPPORTED;

			if (mClearErrorList != null) {
				returnCode = this.mClearErrorList.QueryStatusLocal(ref guidCmdGroup, cCmds, prgCmds, pCmdText);
			}

			if (returnCode == VSConstants.S_OK) {
				return returnCode;
			}
			// The IDM_VS_CTXT_WEBPROJECT vsct button triggers VsMenus.guidStandardCommandSet2K Command 1113
			// For some reason, this is not handled correctly when the ProjectTreeView is empty and having focus
			// This breaks the behavior to only open and enable the menu with (empty) project selected
			// This is triggered by IVsUIObject so we cannot use CommandBeforeExec.
			if (guidCmdGroup == VsMenus.guidStandardCommandSet2K && prgCmds[0].cmdID == 1113) {
				return VSConstants.S_OK;
			}

			// Both the clear-error-list command and the 1113 special case declined, so the command
			// is handled as a normal project command.
			return base.QueryStatus(ref guidCmdGroup, cCmds, prgCmds, pCmdText);
		}

		/// <summary>
		/// This method returns the specific extensibility object for the SafetyProject.
		/// <para>
		/// ProjectNode.GetAutomationObject() should be overideen in your hierarchy that needs to
		/// implement the NodeProperties interface. This allows you to return an object that
		/// implements the EnvDTE.ProjectItem interface so that the properties are visible on the property dialog.
		/// </para>
		/// </summary>
		/// <returns></returns>
		public override object GetAutomationObject()
		{
			return new FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TreeItemAdapters.OASafetyProject(this);
		}

		/// <summary>
		/// Scans only the direct children of the project, in sibling order, and returns the first
		/// SafetyFolderNode whose Type is UserFBs. It returns null if no child matches.
		/// </summary>
		internal SafetyFolderNode UserFbsFolder {
			get {
				SafetyFolderNode foundFolder = null;
				HierarchyNode searchNode = FirstChild;
				while (null != searchNode) {
					SafetyFolderNode safetyFolder = searchNode as SafetyFolderNode;
					if (null != safetyFolder && safetyFolder.Type == FolderType.UserFBs) {
						return safetyFolder;
					}
					searchNode = searchNode.NextSibling;
				}
				return foundFolder;
			}
		}


		internal SafetyReferenceContainerNode SafetyReferenceContainerNode {
			get { return mSafetyReferenceContainerNode; }
		}
		/// <summary>
		/// Only stores the reference; the getter above returns whatever was set last, including
		/// null.
		/// </summary>
		internal void SetSafetyReferenceContainerNode(SafetyReferenceContainerNode node) {
			mSafetyReferenceContainerNode = node;
		}

		/// <summary>
		/// Returns S_OK with a null image for folders, references, dependent files and the non-text
		/// safety file types. It returns E_FAIL for nodes that are not safety hierarchy nodes, and
		/// also when no image could be produced.
		/// </summary>
		int IVsProjectTextImageProvider.OpenItemTextImage(string docMoniker, uint grfMode, out VsTextImage ppTextImage) {
			Debug.Assert(!String.IsNullOrEmpty(docMoniker));
			const int E_FAIL = -2147467259;
			ppTextImage = null;

			HierarchyNode childNode = null;
			childNode = this.FindChild(docMoniker);

			__VSPTIP_MODE fwTextImageProviderMode = (__VSPTIP_MODE)grfMode;

			// These node kinds have no text content, so success is reported without an image
			// rather than a failure.
			if ((childNode is FolderNode)
				|| (childNode is ReferenceNode)
				|| (childNode is SafetyDependentFileNode)) {
				return VSConstants.S_OK;
			}

			if (childNode is SafetyFileNode) {
				var safetyFileNode = (SafetyFileNode)childNode;
				// Device structure, target system, multi-setting and hash calculator files are
				// also answered with success and no image.
				if (safetyFileNode.Type == SafetyFileType.DeviceStructure
					|| safetyFileNode.Type == SafetyFileType.TargetSystemConfig
					|| safetyFileNode.Type == SafetyFileType.MultiSetting
					|| safetyFileNode.Type == SafetyFileType.HashValueCalculator) {
					return VSConstants.S_OK;
				}
			}

			// A moniker that matches no child leaves childNode null, so it ends up here as well
			// and yields E_FAIL.
			ISafetyHierarchyNode node = childNode as ISafetyHierarchyNode;
			if (null == node) {
				Debug.WriteLine(
					String.Format("Could not open TextImage (Mode: {0}, Moniker: {1})",
					fwTextImageProviderMode, docMoniker));
				return E_FAIL;
			}


			try {
				//Obtain a reference to the running document table
				var runningDocumentTable = ProjectMgr.Site.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;

				if (runningDocumentTable != null) {
					//Look up the document without locking it
					//and query it for the IVsTextLines interface
					IVsHierarchy hierarchy;
					uint itemId;
					IntPtr docData = IntPtr.Zero;
					uint docCookie = 0;
					try {
						// RDT_NoLock looks the document up without adding an edit or read lock.
						// docData still comes back as a COM pointer that has to be released.
						int hr = runningDocumentTable.FindAndLockDocument(
							(uint)_VSRDTFLAGS.RDT_NoLock,
							docMoniker,
							out hierarchy,
							out itemId,
							out docData,
							out docCookie);
						// A failing HRESULT throws here, so the Succeeded test below only guards
						// the docData pointer.
						ErrorHandler.ThrowOnFailure(hr);
						if (ErrorHandler.Succeeded(hr) && IntPtr.Zero != docData) {
							//The document is in the RDT.
							ppTextImage = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(docData) as VsTextImage;
						}
					} finally {
						// Releases the raw IUnknown in every path, including when the wrapping or
						// ThrowOnFailure throws. The runtime wrapper obtained above keeps its own
						// reference.
						if (docData != IntPtr.Zero)
							System.Runtime.InteropServices.Marshal.Release(docData);
					}
				}
				// No open document was found, so an image is built according to the requested
				// mode.
				if (null == ppTextImage) {
					// In this mode the doc data is created from the user-FB model looked up by the
					// project's own FileName, not by docMoniker.
					if (fwTextImageProviderMode == __VSPTIP_MODE.VSPTIP_DDT) {
						SafetyApplicationLanguageDocData docData = SafetyApplicationLanguageDocData.Create(UserFbHandler.GetModelByName(FileName), this, (System.IServiceProvider)this.OleServiceProvider, FileName);
						ppTextImage = docData;
					} else if (fwTextImageProviderMode == __VSPTIP_MODE.VSPTIP_SAVEACOPY) {
						// Save-a-copy yields no image, so the method returns E_FAIL.
						ppTextImage = null;
					} else {
						SafetyApplication docApp = null;
						// The node is treated as a SafetyFileNode here. Types not listed leave
						// ppTextImage null, which turns into E_FAIL below.
						switch (((SafetyFileNode)node).Type) {
						case SafetyFileType.ApplicationLanguage:
							docApp = (ApplicationLanguageHandler.ApplicationLanguage as SafetyDsl).GetModel(((SafetyFileNode)node).ID);
							ppTextImage = TransientDocData.CreateAndRegister(docMoniker, node, this, docApp, grfMode);
							break;
						case SafetyFileType.UserFB:
							docApp = ((Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode)((SafetyFileNode)node).ProjectMgr).UserFbHandler.GetModel(((SafetyFileNode)node).ID);
							ppTextImage = TransientDocData.CreateAndRegister(docMoniker, node, this, docApp, grfMode);
							break;
						case SafetyFileType.GlobalVariableList:
							// Global variable lists are registered without a model object.
							ppTextImage = TransientDocData.CreateAndRegister(docMoniker, node, this, null, grfMode);
							break;
						}
					}
				}

			} catch (Exception) {
				throw;
			}

			if (null != ppTextImage) {
				return VSConstants.S_OK;
			}
			return E_FAIL;
		}

		/// <summary>
		/// Always returns S_OK. Only VSPTIP_DESTROY does any work, by unregistering the transient
		/// doc data that OpenItemTextImage registered under the same moniker.
		/// </summary>
		int IVsProjectTextImageProvider.CloseItemTextImage(string pszMkDocument, uint vsptipDisposition, VsTextImage pTextImage) {
			int retVal = VSConstants.S_OK;
			switch (vsptipDisposition) {
			case (uint)__VSPTIP_CLOSE.VSPTIP_NONE:
				// nothing to do here
				break;
			case (uint)__VSPTIP_CLOSE.VSPTIP_DISCARDTEXTIMAGE:
				// nothing to do here
				break;
			case (uint)__VSPTIP_CLOSE.VSPTIP_SAVETEXTIMAGE:
				// nothing to do here
				break;
			case (uint)__VSPTIP_CLOSE.VSPTIP_DESTROY:
				TransientDocData.DestroyAndUnregister(pszMkDocument);
				break;
			default:
				// CloseItemTextImage dispatched an unrecognized VSPTIP_CLOSE value
				break;
			}
			return retVal;
		}

		/// <summary>
		/// Read lazily from the "SortMode" project property and cached in mGroupSortMode. The
		/// setter writes the numeric value, which Enum.TryParse also accepts; for example "1"
		/// parses to the member whose value is 1.
		/// </summary>
		internal GroupSortMode GroupSortMode {
			get {
				// If reading the property throws, the cache stays null, the getter returns the
				// enum's zero value, and the next read tries again.
				if (null == mGroupSortMode) {
					try {
						string modeString = GetProjectProperty("SortMode");
						GroupSortMode modeValue = default(GroupSortMode);
						// A blank property counts as a failed parse and falls back to
						// AlphabeticalAscending.
						bool parserSuccess = !String.IsNullOrWhiteSpace(modeString) && Enum.TryParse<GroupSortMode>(modeString, out modeValue);
						if (parserSuccess) {
							mGroupSortMode = modeValue;
						} else {
							mGroupSortMode = GroupSortMode.AlphabeticalAscending;
						}
					} catch (Exception) {
						// Ignore, use default value
					}
				}
				return mGroupSortMode.GetValueOrDefault();
			}
			// The equality test is against the cache, which is null until the getter has run, so a
			// first assignment always persists and re-sorts.
			set {
				// Disallow from re-setting the same value
				if (mGroupSortMode == value) {
					return;
				}
				// When the project file cannot be edited, the new value is dropped and neither the
				// cache nor the property changes.
				if (!CanEditFile(this.Url)) {
					return;
				}
				mGroupSortMode = value;
				// Persisted as its numeric value, then the group folders are re-sorted with
				// item-change notifications raised.
				this.SetProjectProperty("SortMode", ((ushort)this.mGroupSortMode).ToString());
				this.SortGroupFolders(false);
			}
		}

		/// <summary>
		/// Sorts the graphical group folders according to the group sort mode.
		/// </summary>
		internal void SortGroupFolders(bool initialProject) {
			// During initial project load no items-changed events are raised.
			bool raiseItemsChanged = !initialProject;
			// The context keeps the expansion state of the nodes across the reordering below.
			using( HierarchyNodeUtils.CreateKeepExpandStateContext(this, raiseItemsChanged) ) {
				IComparer<HierarchyNode> comparer = this;
				// Only TwinSafeGroup folders take part in this sort, ordered by this object's
				// Compare.
				Predicate<HierarchyNode> predicate = delegate(HierarchyNode node) { return (node is SafetyFolderNode) && ((SafetyFolderNode)node).Type == FolderType.TwinSafeGroup; };
				HierarchyNodeUtils.Sort(this, predicate, comparer);
				// Invalidates the project's items after the sort, inside the expand-state context.
				base.OnInvalidateItems(this, true);
			}
		}

		/// <summary>
		/// Visits the visible TwinSafeGroup folders and, inside each, their visible FSOEDevices
		/// folders. A null sortMode re-sorts every such folder; otherwise only folders whose
		/// AliasDeviceSortMode equals sortMode are re-sorted.
		/// </summary>
		internal void SortAliasDeviceFolders(AliasDeviceSortMode? sortMode, bool initialProject = false) {
			for (
				HierarchyNode parentFolderNode = this.FirstVisibleChild;
				parentFolderNode != null;
				parentFolderNode = parentFolderNode.NextVisibleSibling) {
				SafetyFolderNode folderNode = parentFolderNode as SafetyFolderNode;
				if (folderNode == null || folderNode.Type != FolderType.TwinSafeGroup) {
					continue;
				}
				for (
					HierarchyNode deviceNode = folderNode.FirstVisibleChild;
					deviceNode != null;
					deviceNode = deviceNode.NextVisibleSibling) {
					SafetyFolderNode aliasDeviceFolder = deviceNode as SafetyFolderNode;
					if (aliasDeviceFolder == null) {
						continue;
					}
					if (FolderType.FSOEDevices != aliasDeviceFolder.Type) {
						continue;
					}
					if ((null != sortMode) && sortMode != aliasDeviceFolder.AliasDeviceSortMode) {
						continue;
					}
					// The second argument mirrors SortGroupFolders: notifications are suppressed
					// during initial project load.
					aliasDeviceFolder.SortAliasDevices(true, !initialProject);
				}
			}
		}

		/// <summary>
		/// Throws on null arguments. Only nodes with equal SortPriority get the custom comparison,
		/// and only when both are files or both are folders; mixed or differently prioritized pairs
		/// use the base ordering.
		/// </summary>
		protected override int CompareNodes(HierarchyNode node1, HierarchyNode node2) {
			if (node1 == null) {
				throw new ArgumentNullException("node1");
			}
			if (node2 == null) {
				throw new ArgumentNullException("node2");
			}
			if (node1.SortPriority == node2.SortPriority) {

				SafetyFileNode node1File = node1 as SafetyFileNode;
				SafetyFileNode node2File = node2 as SafetyFileNode;
				if (node1File != null && node2File != null) {
					return CompareSafetyFileNodes(node1File, node2File);
				} else {
					SafetyFolderNode node1Folder = node1 as SafetyFolderNode;
					SafetyFolderNode node2Folder = node2 as SafetyFolderNode;
					if (node1Folder != null && node2Folder != null) {
						return CompareSafetyFolderNodes(node1Folder, node2Folder);
					}
				}
			}
			return base.CompareNodes(node1, node2);
		}

		/// <summary>
		/// Only pairs of DeviceStructure files get alias-device ordering; any other file pair uses
		/// the base comparison.
		/// </summary>
		private int CompareSafetyFileNodes(SafetyFileNode file1, SafetyFileNode file2) {
			if (file1 == null) {
				throw new ArgumentNullException("file1");
			}
			if (file2 == null) {
				throw new ArgumentNullException("file2");
			}
			if (SafetyFileType.DeviceStructure == file1.Type && SafetyFileType.DeviceStructure == file2.Type) {
				AliasDeviceSortMode sortMode = AliasDeviceSortMode.AlphabeticalAscending;
				// The sort mode comes from file1's parent, or from file2's parent if the first is
				// not a SafetyFolderNode. It stays AlphabeticalAscending unless an FSOEDevices
				// base folder is found above it.
				var folder = file1.Parent as SafetyFolderNode ?? file2.Parent as SafetyFolderNode;
				if (null != folder) {
					var baseFolder = GetBaseAliasDeviceFolderNode(folder);
					if (null != baseFolder && FolderType.FSOEDevices == baseFolder.Type) {
						sortMode = baseFolder.AliasDeviceSortMode;
					}
				}
				return CompareAliasDeviceNodes(file1, file2, sortMode);
			}
			return base.CompareNodes(file1, file2);
		}

		/// <summary>
		/// Group folders get the custom order only when the application language is a SafetyDsl,
		/// and pairs of FSOEDevices subfolders use their base folder's mode. Every other folder
		/// pair falls through to the base comparison.
		/// </summary>
		private int CompareSafetyFolderNodes(SafetyFolderNode folder1, SafetyFolderNode folder2) {
			if (folder1 == null) {
				throw new ArgumentNullException("folder1");
			}
			if (folder2 == null) {
				throw new ArgumentNullException("folder2");
			}

			if (FolderType.TwinSafeGroup == folder1.Type && FolderType.TwinSafeGroup == folder2.Type) {
				if (null != ApplicationLanguageHandler
					&& null != ApplicationLanguageHandler.ApplicationLanguage
					&& ApplicationLanguageHandler.ApplicationLanguage is SafetyDsl) {
					var sortMode = this.GroupSortMode;
					return CompareGraphicalGroupFolderNodes(folder1, folder2, sortMode);
				}
			} else if (FolderType.FSOEDevicesSubFolder == folder1.Type && FolderType.FSOEDevicesSubFolder == folder2.Type) {
				// Resolved the same way as for device structure files in CompareSafetyFileNodes.
				AliasDeviceSortMode sortMode = AliasDeviceSortMode.AlphabeticalAscending;
				var folder = folder1.Parent as SafetyFolderNode ?? folder2.Parent as SafetyFolderNode;
				if (null != folder) {
					var baseFolder = GetBaseAliasDeviceFolderNode(folder);
					if (null != baseFolder && FolderType.FSOEDevices == baseFolder.Type) {
						sortMode = baseFolder.AliasDeviceSortMode;
					}
				}
				return CompareAliasDeviceSubFolder(folder1, folder2, sortMode);
			}
			return base.CompareNodes(folder1, folder2);
		}

		/// <summary>
		/// Every mode ends in a caption comparison or an ID difference. Missing language data, a
		/// non-SafetyDsl language or an unknown mode fall back to AlphabeticalAscending.
		/// </summary>
		private int CompareGraphicalGroupFolderNodes(SafetyFolderNode folder1, SafetyFolderNode folder2, GroupSortMode groupSortMode) {
			switch (groupSortMode) {
			case GroupSortMode.AlphabeticalAscending:
				// The captions are compared with the arguments swapped. Because Compare also swaps
				// its arguments before calling CompareNodes, Compare("Alpha" folder, "Beta"
				// folder) becomes String.Compare("Alpha", "Beta"), which is negative, so the
				// result is ascending.
				return String.Compare(
					folder2.Caption, folder1.Caption,
					ignoreCase: true,
					culture: CultureInfo.CurrentCulture);
			case GroupSortMode.AlphabeticalDescending:
				// Swapping the folders again reverses the ascending result.
				return CompareGraphicalGroupFolderNodes(folder2, folder1, GroupSortMode.AlphabeticalAscending);
			case GroupSortMode.IdAscending:
				if (null == ApplicationLanguageHandler || null == ApplicationLanguageHandler.ApplicationLanguage) {
					return CompareGraphicalGroupFolderNodes(folder1, folder2, GroupSortMode.AlphabeticalAscending);
				}
				Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl sdsl = ApplicationLanguageHandler.ApplicationLanguage as Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl;
				if (null == sdsl) {
					return CompareGraphicalGroupFolderNodes(folder1, folder2, GroupSortMode.AlphabeticalAscending);
				}
				Object model1 = sdsl.GetModel(folder1);
				// Returns 1 when folder1 has no SafetyApplicationBase model, whatever folder2
				// holds.
				if (null == (model1 as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase)) {
					return 1;
				}
				var model2 = sdsl.GetModel(folder2);
				if (null == (model2 as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase)) {
					return CompareGraphicalGroupFolderNodes(folder1, folder2, GroupSortMode.AlphabeticalAscending);
				}
				// Through Compare(a, b) this becomes a.GroupOrderId - b.GroupOrderId. For example,
				// IDs 3 and 5 give -2, so a comes first.
				return ((model2 as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase).GroupOrderId - (model1 as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase).GroupOrderId);
			default:
				// If everything fails
				return CompareGraphicalGroupFolderNodes(folder1, folder2, GroupSortMode.AlphabeticalAscending);
			}
		}

		/// <summary>
		/// Subfolders are ordered only by caption. ProcessImagePosition and unknown modes both use
		/// AlphabeticalAscending.
		/// </summary>
		private int CompareAliasDeviceSubFolder(SafetyFolderNode folder1, SafetyFolderNode folder2, AliasDeviceSortMode aliasDeviceSortMode) {
			switch (aliasDeviceSortMode) {
			case AliasDeviceSortMode.AlphabeticalAscending:
				return String.Compare(
					folder2.Caption, folder1.Caption,
					ignoreCase: true,
					culture: CultureInfo.CurrentCulture);
			case AliasDeviceSortMode.AlphabeticalDescending:
				return CompareAliasDeviceSubFolder(folder2, folder1, AliasDeviceSortMode.AlphabeticalAscending);
			// Subfolders have no process image position of their own, so this mode orders them
			// alphabetically.
			case AliasDeviceSortMode.ProcessImagePosition:
				return CompareAliasDeviceSubFolder(folder1, folder2, AliasDeviceSortMode.AlphabeticalAscending);
			}
			return CompareAliasDeviceSubFolder(folder1, folder2, AliasDeviceSortMode.AlphabeticalAscending);
		}

		/// <summary>
		/// The alphabetical modes work as for subfolders. ProcessImagePosition looks up both
		/// devices in AliasDeviceDirectory and falls back to alphabetical order when the directory,
		/// node2's device or the stored target system configuration is missing.
		/// </summary>
		private int CompareAliasDeviceNodes(SafetyFileNode node1, SafetyFileNode node2, AliasDeviceSortMode sortMode) {
			switch (sortMode) {
			case AliasDeviceSortMode.AlphabeticalAscending:
				return String.Compare(
					node2.Caption, node1.Caption,
					ignoreCase: true,
					culture: CultureInfo.CurrentCulture);
			case AliasDeviceSortMode.AlphabeticalDescending:
				return CompareAliasDeviceNodes(node2, node1, AliasDeviceSortMode.AlphabeticalAscending);
			case AliasDeviceSortMode.ProcessImagePosition:
				if (null == this.AliasDeviceDirectory) {
					return CompareAliasDeviceNodes(node1, node2, AliasDeviceSortMode.AlphabeticalAscending);
				}
				var dsAliasDevice1 = this.AliasDeviceDirectory.GetAliasDevice(node1);
				if (null == dsAliasDevice1) {
					// A node1 with no registered alias device yields 1, whatever node2 is.
					return 1;
				}
				var dsAliasDevice2 = this.AliasDeviceDirectory.GetAliasDevice(node2);
				if (null == dsAliasDevice2) {
					return CompareAliasDeviceNodes(node1, node2, AliasDeviceSortMode.AlphabeticalAscending);
				}
				// Two safety devices are ordered by the stored target system configuration. When
				// one is a safety device and the other a standard device, the safety/standard pair
				// returns 1 and the standard/safety pair returns -1.
				if (dsAliasDevice1 as SafetyAliasDevice != null && dsAliasDevice2 as SafetyAliasDevice != null) {
					if (null != this.TargetSystemHandler
						&& null != this.TargetSystemHandler.StoredTargetSystemConfig) {
						return this.TargetSystemHandler.StoredTargetSystemConfig.CompareSafetyAliasDeviceNodesAccordingProcessImagePosition(
							dsAliasDevice1 as SafetyAliasDevice,
							dsAliasDevice2 as SafetyAliasDevice);
					}
					return CompareAliasDeviceNodes(node1, node2, AliasDeviceSortMode.AlphabeticalAscending);
				} else if (dsAliasDevice1 as SafetyAliasDevice != null && dsAliasDevice2 as StandardAliasDevice != null) {
					return 1;
				} else if (dsAliasDevice1 as StandardAliasDevice != null && dsAliasDevice2 as SafetyAliasDevice != null) {
					return -1;
				} else if (dsAliasDevice1 as StandardAliasDevice != null && dsAliasDevice2 as StandardAliasDevice != null) {
					var ada1 = dsAliasDevice1 as StandardAliasDevice;
					var ada2 = dsAliasDevice2 as StandardAliasDevice;
					// For two standard devices, "input" means exactly one IO with direction In; a
					// device with two inputs does not count. When both count as inputs, the SdsId
					// difference decides.
					if ((from io in ada1.IOs where io.Direction == IoDirection.In select io).Count() == 1) {
						if ((from io in ada2.IOs where io.Direction == IoDirection.In select io).Count() == 1) {
							return ada2.SdsId - ada1.SdsId;
						}
					}
					// An input device against an output device returns -1, and the reverse pairing
					// returns 1.
					if ((from io in ada1.IOs where io.Direction == IoDirection.In select io).Count() == 1) {
						if ((from io in ada2.IOs where io.Direction == IoDirection.Out select io).Count() == 1) {
							return -1;
						}
					}
					if ((from io in ada1.IOs where io.Direction == IoDirection.Out select io).Count() == 1) {
						if ((from io in ada2.IOs where io.Direction == IoDirection.In select io).Count() == 1) {
							return 1;
						}
					}
					// Any other mix of IOs is ordered by SdsId alone. For example, node1 with
					// SdsId 7 and node2 with SdsId 2 gives -5.
					return ada2.SdsId - ada1.SdsId;
				}
				return CompareAliasDeviceNodes(node1, node2, AliasDeviceSortMode.AlphabeticalAscending);
			}
			return CompareAliasDeviceNodes(node1, node2, AliasDeviceSortMode.AlphabeticalAscending);
		}

		/// <summary>
		/// Walks up through FSOEDevicesSubFolder parents until it reaches an FSOEDevices folder,
		/// which may be sfn itself. Any other folder type, or a parent that is not a
		/// SafetyFolderNode, ends the walk with null.
		/// </summary>
		internal SafetyFolderNode GetBaseAliasDeviceFolderNode(SafetyFolderNode sfn) {
			SafetyFolderNode folder = sfn;
			while (null != folder) {
				if (FolderType.FSOEDevices == folder.Type) {
					return folder;
				} else if (FolderType.FSOEDevicesSubFolder != folder.Type) {
					return null;
				}
				folder = folder.Parent as SafetyFolderNode;
			}
			return null;
		}

		/// <summary>
		/// Re-sorts a device's folder only when the change comes from this project's directory, is
		/// an alias change between two SafetyAliasDevice values whose new value can have internal
		/// IOs, and the LinkingMode moves into or out of Local.
		/// </summary>
		private void AliasDeviceDirectory_AliasDeviceDirectoryChanged_TriggerAliasDeviceSorting(
			object sender, AliasDeviceDirectoryChangedEventArgs e) {
			if ((sender as AliasDeviceDirectory) != this.AliasDeviceDirectory) {
				return;
			}
			if (AliasDeviceDirectoryChangedType.AliasChanged != e.ChangedType) {
				return;
			}
			var oldValue = e.OldValue as SafetyAliasDevice;
			var newValue = e.NewValue as SafetyAliasDevice;
			if (null == oldValue || null == newValue || !newValue.CanHaveInternalIOs) {
				return;
			}
			// A move from one non-Local mode to another, or Local staying Local, returns here
			// without sorting.
			if (!(newValue.LinkingMode == LinkingModeEnum.Local && oldValue.LinkingMode != LinkingModeEnum.Local) &&
				!(newValue.LinkingMode != LinkingModeEnum.Local && oldValue.LinkingMode == LinkingModeEnum.Local)) {
				return;
			}
			if (null == newValue.SafetyFileNode) {
				return;
			}
			// Only the device's immediate parent folder is re-sorted, with notifications raised.
			SafetyFolderNode sfn = newValue.SafetyFileNode.Parent as SafetyFolderNode;
			if (null != sfn) {
				sfn.SortAliasDevices(false, true);
			}
		}

		/// <summary>
		/// Used as the IComparer in SortGroupFolders. It accepts only sibling nodes of this project
		/// and throws otherwise.
		/// </summary>
		public int Compare(HierarchyNode node1, HierarchyNode node2) {
			if (node1 == null) {
				// invalid parameters
				throw new ArgumentNullException("node1");
			}

			if (node2 == null) {
				// invalid parameters
				throw new ArgumentNullException("node2");
			}

			if (node1.ProjectMgr != this) {
				// not my nodes
				throw new ArgumentException("'node1' is not part of current ProjectMgr");
			}

			if (node2.ProjectMgr != this) {
				// not my node
				throw new ArgumentException("'node2' is not part of current ProjectMgr");
			}

			if (node1.Parent != node2.Parent) {
				// not siblings
				throw new ArgumentException("Cannot compare nodes with different Parents");
			}
			// The arguments are passed swapped, which together with the swapped caption and ID
			// comparisons above yields ascending order.
			return this.CompareNodes(node2, node1);
		}
	}
}
