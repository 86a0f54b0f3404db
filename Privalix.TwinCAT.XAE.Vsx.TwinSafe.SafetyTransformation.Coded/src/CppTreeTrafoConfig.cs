namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// Final stage. It supplies the stylesheet that turns the generated markup into a tree.
    /// </summary>
    public class CppTreeTrafoConfig
    {
        public static void DoConfig(XslTrafoModule m)
        {
            // The stylesheet is read from the directory of this assembly on every configuration.
            // ReadAllText throws if the file is absent.
            string xslBuffer = System.IO.File.ReadAllText(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(CppTreeTrafoConfig).Assembly.Location), "CppTreeTrafo.xsl"));
            m.SetXsltData(xslBuffer);
        }
    }
}
