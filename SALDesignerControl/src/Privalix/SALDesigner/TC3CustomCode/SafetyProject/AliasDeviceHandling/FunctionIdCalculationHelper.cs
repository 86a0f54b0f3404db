/*
 * Computes a string's hash code as a 32-bit process would, through one shared instance. A 32-bit
 * process returns string.GetHashCode directly. A 64-bit process creates a COM object from a fixed
 * class ID once, keeps it in the singleton and calls its GetX86HashCodeOf method by late binding.
 * The finalizer releases that COM object.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    internal sealed class FunctionIdCalculationHelper
    {
        /// <summary>
        /// Lazy&lt;T&gt; creates the single instance on first access to Instance and is thread-safe
        /// in its default mode.
        /// </summary>
        private static readonly System.Lazy<FunctionIdCalculationHelper> LazyInstance = new System.Lazy<FunctionIdCalculationHelper>(() => new FunctionIdCalculationHelper());
        private System.Type mOutOfProcessX86Type;
        private object mOutOfProcessX86Object;


        internal static FunctionIdCalculationHelper Instance
        {
            get
            {
                return LazyInstance.Value;
            }
        }

        private System.Type OutOfProcessX86Type
        {
            get
            {
                if (null == this.mOutOfProcessX86Type)
                {
                    try
                    {
                        this.mOutOfProcessX86Type = System.Type.GetTypeFromCLSID(new Guid("A6C84C7E-7BC5-433C-9810-C73079DF0AA8"));
                    }
                    catch (Exception exp)
                    {
                        throw exp;
                    }
                }
                return this.mOutOfProcessX86Type;
            }
        }

        private object OutOfProcessX86Object
        {
            get
            {
                // The object is created once and then reused. A COMException from creation is
                // rethrown, while any other failure leaves the object null so that
                // GetX86HashCodeOf reports it.
                if (this.mOutOfProcessX86Object == null && null != OutOfProcessX86Type)
                {
                    try
                    {
                        this.mOutOfProcessX86Object = System.Activator.CreateInstance(this.OutOfProcessX86Type);
                    }
                    catch (System.Runtime.InteropServices.COMException comExp)
                    {
                        throw comExp; 
                    }
                    catch (Exception) { }
                }
                return this.mOutOfProcessX86Object;
            }
        }

        private FunctionIdCalculationHelper()
        {
        }

        ~FunctionIdCalculationHelper()
        {
            try
            {
                if (this.mOutOfProcessX86Object != null && System.Runtime.InteropServices.Marshal.IsComObject(this.mOutOfProcessX86Object))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.mOutOfProcessX86Object);
                    this.mOutOfProcessX86Object = null;
                    this.mOutOfProcessX86Type = null;
                }
            }
            catch (Exception) { }
        }

        public int GetX86HashCodeOf(string str)
        {
            // A null string raises NullReferenceException before any COM work is done.
            if (str == null)
            {
                throw new NullReferenceException();
            }
            if (!Environment.Is64BitProcess)
            {
                return str.GetHashCode();
            }
            // Only a 64-bit process reaches this point, and it needs the COM object; if the object
            // could not be created, a general Exception is thrown.
            if (this.OutOfProcessX86Object == null || null == this.OutOfProcessX86Type)
            {
                throw new Exception("Failed to get COM object.");
            }
            // The boxed result of the COM call is cast straight to int.
            return (int)this.OutOfProcessX86Type.InvokeMember("GetX86HashCodeOf", System.Reflection.BindingFlags.InvokeMethod, null, this.OutOfProcessX86Object, new object[] { str });
        }
    }
}
