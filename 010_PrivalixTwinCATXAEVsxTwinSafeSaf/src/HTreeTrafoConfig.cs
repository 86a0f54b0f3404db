namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	public class HTreeTrafoConfig
	{
    public static void DoConfig(XslTrafoModule m)
    {
			// Reads the stylesheet from a fixed absolute path at configuration time.
			string d = System.IO.File.ReadAllText(@"C:\Users\devuser\Desktop\TrafoModel\CppTreeTrafo.xsl");
			m.SetXsltData(d);
    }
	}
}
