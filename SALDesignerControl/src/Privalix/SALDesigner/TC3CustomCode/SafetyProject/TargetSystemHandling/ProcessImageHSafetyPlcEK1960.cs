/*
 * Removes integrated modules from the EtherCAT configuration of an EK1960-based target before the
 * process image is exported through the EL6910 base class. The XML is produced from
 * TargetSystemObjectNode and its slots are scanned. From each slot with MinInstances 0 and
 * MaxInstances 1, every module whose ident is listed as integrated for this vendor and product
 * code is removed. The edited XML is fed back with ConsumeXml only if something was removed, and
 * then the base export runs. Any exception is written to the console and the export reports false.
 */
using System;
using System.Reflection;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    class ProcessImageHSafetyPlcEK1960 : ProcessImageHSafetyPlcEL6910
    {
        /// <summary>
        /// Adds no state of its own; both arguments go straight to the EL6910 base constructor.
        /// </summary>
        public ProcessImageHSafetyPlcEK1960(TargetSystemConfigLogicAndIOEK1960Based tscEK1960, SafetyProject.SafetyProjectNode spn) : base(tscEK1960, spn)
        {
        }
        
        protected override bool ExportTmiString()
        {
            try
            {
                bool hadTransformation = false;
                XmlDocument xml = new XmlDocument();
                string rootXml = TargetSystemObjectNode.ProduceXml(true);
                xml.LoadXml(rootXml);
                foreach (XmlNode xSlotNode in xml.SelectNodes("/TreeItem/EtherCAT/Slave/Slot"))
                {
                    XmlAttributeCollection xac = xSlotNode.Attributes;

                    if (xac != null)
                    {
                        int minInstancesVal = 0, maxInstancesVal = 0;
                        XmlAttribute xa_minInstances = xac.GetNamedItem("MinInstances") as XmlAttribute;
                        XmlAttribute xa_maxInstances = xac.GetNamedItem("MaxInstances") as XmlAttribute;

                        // A slot that lacks either attribute, or whose values fail hex/decimal
                        // parsing, is skipped whole and keeps all its modules.
                        if (xa_minInstances != null && xa_maxInstances != null)
                        {
                            // both variables must have been parsed successfully
                            if (StringParsing.TryParseHexDecValue(xa_minInstances.Value, out minInstancesVal)
                                 && StringParsing.TryParseHexDecValue(xa_maxInstances.Value, out maxInstancesVal))
                            {
                                // only **IO-slots** (min instances 0, max instances 1) will be checked
                                if (minInstancesVal == 0 && 1 == maxInstancesVal)
                                {
                                    foreach (XmlNode xmlModule in xSlotNode.SelectNodes("Module"))
                                    {
                                        int ident = 0;
                                        XmlText xt_ident = xmlModule.SelectSingleNode("ModuleIdent/text()") as XmlText;
                                        // A module with no ModuleIdent text keeps ident 0 and is
                                        // still checked against the integrated list. A module
                                        // whose text fails to parse is left in place.
                                        if (xt_ident == null || StringParsing.TryParseHexDecValue(xt_ident.Value, out ident))
                                        {
                                            TargetSystemTemplateSettings.TargetSystemSubType tsst = ((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage)this.mSafetyProjectNode.Package).TargetSystemTemplateSettings.GetHSafetyPLCTargetSystemSubType(this.VendorId, this.ProductCode);

                                            // With no matching subtype or no integrated module
                                            // list, nothing is removed from this slot.
                                            if (tsst != null && tsst.IntegratedModules != null)
                                            {
                                                foreach (TargetSystemTemplateSettings.Modules modules in tsst.IntegratedModules.Modules)
                                                {
                                                    // The break stops the search once the module is
                                                    // removed, so one module is never removed twice even
                                                    // if several module groups list its ident.
                                                    if (modules.ModuleIdents.Contains(ident))
                                                    {
                                                        xSlotNode.RemoveChild(xmlModule);
                                                        hadTransformation = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            } // end if TryParse                            
                        } // end if xa != null
                    }
                }
                // only do the update in the ADS-Image if there was a change
                if (hadTransformation)
                {
                    TargetSystemObjectNode.ConsumeXml(xml.InnerXml);
                }

                // Runs whether or not the tree changed. After a change it sees the trimmed XML
                // pushed by ConsumeXml above.
                return base.ExportTmiString();
            }
            catch (Exception ex)
            {
                // The failure is only printed; callers learn of it solely through the false
                // result.
                System.Console.WriteLine("Error:" + ex.Message);
                return false;
            }
        }
    }
}
