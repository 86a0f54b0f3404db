using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Xsl;
using System.Xml.Schema;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Pipeline module operating on XmlData, validating input data using an XSD schema that
	/// arrives on its own port (XsdValidatorModule in XsdValidatorModule.cs takes the schema as a string).
	/// </summary>
	public class XsdSchemaValidatorModule : PipelineModuleBase
	{
		public XmlRequestForwardPort SchemaRequest;
		public XmlRequestForwardPort XmlRequest;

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

		public override bool IsConnected()
		{
			return SchemaRequest.IsConnected() && XmlRequest.IsConnected();
		}

		public override bool IsReady()
		{
			return SchemaRequest.IsReady() && XmlRequest.IsReady();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Arbitrary name string to identify the module, may be empty.</param>
		/// <param name="list">Optional list space for arbitrary module constructor parameters.</param>
		public XsdSchemaValidatorModule(string name, params object[] list)
			: base(name, list)
		{
			SchemaRequest = new XmlRequestForwardPort(this);
			XmlRequest = new XmlRequestForwardPort(this);
		}

		/// <summary>
		/// Schedule this element for reverse lookup.
		/// </summary>
		/// <returns></returns>
		public override bool DoSchedule()
		{
			// Errors from earlier runs are cleared before the schema is checked.
			Errors.Flush();
			SchemaRequest.InputUpdate();
			XmlRequest.InputUpdate();

			// Copy the input data to validate
			XDocument xmlToValidate = XmlRequest.GetXmlData();
			XDocument xmlSchema = SchemaRequest.GetXmlData();

			bool ok = true;

			// Schema is fetched via async scheduling resulting in dead-locks when
			// multiple XMLDataSinks with schema-ports are present in the DAG
			/*	In case of direct execution, DAG-queueing is required (otherwise
				XsdValidator may be queued along with the very first source(TextModules) */
			if (xmlSchema.Descendants("ErrWarn").Count() > 0)
			{
				var errelems = from x in xmlSchema.Descendants("ErrWarn") select x;

				foreach (var item in errelems)
				{
					IEnumerable<XElement> descendant = item.Descendants();

					var lineno = from x in descendant.Where(p => p.Name.LocalName == "LineNo") select x;

					// Uses the last LineNo descendant; an ErrWarn without one throws from Last(),
					// and a non-numeric value throws from Parse.
					Errors.AddItem(new ReportItem(XmlHelper<IModelSchemaHelper, ModelSchemaHelper>.GetErrorCode(item), Int32.Parse(lineno.Last().Value), item.Value, false));
				}

				ok = false;
			}

			return ok && DoProcess();
		}

		public override bool DoProcess()
		{
			// Copy the input data to validate
			XDocument xmlToValidate = new XDocument(XmlRequest.GetXmlData());
			XDocument xmlSchema = new XDocument(SchemaRequest.GetXmlData());

			bool ok = true;

			// With ErrWarn present, DoSchedule already reported the errors, so validation is
			// skipped here.
			if (xmlSchema.Descendants("ErrWarn").Count() == 0)
			{
				XmlSchemaSet schemaSet = new XmlSchemaSet();
				schemaSet.Add(Config.GetNamespace(), xmlSchema.CreateReader());

				// Validation handler for schemaset	
				ValidationEventHandler handler = delegate (object sender, ValidationEventArgs e)
				{
					// Errors without an exception are reported at line 0.
					int lineNumber = (e.Exception != null) ? e.Exception.LineNumber : 0;

					Errors.AddItem(new ReportItem(0, lineNumber, e.Message, false));

					ok = false;
				};

				// Validate it ...
				xmlToValidate.Validate(schemaSet, handler, true);
			}

			if (!ok)
			{
				return false;
			}

			return true;
		}
	}
}
