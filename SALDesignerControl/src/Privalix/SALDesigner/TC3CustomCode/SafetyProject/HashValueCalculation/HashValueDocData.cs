/*
 * Backs a Visual Studio document for the safety hash value file (*.shv), whose model is a
 * HashValueDefinitions object loaded and saved through FileModelSerializingHelper. From that model
 * it lazily builds a HashValueList tree for the safety project node, and a compare list that is
 * handed this object itself. RefreshData rebuilds the tree, merges in what the model remembers in
 * BasedOnTree, recalculates hashes and then copies the tree back into BasedOnTree. Save, reload
 * and prune each keep the tree, the model and the dirty flag in step. The navigation methods open
 * the editor that owns an element behind a list item and select it there: SAL diagrams, alias
 * device tabs, GVL editors or the target system property page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EnvDTE;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
	/// <summary>
	/// Raises PropertyChanged for HashValueDefinitions whenever the base class reports a changed
	/// file model, so bindings to the model can refresh.
	/// </summary>
	public class HashValueDocData : FileModelDocData<HashValueDefinitions>, System.ComponentModel.INotifyPropertyChanged
	{
		#region Lists

		/// <summary>
		/// Created on the first read of HashValueList with the model current at that moment; the
		/// HashValueDefinitions setter keeps it pointed at later models.
		/// </summary>
		private HashValueList mHashValueList;
		/// <summary>
		/// Created on first read and given the whole document data rather than just the
		/// definitions.
		/// </summary>
		private HashValueCompareList mHashValueCompareList;

		public HashValueList HashValueList
		{
			get
			{
				// Because the getter creates the list on demand, it never returns null to its
				// callers.
				if (mHashValueList == null)
				{
					mHashValueList = new HashValueList(HashValueDefinitions);
				}
				return mHashValueList;
			}
		}

		#endregion

		#region FileModel

		/// <summary>
		/// Only a typed name for the base class's FileModel; reads and writes go straight to it.
		/// </summary>
		public HashValueDefinitions HashValueDefinitions
		{
			get
			{
				return FileModel;
			}
			set
			{
				FileModel = value;
				// A list that already exists always gets the model that is currently assigned.
				if (mHashValueList != null)
				{
					mHashValueList.HashValueDefinitions = HashValueDefinitions;
				}
			}
		}

		public HashValueCompareList HashValueCompareList
		{
			get
			{
				if (mHashValueCompareList == null)
				{
					mHashValueCompareList = new HashValueCompareList(this);
				}
				return mHashValueCompareList;
			}
		}

		#endregion

		#region Document data

		/// <summary>
		/// Refreshes the document data.
		/// </summary>
		/// <param name="rebuildTree">If true, rebuild tree.</param>
		/// <param name="refreshSingleDefinition">If true, refresh single accessible hash definition.</param>
		internal void RefreshData(bool rebuildTree, bool refreshSingleDefinition)
		{
			//Notifications shall be suppressed in the following code section.
			using (var suppressionContext = HashValueList.CreateDoNotPropagateNotifyItemChangedContext(true))
			{
				// When false, the tree already in memory is reused and only the hashes are
				// recalculated.
				if (rebuildTree)
				{
					//Build/rebuild tree
					HashValueList.Load(SafetyProjectNode);

					//Merge nodes that are missing
					HashValueList.MergeMissing(FileModel.BasedOnTree);

					// Newly appeared items change what would be saved, so the document becomes
					// dirty; OnDocumentSaved later turns New back into Normal.
					if (HashValueList.Any(x => ListItemExistence.New == x.Existence))
					{
						SetIsDirty(true);
					}
				}

				//Calculate hashes and update
				if (refreshSingleDefinition)
				{
					// One call with a null definition, where the handling of null is left to
					// CalculateHashes; the else branch instead makes one call per definition, for
					// example three calls for three definitions and none for an empty model.
					HashValueList.CalculateHashes(SafetyProjectNode, null);
				}
				else
				{
					foreach (var hashValueDefinition in HashValueDefinitions)
					{
						HashValueList.CalculateHashes(SafetyProjectNode, hashValueDefinition);
					}
				}
			}

			// Runs after the suppression context is disposed, so the model's BasedOnTree receives
			// the refreshed tree that the next MergeMissing will compare against.
			HashValueDefinitions.BasedOnTree.CopyFrom(HashValueList);
		}

		/// <summary>
		/// False for an empty list; true as soon as one item is marked Missing.
		/// </summary>
		internal bool HasMissingItems()
		{
			return HashValueList.Any(item => ListItemExistence.Missing == item.Existence);
		}

		internal void Prune()
		{
			// Ids of every item not marked Missing; the HashSet collapses duplicate ids.
			HashSet<string> idsToKeep = new HashSet<string>(HashValueList.Where(item => ListItemExistence.Missing != item.Existence).Select(item => item.Id));

			//Prune first to check if at least one HashValueDefinition could be deleted
			HashValueDefinitions.Prune(idsToKeep);

			//Prune HashValueList only if file is in a writable state
			if (CanEdit(tagVSQueryEditFlags.QEF_ReportOnly, new string[] { FileName }))
			{
				//Suppression of notification of changes
				using (var suppressionContext = HashValueList.CreateDoNotPropagateNotifyItemChangedContext(true))
				{
					// The model is pruned whether or not the file is writable, but the in-memory
					// tree is pruned only when the edit query in report-only mode allows it.
					HashValueList.Prune(idsToKeep);
					// Marked dirty even when no item was actually removed.
					SetIsDirty(true);
				}
			}
		}

		/// <summary>
		/// Null when the hierarchy is not a safety hierarchy node; the navigation methods
		/// dereference it without a check, and any resulting exception ends in their catch blocks.
		/// </summary>
		internal ISafetyProjectNode SafetyProjectNode
		{
			get
			{
				if (Hierarchy is ISafetyHierarchyNode)
				{
					return (Hierarchy as ISafetyHierarchyNode).ISafetyProjectNode;
				}
				return null;
			}
		}

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="HashValueDocData"/> class.
		/// </summary>
		/// <param name="package">The package.</param>
		/// <param name="factoryGuid">The factory unique identifier.</param>
		public HashValueDocData(Microsoft.VisualStudio.Shell.Package package, System.Guid factoryGuid) : base(package, factoryGuid)
		{
			// Removes Save As from the save operations this document accepts.
			UnsupportedVsSaveFlags.Add(VSSAVEFLAGS.VSSAVE_SaveAs);
		}

		#endregion

		#region Model file management

		public override string FormatList
		{
			get
			{
				// Filter string for file dialogs in the usual "description|pattern" form.
				return "Safety Hash Values (*.shv)|*.shv";
			}
		}

		protected override void Load(string fileName, bool isReload)
		{
			if (File.Exists(fileName))
			{
				try
				{
					// A null result from the helper is treated like an absent file: an empty model
					// is used.
					HashValueDefinitions = FileModelSerializingHelper.Load<HashValueDefinitions>(fileName) ?? new HashValueDefinitions
					{
					};
				}
				catch (Exception ex)
				{
					// On a deserialization error the document still opens, with an empty model,
					// after the user has been told in a modal dialog.
					HashValueDefinitions = new HashValueDefinitions
					{
					};

					//No Telemetry report: user information
					bool suppressTelemetryReport = true;

					// The null check on ex.Message keeps the interpolated text from containing a
					// null segment.
					ScrollableMessageDialog.ShowModal(this, $"Failed to load '{fileName}' due to an error. An empty default representation will be used instead.{Environment.NewLine}{Environment.NewLine}Error message:{Environment.NewLine}{(ex.Message ?? string.Empty)}", "Loading failure", suppressTelemetryReport, MessageBoxButtons.OK, MessageBoxIcon.Error, DialogResult.OK);
				}
			}
			else
			{
				// A missing file is not an error; the document simply starts with an empty model.
				HashValueDefinitions = new HashValueDefinitions
				{
				};
			}


			//This ensures event handling even if all hash definitions are prefiltered and deleted on load
			HashValueList?.SetSelectedDefinition(HashValueDefinitions.FirstOrDefault());
		}

		protected override void Save(string fileName)
		{
			// A null model is written as an empty one, so the saved file is always a serialized
			// HashValueDefinitions.
			FileModelSerializingHelper.Save(HashValueDefinitions ?? new HashValueDefinitions(), fileName);
		}

		/// <summary>
		/// Runs the base handling first, then announces the new model to property listeners.
		/// </summary>
		protected override void OnChangedFileModel()
		{
			base.OnChangedFileModel();
			OnPropertyChanged(nameof(HashValueDefinitions));
		}

		/// <summary>
		/// Subscribes after the base connects; DisconnectFileModel undoes this before the base
		/// disconnects, so a replaced model stops marking this document dirty.
		/// </summary>
		protected override void ConnectFileModel(HashValueDefinitions fileModel)
		{
			base.ConnectFileModel(fileModel);
			if (null != fileModel)
			{
				fileModel.Changed += FileModel_Changed;
			}
		}

		protected override void DisconnectFileModel(HashValueDefinitions fileModel)
		{
			if (null != fileModel)
			{
				fileModel.Changed -= FileModel_Changed;
			}
			base.DisconnectFileModel(fileModel);
		}

		/// <summary>
		/// After a save, New items are no longer new, both in the tree and in the model's
		/// BasedOnTree; without this every later refresh would see them as New and mark the
		/// document dirty again.
		/// </summary>
		protected override void OnDocumentSaved(string fileNameOld, string fileNameNew)
		{
			base.OnDocumentSaved(fileNameOld, fileNameNew);

			//Change result state from new to normal
			using (var suppressionContext = HashValueList.CreateDoNotPropagateNotifyItemChangedContext(true))
			{
				foreach (var hashValueNode in HashValueList)
				{
					if (ListItemExistence.New == hashValueNode.Existence)
					{
						hashValueNode.Existence = ListItemExistence.Normal;
					}
				}
				foreach (var hashValueNode in HashValueDefinitions.BasedOnTree)
				{
					if (ListItemExistence.New == hashValueNode.Existence)
					{
						hashValueNode.Existence = ListItemExistence.Normal;
					}
				}
			}
		}

		/// <summary>
		/// Writes the current state to a separate baseline file without changing this document's
		/// file name.
		/// </summary>
		internal void CreateBaseline(string fileName)
		{
			//Write latest safety project hash values otherwise the content might be dirty
			RefreshData(true, false);

			// The flag is set only around the save below, so serialization can tell a baseline
			// write from a normal save; it is reset right afterwards.
			HashValueDefinitions.HandlingBaselineFile = true;

			FileModelSerializingHelper.Save(HashValueDefinitions ?? new HashValueDefinitions(), fileName);

			HashValueDefinitions.HandlingBaselineFile = false;
		}

		#endregion

		#region SAL interplay

		internal void NavigateToSelectedItem(NavigateToType navType, object navigateToObject)
		{
			// Navigation types not listed here do nothing.
			switch(navType)
			{
				case NavigateToType.FunctionBlock:
				case NavigateToType.Comment:
				case NavigateToType.FunctionBlockPort:
				case NavigateToType.SafetyApplication:
				case NavigateToType.SafetyApplicationVariable:
				case NavigateToType.Network:
				case NavigateToType.GroupPort:
					NavigateToSALElement(navType, navigateToObject);
					break;

				case NavigateToType.AliasDeviceLinking:
				case NavigateToType.AliasDeviceConnection:
				case NavigateToType.AliasDeviceSafetyParameter:
				case NavigateToType.AliasDeviceProcessImage:
				case NavigateToType.AliasDeviceSafetyParameterLocal:
				case NavigateToType.AliasDeviceProcessImageLocal:
					NavigateToSDSElement(navType, navigateToObject);
					break;

				case NavigateToType.GVL:
				case NavigateToType.GVLVariable:
					NavigateToGVLElement(navType, navigateToObject);
					break;
				case NavigateToType.TargetSystem:
					NavigateToTargetSystemPropertyPage(navType, navigateToObject);
					break;
			}
		}

		/// <summary>
		/// Opens, on the safety project node, the property page whose GUID is the type GUID of
		/// TargetSystemPropertyPage; the arguments are not consulted.
		/// </summary>
		internal void NavigateToTargetSystemPropertyPage(NavigateToType navType, object navigateToObject)
		{
			var guid = typeof(TargetSystemPropertyPage).GUID;
			SafetyProjectNode.AliasDeviceDirectory.SafetyProjectNode.OpenPropertyPage(guid);
		}

		internal void NavigateToGVLElement(NavigateToType navType, object navigateToObject)
		{
			try
			{
				GlobalVariableList globalVariableList = null;
				// A GVL item gives the list directly; a variable item gives the list it belongs
				// to.
				switch (navType)
				{
					case NavigateToType.GVL:
						globalVariableList = navigateToObject as GlobalVariableList;
						break;
					case NavigateToType.GVLVariable:
						globalVariableList = (navigateToObject as GlobalVariable).GlobalVariableList;
						break;
				}

				if (null == globalVariableList)
				{
					return;
				}

				// The list is mapped back to its project file node, and that file's editor is then
				// opened.
				var safetyFileNode = SafetyProjectNode.AliasDeviceDirectory.SafetyProjectNode.GlobalVariablesDirectory.GetFileNode(globalVariableList) as SafetyFileNode;

				OpenDocDataEditor(safetyFileNode);
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("Error: Could not navigate to GlobalVariableList");
				if (null != e)
				{
					System.Diagnostics.Trace.WriteLineIf(!string.IsNullOrWhiteSpace(e.Message), e.Message);
					System.Diagnostics.Trace.WriteLineIf(!string.IsNullOrWhiteSpace(e.StackTrace), e.StackTrace);
				}
			}
		}


		protected GlobalVariableListDocData OpenDocDataEditor(SafetyFileNode safetyFileNode)
		{
			// Returns null unless the node is a global variable list file that belongs to this
			// project's GVL directory, and opens only such files.
			if (null != safetyFileNode
				&& SafetyFileType.GlobalVariableList == safetyFileNode.Type
				&& null != SafetyProjectNode
				&& null != SafetyProjectNode.GlobalVariablesDirectory
				&& SafetyProjectNode.AliasDeviceDirectory.SafetyProjectNode.GlobalVariablesDirectory.SafetyFileNodes.Contains(safetyFileNode))
			{
				return GlobalVariableListDocData.Open(safetyFileNode, true, true);
			}
			return null;
		}

		internal void NavigateToSDSElement(NavigateToType navType, object navigateToObject)
		{
			// Anything other than an alias device with a file node makes this a no-op.
			var alisaDevice = navigateToObject as AliasDevice;
			if (alisaDevice != null && alisaDevice.SafetyFileNode != null)
			{
				IVsWindowFrame wndFrame;
				Guid logicalView = VSConstants.LOGVIEWID_Primary;
				DocumentManager docMgr = alisaDevice.SafetyFileNode.GetDocumentManager();
				if (docMgr != null)
				{
					IntPtr docDataPointer = IntPtr.Zero;
					try
					{
						try
						{
							// Retrieve the docdata if it's available
							bool isOpen, isVisible, isOpenedByUs;
							uint itemId;
							IVsPersistDocData persistDocData = null;
							// Passing the already loaded doc data to Open lets it reuse the
							// document instead of loading it again; if that lookup fails, Open
							// still works with a zero pointer.
							docMgr.GetDocInfo(out isOpen, out isVisible, out isOpenedByUs, out itemId, out persistDocData);
							if (persistDocData != null)
							{
								// Get the IUnknown pointer for document data.
								docDataPointer = Marshal.GetIUnknownForObject(persistDocData);
							}
						}
						catch
						{
							// Not crucial, it's just the performance optimization                    
						}

						// Open the document in the open editor.
						docMgr.Open(ref logicalView, docDataPointer, out wndFrame, WindowFrameShowAction.Show);
					}
					finally
					{
						// GetIUnknownForObject adds a COM reference, which must be released
						// whether or not Open succeeded.
						if (docDataPointer != IntPtr.Zero)
						{
							Marshal.Release(docDataPointer);
						}
					}

					try
					{
						// Linking is the default tab for any alias device type not matched below.
						var tabType = AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab;
						switch (navType)
						{
							case NavigateToType.AliasDeviceConnection:
								tabType = AliasDeviceTabViewModel.AliasDeviceViewModelTabType.ConnectionTab;
								break;
							case NavigateToType.AliasDeviceLinking:
								tabType = AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab;
								break;
							case NavigateToType.AliasDeviceProcessImage:
								tabType = AliasDeviceTabViewModel.AliasDeviceViewModelTabType.ProcessImageTab;
								break;
							case NavigateToType.AliasDeviceSafetyParameter:
								tabType = AliasDeviceTabViewModel.AliasDeviceViewModelTabType.SafetyParametersTab;
								break;
							case NavigateToType.AliasDeviceSafetyParameterLocal:
								tabType = AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LocalSafetyParametersTab;
								break;
							case NavigateToType.AliasDeviceProcessImageLocal:
								tabType = AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LocalProcessImageTab;
								break;
						}

						if (wndFrame != null)
						{
							object view;
							// The tab can be switched only when the frame's view is an
							// AliasDeviceDocView; otherwise the editor stays on its current tab.
							wndFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out view);
							AliasDeviceDocView aliasDeviceDocView = view as AliasDeviceDocView;

							if (aliasDeviceDocView != null)
							{
								aliasDeviceDocView.ActivateViewModel(tabType, alisaDevice);
							}
						}
					}
					catch
					{
						System.Diagnostics.Trace.WriteLine("Could not switch to tab");
					}
				}
			}
		}

		/// <summary>
		/// Ids with no element in the store are skipped, and a null store gives an empty list, so
		/// the result is never null.
		/// </summary>
		internal static IEnumerable<ModelElement> GetNavigationModelElements(Store store, IEnumerable<Guid> elementIds)
		{
			List<ModelElement> elements = new List<ModelElement>();
			if (store != null)
			{
				foreach (Guid id in elementIds)
				{
					ModelElement modelElement = store.ElementDirectory.FindElement(id);
					if (modelElement != null)
					{
						elements.Add(modelElement);
					}
				}
			}
			return elements;
		}

		/// <summary>
		/// Wraps every shape found for the elements in a DiagramItem for diagram selection.
		/// </summary>
		internal static IEnumerable<DiagramItem> GetNavigationDiagramItems(IEnumerable<ModelElement> modelElements)
		{
			List<DiagramItem> diagramItems = new List<DiagramItem>();
			IEnumerable<ShapeElement> shapes = GetNavigationShapeElements(modelElements);

			if (shapes != null)
			{
				diagramItems.AddRange(shapes.Select(s => new DiagramItem(s)));
			}
			return diagramItems;
		}

		/// <summary>
		/// An element that is itself a shape is taken as is, and otherwise its presentation shapes
		/// are used. An element with no presentation falls back to the shapes of the element that
		/// embeds it, found by recursion, leaving out whole diagrams. A fallback parent is dropped
		/// when a directly found shape lies beneath it. An ancestor that is itself in the result is
		/// dropped when it doesn't allow children in the selection. For example, with shapes A and
		/// B, where B is A's parent and disallows children, the result is just A.
		/// </summary>
		internal static IEnumerable<ShapeElement> GetNavigationShapeElements(IEnumerable<ModelElement> modelElements)
		{
			HashSet<ShapeElement> shapeElements = new HashSet<ShapeElement>();
			HashSet<ShapeElement> parentElements = new HashSet<ShapeElement>();
			foreach (ModelElement me in modelElements)
			{
				var shape = me as ShapeElement;

				if (null != shape)
				{
					shapeElements.Add(shape);
				}
				else
				{
					LinkedElementCollection<PresentationElement> presentationElements = PresentationViewsSubject.GetPresentation(me);
					foreach (PresentationElement presentationElement in presentationElements)
					{
						shape = presentationElement as ShapeElement;
						if (null != shape)
						{
							shapeElements.Add(shape);
						}
					}

					if (!presentationElements.Any())
					{
						// A role that doesn't embed, whose opposite role embeds, leads to the
						// element that embeds this one.
						foreach (DomainRoleInfo dri in me.GetDomainClass().AllDomainRolesPlayed)
						{
							if (!dri.IsEmbedding && dri.OppositeDomainRole.IsEmbedding)
							{
								ModelElement domainElement = DomainRoleInfo.GetLinkedElement(me, dri.Id);
								if (null != domainElement)
								{
									IEnumerable<ShapeElement> modeledElements = GetNavigationShapeElements(new ModelElement[] { domainElement });
									foreach (ShapeElement shapeElement in modeledElements)
									{
										if (null != shapeElement && !shapeElement.GetDomainClass().IsDerivedFrom(SafetyApplicationLanguageDiagramBase.DomainClassId))
										{
											parentElements.Add(shapeElement);
										}
									}
								}
							}
						}
					}
				}
			}

			List<ShapeElement> remove = new List<ShapeElement>();
			foreach (ShapeElement element in shapeElements)
			{
				// The walk starts at the shape itself, so a fallback parent equal to a found shape
				// is also dropped from parentElements.
				for (ShapeElement parent = element; parent != null; parent = parent.ParentShape)
				{
					if (parentElements.Contains(parent))
					{
						parentElements.Remove(parent);
					}
					if (parent != element && !parent.AllowsChildrenInSelection && shapeElements.Contains(parent))
					{
						remove.Add(parent);
					}
				}
			}

			// Except yields distinct items, so duplicates in remove do no harm.
			return shapeElements.Except(remove).Concat(parentElements);
		}

		/// <summary>
		/// Keeps only items on a single diagram: the given one, or when that is null, the diagram
		/// of the first item that has one. For example, with diagram null and items on D1, D2 and
		/// D1, both D1 items are kept and D1 is returned. Returns false for null items or when no
		/// diagram was found.
		/// </summary>
		internal static bool GetNavigationDiagramItems(Diagram diagram, IEnumerable<DiagramItem> diagramItems,
												out Diagram selectDiagram, out ICollection<DiagramItem> selectDiagramItems)
		{
			selectDiagram = diagram;
			selectDiagramItems = new System.Collections.ObjectModel.Collection<DiagramItem>();
			if (diagramItems == null)
			{
				return false;
			}

			foreach (DiagramItem di in diagramItems)
			{
				if (di.Diagram != null)
				{
					if (selectDiagram == null)
					{
						selectDiagram = di.Diagram;
						selectDiagramItems.Add(di);
					}
					else if (selectDiagram.Equals(di.Diagram))
					{
						selectDiagramItems.Add(di);
					}
				}
			}
			return selectDiagram != null;
		}

		/// <summary>
		/// Maps the object to its safety application and element id, finds that application's file
		/// node, makes sure its document is open, then shows the diagram and selects the element's
		/// shapes. It also shows the element in the variable mapping tool window when that window
		/// knows it.
		/// </summary>
		public void NavigateToSALElement(NavigateToType navType, object navigateToObject)
		{
			try
			{
				SafetyApplication safetyApplication = null;
				Guid modelElementId = new Guid();

				switch (navType)
				{
					case NavigateToType.Comment:
						FenteFen.SALDesigner.SafetyApplicationLanguage.Comment comment = navigateToObject as FenteFen.SALDesigner.SafetyApplicationLanguage.Comment;
						safetyApplication = comment.SafetyApplication;
						modelElementId = comment.Id;
						break;
					case NavigateToType.FunctionBlock:
						FunctionBlockBase functionBlock = navigateToObject as FunctionBlockBase;
						safetyApplication = functionBlock.Network.SafetyApplication;
						modelElementId = functionBlock.Id;
						break;
					case NavigateToType.FunctionBlockPort:
						FunctionBlockPort fbPort = navigateToObject as FunctionBlockPort;
						safetyApplication = fbPort.SafetyApplication;

						GetGotoUsageTargetShape(fbPort);
						modelElementId = fbPort.Id;
						break;
					case NavigateToType.SafetyApplication:
						safetyApplication = navigateToObject as SafetyApplication;
						modelElementId = safetyApplication.Id;
						break;
					case NavigateToType.SafetyApplicationVariable:
						Variable varialbe = navigateToObject as Variable;
						safetyApplication = varialbe.SafetyApplication;
						modelElementId = varialbe.Id;
						break;
					case NavigateToType.Network:
						Network network = navigateToObject as Network;
						safetyApplication = network.SafetyApplication;
						modelElementId = network.Id;
						break;
					case NavigateToType.GroupPort:
						TwinSAFEGroupAliasPort groupAliasPort = navigateToObject as TwinSAFEGroupAliasPort;
						safetyApplication = groupAliasPort.SafetyApplication;
						modelElementId = groupAliasPort.Id;
						break;
				}

				var safetyFileNode = ((SafetyDsl)SafetyProjectNode.AliasDeviceDirectory.SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).GetSafetyFileNodeByModel(safetyApplication);
				if (null != safetyFileNode)
				{
					var documentManager = safetyFileNode.GetDocumentManager();
					if (null == documentManager)
					{
						return;
					}

					Guid logicalView = VSConstants.LOGVIEWID_Primary;
					bool isOpen, isVisible, isOpenedByUs;
					uint itemId;
					IVsPersistDocData persistDocData;
					documentManager.GetDocInfo(out isOpen, out isVisible, out isOpenedByUs, out itemId, out persistDocData);
					SafetyApplicationLanguageDocData safetyApplicationLanguageDocData = persistDocData as SafetyApplicationLanguageDocData;

					// The document is opened only when the loaded doc data is missing or not a SAL
					// doc data; after a successful open the doc info is read again to pick up the
					// new doc data.
					if (persistDocData == null || safetyApplicationLanguageDocData == null)
					{
						IntPtr docDataPointer = IntPtr.Zero;
						try
						{
							if (persistDocData != null)
							{
								// Get the IUnknown pointer for document data.
								docDataPointer = Marshal.GetIUnknownForObject(persistDocData);
							}

							IVsWindowFrame wndFrame;
							if (ErrorHandler.Succeeded(documentManager.Open(ref logicalView, docDataPointer, out wndFrame, WindowFrameShowAction.Show)))
							{
								documentManager.GetDocInfo(out isOpen, out isVisible, out isOpenedByUs, out itemId, out persistDocData);
								safetyApplicationLanguageDocData = persistDocData as SafetyApplicationLanguageDocData;
							}
						}
						finally
						{
							// Releases the reference added by GetIUnknownForObject, even if Open
							// throws.
							if (docDataPointer != IntPtr.Zero)
							{
								Marshal.Release(docDataPointer);
							}
						}
					}

					if (null != safetyApplicationLanguageDocData)
					{
						if (base.Package != null && (base.Package as SafetyApplicationLanguagePackage).Locator != null)
						{
							Diagram diagram = null;
							if (safetyApplicationLanguageDocData.DocViews != null)
							{
								// The first view that has a diagram decides which diagram is shown
								// and used for selection.
								var docViewList = safetyApplicationLanguageDocData.DocViews.OfType<SafetyApplicationLanguageDocView>().Where(v => (null != v.Diagram));
								if (docViewList.Any())
								{
									diagram = docViewList.First().Diagram;
								}
							}
							if (null != diagram)
							{
								(base.Package as SafetyApplicationLanguagePackage).Locator.NavigateTo(logicalView, diagram);
							}

							Guid[] elementIds = new Guid[] { modelElementId };

							IEnumerable<ModelElement> modelElements = GetNavigationModelElements(safetyApplicationLanguageDocData.Store, elementIds);
							// An id that the store no longer holds means the item refers to an
							// element that no longer exists in the current model.
							if (modelElements.Any())
							{
								IEnumerable<DiagramItem> diagramItems = GetNavigationDiagramItems(modelElements);

								Diagram selectDiagram;
								ICollection<DiagramItem> selectDiagramItems;
								// Selection happens only if at least one item lies on the chosen
								// diagram.
								if (GetNavigationDiagramItems(diagram, diagramItems, out selectDiagram, out selectDiagramItems)
									&& 0 < selectDiagramItems.Count)
								{
									(base.Package as SafetyApplicationLanguagePackage).Locator.NavigateTo(logicalView, diagram, selectDiagramItems);
								}

								var vmt = (base.Package as SafetyApplicationLanguagePackage).GetToolWindow(typeof(VariableMappingToolWindow), true) as VariableMappingToolWindow;
								if (vmt != null)
								{
									// The tool window is shown only when it maps at least one of
									// the elements, so an unrelated element doesn't pop it up.
									IEnumerable<ModelElement> vmModelElements = vmt.VariableMappingControl.GetNavigationModelElements(modelElements);
									if (null != vmModelElements && vmModelElements.Any())
									{
										vmt.Show();
										vmt.NavigateTo(vmModelElements);
									}
								}
							}
							else if (elementIds.Any())
							{
								//We could not find the modelElement in our safety CPU AD -> Remark the user that the error does not exist in the project anymore
								//because the error was verified with a previous version of the safety project.
								string title = null;
								string errorMessageBody = "Be aware that the project has changed after the last project verification! Thus it is possible that this error does not exist anymore or the error path has changed.\n\nPlease verify the project again to get the current existing errors.";
								bool suppress = true;
								ScrollableMessageDialog.ShowModal(errorMessageBody, title, suppress, MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("Could not navigate to ModelElement");
				if (null != e)
				{
					System.Diagnostics.Trace.WriteLineIf(!string.IsNullOrWhiteSpace(e.Message), e.Message);
					System.Diagnostics.Trace.WriteLineIf(!string.IsNullOrWhiteSpace(e.StackTrace), e.StackTrace);
				}
			}
		}

		/// <summary>
		/// Returns the first shape presenting the port, or null when the port is null or has no
		/// shape.
		/// </summary>
		private ShapeElement GetGotoUsageTargetShape(ModelElement port)
		{
			ShapeElement usageShape = null;
			if (null != port)
			{
				usageShape = PresentationViewsSubject.GetPresentation(port).OfType<ShapeElement>().FirstOrDefault();
			}
			return usageShape;
		}
		#endregion

		#region Event handling

		/// <summary>
		/// Any change to the connected model marks the document dirty.
		/// </summary>
		private void FileModel_Changed(object sender, EventArgs e)
		{
			SetIsDirty(true);
		}

		#endregion
	}
}
