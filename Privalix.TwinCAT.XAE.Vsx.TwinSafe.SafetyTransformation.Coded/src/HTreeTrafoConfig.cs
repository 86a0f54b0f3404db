namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	public class HTreeTrafoConfig
	{
    public static void DoConfig(XslTrafoModule m)
    {
			// Reads the stylesheet from the directory of this assembly at configuration time.
			string d = System.IO.File.ReadAllText(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(HTreeTrafoConfig).Assembly.Location), "CppTreeTrafo.xsl"));
			m.SetXsltData(d);
    }
	}
}
