/*
 * Forwards document-level operations to every tab page whose content is a
 * DocDataRelatedControlBase, going through the tabs in their order. SetModelingDocData gives each
 * such page the new document data and refreshes it, then makes sure the selected tab is a visible
 * one. AddCommandHandlers registers each page's menu commands with one shared service.
 * GetNavigationModelElements merges what each page reports for a set of elements. NavigateTo
 * selects the first page that reports any of those elements and lets every reporting page navigate
 * to its own share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Controls;
using Microsoft.VisualStudio.Modeling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Interaction logic for VariableMappingControl.xaml
    /// </summary>
    public partial class VariableMappingControl : UserControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableMappingControl"/> class.
        /// </summary>
        public VariableMappingControl()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Sets the document data.
        /// </summary>
        /// <param name="newDocData">The new document data.</param>
        internal void SetModelingDocData(
            SafetyApplicationLanguageDocData newDocData
        )
        {
            // Tab visibility is collected in the same pass, after each page's content has received
            // the new data.
            List<TabItem> visibleTabItems = new List<TabItem>();

            foreach (var item in mTabControl.Items)
            {
                TabItem tabItem = item as TabItem;

                if (tabItem != null)
                {
                    DocDataRelatedControlBase docDataRelatedControl = tabItem.Content as DocDataRelatedControlBase;

                    if (docDataRelatedControl != null)
                    {
                        docDataRelatedControl.DocData = newDocData;
                        docDataRelatedControl.Refresh();
                    }

                    // The visibility check applies to every TabItem, including those whose content
                    // is not a DocDataRelatedControlBase.
                    if (tabItem.Visibility == System.Windows.Visibility.Visible)
                    {
                        visibleTabItems.Add(tabItem);
                    }
                }
            }

            // Any exception thrown while the selection changes is caught and ignored, and the
            // pages keep the data they were already given.
            try
            {
                // When nothing is selected, the selection is left alone. For example, with tabs A
                // hidden and B and C visible, a selected A moves to B. If no tab is visible,
                // FirstOrDefault yields null, which clears the selection.
                if (
                    (mTabControl.SelectedItem != null)
                    && (!visibleTabItems.Contains(mTabControl.SelectedItem as TabItem))
                )
                {
                    mTabControl.SelectedItem = visibleTabItems.FirstOrDefault();
                }
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Adds the command handlers.
        /// </summary>
        /// <param name="menuCommandService">The menu command service.</param>
        public void AddCommandHandlers(
            System.ComponentModel.Design.IMenuCommandService menuCommandService
        )
        {
            // Handlers are registered in tab order, and every eligible page gets the same service
            // instance.
            foreach (var item in mTabControl.Items)
            {
                TabItem tabItem = item as TabItem;

                if (tabItem != null)
                {
                    DocDataRelatedControlBase docDataRelatedControl = tabItem.Content as DocDataRelatedControlBase;

                    if (docDataRelatedControl != null)
                    {
                        docDataRelatedControl.AddCommandHandlers(menuCommandService);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the navigation model elements.
        /// </summary>
        /// <param name="reportedElements">The reported elements.</param>
        /// <returns></returns>
        internal IEnumerable<ModelElement> GetNavigationModelElements(
            IEnumerable<ModelElement> reportedElements
        )
        {
            // Each page is asked about the full input, and its results are appended in tab order.
            List<ModelElement> modelElements = new List<ModelElement>();

            foreach (var item in mTabControl.Items)
            {
                TabItem tabItem = item as TabItem;

                if (tabItem != null)
                {
                    DocDataRelatedControlBase docDataRelatedControl = tabItem.Content as DocDataRelatedControlBase;

                    if (docDataRelatedControl != null)
                    {
                        IEnumerable<ModelElement> modelElements2 = docDataRelatedControl.GetNavigationModelElements(reportedElements);

                        // A page that returns null adds nothing, unlike an empty result, which
                        // also adds nothing but needs no check.
                        if (modelElements2 != null)
                        {
                            modelElements.AddRange(modelElements2);
                        }
                    }
                }
            }

            // Elements reported by more than one page appear once, at the position where they were
            // first reported. The result is a lazy Distinct over the collected list.
            return modelElements.Distinct();
        }

        /// <summary>
        /// Navigates to.
        /// </summary>
        /// <param name="modelElements">The model elements.</param>
        internal void NavigateTo(
            IEnumerable<ModelElement> modelElements
        )
        {
            // The flag makes only the first page with results become the selected tab. For
            // example, if tabs 2 and 3 both report elements, tab 2 is selected, and both still
            // navigate.
            bool navigated = false;

            foreach (var item in mTabControl.Items)
            {
                TabItem tabItem = item as TabItem;

                if (tabItem != null)
                {
                    DocDataRelatedControlBase docDataRelatedControl = tabItem.Content as DocDataRelatedControlBase;

                    if (docDataRelatedControl != null)
                    {
                        // As in GetNavigationModelElements above, a null result here is
                        // skipped.
                        IEnumerable<ModelElement> modelElements2 = docDataRelatedControl.GetNavigationModelElements(modelElements);

                        if ((modelElements2 != null) && modelElements2.Any())
                        {
                            if (!navigated)
                            {
                                mTabControl.SelectedItem = tabItem;
                                navigated = true;
                            }

                            // Each page navigates only to the subset it reported itself, not to
                            // the full set passed in.
                            docDataRelatedControl.NavigateTo(modelElements2);
                        }
                    }
                }
            }
        }

        #endregion Methods
    }
}
