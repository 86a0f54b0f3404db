using System;
using System.Diagnostics.CodeAnalysis;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using TwinCAT.XAE.Automation;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TreeItemAdapters
{
   /// <summary>
   /// Adds no behaviour to the base collection. It exists so that the safety file and folder
   /// adapters return a type of their own, and it is exposed to COM.
   /// </summary>
   [System.Runtime.InteropServices.ComVisible(true)]
   [System.CLSCompliant(false)]
   public class OASafetyProjectItems : Microsoft.VisualStudio.Project.Automation.OAProjectItems
   {

      #region Constructors

      /// <summary>
      /// Constructor. Creates an Automation-ProjectItems representing object for safety projects. (exact copy of the smart device project items automation object)
      /// </summary>
      ///<param name="project">Automation project reference object</param>
      ///<param name="nodeWithItems">Hierarchy node representing node object that possibly has subnodes</param>
      public OASafetyProjectItems(Microsoft.VisualStudio.Project.Automation.OAProject project, Microsoft.VisualStudio.Project.HierarchyNode nodeWithItems)
         : base(project, nodeWithItems)
      { }
      #endregion Constructors
   }

}
