/*
 * Builds External RestoreLinksWrapper records from two dictionaries, one for input variables and
 * one for output variables. Each dictionary entry pairs a Connection list with a list of
 * ITcSmTreeItem. The constructor builds everything at once, adding all input records first and
 * then all output records. Each entry gives one record per connection. The records are mapped, and
 * share the entry's tree item, only when that entry has exactly one tree item. Input records take
 * their text from LinkedInVar. Output records take theirs from LinkedOutVar and also carry the
 * connection's AliasDeviceIO.
 */
using System;
using System.Collections.Generic;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public class RestoreExternalLinks : IRestoreLinks
    {
        /// <summary>
        /// This list is filled by SetMappingParameters and returned by reference, not as a copy.
        /// </summary>
        List<RestoreLinksWrapper> mRestoreLinksWrapperList;
        /// <summary>
        /// Item1 holds the connections of the variable, and Item2 holds the candidate tree items; a
        /// null Item2 is allowed and counts as unmapped.
        /// </summary>
        private Dictionary<string, Tuple<List<Connection>, List<ITcSmTreeItem>>> mStdVarExternalInInfo;
        private Dictionary<string, Tuple<List<Connection>, List<ITcSmTreeItem>>> mStdVarExternalOutInfo;

        /// <summary>
        /// Constructor.
        /// </summary>
        public RestoreExternalLinks(Dictionary<string, Tuple<List<Connection>, List<ITcSmTreeItem>>> stdVarExternalInInfo,
            Dictionary<string, Tuple<List<Connection>, List<ITcSmTreeItem>>> stdVarExternalOutInfo)
        {
            mRestoreLinksWrapperList = new List<RestoreLinksWrapper>();
            mStdVarExternalInInfo = stdVarExternalInInfo;
            mStdVarExternalOutInfo = stdVarExternalOutInfo;
            // The list is not cleared before it is built, so a second call to SetMappingParameters
            // appends duplicates.
            SetMappingParameters();
        }

        /// <summary>
        /// Find all external IN Links for mapping.
        /// </summary>
        public void SetMappingParameters()
        {
            foreach (var variablesUsedForExternalLinking in mStdVarExternalInInfo)
            {
                // The flag is reset for each entry, so one entry being mapped does not affect the
                // next.
                bool mapped = false;

                // A null Item2 or a count other than one falls through to the unmapped loop. For
                // example, two tree items give unmapped records that have no TreeItem set.
                if (variablesUsedForExternalLinking.Value.Item2 != null &&
                    variablesUsedForExternalLinking.Value.Item2.Count == 1)
                {
                    foreach (Connection connection in variablesUsedForExternalLinking.Value.Item1)
                    {
                        RestoreLinksWrapper restoreLink = new RestoreLinksWrapper();
                        restoreLink.RestoreLinksType = RestoreLinksTypeEnum.External;
                        restoreLink.IsMapped = true;
                        restoreLink.ModuleFSOEString = connection.LinkedInVar.Text;
                        restoreLink.RestoreString = connection.LinkedInVar.Text;
                        restoreLink.Connection = connection;
                        restoreLink.TreeItem = variablesUsedForExternalLinking.Value.Item2[0];
                        restoreLink.IsInput = true;

                        mRestoreLinksWrapperList.Add(restoreLink);
                        // mapped is set only inside this loop. So with one tree item but no
                        // connections it stays false, and the unmapped loop then also adds
                        // nothing.
                        mapped = true;
                    }
                }

                // Unmapped input records have the same text and connection as mapped ones, but
                // with IsMapped false and no TreeItem.
                if (!mapped)
                {
                    foreach (Connection connection in variablesUsedForExternalLinking.Value.Item1)
                    {
                        RestoreLinksWrapper restoreLink = new RestoreLinksWrapper();
                        restoreLink.RestoreLinksType = RestoreLinksTypeEnum.External;
                        restoreLink.IsMapped = false;
                        restoreLink.ModuleFSOEString = connection.LinkedInVar.Text;
                        restoreLink.RestoreString = connection.LinkedInVar.Text;
                        restoreLink.Connection = connection;
                        restoreLink.IsInput = true;

                        mRestoreLinksWrapperList.Add(restoreLink);
                    }
                }
            }

            // Find all external OUT Links for mapping.
            foreach (var variablesUsedForExternalLinking in mStdVarExternalOutInfo)
            {
                // Output entries follow the same one-tree-item rule as input entries, and are
                // appended after all input records.
                bool mapped = false;

                if (variablesUsedForExternalLinking.Value.Item2 != null &&
                    variablesUsedForExternalLinking.Value.Item2.Count == 1)
                {
                    foreach (Connection connection in variablesUsedForExternalLinking.Value.Item1)
                    {
                        RestoreLinksWrapper restoreLink = new RestoreLinksWrapper();
                        restoreLink.RestoreLinksType = RestoreLinksTypeEnum.External;
                        restoreLink.IsMapped = true;
                        // Outputs use LinkedOutVar where inputs use LinkedInVar; the same text
                        // serves as both ModuleFSOEString and RestoreString.
                        restoreLink.ModuleFSOEString = connection.LinkedOutVar.Text;
                        restoreLink.RestoreString = connection.LinkedOutVar.Text;
                        restoreLink.Connection = connection;
                        restoreLink.TreeItem = variablesUsedForExternalLinking.Value.Item2[0];
                        // Only output records carry the connection's AliasDeviceIO, whether mapped
                        // or not; input records leave it unset.
                        restoreLink.IAliasDeviceIOstd = connection.AliasDeviceIO;
                        restoreLink.IsInput = false;

                        mRestoreLinksWrapperList.Add(restoreLink);
                        mapped = true;
                    }
                }

                if (!mapped)
                {
                    foreach (Connection connection in variablesUsedForExternalLinking.Value.Item1)
                    {
                        RestoreLinksWrapper restoreLink = new RestoreLinksWrapper();
                        restoreLink.RestoreLinksType = RestoreLinksTypeEnum.External;
                        restoreLink.IsMapped = false;
                        restoreLink.ModuleFSOEString = connection.LinkedOutVar.Text;
                        restoreLink.RestoreString = connection.LinkedOutVar.Text;
                        restoreLink.Connection = connection;
                        // Unmapped output records still keep AliasDeviceIO, but have no TreeItem.
                        restoreLink.IAliasDeviceIOstd = connection.AliasDeviceIO;
                        restoreLink.IsInput = false;

                        mRestoreLinksWrapperList.Add(restoreLink);
                    }
                }
            }
        }

        /// <summary>
        /// Return all Restore Link parameters.
        /// </summary>
        public List<RestoreLinksWrapper> GetRestoreLinkParameters()
        {
            // The caller gets the live internal list, in input-then-output order.
            return mRestoreLinksWrapperList;
        }
    }
}
