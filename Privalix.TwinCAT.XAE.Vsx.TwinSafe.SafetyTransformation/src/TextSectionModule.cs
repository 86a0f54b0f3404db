using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Pipeline module operating on TextData, extracting the lines enclosed by section markers.
	/// </summary>
	public class TextSectionModule : TextTrafoModuleBase
	{
		private String mStartLine;
		private String mEndLine;

		/// <summary>
		/// Setter method to specify section tokens.
		/// </summary>
		/// <param name="start">Search string to locate the section start.</param>
		/// <param name="end">Search string to locate the section end.</param>
		public void SetSectionMarkerLines(String start, String end)
		{
			mStartLine = start;
			mEndLine = end;
		}

		/// <summary>
		/// Implementation of the module's initialization code.
		/// </summary>
		/// <returns>True on success, false otherwise.</returns>
		public override bool DoInit()
		{
			// Log contents if logging is enabled
			if (StdPortLogging)
			{
				Log.AddItem(mStartLine);
				Log.AddItem(mEndLine);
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
		public TextSectionModule(string name, params object[] list)
			: base(name, list)
		{
		}

		/// <summary>
		/// Implementation of the module's main procedure. Executes its function on standard input and output memory,
		/// respectively.
		/// </summary>
		/// <returns>True on success, false otherwise.</returns>
		public override bool DoProcess()
		{
			// Look at the forwarded input data
			Dictionary<int, List<string>> lines = TextIn.GetTextData();
			Dictionary<int, List<string>> sectionlines = new Dictionary<int, List<string>>();

			/*
			 * Fish all lines betereen defined section markers.
			 */

			bool foundsectionstart = false;
			// Lines before the start marker, the marker lines themselves and everything after the
			// end marker are dropped.
			bool foundsectionend = false;

			foreach (KeyValuePair<int, List<string>> item in lines)
			{
				foreach (string line in item.Value)
				{
					if (!foundsectionstart)
					{
						// Plain substring search, so a marker also matches inside a longer line; a
						// null marker throws.
						if (line.IndexOf(mStartLine) >= 0)
						{
							foundsectionstart = true;
						}
					}
					else if (!foundsectionend)
					{
						if (line.IndexOf(mEndLine) >= 0)
						{
							// exit as soon as we have found the section
							foundsectionend = true;
						}
						else
						{
							// The original keys are kept, so section output keeps source numbering
							// rather than starting at 1.
							if (!sectionlines.ContainsKey(item.Key)) sectionlines[item.Key] = new List<string>();
							sectionlines[item.Key].Add(line);
						}
					}
				}

				if (foundsectionend)
				{
					break;
				}
			}

			if (!foundsectionend)
			{
				if (!foundsectionstart)
				{
					// Reports at the last key position via lines.Count since no specific line can
					// be named.
					Errors.AddItem(new ReportItem(0, lines.Count, String.Format("Missing expected section enclosed by {0} and {1}!", mStartLine, mEndLine), false));
					Errors.AddItem(String.Format("Missing expected section enclosed by {0} and {1}!", mStartLine, mEndLine));
				}
				else
				{
					Errors.AddItem(new ReportItem(0, lines.Count, String.Format("Section starting with {0} was not closed by {1}!", mStartLine, mEndLine), false));
					Errors.AddItem(String.Format("Section starting with {0} was not closed by {1}!", mStartLine, mEndLine));
				}

				return false;
			}

			// Push back modified input data as output
			TextOut.StoreTextData(sectionlines);

			return true;
		}
	}
}
