/*
 * Configures an Xml2TextModule with the XSLT content held in HCodedBackendXsl.mContent.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
   public class HBackendGenConfig
   {

      public static void DoConfig(Xml2TextModule m)
      {
         m.SetXsltData(HCodedBackendXsl.mContent);        
      }
   }

}
