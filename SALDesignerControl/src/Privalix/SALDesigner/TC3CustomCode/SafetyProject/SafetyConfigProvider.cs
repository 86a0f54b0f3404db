using EnvDTE80;
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Handels all project configuration logic of the target platfrom 
    /// TwinCAT Safety on behalf of SafetyProjectNode instance
    /// </summary>
    public class SafetyConfigProvider : ConfigProvider
    {

        #region constants
        /// <summary>
        /// Old version of platfrom for safety projects
        /// <para>
        /// <b> Remark: </b> <br/>
        /// To handle old project gracefully, this configuration has to be added on reload of old one
        /// to the solution. Then the general build logic will fetch the right solution file
        /// for the version of PLC VisualStudio instance.
        /// </para>
        /// </summary>
        protected internal const string OldPlatform = "TwinCAT32";

        /// <summary>
        /// Old version of configuration for safety projects
        /// <para>
        /// <b> Remark: </b> <br/>
        /// To handle old project gracefully, this configuration has to be added on reload of old one (Runtime not ready, ...)
        /// to the solution. Then the general build logic will fetch the right solution file
        /// for the version of PLC VisualStudio instance.
        /// </para>
        /// </summary>
        protected internal const string OldConfig = "SafePlc";
        #endregion

        #region fields
        /// <summary>
        /// Set once a queried configuration or platform matches the legacy name, and never reset,
        /// so the legacy name keeps being offered for the life of this provider.
        /// </summary>
        bool mIsOldPlatformKnown;
        bool mIsOldConfigKnown;
        #endregion

        #region constructor/destructor
        /// <summary>
        /// Constructs an instance of SafetyConfigProvider
        /// <para>
        /// <b> Remark: </b> <br/>
        /// SafetyConfigProvider inherited from TcConfigProvider
        /// which inherited from ConfigProvider of core clases of solution CollectTCProjs. 
        /// </para>
        /// </summary>
        /// <param name="manager">The project manager of the SafetyProject</param>
        public SafetyConfigProvider(SafetyProjectNode manager)
            : base(manager)
        {
        }
        #endregion

        #region ConfigProvider methods
        /// <summary>
        /// To create concrete project configuration of Safety
        /// </summary>
        /// <param name="configName"> custom configuration name </param>
        /// <param name="platName"> custom platform name </param>
        /// <returns> project confiquration objest of SafetyProjectConfig type</returns>
        protected override ProjectConfig CreateProjectConfiguration(string configName, string platName)
        {
            // ProjectMgr is cast with "as"; if the manager is not a SafetyProjectNode, a null
            // manager is passed on to SafetyProjectConfig.
            return new SafetyProjectConfig(this.ProjectMgr as SafetyProjectNode, configName, platName);
        }

        /// <summary>
        /// GetCfgProviderProperty
        /// <para>
        /// <b> Remark: </b> <br/>
        /// This method is called by Visual Studio to get the values of
        /// site properties associated with the configuration provider.
        /// VSCFGPROPID_IntrinsicExtenderCATID
        /// VSCFGPROPID_SupportsPrivateCfgs
        /// VSCFGPROPID_SupportsPlatformDelete
        /// VSCFGPROPID_SupportsPlatformAdd
        /// VSCFGPROPID_SupportsCfgRename
        /// </para>
        /// </summary>
        /// <param name="propid">ID of the configuration provider property being queried</param>
        /// <param name="var">[out] Returns the requested property value (as variant)</param>
        /// <returns>If successful,returns S_OK. Otherwise, error code.</returns>
        public override int GetCfgProviderProperty(int propid, out Object var)
        {
            // Any property id not listed below is also answered with false and S_OK, so no query
            // ever reports a failure code.
            var = false;
            __VSCFGPROPID id = (__VSCFGPROPID)propid;

            switch (id)
            {
                // Every listed property is answered false: no private configurations, no platform
                // add or delete and no configuration rename for this project type.
                case __VSCFGPROPID.VSCFGPROPID_IntrinsicExtenderCATID:
                    var = false;
                    break;
                case __VSCFGPROPID.VSCFGPROPID_SupportsPrivateCfgs:
                    var = false;
                    break;
                case __VSCFGPROPID.VSCFGPROPID_SupportsPlatformDelete:
                    var = false;
                    break;
                case __VSCFGPROPID.VSCFGPROPID_SupportsPlatformAdd:
                    var = false;
                    break;
                case __VSCFGPROPID.VSCFGPROPID_SupportsCfgRename:
                    var = false;
                    break;
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// GetCfgOfName 
        /// <para>
        /// <b> Remark: </b> <br/>
        /// This method is called by Visual Studio to get the configuration object corresponding to
        /// a configuration canonical name. CCheck if there is an old project configuration inside solution
        /// </para> 
        /// </summary>
        /// <param name="name"> configuration name as string</param>
        /// <param name="platName">platform name as string</param>
        /// <param name="cfg">[out] Returns the IVsCfg configuration object being queried.IVsCfg </param>
        /// <returns>If successful, returns S_OK. Otherwise, error code.</returns>
        public override int GetCfgOfName(string name, string platName, out IVsCfg cfg)
        {
            // Matching ignores case, so "safeplc" or "SAFEPLC" also mark the legacy configuration
            // as seen.
            if (String.Compare(name, OldConfig, StringComparison.OrdinalIgnoreCase) == 0)
            {
                mIsOldConfigKnown = true;
            }

            if (String.Compare(platName, OldPlatform, StringComparison.OrdinalIgnoreCase) == 0)
            {
                mIsOldPlatformKnown = true;
            }
            // The flags are only recorded here; the lookup itself is always left to the base
            // provider.
            return base.GetCfgOfName(name, platName, out cfg);
        }

        /// <summary>
        /// GetPropertiesConditionedOn
        /// <para>
        /// <b> Remark: </b> <br/>
        /// Called by VSSolutionExplorer to get the storage name(s) that the property should be
        /// added to.
        /// </para>
        /// </summary>
        /// <param name="constant"> The property name constant "Configuration" or "Platform".
        /// e.g. dialog box page class inteends to get, associated with the property</param>
        /// <returns>list of property names</returns>
        protected override string[] GetPropertiesConditionedOn(string constant)
        {
            // The legacy name is appended only after GetCfgOfName has seen it, so projects that
            // never ask for it get the plain base list.
            List<string> properties = new List<string>(base.GetPropertiesConditionedOn(constant));

            // Constants are compared case-sensitively, so only the exact strings "Configuration"
            // and "Platform" pick up a legacy name.
            if (constant == "Configuration" && mIsOldConfigKnown)
            {
                properties.Add(OldConfig);
            }
            else if (constant == "Platform" && mIsOldPlatformKnown)
            {
                properties.Add(OldPlatform);
            }

            return properties.ToArray();
        }
        #endregion
    }
}
