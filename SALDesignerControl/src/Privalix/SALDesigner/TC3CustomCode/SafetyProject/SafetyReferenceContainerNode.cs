namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    using System;
    using Microsoft.Build.Evaluation;
    using Microsoft.VisualStudio.Project;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// This class is responsible for storing Privalix_TwinSAFE_Fb_* references and  displaying the 
    /// reference folder.
    /// </summary>
    public class SafetyReferenceContainerNode : ReferenceContainerNode, IReferenceContainer
    {
        /// <summary>
        /// Currently used image index for an open icon in the project.
        /// </summary>
        private IntPtr mInvalidOpenIcon;

        /// <summary>
        /// Currently used image index for a closed icon in the project.
        /// </summary>
        private IntPtr mInvalidClosedIcon;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="root">Safety project node.</param>
        public SafetyReferenceContainerNode(SafetyProjectNode root)
            : base(root)
        {
            // Registers this container with the project node as soon as it exists, so the project
            // can reach it before any references are loaded.
            root.SetSafetyReferenceContainerNode(this);
        }

        /// <summary>
        /// Used to load the reference of the project.
        /// </summary>
        /// <param name="buildProject">The msbuild project on which to load the references.</param>
        void IReferenceContainer.LoadReferencesFromBuildProject(Project buildProject)
        {
            SafetyProjectNode projectMgr = (SafetyProjectNode)this.ProjectMgr;

            // Load references
            base.LoadReferencesFromBuildProject(buildProject);
        }

        /// <summary>
        /// Gets the sort priority for delete build order
        /// </summary>
        public override int SortPriority
        {
            // A low fixed priority, used when the base project orders nodes for delete and build.
            get { return 1; }
        }

        /// <summary>
        /// Gets the id of the refer container menu.
        /// </summary>
        public override int MenuCommandId
        {
            // Fixed identifier of the context menu shown for the references folder.
            get { return 3584; }
        }

        /// <summary>
        /// Supported reference types by the project. 
        /// </summary>
        protected override string[] SupportedReferenceTypes
        {
            get
            {
                // Only items of this MSBuild item type are read from the project file as
                // references; a new type has to be added here and in CreateReferenceNode.
                return new string[]
                           {
                               "UserFbLibraryReference",     // ItemType
                           };
            }
        }

        /// <summary>
        /// Creates a reference node
        /// </summary>
        /// <param name="referenceType">Reference type.</param>
        /// <param name="element">Reference item.</param>
        /// <returns>Reference node.</returns>
        protected override ReferenceNode CreateReferenceNode(string referenceType, ProjectElement element)
        {
            ReferenceNode rn = null;

            switch (referenceType)
            {
                // Unknown reference types fall through and yield null, so no node is created for
                // them.
                case "UserFbLibraryReference":
                    rn = new SafetyReferenceNode(this.ProjectMgr, element);
                    break;
            }

            return rn;
        }

        /// <summary>
        /// Gets the icon to show in the folders hierarchy. If not all references are valid we will overlay a warning/error badge over the default reference folder icon.
        /// </summary>
        /// <param name="open">Flag determines if the folder is open or closed.</param>
        /// <returns>Index in the image list.</returns>
        public override object GetIconHandle(bool open)
        {
            // The base handle is fetched first because it is the picture the warning overlay is
            // drawn onto.
            object iconHandle = base.GetIconHandle(open);

            // Check if there are references that are not valid Fb libraries or disabled, if so add a warning sign
            bool foundAllReferences = true;
            // Stops at the first invalid reference; one bad library is enough to mark the whole
            // folder.
            foreach (var refNode in this.EnumReferences())
            {
                SafetyReferenceNode safetyRefNode = refNode as SafetyReferenceNode;
                if (safetyRefNode != null && safetyRefNode.IsReferenceValid() == false)
                {
                    foundAllReferences = false;
                    break;
                }
            }

            // paint overlay warning icon
            if (foundAllReferences == false)
            {
                if (!open)
                {
                    // use cached icon
                    if (mInvalidClosedIcon == IntPtr.Zero)
                    {
                        // The overlay icon is built once per state and cached, so a new icon
                        // handle is not created every time the tree repaints. The cache is not
                        // rebuilt if the base icon changes later.
                        mInvalidClosedIcon = PaintOverlayWarningIcon((IntPtr)iconHandle);
                    }
                    return mInvalidClosedIcon;
                }
                else
                {
                    // use cached icon
                    if (mInvalidOpenIcon == IntPtr.Zero)
                    {
                        // The open state gets its own cache, because the open and closed folders
                        // have different base icons.
                        mInvalidOpenIcon = PaintOverlayWarningIcon((IntPtr)iconHandle);
                    }
                    return mInvalidOpenIcon;
                }
            }

            // With every reference valid, the unmodified base icon is returned and the cached
            // overlay icons stay unused.
            return iconHandle;
        }

        /// <summary>
        /// Create a node based on a SafetyModule item.
        /// </summary>
        /// <param name="item">SafetyModule item.</param>
        /// <returns>Node ceated for safetyModule</returns>
        internal SafetyReferenceNode CreateReferenceNode(UserFbLibrary item)
        {
            string referenceType = "UserFbLibraryReference";
            // The cast assumes this reference type always produces a SafetyReferenceNode; any
            // other result would make the metadata calls below throw.
            var node = CreateReferenceNode(referenceType, new ProjectElement(this.ProjectMgr, item.FilePath, referenceType)) as SafetyReferenceNode;
            node.ItemNode.SetMetadata("Company", item.Company);
            node.ItemNode.SetMetadata("Name", item.Name);
            node.ItemNode.SetMetadata("Version", item.Version);
            // Id and Crc are stored as text and parsed back by SafetyReferenceNode.GetLibraryInfo,
            // so their formats must round-trip through Guid.TryParse and UInt32.TryParse.
            node.ItemNode.SetMetadata("Id", item.Id.ToString());
            node.ItemNode.SetMetadata("Crc", item.Crc.ToString());
            return node;
        }

        /// <summary>
        /// Paint warning symbol into icon.
        /// </summary>
        /// <param name="iconHandle">Base icon.</param>
        /// <returns>New icon handle.</returns>
        private IntPtr PaintOverlayWarningIcon(IntPtr iconHandle)
        {
            // Icons in the tree are 16x16 pixels. The base icon is shrunk to 12x12 and placed at
            // x=2, leaving room for the 14x14 warning sign drawn at y=2, which overlaps its lower
            // left.
            Bitmap newIconBitmap = new Bitmap(16, 16);
            using (Graphics newIconGraphics = Graphics.FromImage(newIconBitmap))
            {
                Bitmap bmp = ResizeBitmap(Bitmap.FromHicon(iconHandle), 12, 12);
                newIconGraphics.DrawImage(bmp, 2, 0);

                Bitmap shield = ResizeBitmap(SystemIcons.Warning.ToBitmap(), 14, 14);
                newIconGraphics.DrawImage(shield, 0, 2);
            }
            // GetHicon creates a new native handle each time it is called, which is why
            // GetIconHandle keeps the result in a cache.
            iconHandle = newIconBitmap.GetHicon();
            return iconHandle;
        }

        /// <summary>
        /// Resize a bitmap
        /// </summary>
        /// <param name="bmp">Bitmap to resize.</param>
        /// <param name="width">Target width.</param>
        /// <param name="height">Target Height.</param>
        /// <returns>New created bitmap. Ownership is moved to the calling function.</returns>
        private Bitmap ResizeBitmap(Bitmap bmp, int width, int height)
        {
            // The returned bitmap belongs to the caller.
            Bitmap newBitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(newBitmap))
            {
                g.DrawImage(bmp, 0, 0, width, height);
            }
            return newBitmap;
        }
    }
}
