using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Pipeline module operating on TextData providing lines from a configured string array.
	/// </summary>
	public class TextProviderModule : SourceModuleBase<IPipelineTextData>
	{
		public TextProvidePort TextOut;

		private String[] mLines;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Arbitrary name string to identify the module, may be empty.</param>
		/// <param name="list">Optional list space for arbitrary module constructor parameters.</param>
		public TextProviderModule(string name, params object[] list)
			: base(name, list)
		{
			PPort = new TextProvidePort(this);
			TextOut = (TextProvidePort)PPort;
		}

		/// <summary>
		/// Implementation of the module's initialization code.
		/// </summary>
		/// <returns>True on success, false otherwise.</returns>
		public override bool DoInit()
		{
			// Throws on a missing or non string-array attribute; a null value makes the logging
			// loop or DoProcess throw.
			mLines = (String[])Config.GetAttrib("InputStringArray");

			if (StdPortLogging)
			{
				foreach (string line in mLines)
				{
					Log.AddItem(line);
				}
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
			return this.DoInit();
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
			Dictionary<int, List<string>> lines = new Dictionary<int, List<string>>();

			// Keys are 1-based so they line up with source line numbers.
			for (int i = 0; i < mLines.Length; i++)
			{
				lines[i + 1] = new List<string>();
				lines[i + 1].Add(mLines[i]);
			}

			// Push source lines
			TextOut.StoreTextData(lines);

			return true;

		}
	}
}
