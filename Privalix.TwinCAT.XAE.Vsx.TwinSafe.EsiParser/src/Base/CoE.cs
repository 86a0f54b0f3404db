using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    /// <summary>
    /// CoE mailbox settings with their init commands.
    /// </summary>
    public class CoE
    {
        #region XmlNodeConstants

        private const string XML_INITCMD = "InitCmd";
        #endregion XmlNodeConstants

        #region Properties

        private List<CoEInitCmd> mInitCmds;

        /// <summary>
        /// Gets the init CMDS.
        /// </summary>
        /// <value>The init CMDS.</value>
        public ReadOnlyCollection<CoEInitCmd> InitCmds
        {
            // A new read-only wrapper is made on every access; it reflects the live list without
            // copying it.
            get { return new ReadOnlyCollection<CoEInitCmd>(mInitCmds); }
        }

        /// <summary>
        /// Gets the mailbox.
        /// </summary>
        /// <value>The mailbox.</value>
        public Mailbox Mailbox { get; private set; }
        #endregion Properties

        #region Constructor
        private CoE()
        {
            mInitCmds = new List<CoEInitCmd>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CoE"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="node">The node.</param>
        public CoE(Mailbox parent, XmlNode node)
            : this()
        {
            Mailbox = parent;

            // Only InitCmd children are taken, in document order; other children are skipped.
            if (node.HasChildNodes)
            {
                foreach (XmlNode nodeInitCmd in node.ChildNodes)
                {
                    if (nodeInitCmd.Name == XML_INITCMD)
                    {
                        CoEInitCmd initCmd = new CoEInitCmd(this, nodeInitCmd);
                        mInitCmds.Add(initCmd);
                    }
                }
            }
        }
        #endregion Constructor
    }
}
