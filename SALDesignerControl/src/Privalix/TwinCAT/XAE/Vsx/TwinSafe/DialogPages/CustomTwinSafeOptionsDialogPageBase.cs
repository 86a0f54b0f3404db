/*
 * Base for option pages whose settings live in a separate data object of type T and whose UI is a
 * custom WinForms control instead of the default property grid. Both the data object and the
 * control are created lazily on first access. AutomationObject hands the data object to the
 * DialogPage settings machinery, and Window hands it the control. Once the page is disposed, no
 * new data object or control is created.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Microsoft.VisualStudio.Shell;


namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages
{
    [CLSCompliant(false), ComVisible(true)]
    public abstract class CustomTwinSafeOptionsDialogPageBase<T> : TwinSafeOptionsDialogPageBase where T : TwinSafeOptionsData, new()
    {
        private T mData;
        private bool mIsDisposed;
        private UserControl mControl;


        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public T Data
        {
            get
            {
                // After disposal, a data object that was never created stays null instead of being
                // rebuilt.
                if (mData == null && !mIsDisposed)
                {
                    mData = new T();
                }

                return mData;
            }
        }


        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserControl Control
        {
            get
            {
                if (mControl == null && !mIsDisposed)
                {
                    mControl = CreateControl();
                }

                return mControl;
            }
        }
        

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object AutomationObject
        {
            get { return Data; }
        }


        protected override IWin32Window Window
        {
            get { return Control;  }
        }


        protected override void Dispose(bool disposing)
        {
            try
            {
                // The control is disposed only on an explicit dispose. Base cleanup runs in
                // finally even if disposing the control throws.
                if (disposing && mControl != null)
                {
                    mControl.Dispose();
                    mControl = null;
                }

                mIsDisposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        
        protected abstract UserControl CreateControl();
    }
}
