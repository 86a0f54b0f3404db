using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// A <see cref="IGlobalVariableReferenceResolver"/> implementation utilizing a <see cref="GlobalVariablesDirectory"/>.
    /// </summary>
    public class GlobalVariableReferenceResolver : IGlobalVariableReferenceResolver
    {
        #region Properties
        public SafetyProjectNode SafetyProjectNode { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalVariableReferenceResolver"/> class.
        /// </summary>
        /// <param name="safetyProjectNode">The safety project node.</param>
        /// <exception cref="ArgumentNullException">If either <paramref name="safetyProjectNode"/>is null.</exception>
        public GlobalVariableReferenceResolver(SafetyProjectNode safetyProjectNode)
        {
            if (safetyProjectNode == null)
            {
                throw new ArgumentNullException("safetyProjectNode");
            }

            this.SafetyProjectNode = safetyProjectNode;
        }
        #endregion

        #region IGlobalVariableReferenceResolver Members
        /// <summary>
        /// Resolves the given <paramref name="globalVariableReference" /> into its corresponding instance.
        /// </summary>
        /// <typeparam name="T">The type parameter of interest must implementn <see cref="IVariable"/></typeparam>
        /// <param name="globalVariableReference">The <see cref="GlobalVariableReference" /> to resolve.</param>
        /// <returns>
        /// The found instance or null if it wasn't found.
        /// </returns>
        public T Resolve<T>(GlobalVariableReference globalVariableReference) where T : class, IVariable
        {
            return this.Resolve<T>(globalVariableReference.VariableId);
        }

        /// <summary>
        /// Resolves the instance belonging to the given <paramref name="id" />.
        /// </summary>
        /// <typeparam name="T">The type parameter of interest must implementn <see cref="IVariable"/></typeparam>
        /// <param name="id">The id that is an identifier that is used for a unique association.</param>
        /// <returns>
        /// The found instance or null if it wasn't found.
        /// </returns>
        public T Resolve<T>(Guid id) where T : class, IVariable
        {
            // A project without a global variables directory resolves nothing; this gives null and
            // does not throw.
            var globalVariablesDirectory = this.SafetyProjectNode.GlobalVariablesDirectory;
            if (globalVariablesDirectory == null)
            {
                return (T)null;
            }

            // Only the latest version of a variable is returned; a found variable that is not of
            // type T also gives null.
            return globalVariablesDirectory.GetLatestGlobalVariable(id) as T;
        }

        /// <summary>
        /// Resolves the specified <see cref="reference" /> to a collection of zero or more named instances.
        /// </summary>
        /// <typeparam name="T">The type parameter of interest, implementing at least one of the following types: <see cref="IVariable" />, <see cref="IVariableContainer" />.</typeparam>
        /// <param name="reference">The reference.</param>
        /// <returns>Returns a <see cref="System.Collections.Generic.IEnumerable{T}" /> that contains the resolved instance.</returns>
        /// <example>
        /// The simplest and most common implementation is to return a list with only one element, or an empty list if it was not possible to deterministically resolve the instance.
        /// Alternatively, if allowed by the DSL, all possible instances may be returned, which are not necessarily named equally but indicated by an index,
        /// for example "MyModuleInstance[1]","MyModuleInstance[2]", etc.
        /// </example>
        public IEnumerable<T> Resolve<T>(string reference) where T : class
        {
            List<T> result = new List<T>();

            Type toGet = typeof(T);

            if (!string.IsNullOrWhiteSpace(reference))
            {
                // the reference is expected to be of the form 'GvlName' or 'GvlName.VarName'

                string[] parts = reference.Split('.'); // therefore we split it by a "." and trim each of an empty white space

                for (int i = 0; i < parts.Length; i++)
                {
                    parts[i] = parts[i].Trim();
                }

                if (parts.Length > 0 && parts.Length <= 2 && this.SafetyProjectNode.GlobalVariablesDirectory != null)
                {
                    // Like Resolve by id, a missing GlobalVariablesDirectory resolves nothing.
                    foreach (GlobalVariableList gvl in this.SafetyProjectNode.GlobalVariablesDirectory.LatestGlobalVariableLists)
                    {
                        // GVL names are compared without path or extension, so a container named
                        // "Gvl1.sal" matches the reference part "Gvl1".
                        string gvl_name = this.ToVariableListName(gvl);
                        if (gvl_name != null && gvl_name == parts[0])
                        {
                            // Types that are both IVariable and IVariableContainer are resolved
                            // only as variables, because this branch is tested first.
                            if (typeof(IVariable).IsAssignableFrom(toGet))
                            {
                                // a variable can only be resolved from the form 'GvlName.VarName'
                                if (parts.Length > 1)
                                {
                                    // search in GVL for that Variable                          
                                    foreach (GlobalVariable gv in gvl)
                                    {
                                        // All variables of this name are added, so duplicate names
                                        // in a list give more than one result.
                                        if (gv.Name == parts[1])
                                        {
                                            T variable = gv as T;
                                            if (variable != null)
                                            {
                                                result.Add(variable);
                                            }
                                        }
                                    }
                                }
                            }
                            else if (typeof(IVariableContainer).IsAssignableFrom(toGet))
                            {
                                T variableContainer = gvl as T;
                                if (variableContainer != null)
                                {
                                    result.Add(variableContainer);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Opens the instance belonging to the given <see cref="GlobalVariableReference" />.
        /// </summary>
        /// <typeparam name="T">The type parameter of interest must implementn <see cref="IVariable"/></typeparam>
        /// <param name="globalVariableReference">The <see cref="GlobalVariableReference" /> of interest.</param>
        /// <returns>
        /// The dirty instance or null if it couldn't resolve the instance or doesn't match the search type.
        /// </returns>
        /// <remarks>
        /// Opening means to assure that the instance retrieved from a latest version file and not subject of a version difference of interest.
        /// </remarks>
        public T Open<T>(GlobalVariableReference globalVariableReference) where T : class, IVariable
        {
            if (globalVariableReference == null)
            {
                return null;
            }

            return this.Open<T>(globalVariableReference.VariableId);
        }

        /// <summary>
        /// Opens the instance belonging to the given <see cref="Guid" />.
        /// </summary>
        /// <typeparam name="T">The type parameter of interest must implementn <see cref="IVariable"/></typeparam>
        /// <param name="id">The id that is an identifier that is used for a unique association.</param>
        /// <returns>
        /// The dirty instance or null if it couldn't resolve the instance or doesn't match the search type.
        /// </returns>
        /// <remarks>
        /// Opening means to assure that the instance retrieved from a latest version file and not subject of a version difference of interest.
        /// </remarks>
        public T Open<T>(Guid id) where T : class, IVariable
        {
            // Resolving as GlobalVariable and not as T lets the type check happen on the instance
            // taken from the reopened list.
            GlobalVariable variable = this.Resolve<GlobalVariable>(id);

            if (variable == null)
            {
                return null;
            }

            // If the resolved variable is not a T, null is passed on, which the type check of Open
            // then rejects.
            return this.Open<T>((IVariable)(variable as T));
        }

        /// <summary>
        /// Opens the specified <see cref="variable" />.
        /// </summary>
        /// <typeparam name="T">The type parameter of interest must implementn <see cref="IVariable"/></typeparam>
        /// <param name="variable">The <see cref="IVariable" /> of interest.</param>
        /// <returns>
        /// The dirty instance or null if it couldn't resolve the instance or doesn't match the search type.
        /// </returns>
        /// <remarks>
        /// Opening means to assure that the instance retrieved from a latest version file and not subject of a version difference of interest.
        /// </remarks>
        public T Open<T>(IVariable variable) where T : class, IVariable
        {
            if (!(variable is GlobalVariable))
            {
                return null;
            }

            GlobalVariable globalVariable = (GlobalVariable)variable;
            GlobalVariable globalVariableToOpen = null;

            var globalVariablesDirectory = this.SafetyProjectNode.GlobalVariablesDirectory;
            if (globalVariablesDirectory == null)
            {
                return null;
            }

            // Never true after the type check above; kept only as a guard.
            if (globalVariable == null)
            {
                return null;
            }

            if (globalVariable.GlobalVariableList == null)
            {
                return null;
            }

            var fileNodeToOpen = globalVariablesDirectory.GetFileNode(globalVariable.GlobalVariableList);
            if (fileNodeToOpen == null)
            {
                return null;
            }

            // The variable's own instance may come from an older load, so the list is reopened
            // from its file node to get the current instance.
            var globalVariableListDocDataToOpen = GlobalVariableListDocData.Open(fileNodeToOpen as SafetyFileNode, false, false);

            if (globalVariableListDocDataToOpen != null)
            {
                var globalVariableListToOpen = globalVariableListDocDataToOpen.GlobalVariableList;

                if (globalVariableListToOpen != null)
                {
                    // search the opened list for the variable by its ID because every GVL reopen invalidates the references
                    globalVariableToOpen = globalVariableListToOpen.FirstOrDefault(v => v.Id == variable.Id);
                }
            }

            return globalVariableToOpen as T;
        }

        /// <summary>
        /// Opens the specified <see cref="variableContainer" />.
        /// </summary>
        /// <typeparam name="T">The type parameter of interest must implementn <see cref="IVariableContainer"/></typeparam>
        /// <param name="variableContainer">The <see cref="IVariableContainer" /> of interest.</param>
        /// <returns>
        /// The dirty instance or null if it couldn't resolve the instance or doesn't match the search type.
        /// </returns>
        /// <remarks>
        /// Opening means to assure that the instance retrieved from a latest version file and not subject of a version difference of interest.
        /// This implementation compares the <paramref name="variableContainer" />'s Id with the one of the <see cref="GlobalVariableList" /> opened from its corresponding file node of the <see cref="GlobalVariablesDirectory"/>.
        /// </remarks>
        public T Open<T>(IVariableContainer variableContainer) where T : class, IVariableContainer
        {
            if (!(variableContainer is GlobalVariableList))
            {
                return null;
            }

            GlobalVariableList globalVariableList = (GlobalVariableList)variableContainer;
            GlobalVariableList globalVariableListToOpen = null;

            var globalVariablesDirectory = this.SafetyProjectNode.GlobalVariablesDirectory;
            if (globalVariablesDirectory == null)
            {
                return null;
            }

            var fileNodeToOpen = globalVariablesDirectory.GetFileNode(globalVariableList);
            if (fileNodeToOpen == null)
            {
                return null;
            }

            var globalVariableListDocDataToOpen = GlobalVariableListDocData.Open(fileNodeToOpen as SafetyFileNode, false, false);

            if (globalVariableListDocDataToOpen != null)
            {
                var openedGlobalVariableList = globalVariableListDocDataToOpen.GlobalVariableList;

                if (openedGlobalVariableList != null)
                {
                    // The reopened document is accepted only if its list is the same list by Id,
                    // so a file node that now holds another list gives null.
                    if (openedGlobalVariableList.Id == globalVariableList.Id)
                    {
                        globalVariableListToOpen = openedGlobalVariableList;
                    }
                }
            }

            return globalVariableListToOpen as T;
        }

        /// <summary>
        /// Jumps into the given <paramref name="globalVariableReference" />d instance in the esiting file.
        /// </summary>
        /// <param name="globalVariableReference">The id that is an identifier that is used for a unique association.</param>
        /// <returns>True if the instance can be found; otherwise false.</returns>
        public bool JumpTo(GlobalVariableReference globalVariableReference)
        {
            if (globalVariableReference == null)
            {
                return false;
            }

            return this.JumpTo(globalVariableReference.VariableId);
        }

        /// <summary>
        /// Jumps into the given <paramref name="id" />d instance in the esiting file.
        /// </summary>
        /// <param name="id">The id that is an identifier that is used for a unique association.</param>
        /// <returns>True if the instance can be found; otherwise false.</returns>
        public bool JumpTo(Guid id)
        {
            var variable = this.Resolve<GlobalVariable>(id);

            if (variable == null)
            {
                return false;
            }

            return this.JumpTo(variable);
        }

        /// <summary>
        /// Jumps into the given <paramref name="variable" /> in the esiting file.
        /// </summary>
        /// <param name="variable">The <see cref="T" />' instance.</param>
        /// <returns>True if the instance can be found; otherwise false.</returns>
        public bool JumpTo<T>(T variable) where T : class, IVariable
        {
            if (!(variable is GlobalVariable))
            {
                return false;
            }

            GlobalVariable globalVariable = (GlobalVariable)(object)variable;

            // Navigation must target the instance in the reopened list; the caller's instance may
            // be from a stale load and would not be found in the view.
            globalVariable = this.Open<GlobalVariable>((IVariable)globalVariable);

            if (globalVariable == null)
            {
                return false;
            }

            if (globalVariable.GlobalVariableList == null)
            {
                return false;
            }

            var globalVariablesDirectory = this.SafetyProjectNode.GlobalVariablesDirectory;
            if (globalVariablesDirectory == null)
            {
                return false;
            }

            var fileNode = globalVariablesDirectory.GetFileNode(globalVariable.GlobalVariableList);

            if (fileNode == null)
            {
                return false;
            }

            var docData = globalVariablesDirectory.GetDocData(fileNode);

            if (docData == null)
            {
                return false;
            }

            GlobalVariableListDocView gvlDocView = null;

            IntPtr docDataPointer = IntPtr.Zero;

            try
            {
                // The document manager wants the doc data as an IUnknown pointer; it is released
                // in the finally block whether Open succeeds or throws.
                docDataPointer = Marshal.GetIUnknownForObject(docData);

                if (IntPtr.Zero != docDataPointer)
                {
                    var documentManager = fileNode.GetDocumentManager();

                    if (documentManager != null)
                    {
                        IVsWindowFrame windowFrame;

                        var viewGuid = Microsoft.VisualStudio.VSConstants.LOGVIEWID_Primary;

                        // Show, unlike the ShowNoActivate used for SAL files, brings the editor to
                        // the front, since the user asked to jump there.
                        if (Microsoft.VisualStudio.ErrorHandler.Succeeded(documentManager.Open(ref viewGuid, docDataPointer, out windowFrame, Microsoft.VisualStudio.Project.WindowFrameShowAction.Show)))
                        {
                            gvlDocView = docData.DocViews.OfType<GlobalVariableListDocView>().FirstOrDefault<GlobalVariableListDocView>();
                        }
                    }
                }
            }
            finally
            {
                if (IntPtr.Zero != docDataPointer)
                {
                    Marshal.Release(docDataPointer);
                }
            }

            if (gvlDocView == null)
            {
                return false;
            }

            gvlDocView.NavigateTo(new GlobalVariable[] { globalVariable });

            return true;
        }

        /// <summary>
        /// Returns the string representation of <paramref name="globalVariableReference" />.
        /// </summary>
        /// <param name="globalVariableReference">The instance to convert to its string representation.</param>
        /// <returns>
        /// The resulting string.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">If parameter <paramref name="globalVariableReference"/> is null.</exception>
        public string ToString(GlobalVariableReference globalVariableReference)
        {
            if (globalVariableReference == null)
            {
                // The parameter name in the exception is "toResolve", not the actual parameter
                // name.
                throw new ArgumentNullException("toResolve");
            }

            // The fallback text is set first so an unresolvable reference still shows its last
            // known path, or else its id, e.g. "[Variable not found anymore: Gvl1.Var1]".
            string result = string.Format("[Variable not found anymore: {0}]", globalVariableReference.LastKnownPath ?? globalVariableReference.VariableId.ToString());

            var variable = this.Resolve<GlobalVariable>(globalVariableReference.VariableId);

            if (variable != null)
            {
                result = this.ToString(variable);
            }

            return result;
        }

        /// <summary>
        /// Returns the string representation of the instance belonging to <paramref name="id" />.
        /// </summary>
        /// <param name="id">The id that is an identifier that is used for a unique association.</param>
        /// <returns>
        /// The resulting string.
        /// </returns>
        public string ToString(Guid id)
        {
            var variable = this.Resolve<GlobalVariable>(id);

            return this.ToString((IVariable)variable);
        }

        /// <summary>
        /// Returns the string representation of <paramref name="variable" />.
        /// </summary>
        /// <param name="variable">The <see cref="IVariable"/> instance to convert to its string representation.</param>
        /// <returns>
        /// The resulting string.
        /// </returns>
        public string ToString(IVariable variable)
        {
            if (variable == null)
            {
                return null;
            }

            // Example: a variable "Var1" without a container gives "???.Var1"; one in "Gvl1.sal"
            // gives "Gvl1.Var1"; a null name gives "Gvl1.".
            string resultString = "???";

            if (variable.VariableContainer != null)
            {
                resultString = this.ToVariableListName(variable.VariableContainer) ?? resultString;
            }

            resultString += ".";

            resultString = resultString + (variable.Name ?? string.Empty);

            return resultString;
        }

        /// <summary>
        /// Converts the given <paramref name="variableContainer" />'s name to an unqualified variable list name.
        /// </summary>
        /// <param name="variableContainer">The <see cref="IVariableContainer" />.</param>
        /// <returns>
        /// The unqualified variable list name or null if <paramref name="variableContainer" /> is null or its variable container name is null.</returns>
        private string ToVariableListName(IVariableContainer variableContainer)
        {
            string result = null;

            if (variableContainer != null && variableContainer.VariableContainerName != null)
            {
                // The container name may be a file name or path; only the bare name without
                // extension is used, so this matches the first part in Resolve by string.
                result = System.IO.Path.GetFileNameWithoutExtension(variableContainer.VariableContainerName);
            }

            return result;
        }
        #endregion

        public List<string> GlobalVariablePaths()
        {
            List<string> toReturn = new List<string>();

            // Only the latest version of each list is listed, and a missing
            // GlobalVariablesDirectory gives an empty list.
            if (this.SafetyProjectNode.GlobalVariablesDirectory == null)
            {
                return toReturn;
            }

            foreach (GlobalVariableList gvl in this.SafetyProjectNode.GlobalVariablesDirectory.LatestGlobalVariableLists)
            {
                foreach (IVariable element in gvl.Variables)
                {
                    string variableDisplayName = element.GetDisplayName();
                    toReturn.Add(variableDisplayName);
                }
            }

            return toReturn;
        }
    }
}
