/*
 * Keeps one flat, observable list of variables in step with several variable containers, and hosts
 * the control that shows it in a tool window. A synchronizer owns that shared list and creates one
 * connector per container. When a connector is connected, it copies the container's current
 * variables into the list. It then listens for later changes, using model-store events for one
 * container kind and collection-change notifications for the other. Disconnecting stops the
 * listening and then removes that container's variables again. A template selector chooses the
 * scope cell layout by walking up the visual tree to the owning collection control and reading its
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Modeling.Shell;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.ComponentModel.Design;
using System.IO;
using Microsoft.VisualStudio.Modeling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using System.Collections.ObjectModel;
using EnvDTE;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// This class extracts the item template to be used by the CellTemplateSelector depending
    /// on the Mode property of the VariableCollectionControl
    /// </summary>
    public class ScopeCellTemplateSelector: DataTemplateSelector
    {
        /// <summary>
        /// DataTemplate to be used for normal Mode of the app
        /// </summary>
        public DataTemplate NormalModeScopeDataTemplate { get; set; }

        /// <summary>
        /// DataTemplate to be used for UserFbDefinition Mode of the app
        /// </summary>
        public DataTemplate UserFbDefinitionModeScopeDataTemplate { get; set; }

        /// <summary>
        /// selector method
        /// </summary>
        /// <param name="item">item on which this control is going to be used for</param>
        /// <param name="container">this indicates to what kind of control this selector is attached to</param>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The container is the element being templated, so the owning control is found by
            // walking up from it; outside such a control the result is null and normal-mode
            // selection applies.
            VariableCollectionControl modelingDocViewControl = this.GetSelfOrAncestor<VariableCollectionControl>(container);
            if (modelingDocViewControl != null)
            {
                // In UserFbDefinition mode this template is returned even when it was never set,
                // so a null result is possible here.
                if(VariableCollectionControlMode.UserFbDefinition == modelingDocViewControl.Mode)
                {
                    return this.UserFbDefinitionModeScopeDataTemplate;
                }
            }
            // In any other mode, and when no owning control is found, the normal template wins if
            // it is set; only otherwise does the base selector decide.
            if (this.NormalModeScopeDataTemplate != null)
            {
                return this.NormalModeScopeDataTemplate;
            }
            return base.SelectTemplate(item, container);
        }

        /// <summary>
        /// helper method
        /// </summary>
        private T GetSelfOrAncestor<T>(DependencyObject child) where T: DependencyObject
        {
            // A null child ends the recursion, which happens once the walk passes the root of the
            // visual tree.
            if (child == null)
            {
                return null;
            }
            T typedChild = child as T;
            if (typedChild != null)
            {
                return typedChild;
            }
            // The walk follows only the visual parent, so an ancestor reachable only through the
            // logical tree is not found.
            DependencyObject parent = VisualTreeHelper.GetParent(child);
            return GetSelfOrAncestor<T>(parent);
        }

    }


    /// <summary>
    /// This class collects and synchronizes all necessary IVariableContainer instances. Its main purpose
    /// is to provide a collection of IVariables (VariableCollection) which can be used in different
    /// scenarios:
    /// - in the variable mapping tool window
    /// - to provide a variable list in VariableListPropertyEditor where SafetyApp, SafetyGVL and IoGVL
    ///   variables are used
    /// </summary>
    internal class VariableCollectionSynchronizer : System.IDisposable
    {
        /// <summary>
        /// Collects the registered containers
        /// </summary>
        protected List<VariableContainerConnector> mVariableContainerConnectors;

        /// <summary>
        /// Holds the collection of all variabales collected from all observed containers.
        /// </summary>
        private ObservableCollection<IVariable> mVariableCollection;


        /// <summary>
        /// Holds the collection of all variabales collected from all observed containers.
        /// </summary>
        public ObservableCollection<IVariable> VariableCollection
        {
            get
            {
                return mVariableCollection;
            }
        }

        /// <summary>
        /// Holds the collection of observed variable containers
        /// </summary>
        private ObservableCollection<IVariableContainer> mVariableContainers;

        /// <summary>
        /// Holds the collection of observed variable containers
        /// </summary>
        public ObservableCollection<IVariableContainer> VariableContainers
        {
            get
            {
                return mVariableContainers;
            }
        }

        #region constructors

        /// <summary>
        /// Creates an instance
        /// </summary>
        public VariableCollectionSynchronizer()
        {
            // The connector list and the container list grow and shrink together in Add and
            // Remove, so index i in one need not match index i in the other, but both hold the
            // same containers.
            mVariableContainerConnectors = new List<VariableContainerConnector>();
            mVariableCollection = new ObservableCollection<IVariable>();
            mVariableContainers = new ObservableCollection<IVariableContainer>();
        }
        #endregion

        #region methods

        /// <summary>
        /// Adds a container to the collection of variable containers to observer
        /// </summary>
        /// <param name="variableContainer"></param>
        public void Add(IVariableContainer variableContainer)
        {
            if (variableContainer == null)
            {
                throw new ArgumentNullException("variableContainer");
            }

            // Adding a container that is already observed does nothing, so repeated Add or
            // AddRange calls are harmless.
            if (!mVariableContainers.Contains(variableContainer))
            {
                // Create throws NotImplementedException for container types it has no connector
                // for, so Add fails before either list changes.
                VariableContainerConnector connector = VariableContainerConnector.Create(variableContainer);
                if (connector == null)
                {
                    throw new Exception();
                }

                // Connecting first means a failing Connect throws before the connector and
                // container are recorded, leaving the synchronizer unchanged.
                connector.Connect(mVariableCollection);
                mVariableContainerConnectors.Add(connector);
                mVariableContainers.Add(variableContainer);
            }
        }

        /// <summary>
        /// Each element goes through Add, so a null element throws ArgumentNullException part way
        /// through, and the containers before it stay added.
        /// </summary>
        public void AddRange(IEnumerable<IVariableContainer> variableContainers)
        {
            foreach (IVariableContainer variableContainer in variableContainers)
            {
                Add(variableContainer);
            }
        }

        /// <summary>
        /// Removes a container from the collection of observed variable containers
        /// </summary>
        /// <param name="variableContainer"></param>
        public bool Remove(IVariableContainer variableContainer)
        {
            if (variableContainer == null)
            {
                return false;
            }

            // Unknown and null containers return false rather than throwing, unlike Add.
            if (mVariableContainers.Contains(variableContainer))
            {
                // Disconnecting removes the container's variables from the shared collection
                // before the container leaves the observed list.
                var variableContainerConnector = mVariableContainerConnectors.FirstOrDefault(c => c.ObservingContainer == variableContainer);
                if (variableContainerConnector != null)
                {
                    variableContainerConnector.Disconnect();
                }
                // If no connector was found, removing null from the list simply returns false.
                mVariableContainerConnectors.Remove(variableContainerConnector);
                mVariableContainers.Remove(variableContainer);

                return true;
            }
            return false;
        }

        public void Clear()
        {
            // The loop runs backwards because Remove deletes from mVariableContainers while it is
            // being walked.
            for (int idx = mVariableContainers.Count - 1; idx >= 0; idx--)
            {
                IVariableContainer variableContainer = mVariableContainers[idx];
                Remove(variableContainer);
            }
        }

        /// <summary>
        /// Only the disposing path clears the containers, which disconnects every connector and
        /// empties the variables they contributed; the flag makes repeated calls no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!mIsDisposed)
            {
                if (disposing)
                {
                    Clear();
                }

                mIsDisposed = true;
            }
        }

        #endregion

        #region IDisposable

        bool mIsDisposed;

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }


    /// <summary>
    /// Defines a connector which synchronizes the IVariableContainers.Variables with a observable
    /// collection.
    /// </summary>
    internal abstract class VariableContainerConnector
    {
        #region properties

        /// <summary>
        /// True only between a Connect that completed fully and the next Disconnect.
        /// </summary>
        public bool IsConnected { get; protected set; }

        public IVariableContainer ObservingContainer { get; protected set; }

        /// <summary>
        /// The shared collection that this connector writes into; it is null whenever the connector
        /// is not connected.
        /// </summary>
        public ObservableCollection<IVariable> VariableCollection { get; protected set; }

        #endregion

        #region constructors

        protected VariableContainerConnector( IVariableContainer variableContainerToObserve)
        {
            if (variableContainerToObserve == null)
            {
                throw new ArgumentNullException("variableContainerToObserve");
            }

            this.ObservingContainer = variableContainerToObserve;
            this.IsConnected = false;
        }

        #endregion

        #region methods

        /// <summary>
        /// Reconnect only works while connected: it keeps the current collection, disconnects, and
        /// connects again, which re-adds the container's present variables and re-subscribes.
        /// </summary>
        public void Reconnect()
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException();
            }
            // The collection is read before Disconnect because Disconnect sets VariableCollection
            // to null.
            ObservableCollection<IVariable> variableCollection = VariableCollection;
            Disconnect();
            Connect(variableCollection);
        }

        public void Connect(ObservableCollection<IVariable> variableCollectionToSynchronize)
        {
            if (variableCollectionToSynchronize == null)
            {
                throw new ArgumentNullException("variableCollectionToSynchronize");
            }

            // A connector feeds a single collection at a time, so a second Connect without a
            // Disconnect in between throws.
            if (IsConnected)
            {
                throw new InvalidOperationException("Is already connected");
            }

            try
            {
                // The collection is assigned before OnConnecting so that subclass checks and
                // handlers can see it.
                this.VariableCollection = variableCollectionToSynchronize;
                OnConnecting();

                // The set mirrors the shared collection, so a variable already contributed by
                // another container is not added twice. For example, if the collection holds A and
                // the container holds A and B, only B is added.
                HashSet<IVariable> variableSet = new HashSet<IVariable>(VariableCollection);
                foreach (IVariable variable in ObservingContainer.Variables)
                {
                    if (!variableSet.Contains(variable))
                    {
                        VariableCollection.Add(variable);
                        variableSet.Add(variable);
                    }
                }

                // Subscriptions happen only after the initial copy, so change notifications never
                // race with it.
                OnConnected();

                // IsConnected is set last, so any exception above leaves it false.
                IsConnected = true;
            }
            catch (Exception ex)
            {
                // The rollback tries to undo whatever was added or subscribed, and any failure
                // during it is swallowed so that the original exception is the one rethrown.
                try
                {
                    Disconnect();
                }
                catch { }

                throw ex;
            }
        }

        /// <summary>
        /// Disconnect has no IsConnected guard. When VariableCollection is null, building the set
        /// throws, which is the case the rollback in Connect swallows.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                // Subscriptions are dropped first, so no handler can add a variable back while
                // removal runs.
                OnDisconnecting();

                HashSet<IVariable> variableSet = new HashSet<IVariable>(VariableCollection);
                foreach (IVariable variable in ObservingContainer.Variables)
                {
                    // Every occurrence of the variable is removed, whichever connector added it. A
                    // variable shared with another container therefore leaves the collection as
                    // well.
                    while (VariableCollection.Remove(variable))
                    {
                        // remove all variables
                    }
                    variableSet.Remove(variable);
                }
                this.VariableCollection = null;

                OnDisconnected();

                IsConnected = false;
        }
            catch (Exception ex)
            {
                throw ex;
            }

            IsConnected = false;
        }

        /// <summary>
        /// The connector type is chosen by the runtime type of the container; any other type throws
        /// with its type name.
        /// </summary>
        public static VariableContainerConnector Create(IVariableContainer variableContainerToObserve)
        {
            if (variableContainerToObserve is SafetyApplication)
            {
                return new SafetyApplicationVariableContainerConnector(variableContainerToObserve as SafetyApplication);
            }
            else if (variableContainerToObserve is Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariableList)
            {
                return new GlobalVariableContainerConnector(variableContainerToObserve as Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariableList);
            }

            throw new NotImplementedException(
                String.Format("Creating a VariableContainerConnector on basis of '{0}' is not implemented yet.", variableContainerToObserve.GetType().Name));
        }

        /// <summary>
        /// These four hooks run in the order Connecting, Connected when connecting, and
        /// Disconnecting, Disconnected when disconnecting. Each hook is empty by default.
        /// </summary>
        protected virtual void OnConnecting()
        { }

        protected virtual void OnConnected()
        { }

        protected virtual void OnDisconnecting()
        { }

        protected virtual void OnDisconnected()
        { }

        #endregion
    }

    internal class SafetyApplicationVariableContainerConnector : VariableContainerConnector
    {
        #region members

        /// <summary>
        /// The same object as ObservingContainer, kept with its concrete type so the model store
        /// can be reached.
        /// </summary>
        protected SafetyApplication mSafetyApplication;

        #endregion

        #region constructors

        public SafetyApplicationVariableContainerConnector(SafetyApplication variableContainerToObserve) : base(variableContainerToObserve)
        {
            this.mSafetyApplication = variableContainerToObserve as SafetyApplication;
        }
        #endregion

        #region overrides

        /// <summary>
        /// The checks run before any variable is copied, so a missing or disposed store makes
        /// Connect fail with nothing added and nothing subscribed.
        /// </summary>
        protected override void OnConnecting()
        {
            // be paranoid and do checks
            if (this.mSafetyApplication == null)
            {
                throw new InvalidOperationException("Invalid SafetyApplication object");
            }
            if (this.mSafetyApplication.Store == null)
            {
                throw new InvalidOperationException("Invalid SafetyApplication.Store object");
            }

            if (mSafetyApplication.Store.Disposed)
            {
                throw new InvalidOperationException("SafetyApplication.Store is disposed");
            }

            if (this.mSafetyApplication.Store.EventManagerDirectory == null)
            {
                throw new InvalidOperationException("Invalid SafetyApplication.Store.EventManagerDirectory object");
            }
            // Connect has already assigned and null-checked the collection, so this check fails
            // only if the hook is reached some other way.
            if (this.VariableCollection == null)
            {
                throw new InvalidOperationException("Collection to synchronize is not set");
            }

            base.OnConnecting();
        }

        /// <summary>
        /// Only added and deleted events of the Variable domain class are watched, so other model
        /// elements in the store do not reach the handlers.
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();

            var store = mSafetyApplication.Store;

            var variableClassInfo = store.DomainDataDirectory.FindDomainClass(Variable.DomainClassId);
            store.EventManagerDirectory.ElementAdded.Add(variableClassInfo, new EventHandler<ElementAddedEventArgs>(VariableAddedHandler));
            store.EventManagerDirectory.ElementDeleted.Add(variableClassInfo, new EventHandler<ElementDeletedEventArgs>(VariableRemovedHandler));
        }

        /// <summary>
        /// A new delegate for the same method and target compares equal to the one registered,
        /// which is what lets these calls match the subscriptions made in OnConnected.
        /// </summary>
        protected override void OnDisconnecting()
        {
            var store = mSafetyApplication.Store;

            var variableClassInfo = store.DomainDataDirectory.FindDomainClass(Variable.DomainClassId);
            store.EventManagerDirectory.ElementAdded.Remove(variableClassInfo, new EventHandler<ElementAddedEventArgs>(VariableAddedHandler));
            store.EventManagerDirectory.ElementDeleted.Remove(variableClassInfo, new EventHandler<ElementDeletedEventArgs>(VariableRemovedHandler));

            base.OnDisconnecting();
        }
        #endregion

        #region eventhandler
        /// <summary>
        /// The Contains check keeps a variable that is already listed from being added a second
        /// time.
        /// </summary>
        private void VariableAddedHandler(object sender, ElementAddedEventArgs e)
        {
            var variable = e.ModelElement as Variable;
            if (variable != null && !VariableCollection.Contains(variable))
            {
                VariableCollection.Add(variable);
            }
        }

        /// <summary>
        /// Remove takes out only the first occurrence, unlike the removal loops used elsewhere.
        /// </summary>
        private void VariableRemovedHandler(object sender, ElementDeletedEventArgs e)
        {
            var variable = e.ModelElement as Variable;
            if (variable != null && VariableCollection.Contains(variable))
            {
                VariableCollection.Remove(variable);
            }
        }
        #endregion
    }

    internal class GlobalVariableContainerConnector : VariableContainerConnector
    {
        #region members

        protected Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariableList mGlobalVariableList;

        /// <summary>
        /// A snapshot of the list's variables as of the last notification. It lets a Reset
        /// notification, which carries no old items, still remove what was previously contributed.
        /// </summary>
        protected List<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable> mAddedGlobalVariables;

        #endregion

        #region constructors

        public GlobalVariableContainerConnector(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariableList variableContainerToObserve)
            : base(variableContainerToObserve)
        {
            mGlobalVariableList = variableContainerToObserve;
            mAddedGlobalVariables = new List<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable>();
        }
        #endregion

        #region overrides

        /// <summary>
        /// The snapshot is taken after subscribing, so it matches the list as it stands when
        /// notifications begin.
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();

            mGlobalVariableList.CollectionChanged += GlobalVariableList_CollectionChanged;
            mAddedGlobalVariables = mGlobalVariableList.ToList();
        }

        /// <summary>
        /// Unsubscribing and clearing the snapshot happen before the base class removes the
        /// container's variables.
        /// </summary>
        protected override void OnDisconnecting()
        {
            mGlobalVariableList.CollectionChanged -= GlobalVariableList_CollectionChanged;
            mAddedGlobalVariables.Clear();

            base.OnDisconnecting();
        }
        #endregion

        #region eventhandler

        /// <summary>
        /// Old items are removed first and new items are added second, using a set copied from the
        /// shared collection to keep both passes fast.
        /// </summary>
        private void GlobalVariableList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            HashSet<IVariable> variableSet = new HashSet<IVariable>(VariableCollection);
            IEnumerable<IVariable> oldValues = null;
            IEnumerable<IVariable> newValues = null;

            // On Reset the old items are the snapshot and the new items are the list's current
            // variables. For example, a list that held A and B and now holds B and C removes A and
            // B, then adds B and C, so the net effect is that A goes and C comes.
            if (System.Collections.Specialized.NotifyCollectionChangedAction.Reset == e.Action)
            {
                oldValues = mAddedGlobalVariables;
                newValues = (sender as Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariableList)?.Variables;
            }
            else
            {
                // For Add, Remove and Replace the event's own item lists are used. A Move carries
                // the same items in both lists, so they are removed and then re-added at the end
                // of the shared collection.
                oldValues = e.OldItems?.OfType<IVariable>();
                newValues = e.NewItems?.OfType<IVariable>();
            }

            // The set check skips old items that are not in the shared collection; when one is
            // present, every occurrence of it is removed.
            if (oldValues != null)
            {
                foreach (IVariable variable in oldValues)
                {
                    if (variableSet.Contains(variable))
                    {
                        while (VariableCollection.Remove(variable))
                        {
                            // remove all variables
                        }
                        variableSet.Remove(variable);
                    }
                }
            }

            if (newValues != null)
            {
                foreach (IVariable variable in newValues)
                {
                    if (!variableSet.Contains(variable))
                    {
                        VariableCollection.Add(variable);
                        variableSet.Add(variable);
                    }
                }
            }

            // The snapshot is refreshed after every notification so that the next Reset removes
            // the right variables.
            mAddedGlobalVariables = mGlobalVariableList.ToList();
        }

        #endregion
    }

    [Guid("a670dbcb-6561-4900-87fd-1d347f47d8ab")]
    public class VariableMappingToolWindow : ToolWindow
    {
        #region members

        /// <summary>
        /// Created in the constructor and set to null on dispose.
        /// </summary>
        VariableMappingControl mControl;

        #endregion

        #region properties

        internal VariableMappingControl VariableMappingControl
        {
            get
            {
                return mControl;   
            }
        }

        public override string WindowTitle
        {
            get { return "Variable Mapping"; }
        }

        protected override int BitmapResource
        {
            get { return 104; }
        }

        protected override int BitmapIndex
        {
            get { return 0; }
        }
        #endregion

        #region constructors

        /// <summary>
        /// Command handlers are registered only when the host provides a menu command service;
        /// otherwise the control still becomes the window content, without commands.
        /// </summary>
        public VariableMappingToolWindow(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
            this.mControl = new VariableMappingControl();
            IMenuCommandService menuCommandService = GetService(typeof(IMenuCommandService)) as IMenuCommandService;
            if (menuCommandService != null)
            {
                mControl.AddCommandHandlers(menuCommandService);
            }
            Content = mControl;
        }
        #endregion

        #region methods

        /// <summary>
        /// The control is given the new view's document data, or null when there is no new view or
        /// its data is another type, so it never keeps showing a document that is no longer active.
        /// </summary>
        protected override void OnDocumentWindowChanged(ModelingDocView oldView, ModelingDocView newView)
        {
            base.OnDocumentWindowChanged(oldView, newView);
            SafetyApplicationLanguageDocData docData = newView?.DocData as SafetyApplicationLanguageDocData;
            mControl.SetModelingDocData(docData);
        }

        /// <summary>
        /// The control is detached from its document data before it is disposed. The finally block
        /// makes sure the base window is disposed even if that step throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && mControl != null)
                {
                    this.mControl.SetModelingDocData(null);
                    if (mControl is IDisposable)
                    {
                        (mControl as IDisposable).Dispose();
                    }
                    mControl = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// A null array is ignored.
        /// </summary>
        public void NavigateTo(params ModelElement[] modelElements)
        {
            if (modelElements != null)
            {
                // The cast sends the call to the enumerable overload. Passing the array unchanged
                // would pick this params overload again and recurse.
                NavigateTo(modelElements as IEnumerable<ModelElement>);
            }
        }

        /// <summary>
        /// The elements are handed to the control unchanged; a null sequence is ignored.
        /// </summary>
        public void NavigateTo(IEnumerable<ModelElement> modelElements)
        {
            if (modelElements != null)
            {
                mControl.NavigateTo(modelElements);
            }
        }
        #endregion
    }
}
