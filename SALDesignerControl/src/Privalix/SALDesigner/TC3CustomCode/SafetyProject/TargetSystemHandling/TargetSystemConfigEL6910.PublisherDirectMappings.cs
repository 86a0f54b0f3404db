/*
 * Turns the safety project's variables into direct mappings between alias-device inputs and
 * outputs, then serialises them for the EL6910 publisher. GetDirectMappingInfos gathers variables
 * from the application models and the global variable lists, and decides whether the mapping list
 * may be reordered. UpdateDirectMappingInfoAddresses then fills in source and target addresses
 * from alias offset tables. BuildDirectMappings filters the mappings by direction, sorts them and
 * appends each address pair to the map data bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using FenteFen;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        public partial class PublisherEL6910 : PublisherHSafetyPLC
        {
            /// <summary>
            /// A variable becomes a mapping only when its usages include exactly one alias-device
            /// IO source and at least one alias-device IO target; it yields one DirectMappingInfo
            /// per target. The out flag is computed over all mappings, before any direction filter.
            /// </summary>
            internal IList<DirectMappingInfo> GetDirectMappingInfos(out bool reorderOfMappingsAllowed)
            {
                List<DirectMappingInfo> directMappingInfos = new List<DirectMappingInfo>();

                // Per container, the result of GetVariableContainerAllowsDirectMappingListReorder;
                // any true value forces reorderOfMappingsAllowed to true.
                Dictionary<IVariableContainer, bool> variableContainerRespectingMappingOrder = new Dictionary<IVariableContainer, bool>();
                // Containers that produced at least one mapping; more than one forces reordering
                // to be allowed.
                HashSet<IVariableContainer> variableContainersWithDirectMappings = new HashSet<IVariableContainer>();
                // Variables attached to each internal alias IO. The key is the resolved IO, not
                // its multi-setting variant. An IO used by two or more variables forces reordering
                // to be allowed.
                Dictionary<IAliasDeviceIO, HashSet<IVariable>> aliasDeviceIOVarsMap = new Dictionary<IAliasDeviceIO, HashSet<IVariable>>();

                // Only the first local safety alias device is consulted for internal IOs; with
                // none, every mapping end is treated as not local.
                SafetyAliasDevice drvSafetyAliasDevice = mTscEL6910.LocalSafetyAliasDevices.FirstOrDefault();
                bool checkAliasIOsAreInternal = drvSafetyAliasDevice != null && drvSafetyAliasDevice.CanHaveInternalIOs && drvSafetyAliasDevice.InternalIOs != null;

                // Models come first, then global variable lists, so mappings appear in that order
                // when no later sort separates them.
                var variableContainers = new List<IVariableContainer>();
                if (mTscEL6910.ApplicationLanguage != null)
                {
                    variableContainers.AddRange(mTscEL6910.ApplicationLanguage.GetAllModels());
                }
                if (mTscEL6910.mSafetyProjectNode != null 
                    && mTscEL6910.mSafetyProjectNode.GlobalVariablesDirectory != null
                    && mTscEL6910.mSafetyProjectNode.GlobalVariablesDirectory.GlobalVariableLists != null)
                {
                    variableContainers.AddRange(mTscEL6910.mSafetyProjectNode.GlobalVariablesDirectory.GlobalVariableLists);
                }

                // The ContainsKey check keeps a container listed twice from throwing on Add.
                foreach (IVariableContainer variableContainer in variableContainers)
                {
                    if (!variableContainerRespectingMappingOrder.ContainsKey(variableContainer))
                        variableContainerRespectingMappingOrder.Add(variableContainer, GetVariableContainerAllowsDirectMappingListReorder(variableContainer));
                }

                // Distinct stops a container listed twice from yielding its mappings twice.
                foreach (IVariable variable in variableContainers.Distinct().SelectMany(variableContainer => variableContainer.Variables))
                {
                    if (variable.TargetUsages != null && variable.TargetUsages.Usages != null 
                        && variable.SourceUsages != null && variable.SourceUsages.Usages != null)
                    {
                        IEnumerable<IAliasDeviceIoUsage> targetAliasDeviceIoUsages = variable.TargetUsages.Usages.OfType<IAliasDeviceIoUsage>();
                        IEnumerable<IAliasDeviceIoUsage> sourceAliasDeviceIoUsages = variable.SourceUsages.Usages.OfType<IAliasDeviceIoUsage>();

                        // A variable with two alias-IO sources, or with no alias-IO target, is
                        // skipped entirely.
                        if (sourceAliasDeviceIoUsages.Count() == 1
                            && targetAliasDeviceIoUsages.Any())
                        {
                            IAliasDeviceIoUsage inputAliasDeviceIoUsage = sourceAliasDeviceIoUsages.FirstOrDefault();

                            if (inputAliasDeviceIoUsage != null)
                            {
                                // A usage that cannot be resolved to an alias IO yields no mapping
                                // for this variable.
                                IAliasDeviceIO inputAliasDeviceIO = mIoUsageResolver.Resolve<IAliasDeviceIO>(inputAliasDeviceIoUsage);

                                if (inputAliasDeviceIO != null)
                                {
                                    // In multi-setting projects, the internal-IO test uses the
                                    // multi-setting variant of the IO when one exists. The stored
                                    // InputAliasDeviceIO stays the plainly resolved one.
                                    IAliasDeviceIO multiSettingInputAliasDeviceIO = null;
                                    if (mTscEL6910.IsMultiSetting && inputAliasDeviceIO.AliasDevice is SafetyAliasDevice)
                                    {
                                        multiSettingInputAliasDeviceIO = GetMultiSettingAliasDeviceIO(inputAliasDeviceIoUsage);
                                    }
                                    if (multiSettingInputAliasDeviceIO == null)
                                    {
                                        multiSettingInputAliasDeviceIO = inputAliasDeviceIO;
                                    }
                                    // The locality flag stored in the mapping and the
                                    // aliasDeviceIOVarsMap entry both come from this test.
                                    bool inputAliasDeviceVarIsInternal = checkAliasIOsAreInternal && drvSafetyAliasDevice.InternalIOs.Contains(multiSettingInputAliasDeviceIO);
                                    if (inputAliasDeviceVarIsInternal)
                                    {
                                        if (!aliasDeviceIOVarsMap.ContainsKey(inputAliasDeviceIO))
                                        {
                                            aliasDeviceIOVarsMap.Add(inputAliasDeviceIO, new HashSet<IVariable>());
                                        }
                                        aliasDeviceIOVarsMap[inputAliasDeviceIO].Add(variable);
                                    }

                                    // Each target usage adds its own mapping, so one source
                                    // feeding three outputs produces three entries with the same
                                    // input side.
                                    foreach (IAliasDeviceIoUsage outputAliasDeviceIoUsage in targetAliasDeviceIoUsages)
                                    {
                                        if (outputAliasDeviceIoUsage != null)
                                        {
                                            IAliasDeviceIO outputAliasDeviceIO = mIoUsageResolver.Resolve<IAliasDeviceIO>(outputAliasDeviceIoUsage);

                                            if (outputAliasDeviceIO != null)
                                            {
                                                IAliasDeviceIO multiSettingOutputAliasDeviceIO = null;
                                                if (mTscEL6910.IsMultiSetting && inputAliasDeviceIO.AliasDevice is SafetyAliasDevice)
                                                {
                                                    multiSettingOutputAliasDeviceIO = GetMultiSettingAliasDeviceIO(outputAliasDeviceIoUsage);
                                                }
                                                if (multiSettingOutputAliasDeviceIO == null)
                                                {
                                                    multiSettingOutputAliasDeviceIO = outputAliasDeviceIO;
                                                }

                                                bool outputAliasDeviceVarIsInternal = checkAliasIOsAreInternal && drvSafetyAliasDevice.InternalIOs.Contains(multiSettingOutputAliasDeviceIO);
                                                if (outputAliasDeviceVarIsInternal)
                                                {
                                                    if (!aliasDeviceIOVarsMap.ContainsKey(outputAliasDeviceIO))
                                                    {
                                                        aliasDeviceIOVarsMap.Add(outputAliasDeviceIO, new HashSet<IVariable>());
                                                    }
                                                    aliasDeviceIOVarsMap[outputAliasDeviceIO].Add(variable);
                                                }

                                                // Recorded only when a mapping is actually created,
                                                // not for every variable that has usages.
                                                variableContainersWithDirectMappings.Add(variable.VariableContainer);
                                                
                                                DirectMappingInfo directMappingInfo = new DirectMappingInfo
                                                {
                                                    Variable = variable,
                                                    InputUsage = inputAliasDeviceIoUsage,
                                                    OutputUsage = outputAliasDeviceIoUsage,
                                                    InputAliasDeviceIO = inputAliasDeviceIO,
                                                    OutputAliasDeviceIO = outputAliasDeviceIO,
                                                    InputAliasDeviceIOIsLocal = inputAliasDeviceVarIsInternal,
                                                    OutputAliasDeviceIOIsLocal = outputAliasDeviceVarIsInternal
                                                };
                                                directMappingInfos.Add(directMappingInfo);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Reordering is decided by the data only in the narrow case: no container flags
                // it, at most one container has mappings, and no internal IO is shared by two or
                // more variables.
                if (!variableContainerRespectingMappingOrder.Values.Any(enable => enable)
                    && variableContainersWithDirectMappings.Count <= 1
                    && !aliasDeviceIOVarsMap.Values.Any(varHashSet => varHashSet.Count > 1))
                {
                    // Example: if every mapping runs from a local input to an external output, no
                    // pair has equal flags and the result is false. A single local-to-local
                    // mapping makes it true.
                    reorderOfMappingsAllowed = directMappingInfos.Any(dm => dm.InputAliasDeviceIOIsLocal == dm.OutputAliasDeviceIOIsLocal);
                }
                else
                {
                    // Any of the three conditions above makes reordering allowed.
                    reorderOfMappingsAllowed = true;
                }
                return directMappingInfos;
            }

            /// <summary>
            /// Source and target addresses are written into the given mapping objects in place;
            /// nothing is returned.
            /// </summary>
            internal void UpdateDirectMappingInfoAddresses(IEnumerable<DirectMappingInfo> directMappingInfos, bool tryUseCachedAliasOffsetDicts)
            {
                // Null or empty input returns before any offset table is built.
                if (directMappingInfos == null)
                    return;

                if (!directMappingInfos.Any())
                    return;

                // Cached offset tables are used only when requested and non-empty; otherwise fresh
                // tables are computed, without storing them back here.
                IDictionary<AliasDevice, AliasOffsets> inputAliasOffsetsDict = tryUseCachedAliasOffsetDicts && mAliasOffsetsDictInput != null && mAliasOffsetsDictInput.Any() 
                    ? mAliasOffsetsDictInput 
                    : GetAliasOffsetsInput();
                IDictionary<AliasDevice, AliasOffsets> outputAliasOffsetsDict = tryUseCachedAliasOffsetDicts && mAliasOffsetsDictOutput != null && mAliasOffsetsDictOutput.Any() 
                    ? mAliasOffsetsDictOutput 
                    : GetAliasOffsetsOutput();

                // These caches make each alias IO's address computed at most once per call, even
                // when several mappings share an input.
                var srcAddrDict = new Dictionary<IAliasDeviceIO, byte[]>();
                var dstAddrDict= new Dictionary<IAliasDeviceIO, byte[]>();

                foreach (DirectMappingInfo mappingInfo in directMappingInfos)
                {
                    byte[] srcAddr = null;
                    byte[] dstAddr = null;
                    // A null IO leaves srcAddr null, so the mapping's SourceAddress becomes null.
                    // A cache hit assigns the stored array through TryGetValue.
                    if (mappingInfo.InputAliasDeviceIO != null && !srcAddrDict.TryGetValue(mappingInfo.InputAliasDeviceIO, out srcAddr))
                    {
                        srcAddrDict[mappingInfo.InputAliasDeviceIO] = srcAddr = InputMappSrcAddr(mappingInfo.InputAliasDeviceIO, inputAliasOffsetsDict);
                    }
                    if (mappingInfo.OutputAliasDeviceIO != null && !dstAddrDict.TryGetValue(mappingInfo.OutputAliasDeviceIO, out dstAddr))
                    {
                        dstAddrDict[mappingInfo.OutputAliasDeviceIO] = dstAddr = OutputMappDstAddr(mappingInfo.OutputAliasDeviceIO, outputAliasOffsetsDict);
                    }
                    // Mappings that share an IO receive the same array instance.
                    mappingInfo.SourceAddress = srcAddr;
                    mappingInfo.TargetAddress = dstAddr;
                }
            }

            /// <summary>
            /// A SafetyApplication allows reordering only if it uses features from the given
            /// version onwards. Any other container allows it whenever it holds at least one
            /// variable.
            /// </summary>
            private bool GetVariableContainerAllowsDirectMappingListReorder(IVariableContainer variableContainer)
            {
                var safetyApplication = variableContainer as SafetyApplication;
                if (safetyApplication != null)
                {
                    return safetyApplication.UsesFeaturesIntroducedInOrAfter(new Version(3, 1, 4024, 0));
                }

                // For example, a global variable list with one variable returns true, which on its
                // own makes GetDirectMappingInfos report reordering as allowed.
                return variableContainer.Variables.Count() > 0;
            }

            /// <summary>
            /// Appends, for each mapping of the chosen direction, its source address bytes followed
            /// by its target address bytes.
            /// </summary>
            protected virtual void BuildDirectMappings(ref List<byte> mapDataBytes, IoDirection direction)
            {
                // Only In and Out are accepted; any other direction throws before any mapping is
                // gathered.
                switch (direction)
                {
                    case IoDirection.In:
                    case IoDirection.Out:
                        break;
                    default:
                        throw new NotImplementedException(direction.ToString());
                }

                bool reorderDirectMappings = false;
                IList<DirectMappingInfo> directMappingInfos = GetDirectMappingInfos(out reorderDirectMappings);
                // This parses as (Out == direction) == OutputAliasDeviceIOIsLocal. Out keeps
                // mappings whose output is local; In keeps mappings whose output is not local.
                Predicate<DirectMappingInfo> directionFilter = dm => IoDirection.Out == direction == dm.OutputAliasDeviceIOIsLocal;
                directMappingInfos = directMappingInfos.Where(dm => directionFilter(dm)).ToList();
                // This uses the cached offset tables when they are populated.
                UpdateDirectMappingInfoAddresses(directMappingInfos, tryUseCachedAliasOffsetDicts: true);

                IOrderedEnumerable<DirectMappingInfo> sortedDirectMappingInfos = null;
                // false sorts before true, so mappings with a 1-bit input come first and all wider
                // inputs follow.
                sortedDirectMappingInfos = directMappingInfos.OrderBy(dm => dm.InputAliasDeviceIO.BitSize != 1);
                // Within each size group, In sorts by source offset and then source bit; Out sorts
                // by target offset and then target bit.
                if (direction == IoDirection.In)
                {
                    sortedDirectMappingInfos = sortedDirectMappingInfos.ThenBy(dm => dm.SourceAddressOffset).ThenBy(dm => dm.SourceAddressBit);
                }
                else
                {
                    sortedDirectMappingInfos = sortedDirectMappingInfos.ThenBy(dm => dm.TargetAddressOffset).ThenBy(dm => dm.TargetAddressBit);
                }
                // When reordering is allowed, ties are broken by the opposite side's alias device
                // SdsId and bit offset. Otherwise OrderBy is stable, so ties keep the gathering
                // order.
                if (reorderDirectMappings)
                {
                    if (direction == IoDirection.In)
                    {
                        sortedDirectMappingInfos = sortedDirectMappingInfos.ThenBy(dm => dm.OutputAliasDeviceIO.AliasDevice.SdsId).ThenBy(dm => dm.OutputAliasDeviceIO.BitOffsData);
                    }
                    else
                    {
                        sortedDirectMappingInfos = sortedDirectMappingInfos.ThenBy(dm => dm.InputAliasDeviceIO.AliasDevice.SdsId).ThenBy(dm => dm.InputAliasDeviceIO.BitOffsData);
                    }
                }

                // Each entry is simply source bytes then target bytes, so the output length is the
                // sum of both address lengths over all kept mappings.
                foreach (DirectMappingInfo directMappingInfo in sortedDirectMappingInfos)
                {
                    mapDataBytes.AddRange(directMappingInfo.SourceAddress);
                    mapDataBytes.AddRange(directMappingInfo.TargetAddress);
                }
            }

            /// <summary>
            /// Shortcut for the In direction, which keeps mappings whose output end is not local.
            /// </summary>
            protected void BuildInputDirectMappings(ref List<byte> inMappDataBytes)
            {
                BuildDirectMappings(ref inMappDataBytes, IoDirection.In);
            }
        }
    }
}
