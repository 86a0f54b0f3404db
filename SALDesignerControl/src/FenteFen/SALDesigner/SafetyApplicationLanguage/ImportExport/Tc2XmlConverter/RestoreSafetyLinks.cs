/*
 * Builds restore-link rows for safety connections, once, in the constructor, from a map of
 * connection lists to object id lists. Callers then read the finished rows with
 * GetRestoreLinkParameters, which returns the list this object holds.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    using System.Collections.Generic;
    using System.Linq;

    using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    public class RestoreSafetyLinks : IRestoreLinks
    {
        private SafetyProjectNode mSafetyProjectNode;

        private List<RestoreLinksWrapper> mRestoreLinksWrapperList;

        /// <summary>
        /// Each entry pairs a list of connections with the object ids found for them; one
        /// connection with exactly one id counts as linked.
        /// </summary>
        private Dictionary<List<Connection>, List<uint>> mSafetyVarInfo;

        public RestoreSafetyLinks(Dictionary<List<Connection>, List<uint>> safetyVarInfo, SafetyProjectNode safetyProjectNode)
        {
            this.mRestoreLinksWrapperList = new List<RestoreLinksWrapper>();
            this.mSafetyVarInfo = safetyVarInfo;
            this.mSafetyProjectNode = safetyProjectNode;

            this.SetMappingParameters();
        }

        public void SetMappingParameters()
        {
            // Rows are appended without clearing the list, so calling this again after
            // construction adds every row a second time.
            foreach (var safetyVarInfo in this.mSafetyVarInfo)
            {
                var mapped = false;

                // If there is just one object Id added to wrapper, variables are properly mapped and there is no need to take any further actions.
                if (safetyVarInfo.Value != null && safetyVarInfo.Key.Count == 1 && safetyVarInfo.Value.Count == 1)
                {
                    RestoreLinksWrapper linkWrapper = new RestoreLinksWrapper();
                    linkWrapper.RestoreLinksType = RestoreLinksTypeEnum.Safety;
                    linkWrapper.ObjectId = safetyVarInfo.Value.ElementAt(0);
                    linkWrapper.IsMapped = true;
                    linkWrapper.ModuleFSOEString = safetyVarInfo.Key[0].Name;
                    linkWrapper.RestoreString = safetyVarInfo.Key[0].Name;
                    linkWrapper.SafetyAliasDevice = safetyVarInfo.Key[0].SafetyAliasDevice;
                    this.mRestoreLinksWrapperList.Add(linkWrapper);
                    mapped = true;
                }

                // In other case each link must be checked if it has an online target system not mapped.
                if (mapped == false)
                {
                    foreach (var link in safetyVarInfo.Key)
                    {
                        RestoreLinksWrapper linkWrapper = new RestoreLinksWrapper();
                        linkWrapper.RestoreLinksType = RestoreLinksTypeEnum.Safety;
                        linkWrapper.IsMapped = false;
                        linkWrapper.ModuleFSOEString = link.Name;
                        linkWrapper.RestoreString = link.Name;
                        linkWrapper.SafetyAliasDevice = link.SafetyAliasDevice;
                        this.mRestoreLinksWrapperList.Add(linkWrapper);
                    }
                }
            }
        }

        public List<RestoreLinksWrapper> GetRestoreLinkParameters()
        {
            return this.mRestoreLinksWrapperList;
        }
    }
}
