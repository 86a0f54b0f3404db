using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using TwinCAT.XAE.Automation;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TreeItemAdapters
{

   /// <summary>
   /// ComVisible so that IDE automation clients can reach this project object through COM.
   /// </summary>
   [System.Runtime.InteropServices.ComVisible(true)]
   [System.CLSCompliant(false)]
   public class OASafetyProject : Microsoft.VisualStudio.Project.Automation.OAProject
   {

      #region Constructors

      /// <summary>
      /// Constructor. Creates an Automation-Project representing object for safety projects. (exact copy of the smart device project automation object)
      /// </summary>
      ///<param name="project">Hierarchy node object as project reference</param>
      public OASafetyProject(SafetyProjectNode project)
         : base(project)
      {
      }
      #endregion Constructors

      #region Overwritten methods

      /// <summary>
      /// Returns the underlying safety project object.
      /// </summary>
      public override object Object
      {
         get
         {
            // For a TwinCAT hierarchy node, automation receives the system manager tree item
            // rather than the default project object. Other nodes fall back to the base behaviour.
            ITcHierarchyNode tcNode = this.Project as ITcHierarchyNode;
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
