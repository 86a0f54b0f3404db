/*
 * Builds a tree of nested user function block instances and maps positions in it to dotted
 * online-view paths. Each node resolves its block either to a schematic file node (empty library
 * guid) or to a user FB library, which also supplies its debug flag. The root is built from the
 * group application and its file node and keeps its network name. Child nodes take both group
 * values from their parent; Children starts empty and is only read here. Searches walk down
 * through Children, while single-node paths are built by walking up through Parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling
{
    public class UserFbHierarchy
    {
        private UserFunctionBlock mUserFb;
        private string mUserFbNetworkName;
        private UserFbHandler mUserFbHandler;

        /// <summary>
        /// only necessary if user function block has a guid instead of a library guid (because then we are inside the master of a group appl)
        /// </summary>
        private SafetyFileNode mNode;

        private SafetyApplication mApplication;

        private SafetyFileNode mGroupApplNode;

        private SafetyApplication mGroupAppl;

        /// <summary>
        /// Parent is null only for a node made by the root constructor, which is what BaseParent
        /// and the upward path walks stop on.
        /// </summary>
        private UserFbHierarchy mParent;
        private List<UserFbHierarchy> mChildren;

        private UserFbLibrary mUserFbLibrary;

        private bool mCanDebug;

        public UserFunctionBlock UserFb
        {
            get { return mUserFb; }
        }

        public SafetyFileNode Node
        {
            get { return mNode; }
        }

        public UserFbLibrary UserFbLibrary
        {
            get { return mUserFbLibrary; }
        }

        public string NetworkName
        {
            get { return mUserFbNetworkName; }
        }

        public SafetyApplication Application
        {
            get { return mApplication; }
        }

        public SafetyFileNode GroupApplNode
        {
            get { return mGroupApplNode; }
        }

        public SafetyApplication GroupAppl
        {
            get { return mGroupAppl; }
        }

        public UserFbHierarchy Parent
        {
            get { return mParent; }
        }

        public List<UserFbHierarchy> Children
        {
            get { return mChildren; }
        }

        /// <summary>
        /// True only when this node's flag and the flag of every ancestor up to the root are all
        /// true; library blocks take the flag from the library's Debug setting.
        /// </summary>
        public bool CanDebug
        {
            get
            {
                var canDebugRes = mCanDebug;
                if (Parent != null && canDebugRes) canDebugRes = Parent.CanDebug;

                return canDebugRes;
            }
        }

        /// <summary>
        /// Follows Parent links up to the root, whose group node and network name prefix every full
        /// path.
        /// </summary>
        public UserFbHierarchy BaseParent
        {
            get
            {
                if (Parent != null) return Parent.BaseParent;
                return this;
            }
        }

        /// <summary>
        /// Root constructor: stores the block's network name, which later prefixes every full path;
        /// children leave it null.
        /// </summary>
        public UserFbHierarchy(SafetyProjectNode spn, UserFunctionBlock ufb, SafetyApplication grpAppl, SafetyFileNode grpFileNode)
        {
            mUserFb = ufb;
            mUserFbNetworkName = ufb.Network.NetworkName;
            mUserFbHandler = spn.UserFbHandler;

            mCanDebug = true;

            // With no library guid the block lives in the project as a schematic, so it is located
            // by its schematic guid and stays debuggable.
            if (ufb.IsLibraryGuidEmpty)
            {
                mNode = mUserFbHandler.GetSafetyFileNodeByGuid(ufb.SchematicGuid);
            }
            else
            {
                mUserFbLibrary = spn.UserFbLibraryHandler.GetUserFbLibraryById(ufb.LibraryGuid);
                mCanDebug = mUserFbLibrary.Debug;
            }

            mApplication = mUserFbHandler.GetModel(ufb);
            mGroupApplNode = grpFileNode;
            mGroupAppl = grpAppl;

            mChildren = new List<UserFbHierarchy>();
        }

        public UserFbHierarchy(SafetyProjectNode spn, UserFunctionBlock ufb, UserFbHierarchy parent)
        {
            mUserFb = ufb;
            mUserFbHandler = spn.UserFbHandler;

            mCanDebug = true;

            if (ufb.IsLibraryGuidEmpty)
            {
                // A library-less child under a parent that has its own library inherits that
                // library and its debug flag; otherwise it is looked up as a schematic file node.
                if (parent.GetBaseUserFbLibrary() == null)
                {
                    mNode = mUserFbHandler.GetSafetyFileNodeByGuid(ufb.SchematicGuid);
                }
                else
                {
                    mUserFbLibrary = parent.UserFbLibrary;
                    mCanDebug = mUserFbLibrary.Debug;
                }
            }
            else
            {
                mUserFbLibrary = spn.UserFbLibraryHandler.GetUserFbLibraryById(ufb.LibraryGuid);
                mCanDebug = mUserFbLibrary.Debug;
            }

            mApplication = mUserFbHandler.GetModel(ufb);
            mParent = parent;
            mGroupApplNode = parent.GroupApplNode;
            mGroupAppl = parent.GroupAppl;

            mChildren = new List<UserFbHierarchy>();
        }

        /// <summary>
        /// Depth-first search that collects, without duplicates, every instance path (like ".A.B")
        /// at which sfn's schematic is used; pathToSfn holds the path built so far.
        /// </summary>
        public bool ContainsFileNode(SafetyFileNode sfn, ref string pathToSfn, ref List<string> pathToSfnList)
        {
            var returnValue = false;

            // A file node that is not a user FB returns false before anything is appended to the
            // path.
            if (sfn.Type != SafetyFileType.UserFB) return returnValue;

            pathToSfn = pathToSfn + "." + UserFb.InstanceName;

            // A node without a file node ends the search for its whole branch, after its name has
            // been appended.
            if (Node == null) return returnValue;

            if (Node.ID == sfn.ID)
            {
                returnValue = true;

                if (!pathToSfnList.Contains(pathToSfn))
                    pathToSfnList.Add(pathToSfn);
            }

            // Each child appends its own name to the shared ref string, so it is reset after every
            // child: with root A and children B and C the child calls see ".A.B" then ".A.C", not
            // ".A.B.C".
            var back = pathToSfn;

            foreach (var userFb in Children)
            {
                returnValue |= userFb.ContainsFileNode(sfn, ref pathToSfn, ref pathToSfnList);
                pathToSfn = back;
            }

            return returnValue;
        }

        /// <summary>
        /// Same depth-first search as ContainsFileNode, but matches library blocks by library id
        /// and schematic guid, and visits every node regardless of type.
        /// </summary>
        public bool ContainsUfb(Guid libId, Guid ufbId, ref string pathToSfn, ref List<string> pathToSfnList)
        {
            var returnValue = false;

            pathToSfn = pathToSfn + "." + UserFb.InstanceName;

            if (UserFbLibrary != null && libId == UserFbLibrary.Id && ufbId == UserFb.SchematicGuid)
            {
                returnValue = true;

                if (!pathToSfnList.Contains(pathToSfn))
                    pathToSfnList.Add(pathToSfn);
            }

            var back = pathToSfn;

            foreach (var userFb in Children)
            {
                returnValue |= userFb.ContainsUfb(libId, ufbId, ref pathToSfn, ref pathToSfnList);
                pathToSfn = back;
            }

            return returnValue;
        }

        /// <summary>
        /// Checks only this node, not its children; on a match pathToSfn receives the instance path
        /// from the root down to this node.
        /// </summary>
        public bool OnlineViewPath(SafetyFileNode sfn, ref string pathToSfn)
        {
            var returnValue = false;

            if (sfn.Type != SafetyFileType.UserFB) return returnValue;
            if (Node == null) return returnValue;

            if (Node.ID == sfn.ID)
            {
                returnValue = true;
                OnlineViewPath(ref pathToSfn);
                return returnValue;
            }

            return returnValue;
        }

        public bool OnlineViewPath(Guid libId, Guid ufbId, ref string pathToSfn)
        {
            var returnValue = false;

            if (UserFbLibrary != null && libId == UserFbLibrary.Id && ufbId == UserFb.SchematicGuid)
            {
                returnValue = true;
                OnlineViewPath(ref pathToSfn);
                return returnValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Prepends this instance name and recurses upward, so with root A and child B, calling on
        /// B yields ".A.B".
        /// </summary>
        private void OnlineViewPath(ref string path)
        {
            path = "." + UserFb.InstanceName + path;

            if (Parent != null)
                Parent.OnlineViewPath(ref path);
        }

        /// <summary>
        /// Produces the full form "&lt;group node relational name&gt;.&lt;root network
        /// name&gt;.A.B" that incoming paths are compared against.
        /// </summary>
        private string CompleteOnlineViewPath()
        {
            var path = string.Empty;
            OnlineViewPath(ref path);

            var baseParent = BaseParent;
            path = baseParent.GroupApplNode.GetRelationalName() + "." + baseParent.mUserFbNetworkName + path;

            return path;
        }

        /// <summary>
        /// Returns true if any instance path of sfn under this node, prefixed with the group node's
        /// relational name and the root's network name, equals path; any exception while searching
        /// or comparing yields false.
        /// </summary>
        public bool Match(SafetyFileNode sfn, string path)
        {
            var returnValue = false;

            try
            {
                var pathToSfn = string.Empty;
                var pathToSfnList = new List<string>();

                if (ContainsFileNode(sfn, ref pathToSfn, ref pathToSfnList))
                {
                    foreach (var pathToSfnItem in pathToSfnList)
                    {
                        if ((GroupApplNode.GetRelationalName() + "." + BaseParent.NetworkName + pathToSfnItem).CompareTo(path) == 0)
                        {
                            returnValue = true;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }

            return returnValue;
        }

        public bool Match(Guid libId, Guid ufbId, string path)
        {
            var returnValue = false;

            try
            {
                var pathToSfn = string.Empty;
                var pathToSfnList = new List<string>();

                if (ContainsUfb(libId, ufbId, ref pathToSfn, ref pathToSfnList))
                {
                    foreach (var pathToSfnItem in pathToSfnList)
                    {
                        if ((GroupApplNode.GetRelationalName() + "." + BaseParent.NetworkName + pathToSfnItem).CompareTo(path) == 0)
                        {
                            returnValue = true;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }

            return returnValue;
        }

        /// <summary>
        /// Compares this node's ancestor chain with the wrapper's list of user function blocks,
        /// which is expected in root-first order.
        /// </summary>
        public Boolean MatchFbw(FunctionBlockWrapper fbw)
        {
            var returnValue = false;
            var parents = new List<UserFunctionBlock>();
            // GetParents adds this block first and then each ancestor, giving a leaf-first list.
            GetParents(ref parents);

            if(!parents.Any() && fbw.UserFunctionBlock == null)
            {
                returnValue = true;
            }
            else if (!parents.Any() && fbw.UserFunctionBlock != null)
            {
                returnValue = false;
            }
            else if (parents.Any() && fbw.UserFunctionBlock == null)
            {
                returnValue = false;
            }
            else if (!fbw.UserFunctionBlocks.Any(i => i.Id == mUserFb.Id))
            {
                returnValue = false; ;
            }
            else
            {
                // The chain must end exactly at this block's position: with parents [C, B, A] and
                // list [A, B, C], C sits at index 2 and 2 + 1 equals 3 parents.
                var item = fbw.UserFunctionBlocks.FirstOrDefault(i => i.Id == mUserFb.Id);
                var index = fbw.UserFunctionBlocks.IndexOf(item);

                if (index + 1 != parents.Count)
                {
                    returnValue = false;
                }
                else
                {
                    // Walks the list backwards from index while walking parents forward, so
                    // parents[i] is compared with list[index - i]; one mismatch gives false.
                    for (var i = 0; i < parents.Count; i++)
                    {
                        if (parents[i].Id != fbw.UserFunctionBlocks[index - i].Id)
                        {
                            returnValue = false;
                            break;
                        }
                        returnValue = true;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the first node whose file node is fileNode and whose full online path equals
        /// ufbInstanceName, searching depth-first.
        /// </summary>
        public UserFbHierarchy GetSpecificUserFbHierarchy(SafetyFileNode fileNode, string ufbInstanceName)
        {
            UserFbHierarchy returnValue = null;

            // When this node's file matches but the path differs, null is returned without
            // searching its children.
            if (Node != null && Node.ID == fileNode.ID)
            {
                if (CompleteOnlineViewPath().CompareTo(ufbInstanceName) == 0)
                {
                    returnValue = this;
                }
            }
            else
            {
                foreach(var userFb in Children)
                {
                    var tmp = userFb.GetSpecificUserFbHierarchy(fileNode, ufbInstanceName);
                    if (tmp != null)
                    {
                        returnValue = tmp;
                        break;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Library variant of the lookup above, matching on library id and schematic guid instead
        /// of file node.
        /// </summary>
        public UserFbHierarchy GetSpecificUserFbHierarchy(Guid libId, Guid ufbId, string ufbInstanceName)
        {
            UserFbHierarchy returnValue = null;

            if (UserFbLibrary != null && libId == UserFbLibrary.Id && ufbId == UserFb.SchematicGuid)
            {
                if (CompleteOnlineViewPath().CompareTo(ufbInstanceName) == 0)
                {
                    returnValue = this;
                }
            }
            else
            {
                foreach (var userFb in Children)
                {
                    var tmp = userFb.GetSpecificUserFbHierarchy(libId, ufbId, ufbInstanceName);
                    if (tmp != null)
                    {
                        returnValue = tmp;
                        break;
                    }
                }
            }

            return returnValue;
        }

        private void GetParents(ref List<UserFunctionBlock> parents)
        {
            parents.Add(UserFb);

            if (Parent != null)
                Parent.GetParents(ref parents);
        }

        /// <summary>
        /// Returns this node's own library, or null when it has none.
        /// </summary>
        private UserFbLibrary GetBaseUserFbLibrary()
        {
            UserFbLibrary returnValue = null;

            if (UserFbLibrary != null)
            {
                returnValue = UserFbLibrary;
            }
            else if (Parent != null)
            {
                Parent.GetBaseUserFbLibrary();
            }

            return returnValue;
        }
    }
}
