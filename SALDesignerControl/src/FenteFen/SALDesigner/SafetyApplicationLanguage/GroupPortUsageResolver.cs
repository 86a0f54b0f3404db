/*
 * Resolves a group port specifier to the TwinSAFEGroupAliasPort model element it refers to, and
 * turns ports into display text. Resolve handles the direct cases first: a specifier that is
 * itself a port, or a GroupPortUsage that carries one. Otherwise it searches the stores of the
 * safety DSL's freshest models by GroupPortId. Open and both ToString overloads build on Resolve.
 * When the project has no SafetyDsl, lookups give null and display names fall back to "???"
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public class GroupPortUsageResolver : IGroupPortUsageResolver
    {
        public SafetyProjectNode SafetyProjectNode { get; private set; }

        /// <summary>
        /// Walks the project node's language handler chain and yields null if any link is missing
        /// or the application language is not a SafetyDsl, so every caller checks it before use.
        /// </summary>
        public Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl SafetyDsl
        {
            get
            {
                if (SafetyProjectNode == null) return null;
                if (SafetyProjectNode.ApplicationLanguageHandler == null) return null;
                if (SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage == null) return null;

                return SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage as Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl;
            }
        }

        public GroupPortUsageResolver(SafetyProjectNode safetyProjectNode)
        {
            // The node is required because both the SafetyDsl lookup and Open depend on it.
            if (safetyProjectNode == null) { throw new ArgumentNullException("safetyProjectNode"); }
            this.SafetyProjectNode = safetyProjectNode;
        }

        public TwinSAFEGroupAliasPort Resolve(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IGroupPortSpecifier groupPortSpecifier)
        {
            if (groupPortSpecifier == null) { return null; }

            // These two shortcuts answer without a store search: a port is returned as is, and a
            // usage gives its linked port.
            if (groupPortSpecifier is TwinSAFEGroupAliasPort) { return groupPortSpecifier as TwinSAFEGroupAliasPort; }
            if (groupPortSpecifier is GroupPortUsage) { return ((GroupPortUsage)groupPortSpecifier).TwinSAFEGroupAliasPort; }

            if (SafetyDsl != null)
            {
                // Each SafetyApplication has its own Store, so the id is looked up model by model
                // and the first match wins.
                IEnumerable<SafetyApplication> safetyApplications = SafetyDsl.GetFreshestModels();

                if (safetyApplications != null)
                {
                    foreach (SafetyApplication safetyApplication in safetyApplications)
                    {
                        // The as cast turns an element that has this id but is not an alias port
                        // into null, so the search goes on to the next model.
                        TwinSAFEGroupAliasPort port = safetyApplication.Store.ElementDirectory.FindElement(groupPortSpecifier.GroupPortId) as TwinSAFEGroupAliasPort;

                        if (port != null) { return port; }
                    }
                }
            }

            // Reached when the DSL or its models are missing or no model holds the id.
            return null;
        }

        public TwinSAFEGroupAliasPort Open(IGroupPortSpecifier groupPortSpecifier)
        {
            TwinSAFEGroupAliasPort port = this.Resolve(groupPortSpecifier);

            // If Resolve found nothing, null is what gets passed to the private Open.
            port = this.Open(port);

            return port;
        }

        public string ToString(IGroupPortSpecifier groupPortSpecifier)
        {
            string groupPortString = null;
            TwinSAFEGroupAliasPort port = Resolve(groupPortSpecifier);

            if (port == null)
            {
                // The message includes the specifier's GroupPortId, so a port that was deleted can
                // still be identified.
                groupPortString = String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_PortNotFoundAnyMore, groupPortSpecifier.GroupPortId.ToString());
            }
            else
            {
                groupPortString = this.ToString(port);
            }

            return groupPortString;
        }

        public string ToString(TwinSAFEGroupAliasPort port)
        {
            string groupPortString = null;

            if (port == null)
            {
                groupPortString = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_PortNotFound;
            }
            else
            {
                // The result is built as "ModelName.TypeText". For example, a port found in a
                // model named "App1" gives "App1." followed by the type text for the current UI
                // culture.
                groupPortString = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(port.Type, System.Globalization.CultureInfo.CurrentUICulture);
                // This placeholder stays when there is no DSL or no model contains the port's id.
                string modelName = "???";

                if (this.SafetyDsl != null)
                {
                    foreach (SafetyApplication safetyApplication in this.SafetyDsl.GetFreshestModels())
                    {
                        ModelElement element = safetyApplication.Store.ElementDirectory.FindElement(port.Id);

                        if (element != null)
                        {
                            modelName = this.SafetyDsl.GetModelName(safetyApplication);
                            // The name comes from the first model whose store contains the port
                            // id.
                            break;
                        }
                    }
                }

                groupPortString = String.Format("{0}.{1}", modelName, groupPortString);
            }

            return groupPortString;
        }

        private TwinSAFEGroupAliasPort Open(TwinSAFEGroupAliasPort port)
        {
            return SafetyApplicationHelper.Open<TwinSAFEGroupAliasPort>(port, this.SafetyProjectNode, true);
        }
    }
}
