using System;
using System.Collections.Generic;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// provides functionality to resolve an <see cref="IFbPortSpecifier"/> instance into a <see cref="FunctionBlockPort"/> instance.
    /// </summary>
    public class FbPortUsageResolver : IFbPortUsageResolver
    {
        #region properties

        /// <summary>
        /// Gets a reference to the parent project node instance
        /// </summary>
        public SafetyProjectNode SafetyProjectNode { get; private set; }

        /// <summary>
        /// Gets a reference to the SAL DSL instance
        /// </summary>
        public SafetyDsl SafetyDsl
        {
            get
            {
                if (null == SafetyProjectNode)
                {
                    return null;
                }

                if (null == SafetyProjectNode.ApplicationLanguageHandler)
                {
                    return null;
                }

                if (null == SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage)
                {
                    return null;
                }

                return SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage as SafetyDsl;
            }
        }

        #endregion

        #region construction

        /// <summary>
        /// initializes a new instance of class <see cref="FbPortUsageResolver"/>
        /// </summary>
        /// <param name="safetyProjectNode">safety project node instance</param>
        public FbPortUsageResolver(SafetyProjectNode safetyProjectNode)
        {
            if (null == safetyProjectNode)
            {
                throw new ArgumentNullException("safetyProjectNode");
            }

            SafetyProjectNode = safetyProjectNode;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Resolves the given FB port specifier; the resolved instance points to an open model instance in memory
        /// </summary>
        /// <param name="fbPortSpecifier">FB port specifier</param>
        /// <returns>
        /// FB port in case resolving was successful,
        /// null<br>
        /// <list type="bullet">
        /// <item>if argument is null; or</item>
        /// <item>model is not loaded</item>
        /// </list>
        /// </returns>
        public FunctionBlockPort Resolve(IFbPortSpecifier fbPortSpecifier)
        {
            if (null == fbPortSpecifier)
            {
                return null;
            }

            // target already known: using FB port object
            if (fbPortSpecifier is FunctionBlockPort)
            {
                return fbPortSpecifier as FunctionBlockPort;
            }
            // target already known: using FbPortUsage instance
            else if (fbPortSpecifier is FbPortUsage)
            {
                return (fbPortSpecifier as FbPortUsage).FunctionBlockPort;
            }

            if (null == this.SafetyDsl)
            {
                return null;
            }

            // query safety applications
            IEnumerable<SafetyApplication> safetyApplications = this.SafetyDsl.GetFreshestModels();
            if (null != safetyApplications)
            {
                // query FB port
                foreach (SafetyApplication safetyApplication in safetyApplications)
                {
                    FunctionBlockPort fbPort = ((ModelElement)safetyApplication).Store.ElementDirectory.FindElement(fbPortSpecifier.FbPortId) as FunctionBlockPort;
                    if (null != fbPort)
                    {
                        return fbPort;
                    }
                }
            }

            // result not found
            return null;
        }   // public FunctionBlockPort Resolve(IFbPortSpecifier fbPortSpecifier)

        /// <summary>
        /// Resolves the given FB port specifier; the resolved instance points to an open model instance in memory
        /// </summary>
        /// <remarks>If model is not open the corresponding file gets opened in editor</remarks>
        /// <param name="fbPortSpecifier">FB port specifier</param>
        /// <returns>
        /// FB port in case resolving was successful,
        /// null<br>
        /// <list type="bullet">
        /// <item>if argument is null; or</item>
        /// <item>model or file is not loadable</item>
        /// </list>
        /// </returns>
        public FunctionBlockPort Open(IFbPortSpecifier fbPortSpecifier)
        {
            // Resolve runs before Open, so only ports found in models already in memory get
            // opened; a null resolve is passed on to Open.
            FunctionBlockPort fbPort = this.Resolve(fbPortSpecifier);
            fbPort = Open(fbPort);
            return fbPort;
        }   // public FunctionBlockPort Open(IFbPortSpecifier fbPortSpecifier)

        /// <summary>
        /// Gets a string representation from the given port
        /// </summary>
        /// <param name="port">port</param>
        /// <returns>string</returns>
        public string ToString(FunctionBlockPort port)
        {
            string portString = null;

            if (null == port)
            {
                portString = ErrorLists.GeneralString_PortNotFound;
            }
            else
            {
                portString = port.LocalReferenceLinkPath;

                // This placeholder title is kept when no loaded model contains the port, for
                // example "???.Port" instead of "File.Port".
                string safetyApplicationFileTitle = "???";
                if (null != this.SafetyDsl)
                {
                    foreach (SafetyApplication safetyApplication in this.SafetyDsl.GetFreshestModels())
                    {
                        if (null != safetyApplication.Store.ElementDirectory.FindElement(port.Id))
                        {
                            safetyApplicationFileTitle = this.SafetyDsl.GetModelName(safetyApplication);
                            break;
                        }
                    }
                }

                portString = string.Format("{0}.{1}", safetyApplicationFileTitle, portString);
            }

            return portString;
        }   // public string ToString(FunctionBlockPort port)

        /// <summary>
        /// Gets a string representation from the given <see cref="IFbPortSpecifier"/>
        /// </summary>
        /// <param name="fbPortUsage">FB port specifier</param>
        /// <returns>string</returns>
        public string ToString(IFbPortSpecifier fbPortUsage)
        {
            string portString = null;

            FunctionBlockPort fbPort = this.Resolve(fbPortUsage);
            if (null == fbPort)
            {
                // A null argument would throw here, because FbPortId is read in the not-found
                // branch.
                portString = string.Format(ErrorLists.GeneralString_PortNotFoundAnyMore, fbPortUsage.FbPortId.ToString());
            }
            else
            {
                portString = this.ToString(fbPort);
            }

            return portString;
        }   // public string ToString(IFbPortSpecifier fbPortUsage)

        #endregion

        #region private methods

        /// <summary>
        /// see <see cref="Open(IFbPortSpecifier)"/>
        /// </summary>
        /// <param name="port">safety port</param>
        /// <returns>safety port after performing ref link open</returns>
        private FunctionBlockPort Open(FunctionBlockPort port)
        {
            return SafetyApplicationHelper.Open<FunctionBlockPort>(port, this.SafetyProjectNode, true);
        }	// private FunctionBlockPort Open(FunctionBlockPort port)

        #endregion
    }   // public class FbPortUsageResolver : IFbPortUsageResolver
}
