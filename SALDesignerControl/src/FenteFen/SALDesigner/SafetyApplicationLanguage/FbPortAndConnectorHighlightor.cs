/*
 * Highlights the function block ports connected to the one port selected on a safety application's
 * diagram by setting their HighlightPort flag, and clears the flag everywhere else. Attach
 * subscribes to store add and delete events for wired links, variable usage links, local reference
 * links and port-to-global-variable reference links, and Detach removes those subscriptions again.
 * Each event builds a TransactionInfo, and UpdateHighlights recomputes only when that info differs
 * from the last one, so a run of events with the same transaction id and modifier triggers one
 * recompute, on the first of them. The recompute first clears every port, then gathers ports
 * through wired links, manual local references, shared variable usages and global variable
 * references, and marks them only if more than the selected port was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Responsible to calculate which FbPorts must be highlighted to visualize the following
    /// cross dependencies:
    /// 1. Manual local source/target references
    /// 2. Variable/constant/state/FbInstance usages
    /// 3. Global variable lists
    /// 4. Graphical connections
    /// </summary>
    public class FbPortAndConnectorHighlightor
    {
        /// <summary>
        /// Gets the attached safety application.
        /// If no safety application is attached by Attach() the <see cref="IsAttached"/>
        /// returns false and this member is null.
        /// </summary>
        public SafetyApplication AttachedSafetyApplication { get; private set; }

        /// <summary>
        /// Returns true if an SafetyApplication is attached by the <see cref="AttachedSafetyApplication"/>
        /// member, otherwise false.
        /// </summary>
        public bool IsAttached { get { return AttachedSafetyApplication != null; } }

        /// <summary>
        /// Indicates which call of the highlight method provoked the last action.
        /// If this property is set to Disable all FBPort highlight properties has been set to false
        /// regardless how often Highlight actions for the safety application have been called since that.
        /// </summary>
        private HighlightRunAction mLastHighlightRunAction;

        /// <summary>
        /// The transaction info which provoked the last highlight update action.
        /// </summary>
        private TransactionInfo mLastTransactionInfo;


        /// <summary>
        /// Initializes a new instance of the <see cref="FbPortAndConnectorHighlightor"/> class.
        /// </summary>
        public FbPortAndConnectorHighlightor()
        {
            // The initial state equals the state Detach restores, so a new highlightor and a
            // detached one behave the same on their first update.
            mLastTransactionInfo = TransactionInfo.Empty;
            // Unknown differs from Disable, so if the application's callback first answers false,
            // UpdateHighlightsImpl still clears all ports once.
            mLastHighlightRunAction = HighlightRunAction.Unknown;
        }
        #region method Highlight

        /// <summary>
        /// Attaches the specified safety application to the highlightor.
        /// The <see cref="AttachedSafetyApplication"/> is set after the attaching is completed.
        /// </summary>
        /// <param name="safetyApplication">The safety application.</param>
        public void Attach(SafetyApplication safetyApplication)
        {
            // A null application is rejected here; use Detach to drop the current application.
            if (safetyApplication == null)
            {
                throw new ArgumentNullException("safetyApplication");
            }

            // Attaching the application that is already attached does nothing, so its store
            // handlers are never registered twice.
            if (safetyApplication != this.AttachedSafetyApplication)
            {
                // detach old
                this.Detach();

                // Handlers are registered on the new store before the property is set;
                // GetTransactionInfo returns Empty while IsAttached is false, so an event raised
                // in between still recomputes.
                SubscribeToImsEvents(safetyApplication);
                this.AttachedSafetyApplication = safetyApplication;
            }
        }

        /// <summary>
        /// Detaches the currently attatched safety application from the highlightor.
        /// After the detaching the <see cref="AttachedSafetyApplication"/> is null.
        /// </summary>
        public void Detach()
        {
            // Calling Detach with nothing attached does nothing.
            if (IsAttached)
            {
                // The cached transaction and last run action are reset so the next attached
                // application does not inherit a skip decision or a Disable state from this one.
                mLastTransactionInfo = TransactionInfo.Empty;
                mLastHighlightRunAction = HighlightRunAction.Unknown;

                //Unsubscribe events
                UnsubscribeFromImsEvents(this.AttachedSafetyApplication);

                //null the attached safety application
                this.AttachedSafetyApplication = null;
            }
        }

        /// <summary>
        /// If any safety application is attached this method updates all highlightings of the attached safety application.
        /// </summary>
        public void UpdateHighlights()
        {
            // Empty always passes the IsEmpty test in the overload, so a manual call always
            // recomputes, even right after an event-driven run.
            UpdateHighlights(TransactionInfo.Empty);
        }

        /// <summary>
        /// If any safety application is attached this method updates all highlightings of the attached safety application.
        /// </summary>
        /// <remarks>
        /// Call the <see cref="UpdateHighlights()"/> method instead of this method if you want to update the highlight
        /// states manually.
        /// </remarks>
        private void UpdateHighlights(TransactionInfo transactionInfo)
        {
            // Example: two link events in one transaction both yield id G with modifier Normal;
            // the first stores that info and recomputes, the second compares equal and is skipped;
            // a later event with another id or another modifier recomputes again.
            if (transactionInfo != mLastTransactionInfo || transactionInfo.IsEmpty)
            {
                // The new info is stored before the recompute, so the skip decision holds even if
                // the recompute returns early.
                mLastTransactionInfo = transactionInfo;

                // A recompute may set HighlightPort on ports, which changes the model while the
                // store event is being handled.
                UpdateHighlightsImpl();
            }
        }
        #endregion

        #region Subscribe/Unsubscribe from IMS Events

        /// <summary>
        /// Subscribes to all ims events the highlightor requires
        /// to update the highlight states automatically.
        ///
        /// Call the <see cref="UnsubscribeFromImsEvents"/> method
        /// to unsubscribe from these events.
        /// </summary>
        private void SubscribeToImsEvents(SafetyApplication safetyApplication)
        {
            // Both directories come from the given application's store, not from
            // AttachedSafetyApplication, which Attach sets only after this call.
            var domainDataDirectory = safetyApplication.Store.DomainDataDirectory;
            var eventManagerDirectory = safetyApplication.Store.EventManagerDirectory;

            // Domain class infos are looked up by CLR type; the same four lookups are repeated in
            // UnsubscribeFromImsEvents so that each Remove matches its Add.
            DomainClassInfo wiredLinkClassInfo = domainDataDirectory.FindDomainClass(typeof(WiredLink));
            DomainClassInfo varUsageHasUsagesClassInfo = domainDataDirectory.FindDomainClass(typeof(VariableUsagesHasUsages));
            DomainClassInfo localReferenceLinkInfo = domainDataDirectory.FindDomainClass(typeof(LocalReferenceLink));
            DomainClassInfo fbPortHasGlobalVarReferenceClassInfo =
                domainDataDirectory.FindDomainClass(typeof(FunctionBlockPortHasFbPortGlobalVariableReferences));

            // Add and delete handlers are registered in pairs per domain class, so links both
            // appearing and disappearing trigger a recompute.
            eventManagerDirectory.ElementAdded.Add(wiredLinkClassInfo, new EventHandler<ElementAddedEventArgs>(WiredLinkAddedHandler));
            eventManagerDirectory.ElementDeleted.Add(wiredLinkClassInfo, new EventHandler<ElementDeletedEventArgs>(WiredLinkDeletedHandler));

            eventManagerDirectory.ElementAdded.Add(varUsageHasUsagesClassInfo, new EventHandler<ElementAddedEventArgs>(VariableUsageHasUsagesAddedHandler));
            eventManagerDirectory.ElementDeleted.Add(varUsageHasUsagesClassInfo, new EventHandler<ElementDeletedEventArgs>(VariableUsageHasUsagesDeletedHandler));

            eventManagerDirectory.ElementAdded.Add(localReferenceLinkInfo, new EventHandler<ElementAddedEventArgs>(LocalReferenceLinkAddedHandler));
            eventManagerDirectory.ElementDeleted.Add(localReferenceLinkInfo, new EventHandler<ElementDeletedEventArgs>(LocalReferenceLinkDeletedHandler));

            eventManagerDirectory.ElementAdded.Add(fbPortHasGlobalVarReferenceClassInfo, new EventHandler<ElementAddedEventArgs>(FbPortHasFbPortGlobalVariableReferenceAddedHandler));
            eventManagerDirectory.ElementDeleted.Add(fbPortHasGlobalVarReferenceClassInfo, new EventHandler<ElementDeletedEventArgs>(FbPortHasFbPortGlobalVariableReferenceDeletedHandler));
        }

        /// <summary>
        /// Unsubscribes from all ims events the highlightor requires.
        /// </summary>
        private void UnsubscribeFromImsEvents(SafetyApplication safetyApplication)
        {
            // The guard allows detaching when the store or its event directory is already gone; in
            // that case no handlers are removed.
            if (safetyApplication != null && safetyApplication.Store != null && safetyApplication.Store.EventManagerDirectory != null)
            {
                var domainDataDirectory = safetyApplication.Store.DomainDataDirectory;
                var eventManagerDirectory = safetyApplication.Store.EventManagerDirectory;
                DomainClassInfo wiredLinkClassInfo = safetyApplication.Store.DomainDataDirectory.FindDomainClass(typeof(WiredLink));
                DomainClassInfo varUsageHasUsagesClassInfo = domainDataDirectory.FindDomainClass(typeof(VariableUsagesHasUsages));
                DomainClassInfo localReferenceLinkInfo = domainDataDirectory.FindDomainClass(typeof(LocalReferenceLink));
                DomainClassInfo fbPortHasGlobalVarReferenceClassInfo =
                    domainDataDirectory.FindDomainClass(typeof(FunctionBlockPortHasFbPortGlobalVariableReferences));


                // Remove gets a fresh delegate, which still matches the registered one because
                // delegate equality compares the target object and the method.
                eventManagerDirectory.ElementAdded.Remove(wiredLinkClassInfo, new EventHandler<ElementAddedEventArgs>(WiredLinkAddedHandler));
                eventManagerDirectory.ElementDeleted.Remove(wiredLinkClassInfo, new EventHandler<ElementDeletedEventArgs>(WiredLinkDeletedHandler));

                eventManagerDirectory.ElementAdded.Remove(varUsageHasUsagesClassInfo, new EventHandler<ElementAddedEventArgs>(VariableUsageHasUsagesAddedHandler));
                eventManagerDirectory.ElementDeleted.Remove(varUsageHasUsagesClassInfo, new EventHandler<ElementDeletedEventArgs>(VariableUsageHasUsagesDeletedHandler));

                eventManagerDirectory.ElementAdded.Remove(localReferenceLinkInfo, new EventHandler<ElementAddedEventArgs>(LocalReferenceLinkAddedHandler));
                eventManagerDirectory.ElementDeleted.Remove(localReferenceLinkInfo, new EventHandler<ElementDeletedEventArgs>(LocalReferenceLinkDeletedHandler));

                eventManagerDirectory.ElementAdded.Remove(fbPortHasGlobalVarReferenceClassInfo, new EventHandler<ElementAddedEventArgs>(FbPortHasFbPortGlobalVariableReferenceAddedHandler));
                eventManagerDirectory.ElementDeleted.Remove(fbPortHasGlobalVarReferenceClassInfo, new EventHandler<ElementDeletedEventArgs>(FbPortHasFbPortGlobalVariableReferenceDeletedHandler));
            }
        }

        /// <summary>
        /// Gets the <see cref="TransactionInfo"/> for the active transaction.
        /// </summary>
        private TransactionInfo GetTransactionInfo(TransactionContext transactionContext)
        {
            // Empty is returned when nothing is attached, the context is null, or the store is
            // null, and that makes UpdateHighlights recompute unconditionally.
            var transactionInfo = TransactionInfo.Empty;

            if (IsAttached && transactionContext != null)
            {
                var store = AttachedSafetyApplication.Store;
                if (store != null)
                {
                    // The id is copied before the modifier is chosen, so a transaction whose store
                    // matches none of the flags below keeps modifier None with a real id and is
                    // not Empty.
                    transactionInfo.TransactionId = transactionContext.TransactionId;
                    // The checks run in a fixed order, and the first flag that is set wins: an
                    // open transaction counts as Normal even if undo or redo flags are also set.
                    if (store.TransactionActive)
                    {
                        transactionInfo.Modifier = TransactionModifier.Normal;
                    }
                    else if (store.InUndo)
                    {
                        transactionInfo.Modifier = TransactionModifier.Undo;
                    }
                    else if (store.InRedo)
                    {
                        transactionInfo.Modifier = TransactionModifier.Redo;
                    }
                    else if (store.InUndoRedoOrRollback)
                    {
                        // InUndoRedoOrRollback is checked only after InUndo and InRedo, so
                        // Rollback is chosen only when neither undo nor redo is the cause.
                        transactionInfo.Modifier = TransactionModifier.Rollback;
                    }
                    else if (store.InSerializationTransaction)
                    {
                        // Serialization is recorded here, but UpdateHighlightsImpl itself skips
                        // all work while the store is in a serialization transaction.
                        transactionInfo.Modifier = TransactionModifier.Serialization;
                    }
                }
            }

            // The struct is returned by value, so the caller's copy is independent of the static
            // Empty instance.
            return transactionInfo;
        }
        /// <summary>
        /// Handles the WiredLink added event
        /// </summary>
        private void WiredLinkAddedHandler(object sender, ElementAddedEventArgs e)
        {
            // Each handler checks the domain class again, so only events for the subscribed class
            // or a class derived from it cause a recompute.
            if (e.DomainClass.IsDerivedFrom(WiredLink.DomainClassId))
            {
                UpdateHighlights(GetTransactionInfo(e.TransactionContext));
            }
        }

        /// <summary>
        /// Handles the WiredLink deleted event
        /// </summary>
        private void WiredLinkDeletedHandler(object sender, ElementDeletedEventArgs e)
        {
            if (e.DomainClass.IsDerivedFrom(WiredLink.DomainClassId))
            {
                UpdateHighlights(GetTransactionInfo(e.TransactionContext));
            }
        }

        /// <summary>
        /// Handles the VariableUsage added event
        /// </summary>
        private void VariableUsageHasUsagesAddedHandler(object sender, ElementAddedEventArgs e)
        {
            if (e.DomainClass.IsDerivedFrom(VariableUsagesHasUsages.DomainClassId))
            {
                // On add, the recompute runs only when the new link's usage already refers to a
                // variable; a usage with no variable cannot connect ports through that variable.
                var varUsagesHasUsage = e.ModelElement as VariableUsagesHasUsages;
                if (varUsagesHasUsage != null && varUsagesHasUsage.VariableUsages != null &&
                    varUsagesHasUsage.VariableUsage.Variable != null)
                {
                    UpdateHighlights(GetTransactionInfo(e.TransactionContext));
                }
            }
        }

        /// <summary>
        /// Handles the VariableUsage deleted event
        /// </summary>
        private void VariableUsageHasUsagesDeletedHandler(object sender, ElementDeletedEventArgs e)
        {
            // On delete, no link properties are checked before recomputing, so any removed usage
            // link causes a recompute.
            if (e.DomainClass.IsDerivedFrom(VariableUsagesHasUsages.DomainClassId))
            {
                UpdateHighlights(GetTransactionInfo(e.TransactionContext));
            }
        }

        /// <summary>
        /// Handles the LocalReferenceLink added event
        /// </summary>
        private void LocalReferenceLinkAddedHandler(object sender, ElementAddedEventArgs e)
        {
            if (e.DomainClass.IsDerivedFrom(LocalReferenceLink.DomainClassId))
            {
                UpdateHighlights(GetTransactionInfo(e.TransactionContext));
            }
        }

        /// <summary>
        /// Handles the LocalReferenceLink deleted event
        /// </summary>
        private void LocalReferenceLinkDeletedHandler(object sender, ElementDeletedEventArgs e)
        {
            if (e.DomainClass.IsDerivedFrom(LocalReferenceLink.DomainClassId))
            {
                UpdateHighlights(GetTransactionInfo(e.TransactionContext));
            }
        }

        /// <summary>
        /// Handles the FbPortHasGlobalVarReference added event
        /// </summary>
        void FbPortHasFbPortGlobalVariableReferenceAddedHandler(object sender, ElementAddedEventArgs e)
        {
            if (e.DomainClass.IsDerivedFrom(FunctionBlockPortHasFbPortGlobalVariableReferences.DomainClassId))
            {
                // The checks below mirror the condition in UpdateHighlightsImpl for global
                // variable references: a recompute happens only when the port belongs to an
                // application that has a reference resolver.
                var fbPortGlobalVarRefence = e.ModelElement as FunctionBlockPortHasFbPortGlobalVariableReferences;
                if (fbPortGlobalVarRefence != null &&
                    fbPortGlobalVarRefence.FbPortGlobalVariableReference != null &&
                    fbPortGlobalVarRefence.FunctionBlockPort != null &&
                    fbPortGlobalVarRefence.FunctionBlockPort.SafetyApplication != null &&
                    fbPortGlobalVarRefence.FunctionBlockPort.SafetyApplication.GlobalVariableReferenceResolver != null)
                {
                    UpdateHighlights(GetTransactionInfo(e.TransactionContext));
                }
            }
        }

        /// <summary>
        /// Handles the FbPortHasGlobalVarReference deleted event
        /// </summary>
        void FbPortHasFbPortGlobalVariableReferenceDeletedHandler(object sender, ElementDeletedEventArgs e)
        {
            if (e.DomainClass.IsDerivedFrom(FunctionBlockPortHasFbPortGlobalVariableReferences.DomainClassId))
            {
                // The delete handler applies the same checks as the add handler before
                // recomputing.
                var fbPortGlobalVarRefence = e.ModelElement as FunctionBlockPortHasFbPortGlobalVariableReferences;
                if (fbPortGlobalVarRefence != null &&
                    fbPortGlobalVarRefence.FbPortGlobalVariableReference != null &&
                    fbPortGlobalVarRefence.FunctionBlockPort != null &&
                    fbPortGlobalVarRefence.FunctionBlockPort.SafetyApplication != null &&
                    fbPortGlobalVarRefence.FunctionBlockPort.SafetyApplication.GlobalVariableReferenceResolver != null)
                {
                    UpdateHighlights(GetTransactionInfo(e.TransactionContext));
                }
            }
        }

        /// <summary>
        /// Implements the update highlights method
        /// The caller must ensure that an safety application is attached.
        /// </summary>
        private void UpdateHighlightsImpl()
        {
            // The property is read into a local once, so the method uses one application
            // throughout even if Detach runs meanwhile.
            var safetyApplication = AttachedSafetyApplication;
            // While a serialization transaction is active no ports are changed, neither
            // highlighted nor cleared.
            if (safetyApplication != null && safetyApplication.Store != null && !safetyApplication.Store.InSerializationTransaction)
            {
                // The application's callback gates all highlighting; a missing callback counts as
                // false and leads to the clearing branch below.
                bool runHighlight = safetyApplication.HighlightFbPortsAndConnectorsCallback != null
                    && safetyApplication.HighlightFbPortsAndConnectorsCallback();
                // When the callback is true, every path clears all ports first, and only a
                // complete run ends in Highlight.
                if (runHighlight)
                {
                    // Disable is recorded before any work, so an early return or a caught
                    // exception leaves the state matching the cleared ports.
                    mLastHighlightRunAction = HighlightRunAction.Disable;
                    try
                    {
                        // Disable all FBPort highlights
                        DisableLocalHighlightingOfAllFbPorts();

                        // Only the first presentation of the application is used, and it must be a
                        // SafetyApplicationLanguageDiagram that has an active view.
                        var ssaPresentation = PresentationViewsSubject.GetPresentation(safetyApplication).FirstOrDefault() as SafetyApplicationLanguageDiagram;
                        if (ssaPresentation == null || ssaPresentation.ActiveDiagramView == null)
                        {
                            return;
                        }

                        var diagramClientView = ssaPresentation.ActiveDiagramView.DiagramClientView;
                        if (diagramClientView == null)
                        {
                            return;
                        }

                        var shapeCollection = diagramClientView.Selection;
                        if (shapeCollection == null)
                        {
                            return;
                        }

                        // Highlighting applies only to a single selection; with zero or several
                        // selected items all ports stay cleared.
                        if (shapeCollection.Count != 1)
                        {
                            return;
                        }

                        FunctionBlockPortShape shape = null;
                        // With exactly one selected item the loop runs once, so shape ends up as
                        // that item's shape or as null when it is not a port shape.
                        foreach (DiagramItem diagramItem in shapeCollection)
                        {
                            shape = diagramItem.Shape as FunctionBlockPortShape;
                        }
                        if (shape == null)
                        {
                            return;
                        }

                        // The shape's model element must be a FunctionBlockPort; any other element
                        // leaves all ports cleared.
                        var functionBlockPort = shape.ModelElement as FunctionBlockPort;
                        if (functionBlockPort == null)
                        {
                            return;
                        }

                        // In OnlyCounterParts mode the whole collection is skipped when the
                        // selected port is not connected to a local group port according to the
                        // resolver.
                        if (mUseVariableBasedHighligthingMethod == VariableBasedHighligthingMethod.OnlyCounterParts)
                        {
                            // early termination for speed improvement
                            // if selected port has no local counterpart return
                            IGlobalVariableReferenceResolver resolver = safetyApplication.GlobalVariableReferenceResolver;
                            bool isConnectedToGroup = functionBlockPort.IsConnectedToLocalGroupFbPort(resolver);
                            if (!isConnectedToGroup)
                            {
                                return;
                            }
                        }

                        // startFbPort
                        var connectedFbPorts = new HashSet<FunctionBlockPort>();

                        // add startFbPort to highlighted ones
                        connectedFbPorts.Add(functionBlockPort);


                        // local wired links
                        foreach (var wiredLink in functionBlockPort.Store.ElementDirectory.FindElements<WiredLink>())
                        {
                            // Links marked as deleted or being deleted are ignored, because a
                            // delete event can trigger this method before the link is fully
                            // removed from the directory.
                            if (!wiredLink.IsDeleted && !wiredLink.IsDeleting)
                            {
                                // Both ends of a matching link are added; one of them is the
                                // selected port itself, which the set stores only once.
                                if (wiredLink.SourceFunctionBlockPort == functionBlockPort || wiredLink.TargetFunctionBlockPort == functionBlockPort)
                                {
                                    connectedFbPorts.Add(wiredLink.SourceFunctionBlockPort);
                                    connectedFbPorts.Add(wiredLink.TargetFunctionBlockPort);
                                }
                            }
                        }

                        // manual local source refence specification
                        if (functionBlockPort.LocalRefLinkSourceFBPorts != null)
                        {
                            foreach (var port in functionBlockPort.LocalRefLinkSourceFBPorts)
                            {
                                connectedFbPorts.Add(port);
                            }
                        }

                        // manual local targett refence specification
                        if (functionBlockPort.LocalRefLinkTargetFBPorts != null)
                        {
                            foreach (var port in functionBlockPort.LocalRefLinkTargetFBPorts)
                            {
                                connectedFbPorts.Add(port);
                            }
                        }

                        // fb port usages
                        if (functionBlockPort.FbPortUsages != null)
                        {
                            // The mode comes from a static field that is set in the code, not from
                            // user settings, and any unhandled value throws, which the outer catch
                            // absorbs.
                            switch (mUseVariableBasedHighligthingMethod)
                            {
                                case VariableBasedHighligthingMethod.WithoutCounterPartRestriction:
                                    {
                                        foreach (FbPortUsage fbPortUsage in functionBlockPort.FbPortUsages)
                                        {
                                            // Collects every port that uses the same variable,
                                            // through all usage links of that variable.
                                            List<FunctionBlockPort> connectedFbPortsOfVariable =
                                                fbPortUsage.Variable.Usages.SelectMany(usages => usages.Usages).OfType<FbPortUsage>()
                                                    .Where(usage => usage.FunctionBlockPort != null)
                                                    .Select(usage => usage.FunctionBlockPort)
                                                    .ToList();
                                            connectedFbPortsOfVariable = connectedFbPortsOfVariable.Distinct().ToList();
                                            // Ports are added only when at least two distinct
                                            // ports share the variable. Example: a variable used
                                            // by ports A and B adds both, but one used only by the
                                            // selected port adds nothing.
                                            if (connectedFbPortsOfVariable.Count > 1)
                                            {
                                                foreach (FunctionBlockPort port in connectedFbPortsOfVariable)
                                                {
                                                    connectedFbPorts.Add(port);
                                                }
                                            }
                                        }
                                    }
                                    break;
                                case VariableBasedHighligthingMethod.OnlyCounterParts:
                                    {
                                        foreach (FbPortUsage fbPortUsage in functionBlockPort.FbPortUsages)
                                        {
                                            // Only the usages returned by GetCounterParts for each
                                            // of the selected port's usages count, and a usage
                                            // without a port is skipped.
                                            foreach (FbPortUsage counterPartFbPortUsage in fbPortUsage.GetCounterParts<FbPortUsage>())
                                            {
                                                if (counterPartFbPortUsage.FunctionBlockPort != null)
                                                {
                                                    connectedFbPorts.Add(counterPartFbPortUsage.FunctionBlockPort);
                                                }
                                            }
                                        }
                                    }
                                    break;
                                default:
                                    throw new NotImplementedException(string.Format(
                                        "Selected variable based highlighting mehtod '{0}' not implemented.",
                                        mUseVariableBasedHighligthingMethod));
                            }
                        }

                        // fb port global variable references
                        if (functionBlockPort.FbPortGlobalVariableReferences != null && functionBlockPort.SafetyApplication != null && functionBlockPort.SafetyApplication.GlobalVariableReferenceResolver != null)
                        {
                            foreach (var fbPortGlobalVariableReference in functionBlockPort.FbPortGlobalVariableReferences)
                            {
                                var variable = functionBlockPort.SafetyApplication.GlobalVariableReferenceResolver.Resolve<IVariable>(fbPortGlobalVariableReference);
                                if (variable != null)
                                {
                                    // This searches the whole store for references with the same
                                    // VariableId, so ports in any network of that store can be
                                    // included.
                                    var fbPortsConnectedOverGlobalVariable = new HashSet<FunctionBlockPort>(functionBlockPort.Store.ElementDirectory.FindElements<FbPortGlobalVariableReference>()
                                        .Where(r => r.VariableId == fbPortGlobalVariableReference.VariableId)
                                        .Select(r => r.FunctionBlockPort));
                                    switch (mUseVariableBasedHighligthingMethod)
                                    {
                                        case VariableBasedHighligthingMethod.WithoutCounterPartRestriction:
                                            {
                                                // As with local usages, a global variable adds ports
                                                // only when two or more ports reference it.
                                                if (fbPortsConnectedOverGlobalVariable.Count > 1)
                                                {
                                                    foreach (var fbPort in fbPortsConnectedOverGlobalVariable)
                                                    {
                                                        connectedFbPorts.Add(fbPort);
                                                    }
                                                }
                                                break;
                                            }
                                        case VariableBasedHighligthingMethod.OnlyCounterParts:
                                            {
                                                // A port is added only when its targeted usages
                                                // object for this variable is a different instance
                                                // from the selected port's. Example: the selected
                                                // port yields U1, port P also yields U1 and is
                                                // skipped, port Q yields U2 and is added.
                                                var varUsages = variable.GetTargetedUsages(functionBlockPort);
                                                // When the variable has no targeted usages for the
                                                // selected port, no port is added through this
                                                // reference.
                                                if (varUsages != null)
                                                {
                                                    foreach (var fbPort in fbPortsConnectedOverGlobalVariable)
                                                    {
                                                        var currentVarUsages = variable.GetTargetedUsages(fbPort);
                                                        // The selected port is also in the set and yields
                                                        // the same instance, so it is skipped here, but it
                                                        // is already among the connected ports.
                                                        if (!ReferenceEquals(varUsages, currentVarUsages))
                                                        {
                                                            connectedFbPorts.Add(fbPort);
                                                        }
                                                    }
                                                }

                                                break;
                                            }
                                        default:
                                            throw new NotImplementedException(string.Format(
                                                "Selected variable based highlighting mehtod '{0}' not implemented.",
                                                mUseVariableBasedHighligthingMethod));
                                    }
                                }
                            }
                        }

                        connectedFbPorts = new HashSet<FunctionBlockPort>(connectedFbPorts);

                        // highlight
                        if (connectedFbPorts.Count > 1)
                        {
                            // Highlight is recorded before the flags are set; if setting one
                            // throws, the catch leaves some ports marked while the state says
                            // Highlight.
                            mLastHighlightRunAction = HighlightRunAction.Highlight;
                            foreach (var fbPort in connectedFbPorts)
                            {
                                fbPort.HighlightPort = true;
                            }
                        }
                    }
                    catch { /* may happen if something is wrong with the model */ }
                }
                // if the value of the AttachedSafetyApplication callback has changed, and
                // the last run action was something different then Disable, then we call the
                // disable highlighting one time.
                else if (!runHighlight && mLastHighlightRunAction != HighlightRunAction.Disable)
                {
                    mLastHighlightRunAction = HighlightRunAction.Disable;
                    DisableLocalHighlightingOfAllFbPorts();
                }
            }
        }

        /// <summary>
        /// Walks every network and function block of the attached application and clears both input
        /// and output ports, writing the property only where it is currently true.
        /// </summary>
        private void DisableLocalHighlightingOfAllFbPorts()
        {
            var safetyApplication = AttachedSafetyApplication;
            if (safetyApplication != null)
            {
                foreach (var network in safetyApplication.Networks)
                {
                    foreach (var functionBlock in network.FunctionBlockBases)
                    {
                        // The in and out ports are copied into one list so that a single loop
                        // handles both.
                        var fbPorts = new List<FunctionBlockPort>();
                        fbPorts.AddRange(functionBlock.InPorts);
                        fbPorts.AddRange(functionBlock.OutPorts);
                        foreach (var port in fbPorts)
                        {
                            if (port.HighlightPort)
                            {
                                port.HighlightPort = false;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Nested types

        /// <summary>
        /// Describes the highlighting action of the last run.
        /// </summary>
        private enum HighlightRunAction
        {
            /// <summary>
            /// Nothing done yet
            /// </summary>
            Unknown,

            /// <summary>
            /// Connected FBPorts have been HighlightTransaction = true
            /// </summary>
            Highlight,

            /// <summary>
            /// All FBPorts have been HighlightTransaction = false
            /// </summary>
            Disable,
        }
        /// <summary>
        /// Enumeration of various highlighting modes for variable based highlighting
        /// </summary>
        private enum VariableBasedHighligthingMethod
        {
            /// <summary>
            /// All components of a variable are marked when one of them is selected.
            /// </summary>
            WithoutCounterPartRestriction,

            /// <summary>
            /// Only counter parts of variables are marked.
            /// </summary>
            OnlyCounterParts,
        }

        /// <summary>
        /// Specifies which type of highlighting is used for variables.
        /// Currently hard coded.
        /// </summary>
        private static VariableBasedHighligthingMethod mUseVariableBasedHighligthingMethod = VariableBasedHighligthingMethod.OnlyCounterParts;

        /// <summary>
        /// Enumeration of transaction modifiers
        /// </summary>
        enum TransactionModifier
        {
            /// <summary>
            /// None marks the Empty value and transactions whose store matched none of the flags
            /// that GetTransactionInfo checks.
            /// </summary>
            None,
            Normal,
            Undo,
            Redo,
            Rollback,
            Serialization
        }

        /// <summary>
        /// Internally used structure to store the transaction info
        /// </summary>
        private struct TransactionInfo
        {
            /// <summary>
            /// Empty pairs Guid.Empty with None; GetTransactionInfo copies it and then fills in the
            /// fields.
            /// </summary>
            public static readonly TransactionInfo Empty = new TransactionInfo { TransactionId = Guid.Empty, Modifier = TransactionModifier.None };
            public Guid TransactionId;
            public TransactionModifier Modifier;

            /// <summary>
            /// IsEmpty uses value equality, so any info built with a zero id and modifier None
            /// counts as empty.
            /// </summary>
            public bool IsEmpty { get { return this == Empty; } }
            public override bool Equals(object other)
            {
                // Equals agrees with the == operator and is false for any object that is not a
                // TransactionInfo.
                return other is TransactionInfo && this == (TransactionInfo)other;
            }

            // ReSharper disable once NonReadonlyFieldInGetHashCode
            public override int GetHashCode()
            {
                // The hash combines both fields with XOR, so values that are equal under == get
                // the same hash.
                return TransactionId.GetHashCode() ^ Modifier.GetHashCode();
            }

            /// <summary>
            /// Two infos are equal only when both the transaction id and the modifier match; the
            /// same id with Normal and with Undo counts as different.
            /// </summary>
            public static bool operator ==(TransactionInfo x, TransactionInfo y)
            {
                return x.TransactionId == y.TransactionId && x.Modifier == y.Modifier;
            }

            public static bool operator !=(TransactionInfo x, TransactionInfo y)
            {
                return !(x == y);
            }
            /// <summary>
            /// The text shows both fields, for example when an info is shown in a debugger.
            /// </summary>
            public override string ToString()
            {
                return string.Format("(TransactionId={0}, Modifier={1})", TransactionId, Modifier);
            }
        }
        #endregion
    }
}
