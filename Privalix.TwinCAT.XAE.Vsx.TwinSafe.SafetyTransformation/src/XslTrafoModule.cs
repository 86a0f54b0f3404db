namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Xml;
#if NET35
	using System.Xml.Linq;
	using System.Xml.XPath;
	using System.Xml.Xsl;
#else
	using System.Xml.Linq;
	using System.Xml.XPath;
	using System.Xml.Xsl;
#endif

	public class XslTrafoModule: XmlTrafoModuleBase
	{
		XslCompiledTransform xslt;
		string xslString = "";
	
		public XslTrafoModule(string name, params object[] list): base(name, list) {
		}
		
		public void SetXsltData(string str) {
			xslString = str;
		}
		
		public override bool DoInit()
		{
			try {
				xslt = new XslCompiledTransform();
				var xmlStringReader =  new StringReader(xslString);
				xslt.Load (XmlReader.Create(xmlStringReader));
			} catch (Exception e) {
				Trace.WriteLine (string.Format ("{0} Exception caught.", e));
				return false;
			}
			return true;
		}
		
		public override bool DoReinit() {
			return true;
		}

		public override void DoCleanup()
		{
		}

		public override bool DoProcess()
		{
			var document = new XDocument (XmlIn.GetXmlData());
			var result = new XDocument();
			var writer = result.CreateWriter();
			try {
				xslt.Transform (document.CreateReader(), writer);
				writer.Close();
			} 
			catch (Exception e) {
				Errors.AddItem (e.Message);
				return false;
			}
			XmlOut.StoreXmlData(result);
			return true;
		}
	}
}
