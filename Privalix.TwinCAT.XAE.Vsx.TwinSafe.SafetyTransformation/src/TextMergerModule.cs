using System;
using System.Collections.Generic;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Pipeline module operating on TextData, merging multiple inputs onto a single output.
	/// </summary>
	public class TextMergerModule : JoinModuleBase<IPipelineTextData>
	{
		public TextRequestForwardPort[] TextIn;
		public TextProvidePort TextOut;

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
		public TextMergerModule(string name, Int32 n, params object[] list)
			: base(name, list)
		{
			RPort = new TextRequestForwardPort[n];
			PPort = new TextProvidePort(this);
			for (int i = 0; i < n; i++)
				RPort[i] = new TextRequestForwardPort(this);

			TextIn = (TextRequestForwardPort[])RPort;
			TextOut = (TextProvidePort)PPort;
		}

		/// <summary>
		/// Implementation of the module's main procedure. Executes its function on standard input and output memory,
		/// respectively.
		/// </summary>
		/// <returns>True on success, false otherwise.</returns>
		public override bool DoProcess()
		{
			Dictionary<int, List<string>> lines = new Dictionary<int, List<string>>();

			// Parts are assembled in the order of the input ports
			foreach (TextRequestForwardPort f in TextIn)
			{
				// Look at the forwarded input data
				foreach (KeyValuePair<int, List<string>> item in f.GetTextData())
				{
					// create entry if it does not exist yet
					if (!lines.ContainsKey(item.Key))
						lines[item.Key] = new List<string>();

					// add multiple lines if there are any
					lines[item.Key].AddRange(item.Value);
				}
			}

			// Push back merged input data as output
			TextOut.StoreTextData(lines);

			return true;
		}
	}
}
