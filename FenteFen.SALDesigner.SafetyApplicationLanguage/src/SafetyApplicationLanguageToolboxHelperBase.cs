/*
 * Builds the toolbox items for a modeling-language designer and hands out their drag-and-drop data
 * on request. A host asks GetToolboxItemData for an item id and a clipboard format. The private
 * GetToolboxItem first checks a per-instance cache. On a miss it opens a transaction on a lazily
 * created store and calls the public GetToolboxItem, whose switch maps each recognized id to a
 * newly built ModelingToolboxItem. Items that drop a model element carry an element-group
 * prototype made by CreateElementToolPrototype in that same store. Every item carries one
 * language-wide required filter plus a filter of its own, taken from the string constants declared
 * at the top of the class.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Collections.Generic;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using System.Windows.Forms;

	/// <summary>
	/// Abstract base holding the toolbox logic; its only constructor is protected, so it is used
	/// through a derived class, which may override CreateToolboxItems, CreateElementToolPrototype,
	/// GetToolboxItem and GetToolboxItemData. Each instance owns its own store and its own item
	/// cache, so two instances build separate item objects for the same id. Of the filter constants
	/// below, ToolboxFilterString is attached to every item as a required filter, and each of the
	/// other thirty-eight is attached to exactly one item in the switch of GetToolboxItem. All of
	/// them share the same ".1.5" suffix after the item name.
	/// </summary>
	public abstract class SafetyApplicationLanguageToolboxHelperBase
	{
		/// <summary>The '1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string ToolboxFilterString = @"SafetyApplicationLanguage.1.5";

		/// <summary>The 'safeAdvPosMon/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeAdvPosMonFilterString = @"safeAdvPosMon.1.5";

		/// <summary>The 'safeAnd/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeAndFilterString = @"safeAnd.1.5";

		/// <summary>The 'safeConnShutdown/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeConnShutdownFilterString = @"safeConnShutdown.1.5";

		/// <summary>The 'safeDecouple/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeDecoupleFilterString = @"safeDecouple.1.5";

		/// <summary>The 'safeEdm/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeEdmFilterString = @"safeEdm.1.5";

		/// <summary>The 'safeEstop/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeEstopFilterString = @"safeEstop.1.5";

		/// <summary>The 'safeMon/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeMonFilterString = @"safeMon.1.5";

		/// <summary>The 'safeMuting/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeMutingFilterString = @"safeMuting.1.5";

		/// <summary>The 'safeOpmode/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeOpmodeFilterString = @"safeOpmode.1.5";

		/// <summary>The 'safeOr/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeOrFilterString = @"safeOr.1.5";

		/// <summary>The 'safeRs/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeRsFilterString = @"safeRs.1.5";

		/// <summary>The 'safeSr/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeSrFilterString = @"safeSr.1.5";

		/// <summary>The 'safeTof/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeTofFilterString = @"safeTof.1.5";

		/// <summary>The 'safeTon/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeTonFilterString = @"safeTon.1.5";

		/// <summary>The 'safeTon2/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeTon2FilterString = @"safeTon2.1.5";

		/// <summary>The 'safeTwohand/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeTwohandFilterString = @"safeTwohand.1.5";

		/// <summary>The 'safeXor/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeXorFilterString = @"safeXor.1.5";

		/// <summary>The 'Comment/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string CommentFilterString = @"Comment.1.5";

		/// <summary>The 'CommentConnector/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string CommentConnectorFilterString = @"CommentConnector.1.5";

		/// <summary>The 'WiredLink/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string WiredLinkFilterString = @"WiredLink.1.5";

		/// <summary>The 'Network/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string NetworkFilterString = @"Network.1.5";

		/// <summary>The 'safeAdd/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeAddFilterString = @"safeAdd.1.5";

		/// <summary>The 'safeCamMonitor/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeCamMonitorFilterString = @"safeCamMonitor.1.5";

		/// <summary>The 'safeCompare/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeCompareFilterString = @"safeCompare.1.5";

		/// <summary>The 'safeCounter/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeCounterFilterString = @"safeCounter.1.5";

		/// <summary>The 'safeDiv/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeDivFilterString = @"safeDiv.1.5";

		/// <summary>The 'safeEnvelope/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeEnvelopeFilterString = @"safeEnvelope.1.5";

		/// <summary>The 'safeLimit/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeLimitFilterString = @"safeLimit.1.5";

		/// <summary>The 'safeLoadSensing/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeLoadSensingFilterString = @"safeLoadSensing.1.5";

		/// <summary>The 'safeMul/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeMulFilterString = @"safeMul.1.5";

		/// <summary>The 'safeSBT/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeSBTFilterString = @"safeSBT.1.5";

		/// <summary>The 'safeScaling/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeScalingFilterString = @"safeScaling.1.5";

		/// <summary>The 'safeSLI/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeSLIFilterString = @"safeSLI.1.5";

		/// <summary>The 'safeSLI2/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeSLI2FilterString = @"safeSLI2.1.5";

		/// <summary>The 'safeSLP/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeSLPFilterString = @"safeSLP.1.5";

		/// <summary>The 'safeSpeed/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeSpeedFilterString = @"safeSpeed.1.5";

		/// <summary>The 'safeSub/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeSubFilterString = @"safeSub.1.5";

		/// <summary>The 'safeViolationCNT/1.5' filter string to decide when to display or hide this toolbox item.</summary>
		public const string safeViolationCNTFilterString = @"safeViolationCNT.1.5";

        #region Static Methods

			/// <summary>
			/// Localized name of the tab that holds the boolean function-block items. It reads the
			/// same resource key that GetToolboxItem passes as the localized tab name for those
			/// seventeen items, so both show the same text as long as the key is changed in both
			/// places together.
			/// </summary>
			public static string DefaultToolboxTabName
			{
				get
				{
					// Looked up again on every read in the current UI culture, so reads made
					// before and after a UI culture change can return different text; the result
					// of the lookup is passed on without any check.
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FunctionBlocks (boolean)ToolboxTab", System.Globalization.CultureInfo.CurrentUICulture);
				}
			}

			/// <summary>
			/// Count of items on the boolean function-block tab, as a fixed number rather than a
			/// computed one.
			/// </summary>
			public static int DefaultToolboxTabToolboxItemsCount
			{
				get
				{
					// Equals the seventeen switch cases in GetToolboxItem whose tab id is the
					// boolean function-block tab, numbered 1 to 17 there; adding or removing such
					// a case leaves this value unchanged unless it is edited by hand.
					return 17;
				}
			}
        #endregion
		#region Fields
		/// <summary>
		/// Store used only to build toolbox items and their prototypes. It stays null until
		/// ToolboxStore is first read, and is set back to null by the exit and unload handler after
		/// disposal, so the next read would build a fresh one.
		/// </summary>
		private Microsoft.VisualStudio.Modeling.Store toolboxStore;
		/// <summary>
		/// Service provider from the constructor; it is never null once construction has finished,
		/// and ToolboxStore hands it to the new Store through the ServiceProvider property.
		/// </summary>
		private System.IServiceProvider sp;
		/// <summary>
		/// Items already built, keyed by full item id with the dictionary's default ordinal string
		/// comparison. Entries are never removed. A null result for an id that no case matches is
		/// stored as well, so a repeated unknown id is answered from the cache without touching the
		/// store again.
		/// </summary>
		private Dictionary<string, ModelingToolboxItem> toolboxItemCache = new Dictionary<string, ModelingToolboxItem>();
		#endregion
		#region Constructors
		/// <summary>
		/// Only keeps the provider; no store is created and no resources are read here, so
		/// constructing a helper costs almost nothing until ToolboxStore or an item is first
		/// requested.
		/// </summary>
		protected SafetyApplicationLanguageToolboxHelperBase(System.IServiceProvider serviceProvider)
		{
			if (serviceProvider == null)
			{
				// Rejecting null here lets ServiceProvider, and through it ToolboxStore, rely on a
				// non-null provider in every other member.
				throw new System.ArgumentNullException("serviceProvider");
			}
			this.sp = serviceProvider;
		}
		#endregion
		#region Properties
		/// <summary>
		/// Gives derived classes read access to the provider; ToolboxStore reads it through this
		/// property rather than through the field.
		/// </summary>
		protected System.IServiceProvider ServiceProvider
		{
			get
			{
				return sp;
			}
		}
		#endregion
		/// <summary>Returns an <see cref=".IList`1"/> representing the <see cref="System.ComponentModel.ToolboxItemCollection"/> to add to the Toolbox.</summary>
		/// <returns>An <see cref=".IList`1"/> representing the tool items added.</returns>
		public virtual IList<ModelingToolboxItem> CreateToolboxItems()
		{
			// The base version builds no items and returns a new, empty list on each call, so a
			// caller gets nothing from it until a derived class overrides it; the items
			// GetToolboxItem can build are not listed here.
			return new List<ModelingToolboxItem>();
		}

		/// <summary>Creates an <see cref="ElementGroupPrototype"/> to use to create the element when dragging onto a model.</summary>
		/// <param name="store">The <see cref="Store"/> to create the element in.</param><param name="domainClassId">The <see cref="Guid"/> for the <see cref="DomainClassInfo"/> to create an element for.</param><returns>An <see cref="DslModeling::ElementGroupPrototype"/> to use to create the element when dragging onto a model.</returns>
		protected virtual ElementGroupPrototype CreateElementToolPrototype(Store store, Guid domainClassId)
		{
			// The element factory creates a new instance of the domain class named by the Guid,
			// directly in the given store. In this class every caller passes a DomainClassId
			// property, and creating an element changes the store, so the call has to run inside
			// an open transaction, as the private GetToolboxItem provides.
			ModelElement element = store.ElementFactory.CreateElement(domainClassId);
			// The group is a temporary container in the store's default partition; it exists only
			// to collect the new element so that a prototype can be made from it.
			ElementGroup tempGroup = new ElementGroup(store.DefaultPartition);
			tempGroup.AddGraph(element, true);

			// The prototype describes the grouped element in a self-contained form; it is what the
			// toolbox item keeps and what a drop onto a model turns back into elements. Each call
			// leaves one more element in the store, so building the same item twice creates two
			// elements there, one for each prototype.
			return tempGroup.CreatePrototype();
		}

		/// <summary>Returns a <see cref="System.Drawing.Design.ToolboxItem"/> to add for the provided Id.</summary>
		/// <returns>An <see cref="System.Drawing.Design.ToolboxItem"/>.</returns>
		public virtual ModelingToolboxItem GetToolboxItem(string itemId, Store store)
		{
			// Left null when no case matches, so an unrecognized id makes the method return null
			// rather than throw.
			ModelingToolboxItem toolboxItem = null;

			// A null or empty id returns null at once, before any resource is read or any element
			// is created.
			if (string.IsNullOrEmpty(itemId))
			{
				return null;
			}
			// A null store also returns null instead of failing later, because every case that
			// builds a prototype needs the store to create its element.
			if (store == null)
			{
				return null;
			}
			// The store is assumed to have been initialized with SafetyApplicationLanguageDomainModel.
			System.Resources.ResourceManager resources = SafetyApplicationLanguageDomainModel.SingletonResourceManager;
			// Every display name, bitmap, tab name and tooltip below is read in the UI culture
			// current at the time of the call, so an item kept in the private cache keeps the
			// language it was first built in.
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
			// Matching is exact and case-sensitive on the full id. All ids share the namespace
			// prefix and the "ToolboxItem" suffix and differ only in the name between them. The
			// cases fall into four tabs: seventeen boolean function blocks, two comment items, two
			// connection items and seventeen integer function blocks, thirty-eight ids in all.
			switch (itemId)
			{
				// First boolean-tab case; the id passed to the constructor repeats the case label,
				// so the built item's id always equals the id asked for.
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeAdvPosMonToolboxItem":
					// The argument order used by every case, traced for this one: the id; position
					// 1 within its tab; display name from resource "safeAdvPosMonToolboxItem";
					// bitmap from "safeAdvPosMonToolboxBitmap", cast to Bitmap, which throws
					// InvalidCastException if the image is of another type; tab id and localized
					// tab name; F1 keyword "safeAdvPosMon"; tooltip from
					// "safeAdvPosMonToolboxTooltip"; a prototype of FBAdvPosMonBase; and two
					// filters.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeAdvPosMonToolboxItem", (int)1, resources.GetString(@"safeAdvPosMonToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeAdvPosMonToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeAdvPosMon", resources.GetString(@"safeAdvPosMonToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBAdvPosMonBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeAdvPosMonFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeAndToolboxItem":
					// Same layout with position 2. The first filter has type Require, so the item
					// is only enabled where the designer's own filters include
					// ToolboxFilterString; the second uses the default filter type and names this
					// one item alone, so each item can be told apart by its own filter string.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeAndToolboxItem", (int)2, resources.GetString(@"safeAndToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeAndToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeAnd", resources.GetString(@"safeAndToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBAndBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeAndFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeConnShutdownToolboxItem":
					// Position 3; the prototype class follows the pattern used by every
					// function-block case, where the name after "safe" in the id reappears between
					// "FB" and "Base" in the domain class, here FBConnShutdownBase.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeConnShutdownToolboxItem", (int)3, resources.GetString(@"safeConnShutdownToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeConnShutdownToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeConnShutdown", resources.GetString(@"safeConnShutdownToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBConnShutdownBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeConnShutdownFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeDecoupleToolboxItem":
					// Position 4; the tab id string is a fixed literal while the tab name beside
					// it is localized, so the tab is identified the same way in every culture even
					// though its caption changes.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeDecoupleToolboxItem", (int)4, resources.GetString(@"safeDecoupleToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeDecoupleToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeDecouple", resources.GetString(@"safeDecoupleToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBDecoupleBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeDecoupleFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeEdmToolboxItem":
					// Position 5; the resource keys are built from the same name as the id with
					// "ToolboxItem", "ToolboxBitmap" and "ToolboxTooltip" suffixes, so a new item
					// needs all three resources added under matching keys.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeEdmToolboxItem", (int)5, resources.GetString(@"safeEdmToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeEdmToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeEdm", resources.GetString(@"safeEdmToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBEdmBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeEdmFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeEstopToolboxItem":
					// Position 6; like every prototype-carrying case, evaluating this constructor
					// call creates a new FBEstopBase element in the store before the item exists.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeEstopToolboxItem", (int)6, resources.GetString(@"safeEstopToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeEstopToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeEstop", resources.GetString(@"safeEstopToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBEstopBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeEstopFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeMonToolboxItem":
					// Position 7; the F1 keyword is a plain literal and is not localized, unlike
					// the display name and tooltip next to it.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeMonToolboxItem", (int)7, resources.GetString(@"safeMonToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeMonToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeMon", resources.GetString(@"safeMonToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBMonBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeMonFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeMutingToolboxItem":
					// Position 8; the positions within this tab run without gaps from 1 to 17 in
					// the order the cases appear.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeMutingToolboxItem", (int)8, resources.GetString(@"safeMutingToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeMutingToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeMuting", resources.GetString(@"safeMutingToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBMutingBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeMutingFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeOpmodeToolboxItem":
					// Position 9; all arguments are evaluated before the constructor runs, so a
					// missing resource or a failing prototype stops this case without assigning
					// toolboxItem.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeOpmodeToolboxItem", (int)9, resources.GetString(@"safeOpmodeToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeOpmodeToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeOpmode", resources.GetString(@"safeOpmodeToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBOpmodeBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeOpmodeFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeOrToolboxItem":
					// Position 10; the filter array is built anew for each item, so no filter
					// attribute object is shared between items.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeOrToolboxItem", (int)10, resources.GetString(@"safeOrToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeOrToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeOr", resources.GetString(@"safeOrToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBOrBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeOrFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeRsToolboxItem":
					// Position 11; this and the next case differ only in the name part and domain
					// class, FBRsBase here and FBSrBase there, each with its own filter constant.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeRsToolboxItem", (int)11, resources.GetString(@"safeRsToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeRsToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeRs", resources.GetString(@"safeRsToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBRsBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeRsFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeSrToolboxItem":
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeSrToolboxItem", (int)12, resources.GetString(@"safeSrToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeSrToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeSr", resources.GetString(@"safeSrToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBSrBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeSrFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeTofToolboxItem":
					// Position 13; the item is new on every call of this method, since caching
					// happens only in the private overload.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeTofToolboxItem", (int)13, resources.GetString(@"safeTofToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeTofToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeTof", resources.GetString(@"safeTofToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBTofBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeTofFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeTonToolboxItem":
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeTonToolboxItem", (int)14, resources.GetString(@"safeTonToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeTonToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeTon", resources.GetString(@"safeTonToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBTonBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeTonFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeTon2ToolboxItem":
					// Position 15; the name with a trailing digit gets its own resources, filter
					// constant and domain class, FBTon2Base, separate from the plain one in the
					// case above.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeTon2ToolboxItem", (int)15, resources.GetString(@"safeTon2ToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeTon2ToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeTon2", resources.GetString(@"safeTon2ToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBTon2Base.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeTon2FilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeTwohandToolboxItem":
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeTwohandToolboxItem", (int)16, resources.GetString(@"safeTwohandToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeTwohandToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeTwohand", resources.GetString(@"safeTwohandToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBTwohandBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeTwohandFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeXorToolboxItem":
					// Position 17 closes the boolean tab, and seventeen is the value
					// DefaultToolboxTabToolboxItemsCount reports.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeXorToolboxItem", (int)17, resources.GetString(@"safeXorToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeXorToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (boolean)ToolboxTab", resources.GetString(@"FunctionBlocks (boolean)ToolboxTab", culture), "safeXor", resources.GetString(@"safeXorToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBXorBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeXorFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.CommentToolboxItem":
					// First case of the Comments tab; the position starts again at 1 because
					// positions count within one tab, not across the whole toolbox. The tab id and
					// the localized tab-name key both change to the comments tab here.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.CommentToolboxItem", (int)1, resources.GetString(@"CommentToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"CommentToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.CommentsToolboxTab", resources.GetString(@"CommentsToolboxTab", culture), "Comment", resources.GetString(@"CommentToolboxTooltip", culture), this.CreateElementToolPrototype(store, Comment.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(CommentFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.CommentConnectorToolboxItem":
					// Position 2 in the Comments tab. Null is passed where the other cases pass a
					// prototype, so CreateElementToolPrototype is not called and building this
					// item creates no element in the store.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.CommentConnectorToolboxItem", (int)2, resources.GetString(@"CommentConnectorToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"CommentConnectorToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.CommentsToolboxTab", resources.GetString(@"CommentsToolboxTab", culture), "CommentConnector", resources.GetString(@"CommentConnectorToolboxTooltip", culture), null, new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(CommentConnectorFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkToolboxItem":
					// First case of the Connections tab, position 1 again; like the comment
					// connector, it passes no prototype and creates no element when built.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkToolboxItem", (int)1, resources.GetString(@"WiredLinkToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"WiredLinkToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.ConnectionsToolboxTab", resources.GetString(@"ConnectionsToolboxTab", culture), "WiredLink", resources.GetString(@"WiredLinkToolboxTooltip", culture), null, new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(WiredLinkFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkToolboxItem":
					// Position 2 in the Connections tab, yet unlike the other connection item it
					// carries a prototype of Network. Of the four items outside the function-block
					// tabs, two create an element when built and two do not.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkToolboxItem", (int)2, resources.GetString(@"NetworkToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"NetworkToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.ConnectionsToolboxTab", resources.GetString(@"ConnectionsToolboxTab", culture), "Network", resources.GetString(@"NetworkToolboxTooltip", culture), this.CreateElementToolPrototype(store, Network.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(NetworkFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeAddToolboxItem":
					// First case of the integer function-block tab, with positions again running
					// from 1 to 17; this tab has no name or count property of its own in this
					// class, unlike the boolean tab.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeAddToolboxItem", (int)1, resources.GetString(@"safeAddToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeAddToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeAdd", resources.GetString(@"safeAddToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBAddBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeAddFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeCamMonitorToolboxItem":
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeCamMonitorToolboxItem", (int)2, resources.GetString(@"safeCamMonitorToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeCamMonitorToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeCamMonitor", resources.GetString(@"safeCamMonitorToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBCamMonitorBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeCamMonitorFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeCompareToolboxItem":
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeCompareToolboxItem", (int)3, resources.GetString(@"safeCompareToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeCompareToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeCompare", resources.GetString(@"safeCompareToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBCompareBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeCompareFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeCounterToolboxItem":
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeCounterToolboxItem", (int)4, resources.GetString(@"safeCounterToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeCounterToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeCounter", resources.GetString(@"safeCounterToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBCounterBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeCounterFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeDivToolboxItem":
					// Position 5 in the integer tab; the tab id here differs from the boolean one
					// only in the word inside the parentheses, so a typo in either literal would
					// move items to a tab of its own.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeDivToolboxItem", (int)5, resources.GetString(@"safeDivToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeDivToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeDiv", resources.GetString(@"safeDivToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBDivBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeDivFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeEnvelopeToolboxItem":
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeEnvelopeToolboxItem", (int)6, resources.GetString(@"safeEnvelopeToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeEnvelopeToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeEnvelope", resources.GetString(@"safeEnvelopeToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBEnvelopeBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeEnvelopeFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeLimitToolboxItem":
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeLimitToolboxItem", (int)7, resources.GetString(@"safeLimitToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeLimitToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeLimit", resources.GetString(@"safeLimitToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBLimitBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeLimitFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeLoadSensingToolboxItem":
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeLoadSensingToolboxItem", (int)8, resources.GetString(@"safeLoadSensingToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeLoadSensingToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeLoadSensing", resources.GetString(@"safeLoadSensingToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBLoadSensingBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeLoadSensingFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeMulToolboxItem":
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeMulToolboxItem", (int)9, resources.GetString(@"safeMulToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeMulToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeMul", resources.GetString(@"safeMulToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBMulBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeMulFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeSBTToolboxItem":
					// Position 10; names written in capitals, as in this case, keep that spelling
					// in the id, the resource keys, the filter constant and the domain class
					// FBSBTBase alike.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeSBTToolboxItem", (int)10, resources.GetString(@"safeSBTToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeSBTToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeSBT", resources.GetString(@"safeSBTToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBSBTBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeSBTFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeScalingToolboxItem":
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeScalingToolboxItem", (int)11, resources.GetString(@"safeScalingToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeScalingToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeScaling", resources.GetString(@"safeScalingToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBScalingBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeScalingFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeSLIToolboxItem":
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeSLIToolboxItem", (int)12, resources.GetString(@"safeSLIToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeSLIToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeSLI", resources.GetString(@"safeSLIToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBSLIBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeSLIFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeSLI2ToolboxItem":
					// Position 13; like the boolean-tab case with a trailing digit, this one is
					// independent of the case above it, with its own class FBSLI2Base.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeSLI2ToolboxItem", (int)13, resources.GetString(@"safeSLI2ToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeSLI2ToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeSLI2", resources.GetString(@"safeSLI2ToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBSLI2Base.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeSLI2FilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeSLPToolboxItem":
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeSLPToolboxItem", (int)14, resources.GetString(@"safeSLPToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeSLPToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeSLP", resources.GetString(@"safeSLPToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBSLPBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeSLPFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeSpeedToolboxItem":
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeSpeedToolboxItem", (int)15, resources.GetString(@"safeSpeedToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeSpeedToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeSpeed", resources.GetString(@"safeSpeedToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBSpeedBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeSpeedFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeSubToolboxItem":
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeSubToolboxItem", (int)16, resources.GetString(@"safeSubToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeSubToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeSub", resources.GetString(@"safeSubToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBSubBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeSubFilterString) });
					break;
				
				
				case @"FenteFen.SALDesigner.SafetyApplicationLanguage.safeViolationCNTToolboxItem":
					// Last case, position 17 of the integer tab; each of the thirty-eight
					// recognized ids pairs with exactly one filter constant from the top of the
					// class.
					toolboxItem = new global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(@"FenteFen.SALDesigner.SafetyApplicationLanguage.safeViolationCNTToolboxItem", (int)17, resources.GetString(@"safeViolationCNTToolboxItem", culture), (global::System.Drawing.Bitmap)global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject(@"safeViolationCNTToolboxBitmap", culture)), @"FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlocks (integer)ToolboxTab", resources.GetString(@"FunctionBlocks (integer)ToolboxTab", culture), "safeViolationCNT", resources.GetString(@"safeViolationCNTToolboxTooltip", culture), this.CreateElementToolPrototype(store, FBViolationCNTBase.DomainClassId), new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require), new global::System.ComponentModel.ToolboxItemFilterAttribute(safeViolationCNTFilterString) });
					break;
				
				
			}
			// Null for a null or empty id, a null store or an unrecognized id; otherwise a newly
			// built item, since this overload keeps no cache of its own.
			return toolboxItem;
		}
		
		/// <summary>Gets the <see cref="DslModeling::Store"/> for Toolbox item creation.</summary>
		/// <value>The <see cref="DslModeling::Store"/> for Toolbox item creation.</value>
		protected Microsoft.VisualStudio.Modeling.Store ToolboxStore
		{
			// Created on the first read and then returned unchanged by every later read on this
			// instance, until the cleanup handler clears it.
			get
			{
				if (this.toolboxStore == null)
				{
					// Built from ServiceProvider. The cleanup handler is registered before the
					// domain models are loaded.
					this.toolboxStore = new Store(this.ServiceProvider);
					// The handler disposes the store and clears the field. The null check matters
					// because the same handler is subscribed to two events, and whichever runs
					// second finds the field already cleared.
					EventHandler remover = delegate(object o, EventArgs e)
					{
						if (this.toolboxStore != null)
						{
							this.toolboxStore.Dispose();
						}
						this.toolboxStore = null;
					};
					// Subscribing to both process exit and app-domain unload disposes the store
					// whichever of the two ends the domain first.
					AppDomain.CurrentDomain.ProcessExit += remover;
					AppDomain.CurrentDomain.DomainUnload += remover;
					// Loads this language's domain model into the new store, so that the store's
					// element factory knows the domain classes whose DomainClassId values
					// CreateElementToolPrototype passes in.
					this.toolboxStore.LoadDomainModels(typeof(SafetyApplicationLanguageDomainModel));
				}
				// Returns the same store for every later item, so every cached item's prototype is
				// built in one store per helper instance.
				return this.toolboxStore;
			}
		}
		
		/// <summary>Gets the <see cref="ModelingToolboxItem"/> which matches the provided Id.</summary>
		/// <returns>A <see cref="ModelingToolboxItem"/>.</returns>
		private ModelingToolboxItem GetToolboxItem(string itemId)
		{
			// Stays null when the id is unknown, whether that comes from the cache or from a new
			// lookup.
			ModelingToolboxItem requestedToolboxItem = null;
		
			// Load the item from the cache first if it has already been created.
			// This prevents problems with multiple KeyChanging events being called when SetData is.
			// called more than once on a returned DataObject from the Drag&DropHelper.CreateDragData().
			if (!this.toolboxItemCache.TryGetValue(itemId, out requestedToolboxItem))
			{
				// On the first cache miss this read creates the store, registers its cleanup and
				// loads the domain models; later misses reuse it.
				Microsoft.VisualStudio.Modeling.Store tempStore = this.ToolboxStore;
				// Building prototypes creates elements, which the store only allows inside a
				// transaction, so the public overload is called within this one, named
				// "CreateToolboxItems" and disposed at the end of the using block.
				using (Transaction t = tempStore.TransactionManager.BeginTransaction("CreateToolboxItems"))
				{
					// Calls the public overload with the store chosen here; a derived override of
					// that overload is used as well, since it is virtual.
					requestedToolboxItem = this.GetToolboxItem(itemId, tempStore);
					// The result is stored even when it is null, so an unknown id is remembered as
					// unknown and later requests for it skip the store.
					this.toolboxItemCache[itemId] = requestedToolboxItem;
				}
			}
			// Either the cached or the newly built item, or null. A null itemId makes TryGetValue
			// throw ArgumentNullException before the store is touched.
			return requestedToolboxItem;
		}
		
		/// <summary>Gets the data for a particular toolbox item.</summary>
		/// <param name="itemId">The DslModeling <see cref="System.Drawing.Design.ToolboxItem"/> Id to get the data for.</param>
		/// <param name="format">The requested <see cref="System.Windows.Forms.DataFormats.Format"/> for the toolbox item.</param>
		/// <returns>An object representing the toolbox item data if it exists, <see langword="null"/> otherwise.</returns>
		/// <exception cref="System.InvalidOperationException">Thrown when the requested <see cref="System.Drawing.Design.ToolboxItem"/> cannot be found.</exception>
		/// <exception cref="System.InvalidOperationException">Thrown when the requested <see cref="System.Drawing.Design.ToolboxItem"/> doesn't have the appropriate data format.</exception>
		public virtual object GetToolboxItemData(string itemId, DataFormats.Format format)
		{
			// Filled in from the cache-aware private overload below, never from the public one
			// directly.
			ModelingToolboxItem requestedToolboxItem = null;
		
			// The store is assumed to have been initialized with SafetyApplicationLanguageDomainModel.
			System.Resources.ResourceManager resources = SafetyApplicationLanguageDomainModel.SingletonResourceManager;
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
		
			// Going through the cache means that asking for several formats of the same item
			// builds the item, and its prototype element, only once.
			requestedToolboxItem = this.GetToolboxItem(itemId);
			if (requestedToolboxItem != null)
			{
					// Wraps the cached item in a ToolboxItemContainer and takes its serialized
					// data object. A new container and data object are made on every call; only
					// the item itself is shared between calls.
					IDataObject returnObject = new System.Drawing.Design.ToolboxItemContainer((System.Drawing.Design.ToolboxItem)requestedToolboxItem).ToolboxData;
					// Formats are compared by name; if the data object does not report the
					// requested name, the method throws instead of returning null.
					if (returnObject.GetDataPresent(format.Name))
					{
						// Returns the payload stored under that format name, as the container
						// serialized it.
						return returnObject.GetData(format.Name);
					}
					else
					{
						// Message template for an unsupported format, read in the current UI
						// culture.
						string message = resources.GetString("UnsupportedToolboxFormat", culture);
						// The template is used as a composite format string with the format name
						// as its only argument, formatted in the current UI culture, so the
						// message names the format that was refused.
						throw new System.InvalidOperationException(string.Format(culture, message, format.Name));
					}
			}
			else
			{
				// Reached for any id that produced no item: an unrecognized id, one cached earlier
				// as null, or an empty id, since the public overload returns null for it.
				string message = resources.GetString("UnresolvedToolboxItem", culture);
				// Formatted the same way as the format error, with the requested item id as the
				// single argument.
				throw new System.InvalidOperationException(string.Format(culture, message, itemId));
			}
		}

	}
}
