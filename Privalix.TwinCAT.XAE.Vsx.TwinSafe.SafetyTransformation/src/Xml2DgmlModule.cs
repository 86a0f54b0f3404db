using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Xsl;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Pipeline module operating on XmlData, generating DGML graph text.
	/// </summary>
	public class Xml2DgmlModule : XmlTextTrafoModuleBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Arbitrary name string to identify the module, may be empty.</param>
		/// <param name="list">Optional list space for arbitrary module constructor parameters.</param>
		public Xml2DgmlModule(string name, params object[] list)
			: base(name, list)
		{
			// Without constructor parameters the element filter defaults to the empty string.
			if (list.Count() == 0)
			{
				Config.SetAttrib("Elements", "");
			}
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
			Dictionary<int, List<string>> outlines = new Dictionary<int, List<string>>();
			// The whole graph text is one string under key 0.
			outlines[0] = new List<string>();

			// Convert input data into string data based on elements filtered for serialization
			outlines[0].Add(XmlProvidePort.XmlDgmlStrGen(new XDocument(XmlIn.GetXmlData()), true, (String)Config.GetAttrib("Elements")));

			// Push processed single output line
			TextOut.StoreTextData(outlines);

			return true;
		}
	}
}
