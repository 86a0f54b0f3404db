using System;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Microsoft.VisualStudio.Shell.Interop;
using TwinCAT.XAE.Automation;
using EnvDTE;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TreeItemAdapters
{
   /// <summary>
   /// Exposed to COM for automation. Object and ProjectItems are overridden so that TwinCAT nodes
   /// are handled like the other safety adapters.
   /// </summary>
   [System.Runtime.InteropServices.ComVisible(true)]
   [System.CLSCompliant(false)]
   public class OASafetyFileItem : Microsoft.VisualStudio.Project.Automation.OAFileItem
   {

      #region Constructors

      /// <summary>
      /// Constructor. Creates an Automation-File representing object for safety projects. (exact copy of the smart device file item automation object)
      /// </summary>
      ///<param name="project">Automation project object as project reference</param>
      ///<param name="node">Hierarchy node object as file node</param>
      public OASafetyFileItem(Microsoft.VisualStudio.Project.Automation.OAProject project, Microsoft.VisualStudio.Project.FileNode node)
         : base(project, node)
      { }
      #endregion Constructors

      #region Overwritten methods

      /// <summary>
      /// Returns the project items collection representing childnodes to this file node.
      /// </summary>
      public override ProjectItems ProjectItems
      {
         get
         {
            // A safety items collection is returned only when the project allows file nodes to
            // have children. Otherwise the base collection is kept.
            if (this.Project.Project.CanFileNodesHaveChilds)
               return new OASafetyProjectItems(this.Project, this.Node);

            return base.ProjectItems;
         }
      }

      /// <summary>
      /// Returns the underlying safety project file item representation.
      /// </summary>
      public override object Object
      {
         get
         {
            // A TwinCAT hierarchy node gives its system manager tree item; any other node gives
            // the base object.
            ITcHierarchyNode tcNode = base.Node as ITcHierarchyNode;
            if (tcNode != null)
            {
               return tcNode.SysManTreeItem;
            }
            return base.Object;
         }
      }      

      #endregion Overridden methods

   }

   
}
