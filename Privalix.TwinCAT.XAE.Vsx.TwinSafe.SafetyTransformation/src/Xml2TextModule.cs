using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Pipeline module operating on Xml2Text, applying global XSL transformations.
	/// </summary>
	public class Xml2TextModule : XmlTextTrafoModuleBase
	{
		XslCompiledTransform xslt;
		string xslString = "";

		/// <summary>
		/// Setter method to specify XSL global transformation rules document.
		/// </summary>
		/// <param name="str">Document string data.</param>
		public void SetXsltData(String str)
		{
			this.xslString = str;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Arbitrary name string to identify the module, may be empty.</param>
		/// <param name="list">Optional list space for arbitrary module constructor parameters.</param>
		public Xml2TextModule(string name, params object[] list)
			: base(name, list)
		{
		}

		/// <summary>
		/// Implementation of the module's initialization code.
		/// </summary>
		/// <returns>True on success, false otherwise.</returns>
		public override bool DoInit()
		{
			try
			{
				//
				// Init the global transformation ruleset:
				//
				xslt = new XslCompiledTransform();
				// An empty or malformed stylesheet string makes loading throw, so init returns
				// false.
				xslt.Load(XmlReader.Create(new StringReader(xslString)));
			}
			catch (Exception e)
			{
				Trace.WriteLine(string.Format("{0} Exception caught.", e));
				return false;
			}

			return true;
		}

		/// <summary>
		/// Implementation of the module's reinitialization code.
		/// Re-initializes module attributes.
		/// <returns>True on success, false otherwise.</returns>
		/// </summary>
		public override bool DoReinit()
		{
			Log.Flush();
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
			// Copy the input data for transformation
			XDocument xmlctxt = new XDocument(XmlIn.GetXmlData());

			// Target holder for output data
			Dictionary<int, List<string>> outlines = new Dictionary<int, List<string>>();

			/*
			 *  Apply global transformation rules, this will produce a single string with target data ...
			 */
			StringWriter writer = new StringWriter();
			// Output is one string under key 0; line breaks inside it are not split into entries.
			xslt.Transform(xmlctxt.CreateReader(), null, writer);
			String output = writer.ToString();

			outlines[0] = new List<string>();
			outlines[0].Add(output);

			// store the resulting text data
			TextOut.StoreTextData(outlines);

			return true;
		}
	}
}
