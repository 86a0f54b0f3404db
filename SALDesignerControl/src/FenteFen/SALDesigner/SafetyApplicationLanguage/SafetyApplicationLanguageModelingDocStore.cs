using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Shell.Interop;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region ModelingDocStore extension

    /// <summary>
    /// ModelingDocStore implementation that prevents the PropertyBrowser from refreshing
    /// in case the active ModelingDocData is not in the selection. This means the Designer 
    /// rename dialog won't steal the focus from the ModelExplorer when renaming elements after 
    /// pressing F2.
    /// [Documentation of Microsoft.VisualStudio.Modeling.Shell.ModelingDocStore, Source code of DSL package wizard]
    /// </summary>
    internal class SafetyApplicationLanguageModelingDocStore : ModelingDocStore
    {
        #region construction

        /// <summary>
        /// Store and service provider go straight to the base; this type adds no state of its own.
        /// </summary>
        public SafetyApplicationLanguageModelingDocStore(IServiceProvider serviceProvider, Store store)
            : base(serviceProvider, store)
        {
        }

        #endregion

        #region overrides

        /// <summary>
        /// The base condition still applies; this override can only suppress a refresh, never force
        /// one the base would refuse.
        /// </summary>
        protected override bool CanRefreshPropertyBrowser
        {
            get
            {
                return base.CanRefreshPropertyBrowser && this.ShouldRefreshPropertyBrowser();
            }
        }

        #endregion

        #region helpers

        /// <summary>
        /// Returns true whenever the selection cannot be read, so any failure leads to a refresh
        /// rather than a stuck property view.
        /// </summary>
        private bool ShouldRefreshPropertyBrowser()
        {
            if (this.ServiceProvider == null)
            {
                // since this should not happen, better refresh than not.
                return true;
            }

            // The selection monitor is looked up on every call rather than cached, so it reflects
            // the shell state at the moment of the refresh decision.
            IVsMonitorSelection monSel = this.ServiceProvider.GetService(typeof(IVsMonitorSelection)) as IVsMonitorSelection;
            if (monSel == null)
            {
                // since this should not happen, better refresh than not.
                return true;
            }

            // Both pointers start at zero so the finally block can tell whether
            // GetCurrentSelection handed back references that must be released.
            IntPtr hierarchyPointer = IntPtr.Zero;
            IntPtr selectionContainerPointer = IntPtr.Zero;

            try
            {
                uint containerCookie;
                IVsMultiItemSelect multiItemSelect;

                // GetCurrentSelection hands out COM references through the two IntPtr outputs;
                // they are released in the finally block on every path, including the early
                // returns inside the try.
                if (ErrorHandler.Succeeded(monSel.GetCurrentSelection(out hierarchyPointer, out containerCookie, out multiItemSelect, out selectionContainerPointer)))
                {
                    // Selections with a cookie of uint.MaxValue or 4294967293u, or with no
                    // hierarchy, fall through to the final false and so suppress the refresh.
                    if (uint.MaxValue != containerCookie &&
                        IntPtr.Zero != hierarchyPointer &&
                        4294967293u != containerCookie)
                    {
                        // 4294967293u equals ((uint)-3).

                        if (IntPtr.Zero != selectionContainerPointer)
                        {
                            // Only a diagram view counts; any other selection container makes the
                            // cast yield null and the result false.
                            DiagramDocView docView = Marshal.GetObjectForIUnknown(selectionContainerPointer) as DiagramDocView;
                            // Refresh only when the selected view's document is one of this
                            // store's documents, so a view of another store leaves the property
                            // browser untouched.
                            return docView != null &&
                                   docView.DocData != null &&
                                   this.ModelingDocuments != null &&
                                   this.ModelingDocuments.Contains(docView.DocData);
                        }
                    }
                }
                else
                {
                    // since this should not happen better refresh than not.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // this should not happen, since it would indicate the Package can no longer
                // be accessed and we're already inside a package operation, but better be 
                // safe than sorry
                string sSourceCodeComment = String.Format(ErrorLists.SafetyApplicationLanguageModelingDocStore_ShouldRefreshPropertyBrowserFallback,
                    ex != null && ex.Message != null ? ex.Message : "<null>",
                    Environment.NewLine);

                // The failure is only written to debug output; the message is never shown to the
                // user.
                Debug.WriteLine(sSourceCodeComment);
                // since this should not happen better refresh than not.
                return true;
            }
            finally
            {
                // Releases the reference taken by GetCurrentSelection; skipping this would leak a
                // COM reference on every property-browser query.
                if (IntPtr.Zero != hierarchyPointer)
                {
                    Marshal.Release(hierarchyPointer);
                }
                if (IntPtr.Zero != selectionContainerPointer)
                {
                    Marshal.Release(selectionContainerPointer);
                }
            }

            // Reached when the selection succeeded but holds no usable hierarchy, cookie or
            // container; in that case the refresh is suppressed.
            return false;
        }

        #endregion
    }

    #endregion

    #region ModelingValidationContext extension

    /// <summary>
    /// DSL based custom implementation of the VsValidationContext class
    /// </summary>
    internal class SafetyApplicationLanguageValidationContext : VsValidationContext
    {
        /// <summary>
        /// Null when a constructor without a variable mapping window type was used; the property
        /// below then always yields null and no extra commands are produced.
        /// </summary>
        private Type mVariableMappingToolWindowType;

        #region public properties

        /// <summary>
        /// Optional property to access the Variable Mapping Tool Window instance.
        /// </summary>
        [CLSCompliant(false)]
        public VariableMappingToolWindow VariableMappingToolWindow
        {
            // GetToolWindow is called with true, so reading this property may create the tool
            // window if it does not exist yet.
            get
            {
                if (this.ServiceProvider != null && mVariableMappingToolWindowType != null)
                {
                    ModelingPackage serviceProvider = this.ModelingPackage;
                    if (serviceProvider != null)
                    {
                        return serviceProvider.GetToolWindow(mVariableMappingToolWindowType, true) as VariableMappingToolWindow;
                    }
                }
                return null;
            }
        }

        #endregion

        #region helpers

        /// <summary>
        /// Yields null when there is no service provider or no modeling package, which disables
        /// variable mapping navigation.
        /// </summary>
        private ModelElementLocator Locator
        {
            get
            {
                ModelElementLocator locator = null;
                if (this.ServiceProvider != null)
                {
                    ModelingPackage package = this.ModelingPackage;
                    if (package != null)
                    {
                        locator = package.Locator;
                    }
                }
                return locator;
            }
        }

        /// <summary>
        /// Callers must check ServiceProvider for null first; this getter dereferences it directly.
        /// </summary>
        private ModelingPackage ModelingPackage
        {
            get
            {
                return this.ServiceProvider.GetService(typeof(Microsoft.VisualStudio.Shell.Package)) as ModelingPackage;
            }
        }

        #endregion

        #region ctors

        /// <summary>
        /// Creates an instance of the <see cref="SafetyApplicationLanguageValidationContext"/> class
        /// </summary>
        /// <param name="customCategories">The list of custom category names.</param>
        /// <param name="subject">The subject of the current validation.</param>
        /// <param name="serviceProvider">The service provider that provides contextual 
        /// services.</param>
        public SafetyApplicationLanguageValidationContext(string[] customCategories, ModelElement subject, IServiceProvider serviceProvider)
            : this(customCategories, subject, serviceProvider, null)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="SafetyApplicationLanguageValidationContext"/> class
        /// </summary>
        /// <param name="customCategories">The list of custom category names.</param>
        /// <param name="subjects">An enumerable of subjects of the current validation.</param>
        /// <param name="serviceProvider">The service provider that provides contextual 
        /// services.</param>
        public SafetyApplicationLanguageValidationContext(string[] customCategories, IEnumerable<ModelElement> subjects,
            IServiceProvider serviceProvider)
            : this(customCategories, subjects, serviceProvider, null)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="SafetyApplicationLanguageValidationContext"/> class
        /// </summary>
        /// <param name="categories">The ValidationCategories of the current validation.</param>
        /// <param name="subject">The subject of the current validation.</param>
        /// <param name="serviceProvider">The service provider that provides contextual 
        /// services.</param>
        public SafetyApplicationLanguageValidationContext(Microsoft.VisualStudio.Modeling.Validation.ValidationCategories categories, ModelElement subject,
            IServiceProvider serviceProvider)
            : this(categories, subject, serviceProvider, null)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="SafetyApplicationLanguageValidationContext"/> class
        /// </summary>
        /// <param name="categories">The ValidationCategories of the current validation.</param>
        /// <param name="subjects">An enumerable of subjects of the current validation.</param>
        /// <param name="serviceProvider">The service provider that provides contextual 
        /// services.</param>
        public SafetyApplicationLanguageValidationContext(Microsoft.VisualStudio.Modeling.Validation.ValidationCategories categories, IEnumerable<ModelElement> subjects,
            IServiceProvider serviceProvider)
            : this(categories, subjects, serviceProvider, null)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="SafetyApplicationLanguageValidationContext"/> class
        /// </summary>
        /// <param name="customCategories">The list of custom category names.</param>
        /// <param name="subject">The subject of the current validation.</param>
        /// <param name="serviceProvider">The service provider that provides contextual 
        /// services.</param>
        /// <param name="modelExplorerToolWindowType">The Type of the designer Model Explorer.</param>
        public SafetyApplicationLanguageValidationContext(string[] customCategories, ModelElement subject, IServiceProvider serviceProvider,
            Type modelExplorerToolWindowType)
            : this(customCategories, subject, serviceProvider, modelExplorerToolWindowType, null)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="SafetyApplicationLanguageValidationContext"/> class
        /// </summary>
        /// <param name="customCategories">The list of custom category names.</param>
        /// <param name="subjects">An enumerable of subjects of the current validation.</param>
        /// <param name="serviceProvider">The service provider that provides contextual 
        /// services.</param>
        /// <param name="modelExplorerToolWindowType">The Type of the designer Model Explorer.</param>
        public SafetyApplicationLanguageValidationContext(string[] customCategories, IEnumerable<ModelElement> subjects,
            IServiceProvider serviceProvider, Type modelExplorerToolWindowType)
            : this(customCategories, subjects, serviceProvider, modelExplorerToolWindowType, null)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="SafetyApplicationLanguageValidationContext"/> class
        /// </summary>
        /// <param name="categories">The ValidationCategories of the current validation.</param>
        /// <param name="subject">The subject of the current validation.</param>
        /// <param name="serviceProvider">The service provider that provides contextual 
        /// services.</param>
        /// <param name="modelExplorerToolWindowType">The Type of the designer Model Explorer.</param>
        public SafetyApplicationLanguageValidationContext(Microsoft.VisualStudio.Modeling.Validation.ValidationCategories categories, ModelElement subject,
            IServiceProvider serviceProvider, Type modelExplorerToolWindowType)
            : this(categories, subject, serviceProvider, modelExplorerToolWindowType, null)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="SafetyApplicationLanguageValidationContext"/> class
        /// </summary>
        /// <param name="categories">The ValidationCategories of the current validation.</param>
        /// <param name="subjects">An enumerable of subjects of the current validation.</param>
        /// <param name="serviceProvider">The service provider that provides contextual 
        /// services.</param>
        /// <param name="modelExplorerToolWindowType">The Type of the designer Model Explorer.</param>
        public SafetyApplicationLanguageValidationContext(Microsoft.VisualStudio.Modeling.Validation.ValidationCategories categories, IEnumerable<ModelElement> subjects,
            IServiceProvider serviceProvider, Type modelExplorerToolWindowType)
            : this(categories, subjects, serviceProvider, modelExplorerToolWindowType, null)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="SafetyApplicationLanguageValidationContext"/> class
        /// </summary>
        /// <param name="customCategories">The list of custom category names.</param>
        /// <param name="subject">The subject of the current validation.</param>
        /// <param name="serviceProvider">The service provider that provides contextual 
        /// services.</param>
        /// <param name="modelExplorerToolWindowType">The Type of the designer Model Explorer.</param>
        /// <param name="variableMappingToolWindowType">The Type of the designer Variable Mapping Tool Window.</param>
        public SafetyApplicationLanguageValidationContext(string[] customCategories, ModelElement subject, IServiceProvider serviceProvider,
            Type modelExplorerToolWindowType, Type variableMappingToolWindowType)
            : base(customCategories, subject, serviceProvider, modelExplorerToolWindowType)
        {
            // Only the variable mapping type is kept here; the model explorer type is handed to
            // the base constructor.
            mVariableMappingToolWindowType = variableMappingToolWindowType;
        }

        /// <summary>
        /// Creates an instance of the <see cref="SafetyApplicationLanguageValidationContext"/> class
        /// </summary>
        /// <param name="customCategories">The list of custom category names.</param>
        /// <param name="subjects">An enumerable of subjects of the current validation.</param>
        /// <param name="serviceProvider">The service provider that provides contextual 
        /// services.</param>
        /// <param name="modelExplorerToolWindowType">The Type of the designer Model Explorer.</param>
        /// <param name="variableMappingToolWindowType">The Type of the designer Variable Mapping Tool Window.</param>
        public SafetyApplicationLanguageValidationContext(string[] customCategories, IEnumerable<ModelElement> subjects,
            IServiceProvider serviceProvider, Type modelExplorerToolWindowType, Type variableMappingToolWindowType)
            : base(customCategories, subjects, serviceProvider, modelExplorerToolWindowType)
        {
            mVariableMappingToolWindowType = variableMappingToolWindowType;
        }

        /// <summary>
        /// Creates an instance of the <see cref="SafetyApplicationLanguageValidationContext"/> class
        /// </summary>
        /// <param name="categories">The ValidationCategories of the current validation.</param>
        /// <param name="subject">The subject of the current validation.</param>
        /// <param name="serviceProvider">The service provider that provides contextual 
        /// services.</param>
        /// <param name="modelExplorerToolWindowType">The Type of the designer Model Explorer.</param>
        /// <param name="variableMappingToolWindowType">The Type of the designer Variable Mapping Tool Window.</param>
        public SafetyApplicationLanguageValidationContext(Microsoft.VisualStudio.Modeling.Validation.ValidationCategories categories, ModelElement subject,
            IServiceProvider serviceProvider, Type modelExplorerToolWindowType, Type variableMappingToolWindowType)
            : base(categories, subject, serviceProvider, modelExplorerToolWindowType)
        {
            mVariableMappingToolWindowType = variableMappingToolWindowType;
        }

        /// <summary>
        /// Creates an instance of the <see cref="SafetyApplicationLanguageValidationContext"/> class
        /// </summary>
        /// <param name="categories">The ValidationCategories of the current validation.</param>
        /// <param name="subjects">An enumerable of subjects of the current validation.</param>
        /// <param name="serviceProvider">The service provider that provides contextual 
        /// services.</param>
        /// <param name="modelExplorerToolWindowType">The Type of the designer Model Explorer.</param>
        /// <param name="variableMappingToolWindowType">The Type of the designer Variable Mapping Tool Window.</param>
        public SafetyApplicationLanguageValidationContext(Microsoft.VisualStudio.Modeling.Validation.ValidationCategories categories, IEnumerable<ModelElement> subjects,
            IServiceProvider serviceProvider, Type modelExplorerToolWindowType, Type variableMappingToolWindowType)
            : base(categories, subjects, serviceProvider, modelExplorerToolWindowType)
        {
            mVariableMappingToolWindowType = variableMappingToolWindowType;
        }


        #endregion

        #region IValidationUIContext implementation

        /// <summary>
        /// Creates the list of the supported navigation commands for a validation message.
        /// </summary>
        /// <param name="message">An validation message for which the navigation commands should be returned.</param>
        /// <returns>Navigation commands for the message.</returns>
        protected override IList<TaskMenuCommand> GetNavigationCommands(Microsoft.VisualStudio.Modeling.Validation.ValidationMessage message)
        {
            // Base navigation commands come first; the variable mapping commands are appended
            // after them.
            IList<TaskMenuCommand> commands = base.GetNavigationCommands(message);

            // The message is dereferenced without a null check, so the caller must pass a non-null
            // message.
            IList<TaskMenuCommand> variableMappingCommands = GetVariableMappingNavigationCommands(message.ReferencedModelElements);
            if (variableMappingCommands != null)
            {
                foreach (TaskMenuCommand cmd in variableMappingCommands)
                {
                    commands.Add(cmd);
                }
            }

            return commands;
        }

        #endregion

        #region public helpers

        /// <summary>
        /// Method to create the commands that can be used to navigate to the element(s) returned by
        /// the provided message in the Variable Mapping Tool Window (VariableMappingControl).
        /// </summary>
        /// <param name="referencedModelElements">The ReferencedModelElements of a validation message.</param>
        /// <returns>List of <see cref="TaskMenuCommand"/>.</returns>
        protected virtual IList<TaskMenuCommand> GetVariableMappingNavigationCommands(IEnumerable<ModelElement> referencedModelElements)
        {
            // Always returns a list, empty when nothing applies, so callers can append without a
            // null check.
            List<TaskMenuCommand> commands = new List<TaskMenuCommand>();
            if (referencedModelElements != null && referencedModelElements.Any())
            {
                VariableMappingToolWindow vmTw = this.VariableMappingToolWindow;
                ModelElementLocator locator = this.Locator;
                if (vmTw != null && locator != null)
                {
                    VariableMappingControl vmControl = vmTw.VariableMappingControl;
                    if (vmControl != null)
                    {
                        // The control turns the reported elements into the elements it can
                        // navigate to; the result is not checked for null before Any is called.
                        IEnumerable<ModelElement> navElements = vmControl.GetNavigationModelElements(referencedModelElements);
                        if (navElements.Any())
                        {
                            // Elements are grouped per diagram so each diagram gets one command.
                            // For example, three elements on diagrams A, A and B give two
                            // commands, one holding two elements and one holding one.
                            Dictionary<Diagram, List<ModelElement>> map = new Dictionary<Diagram, List<ModelElement>>();
                            foreach (ModelElement modelElement in navElements)
                            {
                                Diagram diagram = this.GetTargetDiagram(modelElement);
                                // Elements with no resolvable diagram are dropped and get no
                                // command.
                                if (diagram != null)
                                {
                                    if (!map.ContainsKey(diagram))
                                    {
                                        map[diagram] = new List<ModelElement>();
                                    }
                                    map[diagram].Add(modelElement);
                                }
                            }

                            foreach (KeyValuePair<Diagram, List<ModelElement>> item in map)
                            {
                                Diagram diagram = item.Key;
                                IEnumerable<ModelElement> modelElements = item.Value;
                                // Every variable mapping command uses the same priority, zero.
                                int priority = 0;

                                commands.Add(new VariableMappingNavigationCommand(locator, diagram, vmTw, modelElements, priority));
                            }
                        }
                    }
                }
            }

            return commands;
        }

        /// <summary>
        /// Resolves the "target" diagram of a given model element. The target diagram is determined
        /// by searching for "target" diagrams via the following order:
        ///   - If the element has the diagram item as it's PresentationElement,
        ///     the diagram assigned to the "DiagramIemDiagram" property will be returned
        ///   - Use all available presentations to check the diagram item:
        ///     If the element has any diagram item as it's PresentationElement,
        ///     the diagram assigned to the "DiagramIemDiagram" property will be returned
        ///   - Search all associations of the given element to other elements
        ///     and search for "parent" presentation elements until a diagram is returned.
        /// </summary>
        /// <param name="modelElement">The model element for that the target diagram should be resolved</param>
        /// <returns>The target diagram. If a target diagram 
        /// could not be found or the model element is no longer active (i.e. has been deleted)
        /// <value>null</value> will be returned.
        /// </returns>
        private Diagram GetTargetDiagram(ModelElement modelElement)
        {
            if (modelElement == null)
            {
                return null;
            }

            // Deleted elements end the search with null in release builds; in debug builds they
            // also raise an assertion.
            if (!modelElement.IsActive)
            {
                Debug.Fail("The passed model element has been deleted.");
                return null;
            }

            Diagram targetDiagram;
            // Check if the model element has a diagram item as
            // PresentationElement. If it is a diagram item, the "DiagramIemDiagram"
            // property will be returned (highest priority).
            // Otherwise other shape elements will be checked as PresentationElement below.
            ShapeElement shapeElement = modelElement as ShapeElement;
            if (shapeElement != null)
            {
                // The element itself is checked first, so a shape takes its own diagram before any
                // presentation or parent lookup.
                DiagramItem diagramItem = new DiagramItem(shapeElement);
                if (diagramItem.Diagram != null)
                {
                    return diagramItem.Diagram;
                }
            }

            // Use all available presentations to check the diagram item
            LinkedElementCollection<PresentationElement> presentationElements
                = PresentationViewsSubject.GetPresentation(modelElement);
            if (presentationElements != null)
            {
                foreach (PresentationElement presentationElement in presentationElements)
                {
                    shapeElement = presentationElement as ShapeElement;
                    if (shapeElement != null)
                    {
                        DiagramItem item = new DiagramItem(shapeElement);
                        if (item.Diagram != null)
                        {
                            return item.Diagram;
                        }
                    }
                }
            }

            // Check for parent element (see explanation above)
            targetDiagram = null;
            DomainClassInfo classInfo = modelElement.GetDomainClass();
            // Walks only the roles in which this element is the embedded child, so the search
            // climbs toward the embedding parent. It recurses until a parent yields a diagram; a
            // parent chain without any diagram ends in null.
            foreach (DomainRoleInfo role in classInfo.AllDomainRolesPlayed)
            {
                if (role.IsEmbedding == false)
                {
                    DomainRoleInfo embeddingRole = role.OppositeDomainRole;
                    if (embeddingRole.IsEmbedding == true)
                    {
                        ModelElement parentElement
                            = DomainRoleInfo.GetLinkedElement(modelElement, role.Id);
                        if (parentElement != null)
                        {
                            targetDiagram = GetTargetDiagram(parentElement);
                            if (targetDiagram != null)
                            {
                                return targetDiagram;
                            }
                        }
                    }
                }
            }

            return null;
        }

        #endregion
    }

    #endregion

    #region ModelingValidationController extension

    /// <summary>
    /// DSL based custom implementation of the VsValidationController class
    /// </summary>
    /// <seealso cref="Microsoft.VisualStudio.Modeling.Shell.VsValidationController"/>
    internal class SafetyApplicationLanguageValidationController : VsValidationController
    {
        /// <summary>
        /// Both types are stored so that every context this controller creates receives the same
        /// tool window types.
        /// </summary>
        private Type mModelExplorerToolWindowType;
        private Type mVariableMappingToolWindowType;

        /// <summary>
        /// Creates an instance of the <see cref="SafetyApplicationLanguageValidationController"/> class
        /// </summary>
        /// <param name="serviceProvider">The service provider that provides contextual 
        /// services.</param>
        public SafetyApplicationLanguageValidationController(IServiceProvider serviceProvider)
            : this(serviceProvider, null)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="SafetyApplicationLanguageValidationController"/> class
        /// </summary>
        /// <param name="serviceProvider">The service provider that provides contextual 
        /// services.</param>
        /// <param name="modelExplorerToolWindowType">The Type of the designer Model Explorer.</param>
        public SafetyApplicationLanguageValidationController(IServiceProvider serviceProvider, Type modelExplorerToolWindowType)
            : this(serviceProvider, modelExplorerToolWindowType, null)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="SafetyApplicationLanguageValidationController"/> class
        /// </summary>
        /// <param name="serviceProvider">The service provider that provides contextual 
        /// services.</param>
        /// <param name="modelExplorerToolWindowType">The Type of the designer Model Explorer.</param>
        /// <param name="variableMappingToolWindowType">The Type of the designer Variable Mapping Tool Window.</param>
        public SafetyApplicationLanguageValidationController(IServiceProvider serviceProvider,
            Type modelExplorerToolWindowType, Type variableMappingToolWindowType)
            : base(serviceProvider, modelExplorerToolWindowType)
        {
            // The model explorer type is also stored here because the base does not expose it to
            // the overrides below.
            this.mModelExplorerToolWindowType = modelExplorerToolWindowType;
            this.mVariableMappingToolWindowType = variableMappingToolWindowType;
        }

        /// <summary>
        /// Creates a validation context for the specified subjects and validation category.
        /// </summary>
        /// <param name="subjects">An <see cref="IEnumerable{T}" /> of subjects of 
        /// type <see cref="ModelElement" /> over which to create the validation context.</param>
        /// <param name="categories">The categories associated with the validation.</param>
        /// <returns>An instance of the <see cref="ValidationContext" /> class that 
        /// corresponds to the specified model element and validation category.</returns>
        protected override ValidationContext CreateValidationContext(IEnumerable<ModelElement> subjects, Microsoft.VisualStudio.Modeling.Validation.ValidationCategories categories)
        {
            // here we create the custom validation context
            return new SafetyApplicationLanguageValidationContext(categories, subjects, this.ServiceProvider,
                                                                  this.mModelExplorerToolWindowType, this.mVariableMappingToolWindowType);
        }

        /// <summary>
        /// Creates a validation context for the specified subjects and custom categories.
        /// </summary>
        /// <param name="subjects">An <see cref="IEnumerable{T}" /> of subjects of 
        /// type <see cref="ModelElement" /> over which to create the validation context.</param>
        /// <param name="customCategories">The custom categories associated with the validation.</param>
        /// <returns>An instance of the <see cref="ValidationContext" /> class that 
        /// corresponds to the specified model element and validation category.</returns>
        protected override ValidationContext CreateValidationContext(IEnumerable<ModelElement> subjects, string[] customCategories)
        {
            // Custom categories must be non-null and non-empty; an empty array is rejected rather
            // than validating nothing.
            if (customCategories == null)
            {
                throw new ArgumentNullException("customCategories");
            }

            if (customCategories.Length == 0)
            {
                throw new ArgumentException(ErrorLists.SafetyApplicationLanguageValidationController_CreateValidationContext, "customCategories");
            }

            // here we create the custom validation context
            return new SafetyApplicationLanguageValidationContext(customCategories, subjects, this.ServiceProvider,
                                                                  this.mModelExplorerToolWindowType, this.mVariableMappingToolWindowType);
        }
    }

    #endregion
}
