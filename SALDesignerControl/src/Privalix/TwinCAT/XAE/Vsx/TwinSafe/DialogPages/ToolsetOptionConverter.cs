/*
 * Turns a property grid entry into a fixed drop-down list with a single toolset value. Free text
 * is not allowed because the values are exclusive.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;


namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages
{
    public class ToolsetOptionConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // A new collection is built on each call, and its only value is v140.
            return new StandardValuesCollection(new List<string>{ "v140" });
        }
    }
}
