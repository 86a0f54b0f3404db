using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Pipeline module operating on TextData, annotating each line with its source line number.
	/// </summary>
	public class TextLineAnnotationModule : TextTrafoModuleBase
	{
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
		public TextLineAnnotationModule(string name, params object[] list)
			: base(name, list)
		{
		}

		private int mMaxCharsPerLine = 120;
		private int mMaxCharsPerLineExclComments = 100;


		/// <summary>
		/// Implementation of the module's main procedure. Executes its function on standard input and output memory,
		/// respectively.
		/// </summary>
		/// <returns>True on success, false otherwise.</returns>
		public override bool DoProcess()
		{
			// Look at the forwarded input data
			TextIn.GetTextData();

			bool maxCharsPerLineExceeded = false;
			bool maxCharsPerLineExcl = false;
			int maxCharsPerLineExceedfirstLineNo = 0;
			int maxCharsPerLineExceedfirstLineNoExcl = 0;

			// Iterate over all source lines, check their widths and annotate them
			foreach (KeyValuePair<int, List<string>> item in TextIn.GetTextData())
			{
				int columns = 0;

				// Only the first string of each entry is measured and annotated, which assumes one
				// line per entry; an empty list throws here.
				for (int i = 0; i < item.Value[0].Length; i++)
				{
					// Tabs advance to the next multiple of 4; e.g. "ab\tc" counts as 5 columns.
					if (item.Value[0].Substring(i, 1).Equals("\t"))
						columns += 4 - (columns % 4);
					else
						columns++;
				}

				if (columns > mMaxCharsPerLine)
				{
					maxCharsPerLineExceeded = true;
					// Holds the key of the last long line, since each later long line overwrites
					// it.
					maxCharsPerLineExceedfirstLineNo = item.Key;
				}

				columns = 0;

				// remove comments and trailing tabs and whitespace
				string lineToCheck = Regex.Replace(item.Value[0], "(.*)//.*", "$1").TrimEnd(new char[] { '\t', ' ' });
				// calculate the number of columns based on tab stops if tabs are in use
				for (int i = 0; i < lineToCheck.Length; i++)
				{
					if (lineToCheck.Substring(i, 1).Equals("\t"))
						columns += 4 - (columns % 4);
					else
						columns++;
				}

				if (columns > mMaxCharsPerLineExclComments)
				{
					maxCharsPerLineExcl = true;
					maxCharsPerLineExceedfirstLineNoExcl = item.Key;
				}

				// search modifications ..
				item.Value[0] = String.Format("/*<{0}>*/\t{1}", item.Key, item.Value[0]);
			}

			if (maxCharsPerLineExceeded)
			{
				Warnings.AddItem(new ReportItem(2500, maxCharsPerLineExceedfirstLineNo, string.Format("at least one source line exceeds {0} columns per line", mMaxCharsPerLine), false));
				Warnings.AddItem(string.Format("W2500: at least one source line exceeds {0} columns per line", mMaxCharsPerLine));
			}

			if (maxCharsPerLineExcl)
			{
				Warnings.AddItem(new ReportItem(2501, maxCharsPerLineExceedfirstLineNoExcl, string.Format("at least one source line exceeds {0} columns per line (excluding endline comments)", mMaxCharsPerLineExclComments), false));
				Warnings.AddItem(string.Format("W2501: at least one source line exceeds {0} columns per line (excluding endline comments)", mMaxCharsPerLineExclComments));
			}

			// Push back modified input data as output
			TextOut.StoreTextData(TextIn.GetTextData());

			return true;
		}
	}
}
