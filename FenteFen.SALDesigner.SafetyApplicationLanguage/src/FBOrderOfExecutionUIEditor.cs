using System;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows;

using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Design = System.Drawing.Design;
using System.ComponentModel;
using EnvDTE;
using Microsoft.VisualStudio.Modeling.Validation;
using FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.FbOrderDialog;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /*
     * Class: FBOrderOfExecutionUIEditor
     * The class derives from the UITypeEditor class and modifies it 
     * by assigning a dialog that can handle the order of 
     * executions of elements within a network.
     */
    public class FBOrderOfExecutionUIEditor : UITypeEditor
    {
        //////////////////////////////////////////////////////////////////////////////
        // The override methods
        //
        // GetEditStyle
        // EditValue

        /*
         * Method: GetEditStyle
         * Returns the editing style of the <UITypeEditor>.
         */
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.PropertyDescriptor is ElementPropertyDescriptor)
            {
                // The modal button is offered only for properties of function blocks; any other
                // element falls back to the base style.
                FunctionBlockBase fb = (context.PropertyDescriptor as ElementPropertyDescriptor).ModelElement as FunctionBlockBase;
                if (fb != null)
                {
                    return UITypeEditorEditStyle.Modal;
                }
            }
            return base.GetEditStyle(context);
        }

        /*
         * Method: EditValue
         * Opens an editor for the value.
         */
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            // invalid use or no value
            if (context == null || provider == null || value == null)
            {
                return base.EditValue(context, provider, value);
            }

            // we want only to modify long values
            if (value.GetType() != typeof(long))
            {
                return base.EditValue(context, provider, value);
            }

            FunctionBlockBase fbb = null;

            if (context.PropertyDescriptor is ElementPropertyDescriptor)
            {
                fbb = ((context.PropertyDescriptor as ElementPropertyDescriptor).ModelElement as FunctionBlockBase);
            }

            if (fbb == null)
            {
                return base.EditValue(context, provider, value);
            }

            // Reaching this point needs a non-null context, provider and value, a long value and a
            // function block behind the property.
            return EditValue(provider, (long)value, fbb);
        }

        //////////////////////////////////////////////////////////////////////////////
        // The methods for the user

        /*
         * Method: EditValue
         * Opens an editor for the value.
         */
        public long EditValue(IServiceProvider provider, long value, FunctionBlockBase fbb)
        {
            //will only work for FBs
            FbOrderDialog test = null;
            // The dialog lists every block of the safety application, not only the blocks of this
            // network.
            test = new FbOrderDialog(fbb.Network.SafetyApplication);


           
            // Without a view there is nothing to show, so the incoming value is returned
            // unchanged.
            if (test == null || test.FbOrderDialogView == null)
            {
                return value;
            }

            if (provider != null)
            {
                var dte = (EnvDTE.DTE)provider.GetService(typeof(EnvDTE.DTE));
                if (dte != null && test != null)
                {
                    System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(test.FbOrderDialogView);
                    // Parenting the WPF dialog to the IDE main window keeps it modal over Visual
                    // Studio and on top of it, instead of opening as a free window that can fall
                    // behind the IDE.
                    helper.Owner = dte.MainWindow.HWnd;
                }
            }

            test.ShowDialog();

            // The dialog edits the model directly, so the result is read back from the block
            // rather than from the dialog; if nothing changed, this is the order the block already
            // had.
            return fbb.OrderOfExecution;
        }
    }
}
