using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Pipeline module operating on TextData providing the lines read from an input file.
	/// </summary>
	public class TextReaderModule : SourceModuleBase<IPipelineTextData>
	{
		public TextProvidePort TextOut;

		private String[] mLines;
		public string Crc32Sum { get; private set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Arbitrary name string to identify the module, may be empty.</param>
		/// <param name="list">Optional list space for arbitrary module constructor parameters.</param>
		public TextReaderModule(string name, params object[] list)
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
			String filename = (String)Config.GetAttrib("InputFile");
			if (!Path.IsPathRooted(filename))
			{
				// RelPath is concatenated without a separator, so it must end in one.
				filename = PipelineModuleBase.RelPath + filename;
			}

			try
			{
				String contents = File.ReadAllText(filename);

				// Compute CRC32 sum on the whole input string
				Crc32Sum = string.Format("{0:X8}",new Crc32TrafoHelper.Crc32().ComputeChecksum(Encoding.ASCII.GetBytes(contents)));

				// Handles both CRLF and LF endings; a trailing newline yields a final empty line.
				mLines = contents.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);

				if (StdPortLogging)
				{
					Log.AddItem(filename);
					foreach (string line in mLines)
					{
						Log.AddItem(line);
					}
				}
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

			int i = 1;

			foreach (string line in mLines)
			{
				List<string> sl = new List<string>();
				sl.Add(Regex.Replace(line,@"(/\*<Safe(UserApplication|FunctionBlock)(Cpp|H)[^>]+)>\*/","$1 crc32=\"" + Crc32Sum + "\">*/"));
				lines[i++] = sl;
			}

			TextOut.StoreTextData(lines);

			return true;
		}
	}
}
