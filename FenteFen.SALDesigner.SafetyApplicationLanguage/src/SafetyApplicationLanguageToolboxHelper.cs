/*
 * Supplies the designer toolbox for the safety application language by extending the base toolbox
 * helper. CreateToolboxItems returns the base's items followed by a fixed list that
 * CreateToolboxItemsAllDynamic looks up by item ID. Each of those lookups goes through this
 * class's GetToolboxItem, which marks any item it gets back as transient.
 * CreateElementToolPrototype maps a domain class Guid to one function block type, builds a new
 * block in the given store, and runs it through FunctionBlockInitializer.createBlock. It then
 * packs the result into an element group prototype and hands any Guid it does not recognise to the
 * base implementation.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Modeling.Design;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Overrides the base helper's item lookup, item list and element prototype creation; its only
	/// constructor forwards the service provider and the class keeps no fields of its own.
	/// </summary>
	public class SafetyApplicationLanguageToolboxHelper : SafetyApplicationLanguageToolboxHelperBase
	{
		/// <summary>
		/// Passes itemId and store straight to the base lookup, then sets IsTransient on whatever
		/// item comes back, so the base decides which item an ID maps to and this override only
		/// changes the flag.
		/// </summary>
		public override ModelingToolboxItem GetToolboxItem(string itemId, Store store)
		{
			ModelingToolboxItem item = base.GetToolboxItem(itemId, store);
			// The null check guards the property write: when the base finds no item, null is
			// returned unchanged and nothing is set, instead of a null reference exception being
			// thrown here.
			if (item != null)
			{
				// Leave item transient
				item.IsTransient = true;
			}
			// CreateToolboxItemsAllDynamic calls this override through this, so every non-null
			// item in its list has passed through the transient flag above before it is added.
			return item;
		}
		/// <summary>
		/// Builds the complete toolbox list in two steps, so the order of the result is fixed. All
		/// items from the base's CreateToolboxItems come first, then the items of
		/// CreateToolboxItemsAllDynamic in the order that method adds them. Nothing is
		/// de-duplicated, so an ID present in both lists would appear twice.
		/// </summary>
		public override IList<ModelingToolboxItem> CreateToolboxItems()
		{
			// A new list is built on every call, so a caller that changes the returned list does
			// not affect what later calls return.
			List<ModelingToolboxItem> toolboxItemCollection = new List<ModelingToolboxItem>();
			// Create Declarative Tools first
			// Add inherited declarative items
			toolboxItemCollection.AddRange(base.CreateToolboxItems());
			// Now add all forced dynamic items
			toolboxItemCollection.AddRange(CreateToolboxItemsAllDynamic());
			// For example, if the base yields 3 items, indices 0 to 2 hold them and index 3 holds
			// what GetToolboxItem returned for safeAdvPosMonToolboxItem, the first ID in the
			// dynamic list.
			return toolboxItemCollection;
		}
		/// <summary>
		/// Returns the prototype used for domainClassId. The Guid is tested against the
		/// DomainClassId of each function block base class in turn, and the first equal one selects
		/// the matching block type. Every branch performs the same four steps on its own type:
		/// create the block, initialise it, group it and turn the group into a prototype. If no
		/// test matches, the base builds the prototype.
		/// </summary>
		protected override ElementGroupPrototype CreateElementToolPrototype(Store store, Guid domainClassId)
        {

            // One initializer is created per call and shared by whichever branch runs; when the
            // call falls through to the base it is created but never used.
            FunctionBlockInitializer fl = new FunctionBlockInitializer();
            // The tests use exact Guid equality against the Base class's DomainClassId, so each
            // Guid can select at most one branch and the first match returns at once.
            if (domainClassId == FBAndBase.DomainClassId)
            {
                // The block is created directly in the given store with an empty property
                // assignment array, so its domain properties start at their defaults before
                // createBlock runs.
                FBAnd fb = new FBAnd(store, new PropertyAssignment[0]);
                // The return value of createBlock replaces fb. Whatever object it returns, not
                // necessarily the one created on the line above, is what goes into the group.
                fb = fl.createBlock(fb);
                // The group is created in the default partition of the same store the block was
                // just created in.
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                // AddGraph with true adds fb as a root of the group together with the elements it
                // embeds, so any children that createBlock set up become part of the prototype.
                elementGroup.AddGraph(fb, true);
                // CreatePrototype turns the group into the ElementGroupPrototype that is returned.
                // Every call builds a new block, so two calls for the same Guid yield two separate
                // prototypes.
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBConnShutdownBase.DomainClassId)
            {
                // Same create, initialise, group and prototype sequence as the FBAnd branch,
                // applied to FBConnShutdown; the remaining branches repeat it for their own types.
                FBConnShutdown fb = new FBConnShutdown(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBDecoupleBase.DomainClassId)
            {
                FBDecouple fb = new FBDecouple(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBEdmBase.DomainClassId)
            {
                FBEdm fb = new FBEdm(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBEstopBase.DomainClassId)
            {
                FBEstop fb = new FBEstop(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBMonBase.DomainClassId)
            {
                FBMon fb = new FBMon(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBMutingBase.DomainClassId)
            {
                FBMuting fb = new FBMuting(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBOpmodeBase.DomainClassId)
            {
                FBOpmode fb = new FBOpmode(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBOrBase.DomainClassId)
            {
                FBOr fb = new FBOr(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBRsBase.DomainClassId)
            {
                FBRs fb = new FBRs(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBSrBase.DomainClassId)
            {
                FBSr fb = new FBSr(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBTofBase.DomainClassId)
            {
                FBTof fb = new FBTof(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBTonBase.DomainClassId)
            {
                FBTon fb = new FBTon(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBTon2Base.DomainClassId)
            {
                // FBTon2 has its own branch keyed on FBTon2Base; because the test is exact
                // equality, a Ton2 Guid never matches the FBTon branch above it.
                FBTon2 fb = new FBTon2(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBTwohandBase.DomainClassId)
            {
                FBTwohand fb = new FBTwohand(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBXorBase.DomainClassId)
            {
                FBXor fb = new FBXor(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBAdvPosMonBase.DomainClassId)
            {
                // The branches from here on cover the remaining block types with the same steps;
                // only the class that is created and the Guid it is compared with differ.
                FBAdvPosMon fb = new FBAdvPosMon(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBAddBase.DomainClassId)
            {
                FBAdd fb = new FBAdd(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBCompareBase.DomainClassId)
            {
                FBCompare fb = new FBCompare(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBCounterBase.DomainClassId)
            {
                FBCounter fb = new FBCounter(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBDivBase.DomainClassId)
            {
                FBDiv fb = new FBDiv(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBLimitBase.DomainClassId)
            {
                FBLimit fb = new FBLimit(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBMulBase.DomainClassId)
            {
                FBMul fb = new FBMul(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBScalingBase.DomainClassId)
            {
                FBScaling fb = new FBScaling(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBSubBase.DomainClassId)
            {
                FBSub fb = new FBSub(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBSpeedBase.DomainClassId)
            {
                FBSpeed fb = new FBSpeed(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBCamMonitorBase.DomainClassId)
            {
                FBCamMonitor fb = new FBCamMonitor(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBLoadSensingBase.DomainClassId)
            {
                FBLoadSensing fb = new FBLoadSensing(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBViolationCNTBase.DomainClassId)
            {
                FBViolationCNT fb = new FBViolationCNT(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBSLIBase.DomainClassId)
            {
                FBSLI fb = new FBSLI(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBSLI2Base.DomainClassId)
            {
                FBSLI2 fb = new FBSLI2(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBEnvelopeBase.DomainClassId)
            {
                FBEnvelope fb = new FBEnvelope(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }            
            else if (domainClassId == FBSLPBase.DomainClassId)
            {
                FBSLP fb = new FBSLP(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            else if (domainClassId == FBSBTBase.DomainClassId)
            {
                FBSBT fb = new FBSBT(store, new PropertyAssignment[0]);
                fb = fl.createBlock(fb);
                ElementGroup elementGroup = new ElementGroup(store.DefaultPartition);
                elementGroup.AddGraph(fb, true);
                return elementGroup.CreatePrototype();
            }
            // Reached only when no branch matched, such as for a Guid that belongs to none of the
            // FB base classes tested above, so the base helper builds that prototype.
            return base.CreateElementToolPrototype(store, domainClassId);
        }
		/// <summary>
		/// Passes the service provider to the base helper and adds no state of its own.
		/// </summary>
		public SafetyApplicationLanguageToolboxHelper(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}
		/// <summary>
		/// Looks up a fixed list of item IDs in the toolbox store and returns one entry per ID,
		/// holding whatever GetToolboxItem returned for it. Entries follow the order of the calls
		/// written here.
		/// </summary>
		protected IList<ModelingToolboxItem> CreateToolboxItemsAllDynamic()
		{
			List<ModelingToolboxItem> toolboxItemCollection = new List<ModelingToolboxItem>();
			// ToolboxStore is read once, so every lookup and the transaction below work on the
			// same store.
			Store store = this.ToolboxStore;
			// All lookups run inside one transaction on that store. It is disposed at the end of
			// the using block without Commit, so the Modeling framework rolls back any store
			// changes made during the lookups.
			using (Transaction transaction = store.TransactionManager.BeginTransaction("CreateToolboxItems"))
			{
			// Each ID is a full name carrying the namespace as its prefix. The lookup is delegated
			// to the base helper, so an item only comes back for an ID it knows.
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeAdvPosMonToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeAndToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeConnShutdownToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeDecoupleToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeEdmToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeEstopToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeMonToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeMutingToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeOpmodeToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeOrToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeRsToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeSrToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeTofToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeTonToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeTon2ToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeTwohandToolboxItem", store));
			// This first group holds the block items whose IDs match the first block types tested
			// in CreateElementToolPrototype, from AdvPosMon to Xor.
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeXorToolboxItem", store));

            // The comment, comment connector, wired link and network items sit between the two
            // groups of block items, so they take those positions in the returned list.
            toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentToolboxItem", store));
            toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentConnectorToolboxItem", store));
            toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkToolboxItem", store));
            toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkToolboxItem", store));            
            // The second group of block items starts here, with IDs for further block types that
            // also have branches in CreateElementToolPrototype, such as Add, Div and SBT.
            toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeAddToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeCamMonitorToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeCompareToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeCounterToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeDivToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeEnvelopeToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeLimitToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeLoadSensingToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeMulToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeSBTToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeScalingToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeSLIToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeSLI2ToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeSLPToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeSpeedToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeSubToolboxItem", store));
			toolboxItemCollection.Add(this.GetToolboxItem("FenteFen.SALDesigner.SafetyApplicationLanguage.safeViolationCNTToolboxItem", store));
			}
			// The list is returned after the transaction has been disposed; its entries are the
			// objects obtained while the transaction was open.
			return toolboxItemCollection;
		}
	}
}
