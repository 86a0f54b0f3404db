using System;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Microsoft.VisualStudio.Shell.Interop;
using TwinCAT.XAE.Automation;
using EnvDTE;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TreeItemAdapters
{
   /// <summary>
   /// Exposed to COM. Unlike the file adapter, this one always returns the safety items collection
   /// for its children, with no project setting checked.
   /// </summary>
   [System.Runtime.InteropServices.ComVisible(true)]
   [System.CLSCompliant(false)]
   public class OASafetyFolderItem : Microsoft.VisualStudio.Project.Automation.OAFolderItem
   {
      #region Constructors

      /// <summary>
      /// Constructor. Creates an Automation-FolderItem representing object for safety projects. (exact copy of the smart device folder item automation object)
      /// </summary>
      ///<param name="project">Automation project object as project reference</param>
      ///<param name="node">Hierarchy node object as folder node</param>
      public OASafetyFolderItem(Microsoft.VisualStudio.Project.Automation.OAProject project, Microsoft.VisualStudio.Project.FolderNode node)
         : base(project, node)
      { }
      #endregion Constructors

      #region Overwritten methods

      /// <summary>
      /// Returns the project items collection representing childnodes to this folder node.
      /// </summary>
      public override ProjectItems Collection
      {
         get
         {
            // A new collection object is created on every read, so callers should not depend on
            // getting the same instance back.
            return new OASafetyProjectItems(this.Project, this.Node);
         }
      }

      /// <summary>
      /// Returns the underlying safety project folder item representation.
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
      #endregion Overwritten methods
   }
}
