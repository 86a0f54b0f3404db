namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// Final stage. It supplies the stylesheet that turns the generated markup into a tree.
    /// </summary>
    public class CppTreeTrafoConfig
    {
        public static void DoConfig(XslTrafoModule m)
        {
            // The stylesheet is read from a fixed absolute path on every configuration.
            // ReadAllText throws if the file is absent.
            string xslBuffer = System.IO.File.ReadAllText("C:\\Users\\jdoe\\Desktop\\TrafoModel\\CppTreeTrafo.xsl");
            m.SetXsltData(xslBuffer);
        }
    }
}
