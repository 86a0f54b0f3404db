/*
 * Builds the safety PLC's output routing. The output module location's name picks either an FSoE
 * master module path or a virtual path. For FSoE, timeout input variables are renamed, a module
 * routing item built from the consistency groups is appended, and a routing file is written and
 * registered as a target file. AliasDevices merges coupler devices from Conf with the base class's
 * alias devices. Outputs and MarshalOutputs must be set before HandleOutputProcessImage runs,
 * since its paths read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {
        private List<uint> swsids = new List<uint>();
        /// <summary>
        /// Each get builds a new dictionary: couplers from Conf come first, then every base entry
        /// is added under its own key.
        /// </summary>
        public override Dictionary<uint, AliasDevice> AliasDevices
        {
            get
            {
                var salAliasDevices = base.AliasDevices;
                Dictionary<uint, AliasDevice> merged = new Dictionary<uint, AliasDevice>();

                Conf.GetAllDevicesByType(DeviceHandling.DeviceTypes.Coupler, true).ForEach(safetyAd =>
                {
                    // A coupler is kept only when no base alias device has the same SdsId, so base
                    // devices take precedence.
                    if (salAliasDevices.Count(kvp => kvp.Value.SdsId == safetyAd.SdsId) <= 0)
                        merged.Add(safetyAd.Id, safetyAd);
                });

                salAliasDevices.ToList().ForEach(kvp => merged.Add(kvp.Key, kvp.Value));

                return merged;
            }
        }

        public string OutputModuleIdentifier => SafetyObj.GetModuleLocation()?.Name;

        public string InputModuleIdentifier => (SafetyObj as Safety.AbstractLogic)?.ModuleLocation;

        public List<ModuleRoutingItem> Outputs { get; set; }

        public List<MarshalRoutingItem> MarshalOutputs { get; set; }

        public override bool? HandleInputProcessImage(bool ssz)
        {
            swsids = new List<uint>();

            throw new Exception("not yet implemented.");
        }

        public override bool? HandleOutputProcessImage()
        {
            Safety.ModuleLocation outputModuleLocation = SafetyObj.GetModuleLocation();

            // The FSoE test is a prefix match, while the virtual test needs the exact name;
            // IsVirtual is set before dispatching, and any other name throws.
            if (outputModuleLocation.Name.StartsWith(Configuration.FSoE_Master_Module_Name))
            {
                SafetyObj.IsVirtual = false;
                return HandleOutputProcessImageFsoe();
            }
            if (outputModuleLocation.Name == Configuration.Virtual_Module_Name)
            {
                SafetyObj.IsVirtual = true;
                return HandleOutputProcessImageVirtual();
            }
            throw new Exception("Encounter unkown module name: " + outputModuleLocation.Name);
        }

        /// <summary>
        /// AddTimeoutsSafeInput runs first because it renames VariableInstance objects inside
        /// Outputs, and outputList holds those same objects.
        /// </summary>
        private bool? HandleOutputProcessImageFsoe()
        {
            AddTimeoutsSafeInput();

            List<ModuleRoutingItem> outputList = Outputs.ToList();
            // This is null when there is no FSoE connection, and the null is added as it is.
            outputList.Add(GetAddOutputFsoeMasterModuleInstance());

            RoutingFileHandler rh = new RoutingFileHandler(CurrentProject, MarshalOutputs, outputList);
            // If no item is registered under the handler's type name, routingItem stays null and
            // is passed on unchanged.
            Conf.InstallDownloadItems.TryGetValue(rh.GetType().FullName, out var routingItem);
            InstallDownloadItem primaryTargetFile = rh.CreateRoutingFile(SafetyObj.SourceFiles.Safety.FolderPath, routingItem);
            HandleAdditionalTargetFiles(primaryTargetFile, InstallDownloadItemType.RoutingXml, rh.GetType().FullName);

            // Registers the FSoE address parameter with the range 0 to 65535.
            this.SafetyProject.ParameterList.Add($"{Configuration.FSoE_Address_Parameter_Name}, 0, 65535");

            return true;
        }

        private bool? HandleOutputProcessImageVirtual()
        {
            // The routing file is written only when there are marshal outputs, and no module
            // routing items are passed; the method returns true either way.
            if (MarshalOutputs.Count > 0)
            {
                RoutingFileHandler rh = new RoutingFileHandler(CurrentProject, MarshalOutputs, null);
                Conf.InstallDownloadItems.TryGetValue(rh.GetType().FullName, out var routingItem);
                InstallDownloadItem primaryTargetFile = rh.CreateRoutingFile(SafetyObj.SourceFiles.Safety.FolderPath, routingItem);
                HandleAdditionalTargetFiles(primaryTargetFile, InstallDownloadItemType.RoutingXml, rh.GetType().FullName);
            }

            return true;
        }

        public abstract void CreateInputProcessImage(SafetyDataReader sd);

        /// <summary>
        /// Only the BOOL pattern is anchored. The others match anywhere in a name, so "DWORD"
        /// matches both the WORD and DWORD keys.
        /// </summary>
        public static Dictionary<Regex, DT_Safety> DTTranstab = new Dictionary<Regex, DT_Safety>
        {
            { new Regex("^BOOL"), DT_Safety.SAFEBOOL },
            { new Regex("BIT8"), DT_Safety.SAFEBIT8  },
            { new Regex("WORD"), DT_Safety.SAFEBIT16 },
            { new Regex("DWORD"), DT_Safety.SAFEBIT32 }
        };

        /// <summary>
        /// Uses the same patterns as DTTranstab but maps to the byte and word input types instead
        /// of the bit types.
        /// </summary>
        public static Dictionary<Regex, DT_Safety> DTTranstab_In = new Dictionary<Regex, DT_Safety>
        {
            { new Regex("^BOOL"), DT_Safety.SAFEBOOL },
            { new Regex("BIT8"), DT_Safety.SAFEBYTE  },
            { new Regex("WORD"), DT_Safety.SAFEWORD },
            { new Regex("DWORD"), DT_Safety.SAFEDWORD }
        };

        private ModuleRoutingItem GetAddOutputFsoeMasterModuleInstance()
        {
            if (SafetyObj.GetFsoeConnection() is Safety.FsoeConnection fc)
                return GetInOutconsistancyGroupsAsModulInstances(fc.GetInConsistencyGroupOBs(), fc.UsedSafeOutOffset, "SafeOUTPUTS");
            else return null;
        }

        /// <summary>
        /// Each consistency-group entry yields a variable at offs + Position, typed "ST_" plus
        /// DTName with "BIT" removed and dots turned into underscores, so "BIT8" gives "ST_8". Each
        /// entry also yields a struct with Val of DTName and a BOOL State. Descriptions lose "IN."
        /// and "OUT.". The XPath selects the Cluster whose Name equals suffix.
        /// </summary>
        private ModuleRoutingItem GetInOutconsistancyGroupsAsModulInstances(List<Safety.ConsistencyGroupOB> conObs, int offs, string suffix)
        {
            var varinsts = new List<VariableInstance>();
            var structOut = new List<StructSA>();
            var templatestruct = new StructSA(suffix, "TYPE");
            var conts = conObs.Select(x => x.ConsistencyGroup).SelectMany(x => x).ToList();

            conts.ForEach(x =>
            {
                var newdesc = x.Description.Replace("IN.", "").Replace("OUT.", "");

                varinsts.Add(new VariableInstance(
                                    x.VarName,
                                    "ST_" + x.DTName.Replace("BIT", "").Replace(".", "_"),
                                    offs + x.Position)
                {
                    Description = newdesc
                });

                structOut.Add(new StructSA(x.VarName, templatestruct.ItemValue)
                {
                    StructureItems = new List<StructSA>
                    {
                        new StructSA("Val", x.DTName),
                        new StructSA("State", "BOOL")
                    },
                    Description = newdesc
                });
            });

            return new ModuleRoutingItem
            {
                Name = suffix,
                PlaceholderPatternXPathExpr = $"//Cluster[@Name='{suffix}']",
                CreateVariables = varinsts,
                CreateStructures = structOut
            };
        }

        private void AddTimeoutsSafeInput()
        {
            SafetyObj.GetInputGroupsWithTimeoutSVariables().ForEach(attributeValue =>
            {
                // Only timeout variables found by name in some Outputs item are handled, and the
                // first matching item is used.
                if (Outputs.FirstOrDefault(x => x.CreateVariables.Where(y => y.Name == attributeValue).Any()) is ModuleRoutingItem moduleRoutingItem)
                {
                    // Drops the first 3 and last 6 characters: a 15-character name keeps 6
                    // characters from index 3; names shorter than 9 characters throw.
                    attributeValue = attributeValue.Substring(3, attributeValue.Length - 9);

                    // First throws if the item has no "SafeINPUTS" variable. That variable takes
                    // the shortened name, and its data type is recorded under that name.
                    var varsym = moduleRoutingItem.CreateVariables.Where(x => x.Name == "SafeINPUTS").First();
                    varsym.Name = attributeValue;
                    SafetyObj.Timeout_VarMap_bools.Add(attributeValue, varsym.DataType);
                }
            });
        }
    }
}
