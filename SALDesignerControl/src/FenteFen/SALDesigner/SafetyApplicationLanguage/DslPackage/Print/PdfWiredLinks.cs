/*
 * Collects the wired links touching one function block shape into PdfWiredLink nodes for a
 * network's PDF layout.
 */
using Microsoft.VisualStudio.Modeling;
using System.Collections.Generic;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfWiredLinks : PdfShapeElements<PdfWiredLink>
    {
        #region Attributes

        private FunctionBlockBaseShape mConnectedFb;

        #endregion

        #region Properties

        public FunctionBlockBaseShape ConnectedFb 
        {
            get
            {
                return mConnectedFb;
            }
            set
            {
                mConnectedFb = value;
            }
        }

        #endregion

        #region Constructor

        public PdfWiredLinks(PdfNetwork parent)
            : base(parent)
        {
        }

        #endregion

        #region Main

        /// <summary>
        /// ConnectedFb must be set before this runs, since both queries and each new PdfWiredLink
        /// read it.
        /// </summary>
        public void SetWiredLink()
        {
	        var emlWireToList = ConnectedFb.Store.ElementDirectory.FindElements<WiredLinkConnector>().Where(x => x.FromShape.ParentShape 
                == 
                ConnectedFb).ToList();
            // Appends connectors whose target port belongs to the block to those whose source port
            // does. A link with both ends on the block appears twice at this point.
            emlWireToList.AddRange(ConnectedFb.Store.ElementDirectory.FindElements<WiredLinkConnector>().Where(x => x.ToShape.ParentShape == ConnectedFb).ToList());

	        // Distinct removes that doubling, so each connector is added once per call. Calling
	        // this again adds the same links again.
	        foreach (var wiredLinkConnector in emlWireToList.Distinct().ToList())
	        {
		        var wiredLink = new PdfWiredLink(this, wiredLinkConnector);
		        Add(wiredLink);
	        }
        }

        #endregion
    }
}
