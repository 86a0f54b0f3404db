using System;
using System.Collections.Generic;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Pipeline module operating on TextData, forking input data onto multiple outputs.
	/// </summary>
	public class TextForkModule : ForkModuleBase<IPipelineTextData>
	{
		public TextRequestForwardPort TextIn;
		public TextProvidePort[] TextOut;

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
		public TextForkModule(string name, Int32 n, params object[] list)
			: base(name, list)
		{
			// Each of the n outputs receives the same dictionary instance, so a downstream module
			// that changes it also changes what the other branches see.
			RPort = new TextRequestForwardPort(this);
			PPort = new TextProvidePort[n];
			for (int i = 0; i < n; i++)
				PPort[i] = new TextProvidePort(this);

			TextIn = (TextRequestForwardPort)RPort;
			TextOut = (TextProvidePort[])PPort;
		}

		/// <summary>
		/// Implementation of the module's main procedure. Executes its function on standard input and output memory,
		/// respectively.
		/// </summary>
		/// <returns>True on success, false otherwise.</returns>
		public override bool DoProcess()
		{
			// Copy the forwarded input data
			Dictionary<int, List<string>> lines = TextIn.GetTextData();

			// push it to all output ports
			foreach (TextProvidePort p in TextOut)
				p.StoreTextData(lines);

			return true;
		}
	}
}
