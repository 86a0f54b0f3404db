/*
 * Finds the TwinSAFE logic description for a safety device from its tree-item XML. The device
 * handler reads the logic directly from the slave node. The module handler looks through the
 * slave's slot modules for an ident that the target system subtype lists as integrated, and takes
 * the logic from the matching ESI alias device prototype. Either handler's TwinSAFELogic property
 * stays null when nothing is found.
 */
using System;
using System.Xml;

using TCatSysManagerLib;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    internal class DeviceTwinSAFELogicHandler
    {
        private static string XPATH = "/TreeItem/EtherCAT/Slave/TwinSAFELogic";

        DeviceTwinSAFELogic mDeviceVendorSpecificTwinSAFELogic;
        public DeviceTwinSAFELogic TwinSAFELogic { get { return mDeviceVendorSpecificTwinSAFELogic; } }
        public DeviceTwinSAFELogicHandler(XmlDocument xmlDoc)
        {
            if (null == xmlDoc)
            {
                throw new ArgumentNullException("xmlDoc");
            }

            // Only the first matching node is used; if the slave has none, TwinSAFELogic stays
            // null.
            XmlNode twinSAFELogicNode = xmlDoc.SelectSingleNode(DeviceTwinSAFELogicHandler.XPATH);
            if (null != twinSAFELogicNode)
            {
                mDeviceVendorSpecificTwinSAFELogic = new DeviceTwinSAFELogic(twinSAFELogicNode);
            }
        }
    }

    internal class DeviceTwinSAFELogic : TwinSAFELogicBase
    {
        public DeviceTwinSAFELogic(XmlNode xmlNode) : base(xmlNode) { }
    }



    internal class ModuleTwinSAFELogicHandler
    {
        TwinSAFELogicBase mTwinSAFELogicBase;
        public TwinSAFELogicBase TwinSAFELogic { get { return mTwinSAFELogicBase; } }
        public ModuleTwinSAFELogicHandler(XmlDocument xmlDoc, TargetSystemTemplateSettings.TargetSystemSubType st, SafetyApplicationLanguagePackage package)
        {
            if (null == xmlDoc)
            {
                throw new ArgumentNullException("xmlDoc");
            }

            // Scans every module in every slot, and the first module with a usable prototype ends
            // the search.
            foreach (XmlNode slotNode in xmlDoc.SelectNodes("/TreeItem/EtherCAT/Slave/Slot"))
            {
                foreach (XmlNode moduleNode in slotNode.SelectNodes("Module"))
                {
                    // A module without ModuleIdent text keeps ident 0 and is still compared, while
                    // one whose text fails hex/decimal parsing is skipped.
                    int moduleIdent = 0;
                    XmlText moduleIdentTxt = moduleNode.SelectSingleNode("ModuleIdent/text()") as XmlText;
                    if (null != moduleIdentTxt)
                    {
                        if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(moduleIdentTxt.Value, out moduleIdent))
                        {
                            continue;
                        }
                    }

                    if (null != st && null != st.IntegratedModules)
                    {
                        foreach (TargetSystemTemplateSettings.Modules module in st.IntegratedModules.Modules)
                        {
                            if (module.ModuleIdents.Contains(moduleIdent))
                            {
                                AliasDeviceType moduleAlias = new AliasDeviceType(AliasDeviceTypeEnum.Esi, moduleIdent, 2u);
                                // The explicit cast throws if the prototype directory returns a
                                // different alias device type; a null result passes the cast and
                                // is rejected by the check below.
                                EsiFsoeAliasDevice moduleTSAD = (EsiFsoeAliasDevice)package.AliasDevicePrototypeDirectory.GetPrototype(moduleAlias);
                                if (null != moduleTSAD && null != moduleTSAD.TwinSAFELogic && null != moduleTSAD.TwinSAFELogic.BaseTwinSAFELogic)
                                {
                                    // Returning here keeps the first match, even if later modules
                                    // would also match.
                                    mTwinSAFELogicBase = moduleTSAD.TwinSAFELogic.BaseTwinSAFELogic;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    internal class ModuleTwinSAFELogic : TwinSAFELogicBase
    {
        public ModuleTwinSAFELogic(XmlNode xmlNode) : base(xmlNode) { }
    }
}
