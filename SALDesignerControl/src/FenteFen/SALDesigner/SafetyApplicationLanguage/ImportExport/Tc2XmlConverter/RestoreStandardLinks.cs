/*
 * Builds restore-link rows for standard variables from two maps, one for inputs and one for
 * outputs. Each map pairs a list of links with the tree items found for them. The constructor runs
 * SetMappingParameters once, which applies the same rules to both maps and adds all input rows
 * before all output rows. GetRestoreLinkParameters returns the list this object holds.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    using System;
    using System.Collections.Generic;
    using TCatSysManagerLib;

    public class RestoreStandardLinks : IRestoreLinks
    {
        private List<RestoreLinksWrapper> mRestoreLinksWrapperList;

        /// <summary>
        /// Keyed by string; each value holds the links in Item1 and their system manager tree items
        /// in Item2.
        /// </summary>
        private Dictionary<string, Tuple<List<Link>, List<ITcSmTreeItem>>> mStdVarInInfo;

        private Dictionary<string, Tuple<List<Link>, List<ITcSmTreeItem>>> mStdVarOutInfo;

        public RestoreStandardLinks(Dictionary<string, Tuple<List<Link>, List<ITcSmTreeItem>>> stdVarInInfo, Dictionary<string, Tuple<List<Link>, List<ITcSmTreeItem>>> stdVarOutInfo)
        {
            this.mRestoreLinksWrapperList = new List<RestoreLinksWrapper>();
            this.mStdVarInInfo = stdVarInInfo;
            this.mStdVarOutInfo = stdVarOutInfo;

            this.SetMappingParameters();
        }

        public void SetMappingParameters()
        {
            // Rows are appended without clearing the list, so a repeated call duplicates every
            // row.
            foreach (var stdVarInInfo in this.mStdVarInInfo)
            {
                var mapped = false;

                // If there is just one ItcSmTreeItem added to wrapper, variables are properly mapped and there is no need to take any further actions.
                if (stdVarInInfo.Value.Item2 != null && stdVarInInfo.Value.Item2.Count == 1)
                {
                    foreach (var link in stdVarInInfo.Value.Item1)
                    {
                        RestoreLinksWrapper linkWrapper = new RestoreLinksWrapper();
                        linkWrapper.RestoreLinksType = RestoreLinksTypeEnum.Standard;
                        linkWrapper.IsMapped = true;
                        linkWrapper.ModuleFSOEString = link.StandardVarName;
                        linkWrapper.RestoreString = link.StandardVarName;
                        linkWrapper.Link = link;
                        linkWrapper.TreeItem = stdVarInInfo.Value.Item2[0];
                        this.mRestoreLinksWrapperList.Add(linkWrapper);
                        // This is set inside the loop, so one tree item with an empty link list
                        // leaves mapped false; the loop below then adds nothing either.
                        mapped = true;
                    }
                }

                // In other case each link must be checked if it has an online target system not mapped.
                if (mapped == false)
                {
                    foreach (var link in stdVarInInfo.Value.Item1)
                    {
                        RestoreLinksWrapper linkWrapper = new RestoreLinksWrapper();
                        linkWrapper.RestoreLinksType = RestoreLinksTypeEnum.Standard;
                        linkWrapper.IsMapped = false;
                        linkWrapper.ModuleFSOEString = link.StandardVarName;
                        linkWrapper.RestoreString = link.StandardVarName;
                        linkWrapper.Link = link;
                        // Unmapped rows keep the link's alias device I/O, which MapPhysicalDevice
                        // in the dialog uses to find the I/O to map. Mapped rows carry the tree
                        // item instead.
                        linkWrapper.IAliasDeviceIOstd = link.AliasDeviceIO;
                        this.mRestoreLinksWrapperList.Add(linkWrapper);
                    }
                }
            }

            // Outputs follow the same rules as inputs, and their rows come after all input rows in
            // the list.
            foreach (var stdVarOutInfo in this.mStdVarOutInfo)
            {
                var mapped = false;

                if (stdVarOutInfo.Value.Item2 != null && stdVarOutInfo.Value.Item2.Count == 1)
                {
                    foreach (var link in stdVarOutInfo.Value.Item1)
                    {
                        RestoreLinksWrapper linkWrapper = new RestoreLinksWrapper();
                        linkWrapper.RestoreLinksType = RestoreLinksTypeEnum.Standard;
                        linkWrapper.IsMapped = true;
                        linkWrapper.ModuleFSOEString = link.StandardVarName;
                        linkWrapper.RestoreString = link.StandardVarName;
                        linkWrapper.Link = link;
                        linkWrapper.TreeItem = stdVarOutInfo.Value.Item2[0];
                        this.mRestoreLinksWrapperList.Add(linkWrapper);
                        mapped = true;
                    }
                }

                if (mapped == false)
                {
                    foreach (var link in stdVarOutInfo.Value.Item1)
                    {
                        RestoreLinksWrapper linkWrapper = new RestoreLinksWrapper();
                        linkWrapper.RestoreLinksType = RestoreLinksTypeEnum.Standard;
                        linkWrapper.IsMapped = false;
                        linkWrapper.ModuleFSOEString = link.StandardVarName;
                        linkWrapper.RestoreString = link.StandardVarName;
                        linkWrapper.Link = link;
                        linkWrapper.IAliasDeviceIOstd = link.AliasDeviceIO;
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
