/*
 * Configures an Xml2TextModule by handing it the coded C++ backend XSLT content.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public class CppBackendGenConfig
    {
        public static void DoConfig(Xml2TextModule m)
        {
            m.SetXsltData( CppCodedBackendXsl.mContent );
        }
    }
}
