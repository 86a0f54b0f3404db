using System.Xml.Xsl;
using System.Xml.Schema;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Pipeline module operating on XmlData, validating input data using an XSD schema.
	/// </summary>
	public class XsdValidatorApprovalModule : XsdSchemaValidatorModule
	{
		public NotifyPort ApprovalOutH;
		public NotifyPort ApprovalOutCpp;

		/// <summary>
		/// Validation only counts as connected when both approval outputs are wired too.
		/// </summary>
		public override bool IsConnected() { return base.IsConnected() & ApprovalOutH.IsConnected() & ApprovalOutCpp.IsConnected(); }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Arbitrary name string to identify the module, may be empty.</param>
		/// <param name="list">Optional list space for arbitrary module constructor parameters.</param>
		public XsdValidatorApprovalModule(string name, params object[] list)
			: base(name, list)
		{
			ApprovalOutH = new NotifyPort(this);
			ApprovalOutCpp = new NotifyPort(this);
		}

		public override bool DoSchedule()
		{
			bool ok = base.DoSchedule();

			if (ok)
			{
				// Approvals are sent only when the schema document holds no ErrWarn elements.
				ApprovalOutH.OutputUpdate(0);
				ApprovalOutCpp.OutputUpdate(0);
			}

			return ok;

		}
	}
}
