/*
 * Lets the user reorder the execution sequence of every function block in a safety application
 * through a modal list dialog. ShowDialog gathers the blocks of all networks, marks those
 * currently selected on the diagram, numbers them into the view model's collection and shows the
 * view. When the view reports OK and any number changed, the new numbers are written back to the
 * blocks inside one store transaction. The view reorders and renumbers the same item objects, so
 * the write-back uses whatever NewValue each item holds when the window closes.
 */
using System;
using System.Drawing;
using System.Linq;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Microsoft.Internal.VisualStudio.PlatformUI;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.FbOrderDialog
{
    internal class FbOrderDialog
    {
        #region Fields

        private SafetyApplication mSafetyapplication;

        private FbOrderDialogView mFbOrderDialogView;

        #endregion
        #region Properties

        internal FbOrderDialogView FbOrderDialogView
        {
            get
            {
                return mFbOrderDialogView;
            }
        }
        #endregion
        #region Constructors

        internal FbOrderDialog(SafetyApplication appl)
        {
            mSafetyapplication = appl;
            mFbOrderDialogView = new FbOrderDialogView();
        }
        #endregion
        #region Methods

        internal void ShowDialog()
        {
            mFbOrderDialogView.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            List<FbOrderDialogModelItem> tmpFbOrderDialogModelItems
                = new List<FbOrderDialogModelItem>();

            // Flattens the blocks of all networks into one list, sorted by their current execution
            // order.
            List<FunctionBlockBase> fBBlist =
                (from x in mSafetyapplication.Networks
                 from y in x.FunctionBlockBases
                 select y).OrderBy(x => x.OrderOfExecution).ToList();

            foreach (FunctionBlockBase fbb in fBBlist)
            {
                FbOrderDialogModelItem tmpFbOrderDialogModelItem = new FbOrderDialogModelItem(fbb);

                LinkedElementCollection<PresentationElement> pe = PresentationViewsSubject.GetPresentation(fbb);
                FunctionBlockBaseShape fbs = pe.FirstOrDefault() as FunctionBlockBaseShape;

                // A block with no shape, or whose first presentation is not a
                // FunctionBlockBaseShape, ends the method before the dialog is shown, so no
                // reordering is offered at all.
                if (fbs == null)
                {
                    return;
                }

                // Selection can only be tested against the diagram's active client view; without
                // one, the dialog is not shown either.
                if (fbs.Diagram == null
                    || fbs.Diagram.ActiveDiagramView == null
                    || fbs.Diagram.ActiveDiagramView.DiagramClientView == null)
                {
                    return;
                }

                // Blocks selected on the diagram start out selected in the list and are painted
                // with the system control colour, which the view restores for them after drag
                // feedback.
                if (fbs.Selected(fbs.Diagram.ActiveDiagramView.DiagramClientView))
                {
                    tmpFbOrderDialogModelItem.InitialSelected = true;
                    tmpFbOrderDialogModelItem.Color
                        = new SolidColorBrush(System.Windows.Media.Color.FromRgb(
                            System.Drawing.SystemColors.Control.R,
                            System.Drawing.SystemColors.Control.G,
                            System.Drawing.SystemColors.Control.B));
                }
                else
                {
                    tmpFbOrderDialogModelItem.InitialSelected = false;
                }

                tmpFbOrderDialogModelItems.Add(tmpFbOrderDialogModelItem);

            }

            // The items are numbered in CurrentValue order, not in the order they were collected.
            tmpFbOrderDialogModelItems = (from i in tmpFbOrderDialogModelItems
                                          orderby i.CurrentValue
                                          select i).ToList();


            mFbOrderDialogView.ViewModel.FunctionBlockCollection = new ObservableCollection<FbOrderDialogModelItem>();

            int tmpFBNumberCounter = 1;
            foreach (FbOrderDialogModelItem itm in tmpFbOrderDialogModelItems)
            {
                // Numbers run on from 1, and each block takes as many slots as its execution-order
                // range spans. Example: a block with range width 0 gets 1 and shows "1"; the next,
                // with width 2, gets 2 and shows "2-4", and the counter moves to 5.
                itm.NewValue = tmpFBNumberCounter;
                int rgn = (int)(itm.FunctionBlockBase.OrderOfExecutionRange.Item2 - itm.FunctionBlockBase.OrderOfExecutionRange.Item1);
                if (rgn > 0)
                {
                    int rangeTo = tmpFBNumberCounter + rgn;
                    itm.ShowNewValue = itm.NewValue.ToString() + "-" + rangeTo.ToString();
                }
                else
                {
                    itm.ShowNewValue = itm.NewValue.ToString();
                }
                mFbOrderDialogView.ViewModel.FunctionBlockCollection.Add(itm);
                tmpFBNumberCounter += (1 + rgn);
            }

            mFbOrderDialogView.ViewModel.EnableOkButton = true;

            WindowHelper.ShowModal(mFbOrderDialogView);

            if (mFbOrderDialogView.OkButtonExecuted)
            {
                // The store is touched only when at least one item's NewValue differs from its
                // CurrentValue.
                if (mFbOrderDialogView.ViewModel.FunctionBlockCollection.Count(
                        itm => (itm.CurrentValue != itm.NewValue)) > 0)
                {
                    try
                    {
                        using (Transaction t = mSafetyapplication.Store.TransactionManager.BeginTransaction("Change Execution Order of FBs"))
                        {
                            // Items are matched back to blocks by reference, and only blocks whose
                            // order actually changes are assigned, all within the one transaction.
                            foreach (Network n in mSafetyapplication.Networks)
                            {
                                foreach (FunctionBlockBase fb in n.FunctionBlockBases)
                                {
                                    FbOrderDialogModelItem itm = mFbOrderDialogView.ViewModel.FunctionBlockCollection.FirstOrDefault(i => i.FunctionBlockBase == fb);
                                    if (itm != null && itm.NewValue != fb.OrderOfExecution)
                                    {
                                        fb.OrderOfExecution = itm.NewValue;
                                    }
                                }
                            }
                            // The assignments take effect only through this commit; leaving the
                            // using block before it discards them.
                            t.Commit();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion
    }
}
