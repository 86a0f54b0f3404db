/*
 * Holds the options for generating the safety project documentation. Most values are plain
 * settings copied in from the documentation property page by Clone. The constructor that takes a
 * project node also loads the hash value table from the project. IsMultiSettingProject and
 * HasHashValueTable are computed on each read from the project node and the loaded table.
 */
using System;
using System.Linq;

using Microsoft.VisualStudio.Project;

using TCatSysManagerLib;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    public class DocumentationSetting
    {
        #region Fields

        /// <summary>
        /// Set only by the node constructor; when null, IsMultiSettingProject returns false and
        /// InitializeHashValueTable does nothing.
        /// </summary>
        SafetyProjectNode mSafetyProjectNode;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Computed on each read, so the documentation date is the moment the value is read, not
        /// the moment the setting was created.
        /// </summary>
        public DateTime DocuDate { get { return DateTime.Now; } }
        public string DocuEditor { get; set; }
        public string ProjectName { get; set; }
        public DateTime PlotDate { get; set; }
        public string CompanyName { get; set; }
        public string CompanyLogo { get; set; } 
        public int FbPerPage { get; set; }
        public bool AddUserAdministrationPages { get; set; }
        public bool AddProjectVersionHistoryPages { get; set; }
        public bool AddCustomPages { get; set; }
        public string TextBox { get; set; }
        public bool AddHashValueTablePages { get; set; }
        public bool AddMultiSettingDocuments { get; set; }
        public bool IsMultiSettingProject { 
            get
            {
                if(mSafetyProjectNode != null)
                {
                    // The false argument is passed through as is; a non-null result means the
                    // project has a multi-setting.
                    var multiSetting = mSafetyProjectNode.MultiSettingHandler.GetMultiSetting(false);
                    if (multiSetting != null)
                        return true;
                    else
                        return false;
                }
                return false;
            }
        }
        public HashValueList HashValueList { get; set; }
        public HashValueDefinitions HashValueDefinitions { get; set; }
        public bool HasHashValueTable
        {
            get
            {
                // All three conditions are needed, so an empty list counts as having no table even
                // when definitions were loaded.
                if(HashValueDefinitions != null && HashValueList != null && HashValueList.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        #endregion Properties

        #region Constructor
        public DocumentationSetting()
        {
        }
        /// <summary>
        /// Keeps the node first, because InitializeHashValueTable reads it to find and load the
        /// hash value data.
        /// </summary>
        public DocumentationSetting(SafetyProjectNode safetyProjectNode)
        {
            mSafetyProjectNode = safetyProjectNode;
            InitializeHashValueTable();
        }

        public void InitializeHashValueTable()
        {
            if(mSafetyProjectNode != null)
            {
                // Only direct children of the project node are searched, not nested folders.
                for (HierarchyNode child = mSafetyProjectNode.FirstChild; child != null; child = child.NextSibling)
                {
                    if(child is SafetyFileNode)
                    {
                        var safetyFileNode = child as SafetyFileNode;
                        if(safetyFileNode != null && safetyFileNode.Type == SafetyFileType.HashValueCalculator)
                        {
                            var definitions = safetyFileNode.GetMkDocument();
                            HashValueDefinitions = FileModelSerializingHelper.Load<HashValueDefinitions>(definitions);
                            // Only the first hash value calculator file found is loaded; any later
                            // one is ignored.
                            break;
                        }
                    }
                }
                // If no such file exists, or it holds no definitions, HashValueList is left as it
                // was, which is null on a new instance.
                if(HashValueDefinitions != null && HashValueDefinitions.Count > 0)
                { 
                    HashValueList = new HashValueList(HashValueDefinitions);
                    // The first definition must be selected before Load, which reads the project
                    // values for that selection.
                    HashValueList.SetSelectedDefinition(HashValueDefinitions.FirstOrDefault());
                    HashValueList.Load(mSafetyProjectNode);
                    // After the saved values are loaded, entries from the BasedOnTree that are
                    // still missing are added.
                    if (HashValueDefinitions.BasedOnTree != null)
                        HashValueList.MergeMissing(HashValueDefinitions.BasedOnTree);
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds a new instance with the parameterless constructor, so the copy has no project
        /// node: IsMultiSettingProject returns false and no hash table is loaded unless assigned
        /// later.
        /// </summary>
        public DocumentationSetting Clone(ProjectDocumentationPropertyPage prototype)
        {
            return new DocumentationSetting
            {
                DocuEditor = prototype.DocuEditor,
                PlotDate = prototype.PlotDate,
                CompanyName = prototype.CompanyName,
                CompanyLogo = prototype.CompanyLogo,
                AddUserAdministrationPages = prototype.AddUserAdministrationPages,
                AddProjectVersionHistoryPages = prototype.AddProjectVersionHistoryPages,
                AddCustomPages = prototype.AddCustomPages,
                TextBox = prototype.TextBox,
                AddHashValueTablePages = prototype.AddHashValueTablePages,
                AddMultiSettingDocuments = prototype.AddMultiSettingDocuments
            };
        }

    }
}
