/*
 * Abstract base for initialization commands read from XML. It collects the state transitions in
 * which a command applies, its data bytes and an optional comment, and keeps an untyped Parent
 * reference. Derived classes can reuse the protected element name constants.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Xml;
    using global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

    public abstract class InitCmd {
        protected const string XML_TRANSITION = "Transition";
        protected const string XML_DATA = "Data";
        protected const string XML_COMMENT = "Comment";

        private List<Transition> mTransitions;

        public object Parent { get; private set; }

        public ReadOnlyCollection<Transition> Transitions {
            // Each read wraps the list in a new ReadOnlyCollection. Callers cannot change it
            // through the wrapper, but they see later changes to the list.
            get { return new ReadOnlyCollection<Transition>(mTransitions); }
        }

        public byte[] Data { get; private set; }

        public string Comment { get; private set; }

        private InitCmd() {
            mTransitions = new List<Transition>();
        }

        public InitCmd(object parent, XmlNode node)
            : this() {
            this.Parent = parent;
            foreach (XmlNode childNode in node.ChildNodes) {
                switch (childNode.Name) {
                case XML_TRANSITION:
                    Transition transition = (Transition)Enum.Parse(typeof(Transition), childNode.InnerText);
                    // Duplicate transitions are dropped, so the list keeps first-seen order
                    // without repeats. An unknown transition name makes Enum.Parse throw.
                    if (mTransitions.Contains(transition)) {
                        break;
                    }
                    mTransitions.Add(transition);
                    break;

                case XML_COMMENT:
                    this.Comment = childNode.InnerText;
                    break;

                case XML_DATA:
                    // Data and Comment stay null when their elements are absent. A repeated
                    // element overwrites the earlier value.
                    this.Data = StringParsing.ParseHexBinary(childNode.InnerText);
                    break;
                }
            }
        }
    }
}
