namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    using System.Xml;

    /// <summary>
    /// This class represents the safety logic of a <see cref="Module"/>
    /// </summary>
    public class TwinSAFELogic : TwinSAFELogicBase
    {
        /// <summary>
        /// The containing <see cref="Module"/>
        /// </summary>
        public Module Module { get; private set; }

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="module">The containing <see cref="Module"/></param>
        /// <param name="node">The xml node to be parsed.</param>
        public TwinSAFELogic(Module module, XmlNode node)
            : base(node)
        {
            // Set after the base constructor has run, so Module is still null while the base
            // parses the node.
            this.Module = module;
        } 
    }
}
