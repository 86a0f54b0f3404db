using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Base class for SafetyApplicationLanguageDocData
    /// </summary>
    [CLSCompliant(false)]
    internal abstract class SafetyApplicationLanguageDocDataBase : ModelingDocData
    {
        #region Fields

        /// <summary>
        /// Created lazily by the ValidationController getter; Dispose clears its messages and
        /// detaches the observer before dropping it.
        /// </summary>
        private VsValidationController validationController;
        // Only need one of these for the validation controller
        private ErrorListObserver errorListObserver;
        // This is a reference to the helper object that keeps the diagram file locked when not loaded
        protected SubordinateDocumentLockHolder diagramDocumentLockHolder;

        // Composition settings
        private ISerializerLocator serializerLocator;
        /// <summary>
        /// Both locators are cached on first use; a null result is not cached, so creation is
        /// retried on each access until it yields one.
        /// </summary>
        private IExtensionLocator extensionLocator;
        /// <summary>
        /// Guid used to store the diagram partition's id in the store's property bag.
        /// </summary>
        protected Guid diagramPartitionId = Guid.Empty;

        #endregion //Fields

        #region Constructors
        /// <summary>
        /// Creates a new SafetyApplicationLanguageDocData instance.
        /// </summary>
        /// <param name="serviceProvider">
        /// The System.IServiceProvider to use when creating the doc data.
        /// </param>
        /// <param name="editorFactoryId">
        /// The ID of the System.Guid to use when creating the doc data.
        /// </param>
        protected SafetyApplicationLanguageDocDataBase(IServiceProvider serviceProvider, Guid editorFactoryId)
            : base(serviceProvider, editorFactoryId)
        {
        }
        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets the file format list shown in the file dialogs.
        /// </summary>
        protected override string FormatList
        {
            get { return SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FormatList"); }
        }
        #endregion //Properties

        #region CreateStore override

        /// <summary>
        /// The composition service is put in the store's property bag so extension-enabled code
        /// running inside the store can reach the same MEF container.
        /// </summary>
        protected override Store CreateStore()
        {
            Store newStore = base.CreateStore();
            ICompositionService compositionService = this.CompositionService;
            newStore.PropertyBag.Add("Microsoft.VisualStudio.Modeling.ExtensionEnablement.ContainerId", compositionService);
            return newStore;
        }

        #endregion //CreateStore override

        #region Initialize override

        /// <summary>
        /// Imports must be satisfied before base initialization, because the base builds the store
        /// and asks GetDomainModels, which relies on the extension locator.
        /// </summary>
        public override void Initialize(Store sharedStore)
        {
            // Create/Initialize/Import anything which is well-known (and static) at
            // design time, its quick, we need it for the Editor Factory, and it will help
            // with debugging (authoring time) using the experimental hive, so we're not
            // too late for working with additional stores / sandboxes.
            InitializeComposition();
            base.Initialize(sharedStore);
        }
        #endregion

        #region Composition Support

        protected virtual ICompositionService CompositionService
        {
            get
            {
                return ModelingCompositionContainer.CompositionService;
            }
        }

        protected virtual ExportProvider ExportProvider
        {
            get
            {
                return ModelingCompositionContainer.ExportProvider;
            }
        }

        protected virtual void InitializeComposition()
        {
            ICompositionService compositionService = this.CompositionService;
            if (compositionService != null)
            {
                try
                {
                    // hook up MEF imports
                    compositionService.SatisfyImportsOnce(AttributedModelServices.CreatePart(this));
                }
                catch (Exception ex)
                {
                    // A binding failure is logged as a warning and swallowed by default; only an
                    // override returning false lets the exception escape and abort initialization.
                    if (!this.HandleBindingFailure(ex))
                    {
                        throw;
                    }
                }
            }
        }

        protected virtual bool HandleBindingFailure(Exception exception)
        {
            string description = string.Format(CultureInfo.CurrentCulture, SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("BindingErrorOccurred"), exception.ToString());
            // The full exception text goes into the message, so the Error List entry carries the
            // stack trace as well.
            this.AddErrorListItem(new SimpleErrorListItem(description, base.FileName, TaskPriority.Normal, TaskErrorCategory.Warning));
            return true;
        }

        /// <summary>
        /// Imported ISerializerLocator, or, if composition is not supported, default serializer locator
        /// </summary>
        protected ISerializerLocator SerializerLocator
        {
            get
            {
                if (this.serializerLocator == null)
                {
                    this.serializerLocator = this.CreateSerializerLocator();
                }
                return this.serializerLocator;
            }
        }

        /// <summary>
        /// Returns the locator used by the serializer. When overriding, don't call
        /// base - just return the preferred locator.
        /// </summary>
        protected virtual ISerializerLocator CreateSerializerLocator()
        {
            // Without an export provider there is no locator, and the load and save paths receive
            // null.
            if (this.ExportProvider == null)
            {
                return null;
            }
            return new StandardSerializerLocator(this.ExportProvider);
        }

        /// <summary>
        /// Imported IExtensionLocator, or, if composition is not supported, default extension locator
        /// </summary>
        protected IExtensionLocator ExtensionLocator
        {
            get
            {
                if (this.extensionLocator == null)
                {
                    this.extensionLocator = this.CreateExtensionLocator();
                }
                return this.extensionLocator;
            }
        }

        /// <summary>
        /// Returns the locator used to find extensions. When overriding, don't call
        /// base - just return the preferred locator.
        /// </summary>
        protected virtual IExtensionLocator CreateExtensionLocator()
        {
            if (this.ExportProvider == null)
            {
                return null;
            }
            return new StandardExtensionLocator(this.ExportProvider);
        }

        #endregion //Composition Support

        #region ValidationController

        /// <summary>
        /// Gets the VsValidationController tied to this DocData instance. Also sets up listeners for the Error List.
        /// </summary>
        public VsValidationController ValidationController
        {
            get
            {
                if (this.validationController == null)
                {
                    this.validationController = this.CreateValidationController();
                    // Exactly one observer is attached per controller, created together with it,
                    // so the Error List is not fed twice.
                    this.errorListObserver = new ErrorListObserver(this.ServiceProvider);
                    this.validationController.AddObserver(this.errorListObserver);
                }
                return this.validationController;
            }
        }

        /// <summary>
        /// Creates a VsValidationController tied to this DocData instance.
        /// </summary>
        /// <remarks>
        /// The default implementation creates a VsValidationController. Override this method to
        /// return a derived class from VsValidationController.
        /// </remarks>
        /// <returns>VsValidationController tied to this DocData instance.</returns>
        protected virtual VsValidationController CreateValidationController()
        {
            return new VsValidationController(this.ServiceProvider);
        }
        #endregion // ValidationController

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (this.validationController != null)
                {
                    this.validationController.ClearMessages();
                    // The observer is detached before it is disposed, so the controller never
                    // notifies a disposed observer.
                    this.validationController.RemoveObserver(this.errorListObserver);
                    this.validationController = null;
                    if (this.errorListObserver != null)
                    {
                        this.errorListObserver.Dispose();
                        this.errorListObserver = null;
                    }
                }
                if (this.diagramDocumentLockHolder != null)
                {
                    this.diagramDocumentLockHolder.Dispose();
                    this.diagramDocumentLockHolder = null;
                }
                // Resetting the id makes a later GetDiagramPartition create a fresh partition
                // instead of looking up one from the disposed store.
                this.diagramPartitionId = Guid.Empty;
            }
            finally
            {
                // Base disposal runs even if releasing the controller or the lock holder throws.
                base.Dispose(disposing);
            }
        }
        #endregion

        #region Domain models

        /// <summary>
        /// Adds extension models to the domain model list
        /// </summary>
        protected override IList<Type> GetDomainModels()
        {
            List<Type> modelTypes = new List<Type>();
            modelTypes.Add(typeof(SafetyApplicationLanguageDomainModel));
            IEnumerable<Type> extensionModels = this.GetExtensionDomainModels();
            if (extensionModels != null)
            {
                // Extension models are appended after the core model, so the core model is always
                // the first entry in the list.
                if (extensionModels.Count() > 0)
                {
                    modelTypes.AddRange(extensionModels);
                }
            }
            return modelTypes;
        }
        /// <summary>
        /// Gets the Domain Models that extend SafetyApplicationLanguageDomainModel.
        /// </summary>
        protected virtual IEnumerable<Type> GetExtensionDomainModels()
        {
            if (this.ExtensionLocator == null)
            {
                return null;
            }
            return this.ExtensionLocator.GetExtendingDomainModels(typeof(SafetyApplicationLanguageDomainModel));
        }
        #endregion

        #region Serialization support

        /// <summary>
        /// Loads the document
        /// </summary>
        /// <param name="fileName">File name of document</param>
        /// <param name="isReload">Is this document being reloaded?</param>
        protected override void Load(string fileName, bool isReload)
        {
            SerializationResult serializationResult = new SerializationResult();
            SafetyApplication newRoot = null;
            ISchemaResolver schemaResolver = new ModelingSchemaResolver(this.ServiceProvider);
            // The old root is cleared and diagram rules enabled before deserializing, so a reload
            // starts from an empty root and diagram fix-up rules fire while shapes are read.
            this.SetRootElement(null);
            SafetyApplicationLanguageDomainModel.EnableDiagramRules(this.Store);
            // The diagram file sits beside the model with the extension appended, e.g. "App.sal"
            // becomes "App.sal.diagram".
            string projectPath = fileName + DiagramExtension;
            newRoot = SafetyApplicationLanguageSerializationHelper.Instance.LoadModelAndDiagram(serializationResult, this.GetModelPartition(), fileName, this.GetDiagramPartition(), projectPath, schemaResolver, this.ValidationController, this.SerializerLocator);

            // Refresh is suspended so a file with many messages updates the Error List once rather
            // than per item; resume is in finally so a throwing item cannot leave it suspended.
            this.SuspendErrorListRefresh();
            try
            {
                foreach (SerializationMessage message in serializationResult)
                {
                    this.AddErrorListItem(new SerializationErrorListItem(this.ServiceProvider, message));
                }
            }
            finally
            {
                this.ResumeErrorListRefresh();
            }

            // Don't set the document data if we could not open it
            if (serializationResult.Failed)
            {
                // Messages are reported before this throw, so the user still sees why opening
                // failed.
                throw new InvalidOperationException(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("CannotOpenDocument"));
            }
            // Do any other initialization that could throw exceptions before setting the document
            // data / new root. This causes less harm at design time, and makes debugging easier.
            this.SetRootElement(newRoot);

            // Pass along any encoding we used on the load back to the
            // SafetyApplicationLanguageDocStore, so that we can use that encoding again when we save
            if (serializationResult.Encoding != null)
            {
                this.ModelingDocStore.SetEncoding(serializationResult.Encoding);
                // Remembering the load encoding flags the doc data, so SetDocDataDirty(0) clears
                // that flag and a freshly opened file is not shown as modified.
                ErrorHandler.ThrowOnFailure(this.SetDocDataDirty(0));
            }

            // Attempt to lock the diagram document, if necessary
            if (this.Hierarchy != null && File.Exists(projectPath) && this.diagramDocumentLockHolder == null)
            {
                uint diagramItemid = SubordinateFileHelper.GetChildProjectItemId(this.Hierarchy, this.ItemId, DiagramExtension);
                // A diagram file on disk that is not a child item of the model in the project is
                // not locked, and loading continues.
                if (diagramItemid != VSConstants.VSITEMID_NIL)
                {
                    this.diagramDocumentLockHolder = SubordinateFileHelper.LockSubordinateDocument(this.ServiceProvider, this, projectPath, diagramItemid);

                    // If there is no diagramDocumentLockHolder, rather than continue in a state where the user may lose data, just give up
                    if (this.diagramDocumentLockHolder == null)
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("CannotCloseExistingDiagramDocument"), projectPath));
                    }
                }
            }

        }

        /// <summary>
        /// Save descendents can override OnDocumentLoaded to do any additional chores at document load time.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDocumentLoaded(EventArgs e)
        {
            base.OnDocumentLoaded(e);
            this.OnDocumentLoaded();
        }

        /// <summary>
        /// Save descendents can override OnDocumentReloaded to do any additional chores at document reload time.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDocumentReloaded(EventArgs e)
        {
            base.OnDocumentReloaded(e);
            this.OnDocumentLoaded();
        }

        /// <summary>
        /// Performs the onLoad validation.
        /// </summary>
        protected virtual void OnDocumentLoaded()
        {
            this.ValidationController.Validate(this.GetAllElementsForValidation(), ValidationCategories.Open);
        }

        /// <summary>
        /// Validates the document
        /// </summary>
        /// <param name="allowUserInterface">true if this Save operation is allowed to post UI to the user (message boxes, dialogs, etc.)</param>
        /// <returns>true if the document model is valid</returns>
        protected override bool CanSave(bool allowUserInterface)
        {
            // Without UI a throwaway controller is used, so silent saves neither post to nor clear
            // the shared Error List.
            VsValidationController controller = allowUserInterface ? this.ValidationController : this.CreateValidationController();
            if (controller == null)
            {
                return true;
            }
            // result is true only when Load validation fails with errors, meaning the saved file
            // could not be opened again.
            bool result = !controller.Validate(this.GetAllElementsForValidation(), ValidationCategories.Load) && controller.ErrorMessages.Count != 0;
            if (allowUserInterface)
            {
                controller.Validate(this.GetAllElementsForValidation(), ValidationCategories.Save);
                if (controller.ErrorMessages.Count != 0)
                {
                    // Errors found by Save validation let the user choose; the default button is
                    // No, so pressing Enter cancels the save.
                    string messageFormat = result ? "UnloadableSaveValidationFailed" : "SaveValidationFailed";
                    return PackageUtility.ShowMessageBox(this.ServiceProvider,
                        SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString(messageFormat),
                        OLEMSGBUTTON.OLEMSGBUTTON_YESNO,
                        OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_SECOND,
                        OLEMSGICON.OLEMSGICON_QUERY) == DialogResult.Yes;
                }
            }
            // Without UI, or when Save validation finds no errors, saving is blocked only by
            // Load-category errors.
            return !result;
        }

        /// <summary>
        /// Saves the document
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDocumentSaved(EventArgs e)
        {
            base.OnDocumentSaved(e);
            DocumentSavedEventArgs args = e as DocumentSavedEventArgs;
            if (args != null && this.ServiceProvider != null)
            {
                this.NotifySubordinateDocumentSaved(args.OldFileName, args.NewFileName);
            }
        }

        protected virtual void NotifySubordinateDocumentSaved(string oldFileName, string newFileName)
        {
            // Only a save under the same name notifies the table; on rename this code does
            // nothing.
            if (this.ServiceProvider != null && StringComparer.OrdinalIgnoreCase.Compare(oldFileName, newFileName) == 0)
            {
                // Update the extension's DocData so that it will save itself on moniker change.
                IVsRunningDocumentTable runningDocumentTable = (IVsRunningDocumentTable)this.ServiceProvider.GetService(typeof(SVsRunningDocumentTable));
                // Tells the running document table the diagram was saved along with the model, so
                // its dirty state is cleared.
                if (runningDocumentTable != null && this.diagramDocumentLockHolder != null && this.diagramDocumentLockHolder.SubordinateDocData != null)
                {
                    ErrorHandler.ThrowOnFailure(runningDocumentTable.NotifyOnAfterSave(this.diagramDocumentLockHolder.SubordinateDocData.Cookie));
                }
            }
        }

        /// <summary>
        /// Serializes the document
        /// </summary>
        /// <param name="fileName">Name of file to save</param>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        protected override void Save(string fileName)
        {
            SerializationResult serializationResult = new SerializationResult();
            SafetyApplication model = (SafetyApplication)this.RootElement;
            // File names are compared ignoring case, so saving under a name that differs only in
            // case is not treated as a rename.
            bool renamed = StringComparer.OrdinalIgnoreCase.Compare(fileName, this.FileName) != 0;
            IList<PresentationElement> pels = PresentationViewsSubject.GetPresentation(this.RootElement);
            // On a rename with a locked diagram only the model is written here; the diagram
            // document follows through SaveSubordinateFile.
            if(pels.Count > 0 && (!renamed || this.diagramDocumentLockHolder == null))
            {
                SafetyApplicationLanguageDiagram diagram = pels[0] as SafetyApplicationLanguageDiagram;

                if(diagram != null)
                {
                    string diagramFile = fileName + DiagramExtension;
                    // Save the document
                    try
                    {
                        // File-change notifications for the diagram are suspended while it is
                        // written, so the IDE does not report our own write as an external change;
                        // resume is in finally.
                        SuspendFileChangeNotification(diagramFile);
                        SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(serializationResult, model, fileName, diagram, diagramFile, this.Encoding, false);
                    }
                    finally
                    {
                        ResumeFileChangeNotification(diagramFile);
                    }
                }
            }
            else
            {
                // This branch also runs when the root has no presentation, so a model without a
                // diagram still saves.
                SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(serializationResult, model, fileName, this.Encoding, false);
            }

            this.SuspendErrorListRefresh();
            try
            {
                foreach (SerializationMessage message in serializationResult)
                {
                    this.AddErrorListItem(new SerializationErrorListItem(this.ServiceProvider, message));
                }
            }
            finally
            {
                this.ResumeErrorListRefresh();
            }

            if (serializationResult.Failed)
            {
                throw new InvalidOperationException(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("CannotSaveDocument"));
            }
        }

        /// <summary>
        /// Marks the document data dirty and marks to auto-save the first file in the Xml file container
        /// </summary>
        public override void MarkDocumentChangedForBackup()
        {
            base.MarkDocumentChangedForBackup();
            if (this.diagramDocumentLockHolder != null && this.diagramDocumentLockHolder.SubordinateDocData != null)
            {
                this.diagramDocumentLockHolder.SubordinateDocData.MarkDocumentChangedForBackup();
            }
        }

        /// <summary>
        /// Save extended document, overrided to save SafetyApplicationLanguage documents
        /// </summary>
        /// <param name="subordinateDocument">Subordinate DocData doc, which needs to be saved</param>
        /// <param name="fileName">File name</param>
        protected override void SaveSubordinateFile(DocData subordinateDocument, string fileName)
        {
            SerializationResult serializationResult = new SerializationResult();
            IList<PresentationElement> pels = PresentationViewsSubject.GetPresentation(this.RootElement);
            if(pels.Count > 0)
            {
                SafetyApplicationLanguageDiagram diagram = pels[0] as SafetyApplicationLanguageDiagram;

                if(diagram != null)
                {
                    // Save the document
                    try
                    {
                        SuspendFileChangeNotification(fileName);
                        SafetyApplicationLanguageSerializationHelper.Instance.SaveDiagram(serializationResult, diagram, fileName, this.Encoding, false);
                    }
                    finally
                    {
                        ResumeFileChangeNotification(fileName);
                    }
                }
            }

            this.SuspendErrorListRefresh();
            try
            {
                foreach (SerializationMessage message in serializationResult)
                {
                    this.AddErrorListItem(new SerializationErrorListItem(this.ServiceProvider, message));
                }
            }
            finally
            {
                this.ResumeErrorListRefresh();
            }

            if (!serializationResult.Failed)
            {
                // The subordinate's old name is compared with the target, so the table is notified
                // only when the diagram is saved in place.
                this.NotifySubordinateDocumentSaved(subordinateDocument.FileName, fileName);
            }
            else
            {
                throw new InvalidOperationException(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("CannotSaveDocument"));
            }
        }
        /// <summary>
        /// The file extension used for creating the diagram file
        /// </summary>
        protected virtual string DiagramExtension
        {
            // Load, Save and the subordinate lock all build the diagram path from this suffix, so
            // overriding it changes all of them together.
            get { return ".diagram"; }
        }
        /// <summary>
        /// Returns the serialized domain model.
        /// </summary>
        protected override string SerializedModel
        {
            get
            {
                SafetyApplication model = this.RootElement as SafetyApplication;
                // With no root, or a root of another type, an empty string is returned rather than
                // null.
                string serializedModel = string.Empty;
                if (model != null)
                {
                    serializedModel = SafetyApplicationLanguageSerializationHelper.Instance.GetSerializedModelString(model, this.Encoding);
                }

                return serializedModel;
            }
        }
        /// <summary>
        /// Return the partition in which the model should reside. Defaults to the store's default partition.
        /// </summary>
        internal protected virtual Partition GetModelPartition()
        {
            if (this.Store != null)
            {
                return this.Store.DefaultPartition;
            }
            return null;
        }

        /// <summary>
        /// Return the partition in which the diagram should reside. Defaults to a separate partition 
        /// in the same store as the model.
        /// </summary>
        internal protected virtual Partition GetDiagramPartition()
        {
            Partition diagramPartition = null;
            if (Store != null)
            {
                // The partition is created once and found again by its id on later calls; if the
                // id no longer resolves in the store, a new partition replaces it.
                if (this.diagramPartitionId == Guid.Empty ||
                    !this.Store.Partitions.TryGetValue(this.diagramPartitionId, out diagramPartition))
                {
                    diagramPartition = new Partition(this.Store);
                    this.diagramPartitionId = diagramPartition.Id;
                }
            }
            return diagramPartition;
        }
        #endregion //Serialization support
    }
}
