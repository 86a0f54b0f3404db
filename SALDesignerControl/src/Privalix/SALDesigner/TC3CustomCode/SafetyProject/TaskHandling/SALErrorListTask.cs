/*
 * An Error List entry tied to a safety file node and a set of model-element ids, which it stores
 * as Guids rather than as element references. When the user activates the entry, NavigateToElement
 * opens the file's document if needed, resolves the ids against that document's model store, maps
 * the found elements to diagram shapes, selects them, and also passes them to the variable mapping
 * tool window. IsSameAs adds an element-id check on top of the base comparison. The static helpers
 * take no task state and can be called on their own, one feeding the next: ids to elements,
 * elements to shapes, shapes to diagram items, items to one diagram.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling
{
    public class SALErrorListTask : GeneralErrorTask
    {
        /// <summary>
        /// Ids of the model elements this task points to, captured in the constructor; the getter
        /// below turns null into an empty array.
        /// </summary>
        private IEnumerable<Guid> mModelElementIds;
        internal IEnumerable<Guid> ModelElementIds
        {
            get
            {
                if (mModelElementIds == null)
                    return new Guid[] { };

                return mModelElementIds;
            }
        }

        
        /// <summary>
        /// These three properties each go one step further from HierarchyItem (file node, its
        /// project, the project's package) and yield null as soon as a link is missing or of
        /// another type, so callers need only one null check at the end.
        /// </summary>
        private SafetyFileNode SafetyFileNode
        {
            get { return HierarchyItem as SafetyFileNode; }
        }

        
        private SafetyProjectNode SafetyProjectNode
        {
            get
            {
                if (SafetyFileNode == null)
                    return null;

                return SafetyFileNode.ProjectMgr as SafetyProjectNode;
            }
        }

        private SafetyApplicationLanguagePackage Package
        {
            get
            {
                if (SafetyProjectNode == null)
                    return null;

                return SafetyProjectNode.Package as SafetyApplicationLanguagePackage;
            }
        }

        /// <summary>
        /// The file node goes to the base as hierarchy item and its Url becomes the Document shown
        /// in the list; with a null node Document stays unset. Only the element ids are kept, not
        /// the elements themselves.
        /// </summary>
        public SALErrorListTask(string text, TaskErrorCategory category, string subCategory, SafetyFileNode safetyFileNode, params ModelElement[] modelElements)
            : base(text, category, subCategory, safetyFileNode)
        {
            mModelElementIds = GetIds(modelElements);
            if (safetyFileNode != null)
            {
                Document = safetyFileNode.Url;
            }
        }

        /// <summary>
        /// Two tasks only count as the same when the base fields match and every element id of the
        /// other task also occurs among this task's ids.
        /// </summary>
        public override bool IsSameAs(ErrorTask other)
        {
            bool isSameAs = base.IsSameAs(other);

            if (isSameAs)
            { // delta check
                SALErrorListTask otherTask =  other as SALErrorListTask;
                if (otherTask != null)
                {
                    // Example: this task has ids {A,B}; another with {A} intersects to {A}, count
                    // 1 equals 1, so same; another with {A,C} intersects to {A}, count 1 against
                    // 2, so different.
                    if (mModelElementIds != null && mModelElementIds.Intersect(otherTask.mModelElementIds).Count() != otherTask.mModelElementIds.Count())
                    {
                        isSameAs = false;
                    }
                }
            }

            return isSameAs;
        }

        /// <summary>
        /// Any exception along the way is caught and traced, so a failed navigation never escapes
        /// to the error list.
        /// </summary>
        public override void NavigateToElement(ErrorListProvider errorListProvider)
        {
            try
            {
                if (SafetyFileNode != null)
                {
                    var doc = SafetyFileNode.GetDocumentManager();

                    if (doc == null) 
                        return; // It's possible that the solution was closed after listing the errors.

                    Guid viewType = VSConstants.LOGVIEWID_Primary; // Trying to open the document with its editor.

                    bool isOpen;
                    bool isVisible;
                    bool isDirty;
                    uint docCookie;
                    IVsPersistDocData docData;
                    // Reads whether the document is already loaded; docData is its loaded data
                    // object, if any.
                    doc.GetDocInfo(out isOpen, out isVisible, out isDirty, out docCookie, out docData);

                    var safetyDocData = docData as SafetyApplicationLanguageDocData;

                    // If the document is not loaded, or loaded with data of another type, it is
                    // opened in the primary view, handing over any existing doc data as an
                    // IUnknown pointer, and the doc info is read again afterwards.
                    if (docData == null || safetyDocData == null)
                    {
                        IntPtr docDataPointer = IntPtr.Zero;
                        try
                        {
                            if (docData != null)
                            {
                                // GetIUnknownForObject adds a COM reference, which the finally
                                // block releases whether or not Open succeeds.
                                docDataPointer = Marshal.GetIUnknownForObject(docData);
                            }
                            IVsWindowFrame windowFrame;
                            if (ErrorHandler.Succeeded(doc.Open(ref viewType, docDataPointer, out windowFrame, WindowFrameShowAction.Show)))
                            {
                                doc.GetDocInfo(out isOpen, out isVisible, out isDirty, out docCookie, out docData);
                                safetyDocData = docData as SafetyApplicationLanguageDocData;
                            }
                        }
                        finally
                        {
                            if (IntPtr.Zero != docDataPointer)
                            {
                                Marshal.Release(docDataPointer);
                            }
                        }
                    }

                    // Without SAL doc data, the package or its Locator nothing can be navigated,
                    // and the method ends silently.
                    if (safetyDocData != null && Package != null && Package.Locator != null)
                    {
                        Diagram diagram = null;
                        if (safetyDocData.DocViews != null)
                        {
                            // The first view that already shows a diagram decides which diagram is
                            // brought to front; if no view has one, diagram stays null and only
                            // selection is attempted below.
                            IEnumerable<SafetyApplicationLanguageDocView> safetyDocViews = safetyDocData.DocViews.OfType<SafetyApplicationLanguageDocView>().Where(v => v.Diagram != null);
                            if (safetyDocViews.Any())
                            {
                                diagram = safetyDocViews.First().Diagram;
                            }
                        }

                        if (diagram != null)
                        {
                            Package.Locator.NavigateTo(viewType, diagram);
                        }

                        // Ids with no element left in the store are dropped here, so this can be
                        // empty even though ids were recorded.
                        IEnumerable<ModelElement> relevantModelElements = GetNavigationModelElements(safetyDocData.Store, mModelElementIds);

                        if (relevantModelElements.Any())
                        {
                            IEnumerable<DiagramItem> relevantDiagramItems = GetNavigationDiagramItems(relevantModelElements);
                            Diagram selectDiagram;
                            ICollection<DiagramItem> selectDiagramItems;
                            // Only shapes lying on a single diagram are selected: the one just
                            // navigated to, or, when that is null, the diagram of the first shape
                            // that has one.
                            if (GetNavigationDiagramItems(diagram, relevantDiagramItems, out selectDiagram, out selectDiagramItems) && selectDiagramItems.Count > 0)
                            {
                                Package.Locator.NavigateTo(viewType, diagram, selectDiagramItems);
                            }

                            
                            // The window is shown and moved only when its mapping control reports
                            // elements for the ones found in the store.
                            VariableMappingToolWindow variableMappingToolWindow = Package.GetToolWindow(typeof(VariableMappingToolWindow), true) as VariableMappingToolWindow;
                            if (variableMappingToolWindow != null)
                            {
                                IEnumerable<ModelElement> navigationModelElements = variableMappingToolWindow.VariableMappingControl.GetNavigationModelElements(relevantModelElements);
                                if (navigationModelElements != null && navigationModelElements.Any())
                                {
                                    variableMappingToolWindow.Show();
                                    variableMappingToolWindow.NavigateTo(navigationModelElements);
                                }
                            }
                        }
                        else if(mModelElementIds.Any())
                        {
                            // Reached when ids were recorded but none exists in the current store;
                            // instead of navigating, an informational message says the project may
                            // have changed since the last verification and asks to verify again.
                            string details = null;
                            string message = string.Format("{0} \n\n {1}",
                                ErrorLists.SALErrorListTask_NavigateToElement_ProjectChangeLastVerifcationMayChange,
                                ErrorLists.SALErrorListTask_NavigateToElement_VerifyProjectAgainToGetError);
                            var showModal = true;
                            ScrollableMessageDialog.ShowModal(message, details, showModal, MessageBoxButtons.OK, MessageBoxIcon.Information);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Navigation failures are only traced, with message and stack when present.
                Trace.WriteLine("Could not navigate to ModelElement");
                if (ex != null)
                {
                    Trace.WriteLineIf(!string.IsNullOrWhiteSpace(ex.Message), ex.Message);
                    Trace.WriteLineIf(!string.IsNullOrWhiteSpace(ex.StackTrace), ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// A null array yields an empty list; ids keep the order of the elements and duplicates are
        /// kept.
        /// </summary>
        private IEnumerable<Guid> GetIds(params ModelElement[] modelElements)
        {
            List<Guid> ids = new List<Guid>();

            if (modelElements != null)
            {
                ids.AddRange(modelElements.Select(modelElement => modelElement.Id));
            }

            return ids;
        }

        /// <summary>
        /// Looks up each id in the store's element directory in the given order and skips ids
        /// without an element; a null store gives an empty list without reading elementIds.
        /// </summary>
        internal static IEnumerable<ModelElement> GetNavigationModelElements(Store store, IEnumerable<Guid> elementIds)
        {
            List<ModelElement> modelElements = new List<ModelElement>();

            if (store != null)
            {
                foreach (Guid id in elementIds)
                {
                    ModelElement element = store.ElementDirectory.FindElement(id);
                    if (element != null)
                    {
                        modelElements.Add(element);
                    }
                }
            }

            return modelElements;
        }

        /// <summary>
        /// Maps model elements to the shapes to select: each element's own shapes first, and, for
        /// an element with no presentation, the shapes of its embedding parent as a fallback; the
        /// fallback shapes are then trimmed against the direct ones.
        /// </summary>
        internal static IEnumerable<ShapeElement> GetNavigationShapeElements(IEnumerable<ModelElement> modelElements)
        {
            HashSet<ShapeElement> shapeElements = new HashSet<ShapeElement>();
            HashSet<ShapeElement> resultShapeElements = new HashSet<ShapeElement>();

            foreach (ModelElement modelElement in modelElements)
            {
                // An element that is itself a shape is taken as is.
                ShapeElement shapeElement = modelElement as ShapeElement;
                if (shapeElement != null)
                {
                    shapeElements.Add(shapeElement);
                    continue;
                }

                // Otherwise its presentation shapes are collected; presentations that are not
                // shapes are ignored.
                Microsoft.VisualStudio.Modeling.LinkedElementCollection<PresentationElement> presentationElements = PresentationViewsSubject.GetPresentation(modelElement);
                foreach (PresentationElement presentationElement in presentationElements)
                {
                    shapeElement = presentationElement as ShapeElement;
                    if (shapeElement != null)
                    {
                        shapeElements.Add(shapeElement);
                    }
                }

                // Fallback only for elements with no presentation at all.
                if (!presentationElements.Any())
                {
                    foreach (var role in modelElement.GetDomainClass().AllDomainRolesPlayed)
                    {
                        // A non-embedding role whose opposite role embeds means this element is
                        // the embedded child, so the linked element is its embedding parent; the
                        // recursion climbs until some ancestor has shapes.
                        if (!role.IsEmbedding && role.OppositeDomainRole.IsEmbedding)
                        {
                            var linkedElement = DomainRoleInfo.GetLinkedElement(modelElement, role.Id);
                            if (linkedElement != null)
                            {
                                foreach (ShapeElement linkedShapeElement in GetNavigationShapeElements(new ModelElement[] { linkedElement }))
                                {
                                    // Diagram shapes are left out so the fallback never selects a
                                    // whole diagram.
                                    if (linkedShapeElement != null && !linkedShapeElement.GetDomainClass().IsDerivedFrom(SafetyApplicationLanguageDiagramBase.DomainClassId))
                                    {
                                        resultShapeElements.Add(linkedShapeElement);
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // Second pass over the direct shapes, walking each one's ParentShape chain. Example:
            // element X has no shape and its parent's shape SP lands in the fallback set; element
            // Y has shape SY whose parent shape is SP; walking from SY removes SP, so only SY is
            // returned.
            IList<ShapeElement> resultShapeElementToRemove = new List<ShapeElement>();
            foreach (var originShapeElement in shapeElements)
            { // make the hirachy easier to navigate target(fb) will be over target(fb)(index)
                for (ShapeElement parentShapeElement = originShapeElement; parentShapeElement != null; parentShapeElement = parentShapeElement.ParentShape)
                {
                    if (resultShapeElements.Contains(parentShapeElement))
                    {
                        resultShapeElements.Remove(parentShapeElement);
                    }

                    // An ancestor that is itself a direct shape and does not allow children in
                    // selection is dropped, leaving the inner shape selected.
                    if (parentShapeElement != originShapeElement && !parentShapeElement.AllowsChildrenInSelection && shapeElements.Contains(parentShapeElement))
                    {
                        resultShapeElementToRemove.Add(parentShapeElement);
                    }
                }
            }

            // Direct shapes minus the dropped ancestors, followed by the remaining fallback
            // shapes.
            return shapeElements.Except(resultShapeElementToRemove).Concat(resultShapeElements); ;
        }

        /// <summary>
        /// Wraps each shape in a DiagramItem, keeping the order of GetNavigationShapeElements.
        /// </summary>
        internal static IEnumerable<DiagramItem> GetNavigationDiagramItems(IEnumerable<ModelElement> modelElements)
        {
            List<DiagramItem> diagramItems = new List<DiagramItem>();

            IEnumerable<ShapeElement> shapeElements = GetNavigationShapeElements(modelElements);
            if (shapeElements != null)
            {
                diagramItems.AddRange(shapeElements.Select(s => new DiagramItem(s)));
            }

            return diagramItems;
        }

        /// <summary>
        /// Starts from the given diagram; items with no diagram are skipped, and when no diagram
        /// was given the first item with one fixes it. Example: diagram null, items on D1, D2, D1
        /// gives D1 with two items.
        /// </summary>
        internal static bool GetNavigationDiagramItems(Diagram diagram, IEnumerable<DiagramItem> diagramItems, out Diagram selectDiagram, out ICollection<DiagramItem> selectDiagramItems)
        {
            selectDiagram = diagram;
            selectDiagramItems = new Collection<DiagramItem>();

            if (diagramItems == null)
                return false;

            foreach (DiagramItem diagramItem in diagramItems)
            {
                if (diagramItem.Diagram == null)
                    continue;

                if (selectDiagram == null)
                {
                    selectDiagram = diagramItem.Diagram;
                    selectDiagramItems.Add(diagramItem);
                }
                else if (selectDiagram.Equals(diagramItem.Diagram))
                {
                    selectDiagramItems.Add(diagramItem);
                }
            }

            // False when diagramItems is null or no diagram could be fixed; true can still come
            // with an empty collection when the given diagram holds none of the items.
            return selectDiagram != null;
        }
    }
}
