using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling
{
    /// <summary>
    /// View model of the change-port-configuration dialog shown when a user function block is
    /// made from selected blocks: one row per in, out and parameter port of the blocks, and the
    /// layout the schematic of the new block gets (order of execution, graph level or the
    /// original positions).
    /// </summary>
    public class ChangePortConfigDialogViewModel
    {
        private bool mIsOrderOfExecution = true;
        private bool mIsGraphLevel;
        private bool mIsOriginalPositions;

        public ChangePortConfigDialogViewModel(List<FunctionBlockBase> fbbs)
        {
            FbbList = fbbs;
            NetworkCount = fbbs.Select(i => i.Network).Distinct().Count();
            FbPortItems = new ObservableCollection<FunctionBlockPortItemViewModel>();
            foreach (var fbb in fbbs.OrderBy(i => i.OrderOfExecution))
            {
                foreach (InPort inp in fbb.InPorts.OrderBy(i => i.PortNum))
                {
                    FbPortItems.Add(new InPortItemViewModel(null, new FunctionBlockPortWrapper(inp, this), this));
                }
                foreach (OutPort outp in fbb.OutPorts.OrderBy(i => i.PortNum))
                {
                    FbPortItems.Add(new OutPortItemViewModel(null, new FunctionBlockPortWrapper(outp, this), this));
                }
                foreach (ParameterPort pp in fbb.ParameterPorts)
                {
                    FbPortItems.Add(new ParameterPortItemViewModel(null, new FunctionBlockPortWrapper(pp, this), this));
                }
            }
        }

        /// <summary>
        /// The blocks the user function block is made of.
        /// </summary>
        public List<FunctionBlockBase> FbbList { get; private set; }

        /// <summary>
        /// The number of networks the blocks lie in.
        /// </summary>
        public int NetworkCount { get; private set; }

        public ObservableCollection<FunctionBlockPortItemViewModel> FbPortItems { get; private set; }

        /// <summary>
        /// The checked in ports grouped by what feeds them: in ports wired or referenced to the
        /// same out port, or reading the same variable, are fed by one port of the user function
        /// block. The key holds the first port of a group (by order of execution, port number)
        /// and its name on the user function block; the list holds every port of the group.
        /// </summary>
        public Dictionary<KeyValuePair<InPort, string>, List<InPort>> PortCheckList
        {
            get
            {
                var result = new Dictionary<KeyValuePair<InPort, string>, List<InPort>>();
                var items = FbPortItems.OfType<InPortItemViewModel>().Where(i => i.IsChecked)
                    .OrderBy(i => i.Object.InPort.FunctionBlockBase.OrderOfExecution).ThenBy(i => i.Object.InPort.PortNum);
                foreach (var group in items.GroupBy(i => FeedOf(i.Object.InPort)))
                {
                    var first = group.First();
                    result.Add(new KeyValuePair<InPort, string>(first.Object.InPort, first.PortName),
                        group.Select(i => i.Object.InPort).ToList());
                }
                return result;
            }
        }

        /// <summary>
        /// What feeds an in port: its source out port, else its variable, else the port itself.
        /// </summary>
        private static object FeedOf(InPort inp)
        {
            var source = inp.SourceFunctionBlockPorts.OfType<OutPort>().FirstOrDefault()
                         ?? inp.LocalRefLinkSourceFBPorts.OfType<OutPort>().FirstOrDefault();
            if (source != null)
            {
                return source;
            }
            if (!string.IsNullOrEmpty(inp.AssignedVariable))
            {
                return inp.AssignedVariable;
            }
            return inp;
        }

        public bool IsOrderOfExecution
        {
            get { return mIsOrderOfExecution; }
            set { SetLayout(value, false, false); }
        }

        public bool IsGraphLevel
        {
            get { return mIsGraphLevel; }
            set { SetLayout(false, value, false); }
        }

        public bool IsOriginalPositions
        {
            get { return mIsOriginalPositions; }
            set { SetLayout(false, false, value); }
        }

        /// <summary>
        /// The three layouts exclude each other; clearing one leaves the others as they are.
        /// </summary>
        private void SetLayout(bool orderOfExecution, bool graphLevel, bool originalPositions)
        {
            if (!orderOfExecution && !graphLevel && !originalPositions)
            {
                return;
            }
            mIsOrderOfExecution = orderOfExecution;
            mIsGraphLevel = graphLevel;
            mIsOriginalPositions = originalPositions;
        }
    }
}
