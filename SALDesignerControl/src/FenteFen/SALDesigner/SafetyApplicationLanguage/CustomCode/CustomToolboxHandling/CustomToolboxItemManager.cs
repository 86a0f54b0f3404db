using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Shell.Interop;
using System.Drawing.Design;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio;
using System.IO;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.CustomToolboxHandling
{
    public static partial class CustomToolboxItemManager
    {
        #region Static Properties


        internal static IToolboxService ToolboxService
        {
            get { return Package.GetGlobalService(typeof(IToolboxService)) as IToolboxService; }
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Each project's items are removed before being recreated, so repeated calls do not
        /// duplicate entries.
        /// </summary>
        internal static void SetupCustomToolboxItems(IEnumerable<SafetyProjectNode> safetyProjectNodes)
        {
            if (!IsToolboxInitialized())
            { return; }//Toolbox not initialized

            if (safetyProjectNodes != null)
            {
                foreach (var spn in safetyProjectNodes)
                {
                    if (spn != null)
                    {
                        RemoveCustomToolboxItems(spn);
                        CreateAndAddCustomToolboxItems(spn);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the custom toolbox items and adds them to the toolbox service
        /// </summary>
        /// <param name="spn">The safety project node for which to initialize the custom functionblocks</param>
        public static void CreateAndAddCustomToolboxItems(SafetyProjectNode spn)
        {
            // spn must not be null; this method does not check it.
            if (!IsToolboxInitialized())
            { return; }//Toolbox not initialized

            foreach (var kvp in spn.UserFbHandler.GetAllSafetyFileNodesAndModels())
            {
                AddCustomToolboxItem(spn, kvp);
            }
        }

        /// <summary>
        /// Adds a custom toolbox item for a safety file node
        /// </summary>
        /// <param name="spn">The safet project node for which to add the custom funciton block</param>
        /// <param name="kvp">The safety file node and the matching AppModel</param>
        private static void AddCustomToolboxItem(SafetyProjectNode spn,
                                                 KeyValuePair<SafetyFileNode, SafetyApplication> kvp)
        {
            //add the custom item for toolbox handling
            string defaultName = Path.GetFileNameWithoutExtension(kvp.Key.Caption);
            AddCustomToolboxItem(spn, kvp, defaultName);
        }

        /// <summary>
        /// Adds a custom toolbox item for a safety file node
        /// </summary>
        /// <param name="kvp">The kvp.</param>
        /// <param name="name">The name.</param>
        internal static void AddCustomToolboxItem(SafetyProjectNode spn,
                                                  KeyValuePair<SafetyFileNode, SafetyApplication> kvp, 
            string name)
        {
            if (!IsToolboxInitialized())
            { return; }//Toolbox not initialized
            
            //Create a custom toolbox item for the current tool box and add it to the tool box
            if (kvp.Value != null && kvp.Value.Store != null && !kvp.Value.Store.Disposed)
            {
                // Creating the user function block for the toolbox needs an open transaction on
                // the model's store.
                using (var trans = kvp.Value.Store.TransactionManager.BeginTransaction("Add User FunctionBlock"))
                {
                    string categoryAndTabName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_UserFBs;
                    UserFunctionBlock ufb = null;

                    var userFBHandler = new DslPackage.CustomCode.UserFunctionBlockHandling.UserFunctionBlockHandler(kvp.Value, (UserFunctionBlock)null, spn);
                    // If creation fails, nothing is added and the transaction is disposed without
                    // commit.
                    if (!userFBHandler.CreateUserFunctionBlockForToolboxHandling(kvp.Value, null, out ufb))
                    { return; }

                    var toolboxItemInfo = new ToolboxItemViewModel() { Name = name };
                    toolboxItemInfo.Category = categoryAndTabName;
                    toolboxItemInfo.Description = ufb.Notes;
                    toolboxItemInfo.Version = string.Empty;
                    toolboxItemInfo.Company = string.Empty;
                    CustomModelingToolboxItem toolboxItem = CreateCustomModelingToolBoxItem(spn, ufb, toolboxItemInfo);
                    if (toolboxItem != null)
                    {
                        //Add the tool node to the toolbox service
                        ToolboxService.AddToolboxItem(toolboxItem, categoryAndTabName);
                    }
                }
            }
        }

        /// <summary>
        /// Removes all custom tool box items from the tool box
        /// </summary>
        internal static void RemoveCustomToolboxItems(SafetyProjectNode spn)
        {
            if (!IsToolboxInitialized())
            { return; }//Toolbox not initialized

            foreach (var kvp in spn.UserFbHandler.GetAllSafetyFileNodesAndModels())
            {
                RemoveCustomToolboxItem(spn, kvp);
            }
            
            //Look for and remove the tab from the toolbox
            IVsToolbox shellToolBox = spn.GetService(typeof(IVsToolbox)) as IVsToolbox;
            // The tab is removed only when exactly one project is loaded, so other projects keep
            // their user function block tab.
            if (shellToolBox != null && spn.Package != null && ((SafetyApplicationLanguagePackage)spn.Package).Projects.Count() == 1)
            {
                shellToolBox.RemoveTab("User FBs");
            }
        }
        
        /// <summary>
        /// Removes the custom tool box item of a user function block from the tool box
        /// </summary>
        internal static void RemoveCustomToolboxItem(SafetyProjectNode spn,
                                                     KeyValuePair<SafetyFileNode, SafetyApplication> kvp)
        {
            if (!IsToolboxInitialized())
            { return; }//Toolbox not initialized

            if (kvp.Value == null)
            { return; }//No model, so no toolbox item was added

            IToolboxService toolboxService = ToolboxService;
            bool found = false;
            foreach (ToolboxItem item in toolboxService.GetToolboxItems("User FBs"))
            {
                if (item is CustomModelingToolboxItem)
                {
                    CustomModelingToolboxItem customItem = item as CustomModelingToolboxItem;
                    // Item ids combine the project's session guid and the user FB id, for example
                    // "<guid>_<id>", so equal FBs in different projects stay distinct.
                    if (customItem.Id == spn.SessionProjectGuid.ToString() + "_" + kvp.Value.UserFbId.ToString())
                    {
                        toolboxService.RemoveToolboxItem(customItem);
                        found = true;
                        break;
                    }
                }
            }

            // If the item is no longer under the tab, all toolbox items are searched by the same
            // id.
            if(!found)
            {
                //try deleting for changed user fb's (e.g. signature)
                string toolboxItemId = spn.SessionProjectGuid.ToString() + "_" + kvp.Value.UserFbId.ToString();
                CustomModelingToolboxItem toolboxItem = GetCustomToolboxItemsFromToolbox(ToolboxService).FirstOrDefault(i => i.Id == toolboxItemId);
                if (toolboxItem != null)
                {
                    ToolboxService.RemoveToolboxItem(toolboxItem);
                }
            }
        }

        private static List<CustomModelingToolboxItem> GetCustomToolboxItemsFromToolbox(IToolboxService toolbox)
        {
            var res = new List<CustomModelingToolboxItem>();
            foreach (ToolboxItem item in toolbox.GetToolboxItems())
            {
                if (item is CustomModelingToolboxItem)
                {
                    res.Add(item as CustomModelingToolboxItem);
                }
            }
            return res;
        }

        private static ElementGroupPrototype CreateElementToolPrototype(Microsoft.VisualStudio.Modeling.Store store, ModelElement element)
        {
            // Create an ElementGroup containing the element itself, and any other elements that will be created with it.
            var group = new ElementGroup(store.DefaultPartition);
            // Passing true adds the element together with its embedded children, so a drag onto
            // the diagram copies the whole graph.
            group.AddGraph(element, true);
            // Create an ElementGroupPrototype and return it.
            // This object will create copies of the ElementGroup when it is dragged onto the diagram.
            return group.CreatePrototype();
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// All toolbox operations are skipped until the IDE reports the toolbox as initialized.
        /// </summary>
        private static bool IsToolboxInitialized()
        {
            return KnownUIContexts.ToolboxInitializedContext.IsActive;
        }
        #endregion
    }
}
