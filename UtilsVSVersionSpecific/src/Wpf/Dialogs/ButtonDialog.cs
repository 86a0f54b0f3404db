/*
 * Runs a dialog whose closing is driven by a ButtonDialogViewModel set as DataContext. Each
 * DataContext change moves the RequestClose subscription to the new view model. If enabled in the
 * constructor, it also queues a dispatcher call that focuses a button found inside a named
 * container. Closing notifies the view model, then clears the DataContext so the subscription is
 * dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs
{
    public class ButtonDialog : DialogWindowVsAware
    {        
        /// <summary>
        /// Set once in the constructor; when true, each assigned view model triggers a focus
        /// attempt.
        /// </summary>
        private bool mFocusDefaultButton;
        /// <summary>
        /// True while a focus call is queued, so DataContext changes before it runs queue only one
        /// call.
        /// </summary>
        private bool mIsButtonFocusPending;

        public ButtonDialog(bool focusDefaultButton = false)
        {
            this.mFocusDefaultButton = focusDefaultButton;
            
            this.DataContextChanged += this.ButtonDialogWindow_DataContextChanged;
        }

        private void ButtonDialogWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(e.OldValue != null)
            {
                ButtonDialogViewModel oldViewModel = e.OldValue as ButtonDialogViewModel;
                if (oldViewModel != null)
                {
                    oldViewModel.RequestClose -= this.OnRequestClose;
                }
            }

            if(e.NewValue != null)
            {
                ButtonDialogViewModel newViewModel = e.NewValue as ButtonDialogViewModel;
                if (newViewModel != null)
                {
                    newViewModel.RequestClose += this.OnRequestClose;

                    if (this.mFocusDefaultButton)
                    {                    
                        // This return comes after the RequestClose subscription, so a pending
                        // focus never skips attaching the new view model.
                        if (this.mIsButtonFocusPending)
                        {
                            return;
                        }

                        this.mIsButtonFocusPending = true;
                        // BeginInvoke defers the search until the dispatcher gets to it, so
                        // buttons generated for the new view model can already be in the visual
                        // tree.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Button buttonToFocus = this.GetDefaultButtonToFocus();
                            if (buttonToFocus != null)
                            {
                                buttonToFocus.Focus();
                            }

                            this.mIsButtonFocusPending = false;
                        }));
                    }
                }
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            ButtonDialogViewModel viewModel = this.DataContext as ButtonDialogViewModel;
            if(viewModel != null)
            {
                viewModel.OnClosed();
            }

            // Clearing raises DataContextChanged with the view model as old value, which removes
            // the RequestClose handler; that only works while the handler is still attached, so
            // this runs before the next line.
            this.DataContext = null;

            this.DataContextChanged -= this.ButtonDialogWindow_DataContextChanged;
        }

        private void OnRequestClose(object sender, EventArgs e)
        {
            this.Close();
        }

        private Button GetDefaultButtonToFocus()
        {
            Button defaultButton = null;
            List<Button> buttons = new List<Button>();
            this.GetDescendants(this.GetButtonContainer(), ref buttons);

            // With no container or no buttons, null is returned and no button gets focus.
            if (buttons.Count > 0)
            {
                // try to focus the default button, else the cancel button, else the first button
                defaultButton = buttons.FirstOrDefault(b => b.IsDefault);
                defaultButton = defaultButton ?? buttons.FirstOrDefault(b => b.IsCancel);
                // "First" follows GetDescendants order, which visits children from the last index
                // down, so with sibling buttons A, B, C this picks C.
                defaultButton = defaultButton ?? buttons.FirstOrDefault();
            }
            return defaultButton;
        }

        /// <summary>
        /// Depth-first walk that adds each match before its descendants; a null parent leaves
        /// result unchanged, and a null result is replaced by a new list.
        /// </summary>
        protected void GetDescendants<T>(DependencyObject parent, ref List<T> result) where T : DependencyObject
        {
            if(parent == null)
            {
                return;
            }

            if(result == null)
            {
                result = new List<T>();
            }

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = childrenCount - 1; i >= 0; i--)
            {
                DependencyObject childrenElement = VisualTreeHelper.GetChild(parent, i);
                if (childrenElement != null)
                {
                    T value = childrenElement as T;
                    if (value != null)
                    {
                        result.Add(value);
                    }

                    this.GetDescendants<T>(childrenElement, ref result);
                }
            }
        }
        
        /// <summary>
        /// Override to search another container; returning null means no buttons are found.
        /// </summary>
        protected virtual DependencyObject GetButtonContainer()
        {
            return this.GetButtonContainer<ItemsControl>(this, "ButtonsContainer");
        }

        protected T GetButtonContainer<T>(DependencyObject parent, string containerName) where T : DependencyObject
        {
            List<T> result = new List<T>();
            this.GetDescendants(parent, ref result);
            foreach (T value in result)
            {
                // The first element in traversal order with this Name wins; null if none matches.
                if ((string)value.GetValue(FrameworkElement.NameProperty) == containerName)
                { 
                    return value;
                }
            }
            return null;
        }
    }
}
