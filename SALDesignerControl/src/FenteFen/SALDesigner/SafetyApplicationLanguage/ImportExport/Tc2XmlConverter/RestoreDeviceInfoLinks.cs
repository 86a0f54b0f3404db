/*
 * Flattens a dictionary of InfoDataVarStringHelper lists into one list of RestoreLinksWrapper
 * records, one record per helper, copying its strings, flags and model references. The constructor
 * stores the dictionary and builds the list at once, so GetRestoreLinkParameters can be called
 * straight after construction. A record counts as mapped only when its helper has exactly one
 * TaskSysMan path. Otherwise it is marked unmapped, with "N/A" as its path.
 */
using System.Collections.Generic;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public class RestoreDeviceInfoLinks : IRestoreLinks
    {
        /// <summary>
        /// This list is filled by SetMappingParameters and handed out by reference from
        /// GetRestoreLinkParameters.
        /// </summary>
        private List<RestoreLinksWrapper> mRestoreLinksWrapperList;
        private Dictionary<string, List<InfoDataVarStringHelper>> mDeviceInfoDataToPathNameInfo;

        /// <summary>
        /// Contructor.
        /// </summary>
        public RestoreDeviceInfoLinks(Dictionary<string, List<InfoDataVarStringHelper>> deviceInfoDataToPathNameInfo)
        {
            mRestoreLinksWrapperList = new List<RestoreLinksWrapper>();
            mDeviceInfoDataToPathNameInfo = deviceInfoDataToPathNameInfo;
            // SetMappingParameters only appends and never clears the list, so calling it again
            // later adds a second copy of every record.
            SetMappingParameters();
        }

        /// <summary>
        /// Set all Restore Link parameters.
        /// </summary>
        public void SetMappingParameters()
        {
            // The dictionary keys are not used; records are added in the dictionary's enumeration
            // order and then in list order within each value.
            foreach (var variablesUsedForDeviceInfo in mDeviceInfoDataToPathNameInfo)
            {
                foreach (InfoDataVarStringHelper varInfo in variablesUsedForDeviceInfo.Value)
                {
                    RestoreLinksWrapper restoreLink = new RestoreLinksWrapper();
                    restoreLink.RestoreLinksType = varInfo.RestoreLinksType;
                    restoreLink.ParentModuleFSOEString = varInfo.ParentModuleFSOEString;
                    restoreLink.ModuleFSOEString = varInfo.ModuleFSOELastString;
                    restoreLink.TaskSysManString = varInfo.TaskSysManLastString;
                    // This is the default for mapped records; the unmapped branch below replaces
                    // it with the full TaskSysManString.
                    restoreLink.RestoreString = varInfo.TaskSysManLastString;
                    restoreLink.IsSubVar = varInfo.IsSubVar;
                    restoreLink.Group = varInfo.Group;
                    restoreLink.Network = varInfo.Network;
                    restoreLink.FunctionBlock = varInfo.FunctionBlock;
                    restoreLink.Connection = varInfo.Connection;
                    restoreLink.SubVar = varInfo.SubVar;

                    // Exactly one candidate path means mapped. With zero or with two or more
                    // paths, for example two, the record stays unmapped, its SysManPath is "N/A"
                    // and RestoreString holds TaskSysManString. The path list must not be null.
                    if (varInfo.TaskSysManPathList.Count == 1)
                    {
                        restoreLink.IsMapped = true;
                        restoreLink.SysManPath = varInfo.TaskSysManPathList[0];
                    }
                    else
                    {
                        restoreLink.IsMapped = false;
                        restoreLink.RestoreString = varInfo.TaskSysManString;
                        restoreLink.SysManPath = "N/A";
                    }

                    mRestoreLinksWrapperList.Add(restoreLink);
                }
            }
        }

        /// <summary>
        /// Returns all Restore link parameters.
        /// </summary>
        public List<RestoreLinksWrapper> GetRestoreLinkParameters()
        {
            // This returns the internal list itself, so any change the caller makes also changes
            // this object's data.
            return mRestoreLinksWrapperList;
        }
    }
}
