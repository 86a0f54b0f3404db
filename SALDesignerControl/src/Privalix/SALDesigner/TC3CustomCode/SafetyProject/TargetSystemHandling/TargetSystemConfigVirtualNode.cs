using System;
using System.Linq;
using Microsoft.VisualStudio.Project;
using System.Runtime.CompilerServices;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    internal class TargetSystemConfigVirtualNode : HierarchyNode
    {
        // Parent
        SafetyProjectNode mParent;

        // Constants
        private const string NAME_TARGETSYSTEMCONFIG_VIRTUALNODE = "Target System";

        // <summary>
        // GUID (Safety Project Config Node)
        // </summary>        
        private static Guid mGuid = new Guid("9A85B69C-9334-44A3-BAB8-43E17587A0DE");

        // OneTime Bool Helper for defining an event handler for  mParent.TargetSystemHandler.Saved (not done in constructor)
        private bool mIsTargetSystemConfigSavedEventDefined = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Safety Project Node reference</param>
        public TargetSystemConfigVirtualNode(SafetyProjectNode parent)
            : base(parent.ProjectMgr)
        {
            //Exclude the node from flagging the project as dirty.            
            this.ExcludeNodeFromScc = true;

            // Safety Project Node reference
            mParent = parent;
        }

        /// <summary>
        /// Safety Project Node has save TargetSystem config file to disk --> flag changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TargetSystemHandler_Saved(object sender, TargetSystemConfigSavedEventArgs e)
        {
            // Redraw the icon to reflect the current target system state
            this.ReDraw(Microsoft.VisualStudio.Project.UIHierarchyElement.Icon);
        }


        /// <summary>
        /// Rename label in Visual Studio Solution Explorer, always null since Target System context menu has no rename function
        /// </summary>
        /// <returns></returns>
        public override string GetEditLabel()
        {
            // Returning null tells the hierarchy this node cannot be renamed.
            return null;
        }

        /// <summary>
        /// Directory the TargtSystem.xml configuration file resdies
        /// </summary>
        public override string Url
        {
            get
            {
                return this.mParent.Url + @"\Target System";
            }
        }

        /// <summary>
        /// Label caption displayed in project explorer tree
        /// </summary>
        public override string Caption
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_TargetSystem;
            }
        }

        /// <summary>
        /// TargetSystem config node guid
        /// </summary>
        public override System.Guid ItemTypeGuid
        {
            get { return mGuid; }
        }

        /// <summary>
        /// Context menu calling target system virtual node
        /// </summary>
        public override int MenuCommandId
        {
            // This id selects the context menu for the Target System node.
            get { return 1072; }
        }

        /// <summary>
        /// Icon displayed for target system
        /// </summary>
        /// <param name="open"></param>
        /// <returns></returns>
        public override object GetIconHandle(bool open)
        {
            // Connect to Safety Project Node TargetConfigChanged Event
            if (!mIsTargetSystemConfigSavedEventDefined)
            {
                // The handler is attached lazily on the first icon request, guarded by the flag so
                // it is attached only once.
                mParent.TargetSystemHandler.Saved += new EventHandler<TargetSystemConfigSavedEventArgs>(TargetSystemHandler_Saved);
                mIsTargetSystemConfigSavedEventDefined = true;
            }

            // TargetSystem CRC does not match project CRC
            if (mParent.TargetSystemHandler.FileCrcMismatch)
            {
                // A CRC mismatch shows the "config changed" icon, and the Saved handler redraws
                // the icon to refresh it.
                return mParent.SafetyProjectImageHandler.GetIconHandle((int)SafetyProjectNode.SafetyProjectIcons.MapErrorIcon);
            }

            return mParent.SafetyProjectImageHandler.GetIconHandle((int)SafetyProjectNode.SafetyProjectIcons.MapIcon);
        }

        /// <summary>
        /// Default action method
        /// </summary>
        protected override void DoDefaultAction()
        {
            ((SafetyProjectNode)this.ProjectMgr).OpenPropertyPage();
            // The property page is opened before the base default action runs.
            base.DoDefaultAction();
        }

        /// <summary>
        /// Position in Visual Studio Project tree Explorer
        /// </summary>
        public override int SortPriority
        {
            get
            {
                // A lower value places the node higher among its siblings in the tree.
                return 2;
            }
        }

        /// <summary>
        /// Cleanup
        /// </summary>
        /// <param name="disposing">TargetSystem config saved event handler removal</param>
        protected override void Dispose(bool disposing)
        {
            // Removing the handler is harmless even if it was never attached, because removing an
            // unattached delegate has no effect.
            mParent.TargetSystemHandler.Saved -= TargetSystemHandler_Saved;
            base.Dispose(disposing);
        }
    }
}
