/*
 * Finds function block ports across every application model of a safety project and turns ports
 * back into text references. Each call reads the current model list from the SafetyDsl reached
 * through the project node; nothing is cached between calls. Ports are found either by schematic
 * id or by a dotted path, and Open and ToString go through the id-based Resolve.
 * PossibleGlobalRefLinksAndComments lists the ports of other application groups that a given port
 * could link to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public class GlobalRefLinkResolver : IGlobalRefLinkResolver
    {
        public SafetyProjectNode SafetyProjectNode { get; private set; }

        /// <summary>
        /// Evaluated on every access, so it follows the handler's current language. It is null when
        /// the project node or its handler is missing, or when the language is not a SafetyDsl.
        /// </summary>
        protected SafetyDsl SafetyDsl
        {
            get
            {
                if (this.SafetyProjectNode == null || this.SafetyProjectNode.ApplicationLanguageHandler == null)
                {
                    return null;
                }

                return this.SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage as SafetyDsl;
            }
        }

        public GlobalRefLinkResolver(SafetyProjectNode safetyProjectNode)
        {
            this.SafetyProjectNode = safetyProjectNode;
        }

        /// <summary>
        /// Resolves the original element instance specified an id. It accesses all available applications affilliated to the safety project to achievet this goal. 
        /// </summary>
        /// <typeparam name="T">The type of the element to resolve</typeparam>
        /// <param name="localSafetyApplication">The locally currently displayed Safetyapplication</param>
        /// <param name="elementId">The schematic id of the functionblockport to be resolved</param>
        /// <returns>The functionblock port instance</returns>
        public T Resolve<T>(SafetyApplication localSafetyApplication, Guid elementId) where T : class
        {
            // The models are scanned in the order GetFreshestModels returns them. The first one
            // whose element directory holds the id and whose element casts to T wins. An element
            // found under the right id but of another type is skipped, and the search moves on to
            // the next model.
            var safetyApplications = this.SafetyDsl.GetFreshestModels();
            foreach (var safetyApplication in safetyApplications)
            {
                var resolvedElement =
                    safetyApplication.Store.ElementDirectory.FindElement(elementId) as T;
                if (resolvedElement != null)
                {
                    return resolvedElement;
                }
            }

            return null;
        }

        public T Resolve<T>(SafetyApplication localSafetyApplication, string refLink) where T : class
        {
            if (!String.IsNullOrWhiteSpace(refLink))
            {
                Type t = typeof(T);

                // Only port types are resolved from a path. Any other T, and a null or blank link,
                // give null.
                if (t.IsSubclassOf(typeof(FunctionBlockPort)) || t == typeof(FunctionBlockPort))
                {
                    string[] parts = refLink.Split('.');

                    for (int i = 0; i < parts.Length; i++)
                    {
                        parts[i] = parts[i].Trim();
                    }

                    // After reversing, parts[0] is the port name, parts[1] the function block
                    // instance, parts[2] the network and parts[3] the model name. For example,
                    // "AppA.Net1.Fb1.In1" becomes ["In1","Fb1","Net1","AppA"].
                    Array.Reverse(parts);
                    SafetyApplication app = null;

                    // Four parts name another model. Three parts mean the local application, and
                    // any other count finds nothing. The loop does not stop at a match, so if two
                    // models share a name, the last one in iteration order is used.
                    if (parts.Length == 4)
                    {
                        var safetyApplications = this.SafetyDsl.GetFreshestModels();
                        foreach (var safetyApplication in safetyApplications)
                        {
                            if (this.SafetyDsl.GetModelName(safetyApplication) == parts[3])
                            {
                                app = safetyApplication;
                            }
                        }
                    }
                    else if (parts.Length == 3)
                    {
                        app = localSafetyApplication;
                    }

                    if (app != null)
                    {
                        // Only the first network, block and port with a matching name is taken at
                        // each level. InPorts are searched before OutPorts, so an input wins over
                        // an output with the same name.
                        var network = app.Networks.FirstOrDefault(n => n.NetworkName == parts[2]);
                        if (network != null)
                        {
                            FunctionBlockBase fb = network.FunctionBlockBases.FirstOrDefault(f => f.InstanceName == parts[1]);
                            if (fb != null)
                            {
                                T port = fb.InPorts.FirstOrDefault(p => p.PortName == parts[0]) as T;
                                if (port == null)
                                {
                                    port = fb.OutPorts.FirstOrDefault(p => p.PortName == parts[0]) as T;
                                }

                                if (port != null)
                                {
                                    return port;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        public FunctionBlockPort Resolve(FunctionBlockPortReference toResolve)
        {
            if (toResolve == null)
            {
                throw new ArgumentNullException("toResolve");
            }

            FunctionBlockPort port = null;
            SafetyApplication localApplication = null;
            if (toResolve.FunctionBlockPort != null)
            {
                // The owning application of the referenced port, if the reference still holds one,
                // is passed on. The lookup itself goes only by PortId.
                localApplication = toResolve.FunctionBlockPort.SafetyApplication;
            }

            if (port == null)
            {
                // out of project resolve by schematic id
                port = this.Resolve<FunctionBlockPort>(localApplication, toResolve.PortId);
            }

            return port;
        }

        public string ToString(FunctionBlockPortReference toResolve)
        {
            if (toResolve == null)
            {
                throw new ArgumentNullException("toResolve");
            }

            // The resource string is used as a format with one placeholder, filled with the last
            // known path or, if that is null, the port id. This text is returned whenever the port
            // cannot be resolved or its model has no name.
            String resolved = ErrorLists.GeneralString_PortNotFoundAnyMore;

            string error = toResolve.LastKnownPath ?? toResolve.PortId.ToString();
            String referenceNotFound = String.Format(resolved, error);

            FunctionBlockPort port = this.Resolve(toResolve);

            if (port != null && port.SafetyApplication != null)
            {
                var name = this.SafetyDsl.GetModelName(port.SafetyApplication);
                if (name != null)
                {
                    // On success the result has the form "ModelName.LocalPath", the same shape as
                    // the four-part links read by Resolve<T>(SafetyApplication, string).
                    referenceNotFound = String.Format("{0}.{1}", name, port.LocalReferenceLinkPath);
                }
            }

            return referenceNotFound;
        }

        public string ToString(FunctionBlockPort port)
        {
            if (port == null)
            {
                throw new ArgumentNullException("port");
            }

            string referenceString = null;
            var safetyApplications = this.SafetyDsl.GetFreshestModels();
            // The model is found by looking the port's id up in each store, not by the port's own
            // SafetyApplication. The result is null when no model holds the id.
            foreach (var safetyApplication in safetyApplications)
            {
                FunctionBlockPort result = safetyApplication.Store.ElementDirectory.FindElement(port.Id) as FunctionBlockPort;
                if (result != null)
                {
                    referenceString = String.Format("{0}.{1}", this.SafetyDsl.GetModelName(safetyApplication), port.LocalReferenceLinkPath);
                    break;
                }
            }

            return referenceString;
        }

        public FunctionBlockPort Open(FunctionBlockPortReference toOpen)
        {
            // If the reference cannot be resolved, a null port is handed to the helper.
            FunctionBlockPort port = this.Resolve(toOpen);
            return this.Open(port);
        }

        public FunctionBlockPort Open(FunctionBlockPort port)
        {
            return SafetyApplicationHelper.Open<FunctionBlockPort>(port, this.SafetyProjectNode, true);
        }

        public IDisposable GetBatchQueryContext()
        {
            // The caller owns the returned IDisposable and should dispose it, for example in a
            // using block, to end the batch context.
            return SafetyDsl.GetBatchQueryContext();
        }

        public List<KeyValuePair<string, string>> PossibleGlobalRefLinksAndComments(FunctionBlockPort fbp)
        {
            // Each entry's key is "RelationalName.LocalReferenceLinkPath" and its value is the
            // port's Notes. The list keeps the order of models, networks, blocks and ports, and
            // has no entry for the port's own group.
            var refLinks = new List<KeyValuePair<string, string>>();
            if (fbp is InPort)
            {  // für inPorts kommen nur OutPorts anderer Safety-Applikationen als Kandidaten für globale RefLinks in Frage
                foreach (var currentProjApp in this.SafetyDsl.GetFreshestModelsDictionary())
                {
#region handle Safety DAs
                    // Models that share the port's GroupOrderId, the port's own application
                    // included, are skipped. Only applications of other groups yield candidates.
                    if (fbp.SafetyApplication.GroupOrderId == currentProjApp.Value.GroupOrderId)  // safety-project application?
                    {
                        continue;
                    }

                    foreach (var currentProjAppNw in currentProjApp.Value.Networks)  //all nw?
                    {
                        foreach (var currentProjAppNwFb in currentProjAppNw.FunctionBlockBases)  //all fbs?
                        {
                            foreach (var currentProjAppNwFbOutPort in currentProjAppNwFb.OutPorts)  //all outports?
                            {
                                var globalRefLink = String.Format("{0}.{1}", currentProjApp.Key.GetRelationalName(),
                                    currentProjAppNwFbOutPort.LocalReferenceLinkPath);
                                var keyValuePair = new KeyValuePair<string, string>(globalRefLink, currentProjAppNwFbOutPort.Notes);
                                refLinks.Add(keyValuePair);  //add a globalreflink-candidate
                            }
                        }
                    }
#endregion
                }
            }
            else
            {
                // For any port that is not an InPort, OutPorts included, the candidates are the
                // InPorts of the other groups. The walk and the key format are the same as in the
                // InPort branch.
                foreach (var currentProjApp in this.SafetyDsl.GetFreshestModelsDictionary())
                {
#region handle Safety DAs
                    if (fbp.SafetyApplication.GroupOrderId == currentProjApp.Value.GroupOrderId) // safety-project application?
                    {
                        continue;
                    }

                    foreach (var currentProjAppNw in currentProjApp.Value.Networks)  //all nw?
                    {
                        foreach (var currentProjAppNwFb in currentProjAppNw.FunctionBlockBases)  //all fbs?
                        {
                            foreach (var currentProjAppNwFbInPort in currentProjAppNwFb.InPorts)  //all inports?
                            {
                                var globalRefLink = String.Format("{0}.{1}", currentProjApp.Key.GetRelationalName(),
                                    currentProjAppNwFbInPort.LocalReferenceLinkPath);
                                var keyValuePair = new KeyValuePair<string, string>(globalRefLink, currentProjAppNwFbInPort.Notes);
                                refLinks.Add(keyValuePair);  //add a globalreflink-candidate
                            }
                        }
                    }
#endregion
                }
            }

            return refLinks;
        }
    }
}
