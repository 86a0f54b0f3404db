using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Text;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Pipeline module operating on TextData, parsing input data onto XML format.
	/// </summary>
	public class XmlParserModule : TrafoModuleBase<IPipelineTextData, IPipelineXmlData>
	{
		public TextRequestForwardPort TextIn;
		public XmlProvidePort XmlOut;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Arbitrary name string to identify the module, may be empty.</param>
		/// <param name="list">Optional list space for arbitrary module constructor parameters.</param>
		public XmlParserModule(string name, params object[] list)
			: base(name, list)
		{
			RPort = new TextRequestForwardPort(this);
			PPort = new XmlProvidePort(this);
			TextIn = (TextRequestForwardPort)RPort;
			XmlOut = (XmlProvidePort)PPort;
		}

		/// <summary>
		/// Implementation of the module's initialization code.
		/// </summary>
		/// <returns>True on success, false otherwise.</returns>
		public override bool DoInit()
		{
			return true;
		}

		/// <summary>
		/// Implementation of the module's reinitialization code.
		/// Re-initializes module attributes.
		/// <returns>True on success, false otherwise.</returns>
		/// </summary>
		public override bool DoReinit()
		{
			return true;
		}

		/// <summary>
		/// Implementation of the module's cleanup code.
		/// Clears up module attributes.
		/// </summary>
		public override void DoCleanup()
		{
			// nothing to do here ...
		}

		/// <summary>
		/// Implementation of the module's main procedure. Executes its function on standard input and output memory,
		/// respectively.
		/// </summary>
		/// <returns>True on success, false otherwise.</returns>
		public override bool DoProcess()
		{
			// Mutlidimensional lines string:
			StringBuilder linebuilder = new StringBuilder();

			foreach (KeyValuePair<int, List<string>> item in TextIn.GetTextData())
			{
				foreach (string line in item.Value)
				{
					// Lines are appended without separators, so XML that relies on line breaks in
					// text content loses them.
					linebuilder.Append(line);
				}
			}

			// decoded lines ...
			XDocument lineDoc = new XDocument();

			try
			{
				// Force parsing, returns XDocument:
				lineDoc = XDocument.Parse(linebuilder.ToString());
			}
			catch
			{
				// Any parse error maps to code T1500 at line 1, since the exception details are
				// not reported.
				Errors.AddItem(string.Format("T1500: internal transformation model error (check for ill-formed protected XML comments!)"));
				Errors.AddItem(new ReportItem(1500, 1, string.Format("internal transformation model error (check for ill-formed protected XML comments!)"), false));
				return false;
			}

			// Push back generated XML data
			XmlOut.StoreXmlData(lineDoc);

			return true;
		}
	}
}
