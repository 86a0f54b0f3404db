using System;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Pipeline module operating on XmlData, passing each input onto its corresponding output.
	/// </summary>
	public class XmlJoinForkModule : JoinForkModuleBase<IPipelineXmlData>
	{
		public XmlRequestForwardPort[] XmlIn;
		public XmlProvidePort[] XmlOut;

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
		/// Constructor
		/// </summary>
		/// <param name="name">Arbitrary name string to identify the module, may be empty.</param>
		/// <param name="list">Optional list space for arbitrary module constructor parameters.</param>
		public XmlJoinForkModule(string name, Int32 n, params object[] list)
			: base(name, list)
		{
			RPort = new XmlRequestForwardPort[n];
			PPort = new XmlProvidePort[n];
			for (int i = 0; i < n; i++)
			{
				RPort[i] = new XmlRequestForwardPort(this);
				PPort[i] = new XmlProvidePort(this);
			}

			XmlIn = (XmlRequestForwardPort[])RPort;
			XmlOut = (XmlProvidePort[])PPort;
		}

		/// <summary>
		/// Implementation of the module's main procedure. Executes its function on standard input and output memory,
		/// respectively.
		/// </summary>
		/// <returns>True on success, false otherwise.</returns>
		public override bool DoProcess()
		{
			// Input i goes to output i unchanged; the arrays are created with equal length n in
			// the constructor.
			for (int i = 0; i < XmlOut.Count(); i++)
			{
				XmlOut[i].StoreXmlData(XmlIn[i].GetXmlData());
			}

			return true;
		}
	}
}
