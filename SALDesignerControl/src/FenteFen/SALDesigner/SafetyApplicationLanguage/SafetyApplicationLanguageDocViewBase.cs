using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Base class for SafetyApplicationLanguageDocView
    /// </summary>
    internal abstract class SafetyApplicationLanguageDocViewBase : SingleDiagramDocView
    {
        #region Constructors
        /// <summary>
        /// Creates a new SafetyApplicationLanguageDocView instance. 
        /// </summary>
        /// <param name="docData">Document data instance</param>
        /// <param name="serviceProvider">Service provider used to query for services</param>
        protected SafetyApplicationLanguageDocViewBase(ModelingDocData docData, IServiceProvider serviceProvider)
			: base (docData, serviceProvider)
        {
        }
        #endregion //Constructors

        #region Loading Document View

        /// <summary>
        /// Loads the associated document view and diagram objects.
        /// </summary>
        /// <returns>Returns true if the document view is loaded.</returns>
        protected override bool LoadView()
        {
            // The base result is ignored; success here depends only on finding a diagram in the
            // diagram partition.
            base.LoadView();

            if (this.DocData.RootElement == null)
            {
                return false;
            }
            // A cast failure leaves docData null and the next line throws, so the doc data must
            // derive from SafetyApplicationLanguageDocDataBase.
            SafetyApplicationLanguageDocDataBase docData = this.DocData as SafetyApplicationLanguageDocDataBase;

            if (docData.GetDiagramPartition() != null)
            {
                ReadOnlyCollection<SafetyApplicationLanguageDiagram> holder = docData.GetDiagramPartition().ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>();

                if (holder.Count > 0)
                {
                    // Only the first diagram in the partition is shown; any further diagrams are
                    // ignored.
                    this.Diagram = holder[0];
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        #endregion //Loading Document View

        #region Properties

        /// <summary>
        /// In derived classes, return the name of the default tab maintained by the active designer.
        /// </summary>
        protected override string DefaultToolboxTabName
        {
            get { return SafetyApplicationLanguageToolboxHelperBase.DefaultToolboxTabName; }
        }

        /// <summary>
        /// In derived classes, return the number of items associated with the default tab maintained by the active designer.
        /// </summary>
        protected override int DefaultToolboxTabToolboxItemsCount
        {
            get { return SafetyApplicationLanguageToolboxHelperBase.DefaultToolboxTabToolboxItemsCount; }
        }

        /// <summary>
        /// Gets the language specific context menu ID
        /// </summary>
        protected override CommandID ContextMenuId
        {
            get
            {
                return Constants.SafetyApplicationLanguageDiagramMenu;
            }
        }
        #endregion //Properties

        /// <summary>
        /// Sets the correct f1 keyword when selection has changed
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged (e);
            //Update the Dynamic Help
            if (SafetyApplicationLanguageHelpKeywordHelper.Instance != null)
            {
                ModelElement element = this.PrimarySelection as ModelElement;
                if (element != null)
                {
                    string keyword = SafetyApplicationLanguageHelpKeywordHelper.Instance.GetHelpKeyword(element);
                    PresentationElement pel = this.PrimarySelection as PresentationElement;
                    if (pel != null)
                    {
                        element = pel.ModelElement;
                        if (element != null)
                        {
                            string generalKeyword = SafetyApplicationLanguageHelpKeywordHelper.Instance.GetHelpKeyword(element);
                            if (String.IsNullOrEmpty(keyword))
                            {
                                keyword = generalKeyword;
                            }
                            else if (!String.IsNullOrEmpty(generalKeyword) && this.SelectionHelpService != null)
                            {
                                this.SelectionHelpService.AddContextAttribute(String.Empty, generalKeyword, HelpKeywordType.GeneralKeyword);
                            }
                        } 
                    }
                    if (!String.IsNullOrEmpty(keyword) && this.SelectionHelpService != null)
                    {
                        this.SelectionHelpService.AddContextAttribute(String.Empty, keyword, HelpKeywordType.F1Keyword);
                    }
                }
            }
        }
    }
}
