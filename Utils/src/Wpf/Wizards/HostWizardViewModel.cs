/*
 * Drives a multi-page wizard by keeping the ordered pages, the view shown for the current page and
 * the commands for Previous, Next and Cancel. Each page is mapped to a UserControl, a forward
 * action and an optional back action, and setting CurrentPage pulls all three from that map. Next
 * and Previous run the page's action first and move only when it returns true. Finishing the last
 * page or cancelling raises RequestClose. LastButtonActivation lets a caller read afterwards which
 * button ended the last step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards
{
    public class HostWizardViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by Cancel, and by Next when the page action succeeds on the last page.
        /// </summary>
        public event EventHandler RequestClose;

        private string mStatusMessage = string.Empty;
        private Visibility mIsVisiblePreviousButton = Visibility.Hidden;
        private bool mIsVisibleCancelButton = true;

        public Visibility IsVisiblePreviousButton
        {
            get { return mIsVisiblePreviousButton; }
            set
            {
                if (mIsVisiblePreviousButton == value)
                    return;

                mIsVisiblePreviousButton = value;
                OnPropertyChanged("IsVisiblePreviousButton");
            }
        }

        public bool IsVisibleCancelButton
        {
            get { return mIsVisibleCancelButton; }
            set
            {
                if (value == mIsVisibleCancelButton)
                    return;

                mIsVisibleCancelButton = value;

                OnPropertyChanged("IsVisibleCancelButton");
            }
        }

        public enum ButtonText
        {
            Previous,
            Next,
            Finish,
            Cancel
        }

        /// <summary>
        /// Assigned by the move and cancel methods, and stays at its default value Previous until
        /// one of them runs.
        /// </summary>
        public ButtonText LastButtonActivation { get; private set; }

        public string StepsAreaHeader
        {
            get { return Resources.HostWizardViewModel_StepsAreaHeader; }
        }

        public string BackButtonContent
        {
            get { return Resources.GeneralStrings_Back; }
        }

        public string NextButtonContent
        {
            get { return Resources.GeneralStrings_Next; }
        }

        public string CancelButtonContent
        {
            get { return Resources.GeneralStrings_Cancel; }
        }

        public string FinishButtonContent
        {
            get { return Resources.GeneralStrings_Finish; }
        }


        public string StatusMessage
        {
            get { return mStatusMessage; }
            set
            {
                if (mStatusMessage == value)
                    return;

                mStatusMessage = value;
                OnPropertyChanged("StatusMessage");
            }
        }

        private UserControl mCurrentPagePartControl;

        public UserControl CurrentPagePartControl
        {
            get { return mCurrentPagePartControl; }
            set
            {
                if (mCurrentPagePartControl == value)
                    return;

                mCurrentPagePartControl = value;
                OnPropertyChanged("CurrentPagePartControl");
            }
        }

        /// <summary>
        /// Maps each page view model to its view, its forward action and its back action; the back
        /// action may be null.
        /// </summary>
        private Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>> mDictViewModelView;

        private HostWizardPageViewModelBase mCurrentPage;

        public HostWizardPageViewModelBase CurrentPage
        {
            get { return mCurrentPage; }
            private set
            {
                if (value == mCurrentPage)
                    return;

                if (mCurrentPage != null)
                    mCurrentPage.IsCurrentPage = false;

                mCurrentPage = value;
                if (mCurrentPage != null)
                    mCurrentPage.IsCurrentPage = true;
                
                // Looks up the new page in the map, so it must be one of the keys from the
                // constructor's dictionary.
                CurrentPagePartControl = mDictViewModelView[mCurrentPage].Item1;
                GetCurrentMoveNextActionMethod = mDictViewModelView[mCurrentPage].Item2;
                GetCurrentMoveBackActionMethod = mDictViewModelView[mCurrentPage].Item3;
                
                OnPropertyChanged("CurrentPage");
                // IsOnLastPage depends on the current index, so its bindings are told to re-read
                // it on every page change.
                OnPropertyChanged("IsOnLastPage");
            }
        }

        /// <summary>
        /// When true, IsOnLastPage stays false, and Next on the last page leaves
        /// LastButtonActivation unchanged instead of setting it to Finish.
        /// </summary>
        public bool mModifyLastPageText = false;

        public bool IsOnLastPage
        {
            get
            {
                // Example: with three pages and the third one current, the index is 2, which
                // equals Count - 1, so this returns true unless mModifyLastPageText is set.
                return !mModifyLastPageText && (CurrentPageIndex == Pages.Count - 1);
            }
        }

        private Collection<HostWizardPageViewModelBase> mPages;

        public Collection<HostWizardPageViewModelBase> Pages
        {
            get { return mPages; }
            set
            {
                if (value == mPages)
                    return;

                mPages = value;
                OnPropertyChanged("Pages");
            }
        }


        private int CurrentPageIndex
        {
            get
            {
                if (CurrentPage == null)
                    return -1;
                // Position of the current page in Pages, or -1 when no page is current; Previous
                // and Next step through Pages in this order.
                return Pages.IndexOf(CurrentPage);
            }
        }

        private DelegateCommand mCancelCommand;

        public ICommand CancelCommand
        {
            get
            {
                if (mCancelCommand == null)
                {
                    // Created lazily on the first read, and that first read also raises
                    // PropertyChanged for CancelCommand.
                    mCancelCommand = new DelegateCommand(param => CancelOrder());
                    OnPropertyChanged("CancelCommand");
                }
                return mCancelCommand;
            }
        }

        private DelegateCommand mMovePreviousCommand;

        public ICommand MovePreviousCommand
        {
            get
            {
                if (mMovePreviousCommand == null)
                    mMovePreviousCommand = new DelegateCommand(param => MoveToPreviousPage(), param => CanMoveToPreviousPage);
                return mMovePreviousCommand;
            }
        }

        public bool CanMoveToPreviousPage
        {
            get
            {
                return (CurrentPageIndex > 0);
            }
        }



        private DelegateCommand mMoveNextCommand;

        public ICommand MoveNextCommand
        {
            get
            {
                if (mMoveNextCommand == null)
                    mMoveNextCommand = new DelegateCommand(param => MoveToNextPage(), param => CanMoveToNextPage);
                return mMoveNextCommand;
            }
        }

        public bool CanMoveToNextPage
        {
            get
            {
                // Next depends only on the current page's IsValid, including on the last page,
                // where it leads to Finish.
                return (CurrentPage != null) && CurrentPage.IsValid;
            }
        }

        private MoveNextAction GetCurrentMoveNextActionMethod { get; set; }

        private MoveBackAction GetCurrentMoveBackActionMethod { get; set; }

        /// <summary>
        /// Accepts pages that have only a forward action and pads each entry with a null back
        /// action, so Previous then moves without any check. The dictionary needs at least one
        /// entry, because its first key becomes the current page.
        /// </summary>
        public HostWizardViewModel(Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction>> dict)
        {
            mDictViewModelView = new Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>>();
            foreach (var item in dict)
            {
                mDictViewModelView.Add(item.Key, Tuple.Create(item.Value.Item1, item.Value.Item2, (MoveBackAction)null));
            }
            // Page order is the dictionary's key enumeration order.
            mPages = new Collection<HostWizardPageViewModelBase>(dict.Keys.ToList());
            CurrentPage = Pages[0];
        }

        public HostWizardViewModel(Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>> dict)
        {
            mPages = new Collection<HostWizardPageViewModelBase>(dict.Keys.ToList());
            // Keeps the caller's dictionary instance itself, and the Dictionary property hands out
            // that same instance.
            mDictViewModelView = dict;

            CurrentPage = Pages[0];
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChangedHandler = PropertyChanged;
            if (propertyChangedHandler != null)
                propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
        }

        public Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>> Dictionary
        {
            get
            {
                return mDictViewModelView;
            }
        }

        private void CancelOrder()
        {
            LastButtonActivation = ButtonText.Cancel;
            OnRequestClose();
        }

        private void MoveToPreviousPage()
        {
            if (!CanMoveToPreviousPage)
                return;
            // A null back action counts as approval; a back action that returns false keeps the
            // wizard on the current page.
            bool result = GetCurrentMoveBackActionMethod == null || GetCurrentMoveBackActionMethod();
            if (!result)
                return;
            CurrentPage = Pages[CurrentPageIndex - 1];
            // Recorded only after a successful move, whereas Next records its button before
            // running the page action.
            LastButtonActivation = ButtonText.Previous;
        }

        private void MoveToNextPage()
        {
            if (!CanMoveToNextPage)
                return;
            // Chooses the button from the index before the action runs: on page 2 of 3 it is Next,
            // on page 3 it is Finish. A false result from the action still leaves this value set.
            if (CurrentPageIndex < Pages.Count - 1)
                LastButtonActivation = ButtonText.Next;
            else if(!mModifyLastPageText)
                LastButtonActivation = ButtonText.Finish;
            // Unlike the back action, the forward action is called without a null check, so every
            // page needs one.
            bool result = GetCurrentMoveNextActionMethod();
            if (!result)
                return;
            // From the last page, a successful action raises RequestClose instead of advancing.
            if (CurrentPageIndex < Pages.Count - 1)
                CurrentPage = Pages[CurrentPageIndex + 1];
            else
                OnRequestClose();
        }

        private void OnRequestClose()
        {
            // Copies the event to a local, so a handler removed after the null check cannot cause
            // a null reference.
            EventHandler handler = RequestClose;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
