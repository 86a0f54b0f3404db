using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Wraps a function block together with the chain of user function blocks it is nested in,
    /// keyed from 1 (outermost) upward, and maps its ports to the matching ports of those outer
    /// blocks.
    /// </summary>
    public class FunctionBlockWrapper
    {
        private FunctionBlock mOriginalFunctionblock;
        private UserFunctionBlock mApplUserFunctionBlock;
        private long mOderOfExecution;
        private bool mCanDebug;
        private bool mIsFunctionBlockNotLibraryElement;
        private Dictionary<uint, UserFunctionBlock> mUserFunctionBlocks;
        private List<UserFunctionBlock> mUserFbs;
        /// <summary>
        /// Same blocks ordered by key from highest to lowest, so lookups start at the innermost
        /// block and walk outward.
        /// </summary>
        private List<UserFunctionBlock> mUserFBsOrderedByDescending;

        public FunctionBlock FunctionBlock
        {
            get { return this.mOriginalFunctionblock; }
        }

        public UserFunctionBlock UserFunctionBlock
        {
            get { return this.mApplUserFunctionBlock; }
        }

        public Network Network
        {
            get
            {
                if (UserFunctionBlock != null)
                {
                    return this.UserFunctionBlock.Network;
                }

                // With no enclosing user block the network of the function block itself is used.
                return this.FunctionBlock.Network;
            }
        }

        public long OrderOfExecution
        {
            get { return this.mOderOfExecution; }
        }

        public List<UserFunctionBlock> UserFunctionBlocks
        {
            get { return this.mUserFbs; }
        }

        public string LocalPathOfOriginalFb
        {
            get
            {
                // Joins the instance names of the enclosing blocks in dictionary order, each
                // followed by a dot, then the block's own name, e.g. "A.B.Fb".
                string localFbPath = string.Empty;
                if (this.mUserFunctionBlocks != null)
                {
                    foreach (UserFunctionBlock ufb in UserFunctionBlocks)
                    {
                        localFbPath += ufb.InstanceName + ".";
                    }
                }

                localFbPath += this.FunctionBlock.InstanceName;
                return localFbPath;
            }
        }

        public string LocalPathOfUserFBsBeforeOriginalFb
        {
            get
            {
                string localFbPath = string.Empty;
                // Assumes the keys run without gaps from 1 to Count; a missing key throws
                // KeyNotFoundException. Names are joined by dots with none after the last, e.g.
                // "A.B".
                for (int i = 1; this.mUserFunctionBlocks != null && i <= this.mUserFunctionBlocks.Count; i++)
                {
                    localFbPath += this.mUserFunctionBlocks[(uint) i].InstanceName;
                    if ((i + 1) <= this.mUserFunctionBlocks.Count)
                    {
                        localFbPath += ".";
                    }
                }
                return localFbPath;
            }
        }

        public bool IsFunctionBlockNotLibraryElement
        {
            get { return this.mIsFunctionBlockNotLibraryElement; }
        }

        public bool CanDebug
        {
            get { return this.mCanDebug; }
        }

        public FunctionBlockWrapper(Dictionary<uint, UserFunctionBlock> ufbs, FunctionBlock fb, long orderOfExecution, bool canDebug)
        {
            this.mOriginalFunctionblock = fb;
            this.mOderOfExecution = orderOfExecution;
            this.mUserFunctionBlocks = ufbs;
            this.mUserFbs = ufbs.Values.ToList();
            // Keys are taken as nesting depth, so key 1 is the outermost block and the highest key
            // the innermost.
            this.mUserFBsOrderedByDescending = ufbs.OrderByDescending(i => i.Key).Select(i => i.Value).ToList();
            this.mIsFunctionBlockNotLibraryElement = true;
            this.mCanDebug = canDebug;

            // With an empty dictionary UserFunctionBlock stays null, and the port methods then
            // hand the given port back unchanged.
            if (ufbs.Any())
            {
                // When no key is 1, FirstOrDefault yields a default pair whose Value is null.
                this.mApplUserFunctionBlock = ufbs.FirstOrDefault(i => i.Key == 1).Value;
                foreach (UserFunctionBlock ufb in mUserFBsOrderedByDescending)
                {
                    // One enclosing block that carries a library guid is enough to mark the
                    // function block as a library element.
                    if (!ufb.IsLibraryGuidEmpty)
                    {
                        this.mIsFunctionBlockNotLibraryElement = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Use this constructor if the functionblock is not nested in any user functionblock.
        /// </summary>
        /// <param name="fb">The functionblock</param>
        public FunctionBlockWrapper(FunctionBlock fb)
        {
            this.mOriginalFunctionblock = fb;
            this.mOderOfExecution = fb.OrderOfExecution;
            this.mCanDebug = true;
            this.mIsFunctionBlockNotLibraryElement = true;
        }

        /// <summary>
        /// Returns the ports of the user functionblocks that connect to the given port. Without user functionblocks the
        /// port that has been passed in will be returned within the list.
        /// </summary>
        /// <param name="originalPort">The port that belongs to the functionblock given within the constructor.</param>
        /// <returns>List holding the ports that belongs to the intern functionblocks</returns>
        public List<FunctionBlockPort> FunctionBlockPorts(FunctionBlockPort originalPort)
        {
            List<FunctionBlockPort> ports = new List<FunctionBlockPort>();

            // Only in and out ports are mapped; other port kinds give an empty list when nested.
            if (this.UserFunctionBlock != null)
            {
                // if the given port is a inport just one port can behind it. Try to find this one and add it.
                if (originalPort is InPort)
                {
                    ports.Add(InPort(originalPort as InPort));
                }
                // if it is is an outport it can have several outports. Try and find those out.
                else if (originalPort is OutPort)
                {
                    ports.AddRange(OutPorts(originalPort as OutPort));
                }
            }
            else
            {
                ports.Add(originalPort);
            }

            return ports;
        }

        /// <summary>
        /// Returns the inport of the user functionblocks that connects to the given port. If it is missing, the port handed in
        /// will be returned.
        /// </summary>
        /// <param name="originalInPort">The port that belongs to the functionblock given within the constructor.</param>
        /// <returns>Inport of the intern functionblock that connect to the XTSL function</returns>
        public InPort InPort(InPort originalInPort)
        {
            InPort port = originalInPort;
            if (this.UserFunctionBlock != null)
            {
                InPort tempPort = TryToGetMetaInPort(originalInPort);
                if (tempPort != null)
                {
                    port = tempPort;
                }
            }

            return port;
        }

        /// <summary>
        /// Returns the inport of the user functionblocks that connects to the given port. If it is missing, the port handed in
        /// will be returned.
        /// </summary>
        /// <param name="originalInPort">The port that belongs to the functionblock given within the constructor.</param>
        /// <param name="currentUserFb">Represents the userfb on that the inport is located.</param>
        /// <returns>Inport of the intern functionblock that connect to the XTSL function</returns>
        public InPort InPort(InPort originalInPort, UserFunctionBlock currentUserFb)
        {
            InPort port = originalInPort;
            if (this.UserFunctionBlock != null)
            {
                InPort tempPort = TryToGetMetaInPort(originalInPort, currentUserFb);
                if (tempPort != null)
                {
                    port = tempPort;
                }
            }

            return port;
        }

        /// <summary>
        /// Walks outward from the innermost block. Each match becomes the port for the next level,
        /// so the result is the outermost meta inport in the chain that still matches.
        /// </summary>
        private InPort TryToGetMetaInPort(InPort port)
        {
            InPort portToReturn = port;

            foreach (UserFunctionBlock ufb in mUserFBsOrderedByDescending)
            {
                InPort tempPort = null;
                // Only the first usage's variable is compared; a port without usages is left
                // unmapped at this level.
                if (port.FbPortUsages.Any())
                {
                    // Assumes every inport of a user block is a MetaInPort; any other kind makes
                    // the cast throw.
                    tempPort =
                        ufb.InPorts.FirstOrDefault(
                            j => ((MetaInPort)j).SchematicVarId == port.FbPortUsages[0].Variable.Id);
                    if (tempPort != null)
                    {
                        port = tempPort;
                        portToReturn = tempPort;
                    }
                }
            }

            return portToReturn;
        }

        private InPort TryToGetMetaInPort(InPort port, UserFunctionBlock currentUserFb)
        {
            InPort portToReturn = port;

            // When currentUserFb is not in the chain, the default pair has key 0, so every block
            // is searched.
            KeyValuePair<uint, UserFunctionBlock> userfbIndex =
                this.mUserFunctionBlocks.FirstOrDefault(i => i.Value.Id == currentUserFb.Id);

            // Only blocks nested deeper than currentUserFb are searched, innermost first.
            foreach (
                UserFunctionBlock ufb in this.mUserFunctionBlocks
                    .Where(i => i.Key > userfbIndex.Key)
                    .OrderByDescending(i => i.Key)
                    .Select(i => i.Value)
                    .ToList())
            {
                InPort tempPort = null;
                if (port.FbPortUsages.Any())
                {
                    tempPort =
                        ufb.InPorts.FirstOrDefault(
                            j => ((MetaInPort)j).SchematicVarId == port.FbPortUsages[0].Variable.Id);
                    if (tempPort != null)
                    {
                        port = tempPort;
                        portToReturn = tempPort;
                    }
                }
            }

            return portToReturn;
        }

        /// <summary>
        /// Returns the outports of the user functionblocks that connect to the given port. Without user functionblocks the
        /// port handed in will be returned.
        /// </summary>
        /// <param name="originalOutPort">The port that belongs to the functionblock given within the constructor.</param>
        /// <returns>List of outports of the intern functionblock that connect to the XTSL function</returns>
        public List<OutPort> OutPorts(OutPort originalOutPort)
        {
            // Unlike the inport mapping, the given port itself is not part of the result when
            // nested, and an empty list comes back when nothing matches.
            List<OutPort> ports = new List<OutPort>();
            if (mUserFunctionBlocks != null && mUserFunctionBlocks.Any())
            {
                List<OutPort> tempOriginalPortWrapper = new List<OutPort>();
                tempOriginalPortWrapper.Add(originalOutPort);
                foreach (UserFunctionBlock ufb in mUserFBsOrderedByDescending)
                {
                    List<OutPort> tempOriginalPortWrapper1 = new List<OutPort>();
                    // An outport can feed several meta outports. Every match at a level is kept
                    // and becomes a source for the next level outward, so the result holds ports
                    // from all levels, innermost first.
                    foreach (MetaOutPort mo in ufb.OutPorts)
                    {
                        foreach (OutPort o in tempOriginalPortWrapper)
                        {
                            // A port matched by two sources at the same level is added twice.
                            if (o.FbPortUsages.Any(i => i.Variable.Id == mo.SchematicVarId))
                            {
                                ports.Add(mo);
                                tempOriginalPortWrapper1.Add(mo);
                            }
                        }
                    }

                    tempOriginalPortWrapper = tempOriginalPortWrapper1;
                }
            }
            else
            {
                ports.Add(originalOutPort);
            }

            return ports;
        }

        /// <summary>
        /// Returns the outports of the user functionblocks that connect to the given port. Without user functionblocks the
        /// port handed in will be returned.
        /// </summary>
        /// <param name="originalOutPort">The port that belongs to the functionblock given within the constructor.</param>
        /// <param name="currentUfb">Represents the userfb on that the outport is located.</param>
        /// <returns>List of outports of the intern functionblock that connect to the XTSL function</returns>
        public List<OutPort> OutPorts(OutPort originalOutPort, UserFunctionBlock currentUfb)
        {
            List<OutPort> ports = new List<OutPort>();
            if (mUserFunctionBlocks != null)
            {
                List<OutPort> tempOriginalPortWrapper = new List<OutPort>();
                tempOriginalPortWrapper.Add(originalOutPort);

                // A block that is not found gives key 0, so all blocks are searched.
                KeyValuePair<uint, UserFunctionBlock> userfbIndex =
                    this.mUserFunctionBlocks.FirstOrDefault(i => i.Value.Id == currentUfb.Id);

                foreach (
                    UserFunctionBlock ufb in
                        this.mUserFunctionBlocks
                            .Where(i => i.Key > userfbIndex.Key)
                            .OrderByDescending(i => i.Key)
                            .Select(i => i.Value)
                            .ToList())
                {
                    List<OutPort> tempOriginalPortWrapper1 = new List<OutPort>();
                    foreach (MetaOutPort mo in ufb.OutPorts)
                    {
                        foreach (OutPort o in tempOriginalPortWrapper)
                        {
                            if (o.FbPortUsages.Any(i => i.Variable.Id == mo.SchematicVarId))
                            {
                                ports.Add(mo);
                                tempOriginalPortWrapper1.Add(mo);
                            }
                        }
                    }

                    tempOriginalPortWrapper = tempOriginalPortWrapper1;
                }
            }
            else
            {
                ports.Add(originalOutPort);
            }

            return ports;
        }

        /// <summary>
        /// Returns the parameterport of the user functionblocks that connects to the given port. If it is missing, the port handed in
        /// will be returned.
        /// </summary>
        /// <param name="pp">The parameterport that belongs to the functionblock given within the constructor.</param>
        /// <returns>Parameter of the intern functionblock that connect to the XTSL function</returns>
        public ParameterPort ParameterPort(ParameterPort pp)
        {
            ParameterPort port = pp;
            if (this.UserFunctionBlock == null)
            {
                return port;
            }

            foreach (UserFunctionBlock ufb in mUserFBsOrderedByDescending)
            {
                ParameterPort tempPort = null;
                // A null pp gives back null without any search.
                if (pp != null)
                {
                    // A parameter port is matched by the id of its function block and its own port
                    // id, not by a variable.
                    tempPort =
                        ufb.ParameterPorts.Where(
                            i => ((MetaParameterPort)i).SchematicFunctionblockId == pp.FbBase.Id && ((MetaParameterPort)i).SchematicPortId == pp.Id).FirstOrDefault();
                    if (tempPort != null)
                    {
                        pp = tempPort;
                        port = tempPort;
                    }
                }
            }

            return port;
        }

        /// <summary>
        /// Returns the OrderOfExecution of the original (XTSL) FunctionBlock that resides inside the UserFunctionBlocks
        /// </summary>
        /// <param name="userFbId">The schematic id of the UserFunctionBlock</param>
        /// <returns>OrderOfExecution of the original FunctionBlock</returns>
        public int GetOrderOfExectutionToSpecifcUserFb(Guid userFbId)
        {
            // Sums OrderOfExecution - 1 of each enclosing block, outermost first, up to and
            // including the one with the given guid. For orders 3 and 2 the result is 2 + 1 = 3.
            // If the guid is not found, every block is summed.
            int resultOrderOfEx = 0;
            foreach (UserFunctionBlock ufb in this.UserFunctionBlocks)
            {
                resultOrderOfEx += ((int) ufb.OrderOfExecution - 1);
                if (ufb.SchematicGuid == userFbId)
                {
                    break;
                }
            }
            return resultOrderOfEx;
        }

        /// <summary>
        /// Resolves the library guid of the given UserFunctionBlock or of the nearest enclosing one that comes from a library
        /// </summary>
        /// <param name="ufb">The UserFunctionBlock to resolve</param>
        /// <returns>The library guid, or Guid.Empty if none is found</returns>
        public Guid GetLibGuid(UserFunctionBlock ufb)
        {
            Guid libName = Guid.Empty;

            // A block outside the chain gives Guid.Empty.
            if (UserFunctionBlocks != null && UserFunctionBlocks.Any() && UserFunctionBlocks.Contains(ufb))
            {
                if (ufb.IsFromLibrary)
                {
                    libName = ufb.LibraryGuid;
                }
                else
                {
                    // Moves one level outward, so the guid comes from the nearest enclosing
                    // library block; index 0 has nothing outside it.
                    int index = UserFunctionBlocks.IndexOf(ufb);
                    if (index > 0)
                    {
                        index--;
                        libName = GetLibGuid(UserFunctionBlocks[index]);
                    }
                }
            }

            return libName;
        }
    }
}
