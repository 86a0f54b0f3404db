using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Text;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{

	/// <summary>
	/// Pipeline module operating on TextData, applying regular expression based transformations.
	/// </summary>
	public class RegexTrafoModule : TextTrafoModuleBase
	{
		/// <summary>
		/// Keyed by rule id; predecessor ids in each rule refer to these keys, so an id missing
		/// here throws KeyNotFoundException in DoProcess.
		/// </summary>
		Dictionary<int, RegexTrafoRule> mTrafoRules;

		/// <summary>
		/// Method that should be used to add transformation rules to this model!
		/// </summary>
		/// <param name="id"></param>
		/// <param name="r"></param>
		public void SetTrafoRule(int id, RegexTrafoRule r)
		{
			// Dictionary.Add throws on a duplicate id, so each id may be set once per module
			// instance.
			mTrafoRules.Add(id, r);
		}

		/// <summary>
		/// Implementation of the module's initialization code.
		/// Fills the transformation rule container with the rules stored in the module's configuration storage.
		/// </summary>
		/// <returns>True on success, false otherwise.</returns>
		public override bool DoInit()
		{
			// Static cache size shared by every Regex static call in the process, so the pattern
			// strings used per line are not reparsed each time.
			Regex.CacheSize = 10000;

			try
			{
				// Log contents if logging is enabled
				if (StdPortLogging)
				{
					foreach (KeyValuePair<string, System.Object> file in Config.GetAllAttribs())
					{
						Log.AddItem(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
						   file.Key,
						   ((RegexTrafoRule)file.Value).mActivation,
						   ((RegexTrafoRule)file.Value).mMultiline,
						   ((RegexTrafoRule)file.Value).mMask,
						   ((RegexTrafoRule)file.Value).mSearch,
						   ((RegexTrafoRule)file.Value).mReplace));
					}
				}

				// Keys that do not parse as integers map to id 0, so two such keys collide and Add
				// throws, which the catch turns into a failed init.
				foreach (KeyValuePair<string, System.Object> rule in Config.GetAllAttribs())
				{
					int id;
					RegexTrafoRule r = (RegexTrafoRule)rule.Value;
					Int32.TryParse(rule.Key, out id);

					mTrafoRules.Add(id, r);
				}

				foreach (KeyValuePair<int, RegexTrafoRule> item in mTrafoRules)
				{
					// enforce a valid initialization for predecessors collection (empty rather than null)
					if (item.Value.mPredecessors == null)
					{
						// DoProcess iterates predecessors without a null check, so an empty array
						// means "no prerequisites".
						item.Value.mPredecessors = new int[0];
					}

					// Sanity-Check RegEx matching abilities to prevent object initializer exceptions later on
					// (e.g. this also validates named capture groups vs. the actual search regex)
					Regex.IsMatch("DUMMY_STRING", item.Value.mMask);
					Regex.IsMatch("DUMMY_STRING", item.Value.mSearch);
					// The replacement string is checked together with the search regex it is used with.
					Regex.Replace("DUMMY_STRING", item.Value.mSearch, item.Value.mReplace);
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(string.Format("{0} Exception caught.", e));
				Errors.AddItem(String.Format("RegexTrafoModule {0} failed to initialize regular expression based trafo rules!", mName));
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
			foreach (KeyValuePair<int, RegexTrafoRule> item in mTrafoRules)
			{
				// DoProcess only schedules a rule once all its predecessors have mIsApplied set,
				// so every flag must be cleared before another run.
				item.Value.mIsApplied = false;
			}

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
		public RegexTrafoModule(string name, params object[] list) : base(name, list)
		{
			mTrafoRules = new Dictionary<int, RegexTrafoRule>();
		}

		/// <summary>
		/// Applies a single transformation rule on the given string.
		/// If a filter mask is given or multiple activations are requested, the substitution is restricted to the
		/// text matched by the mask and repeated up to the activation count.
		/// </summary>
		/// <param name="str">Input string.</param>
		/// <param name="rule">Transformation rule to apply.</param>
		/// <returns>The transformed string.</returns>
		private string DoApplyRegexTrafoRule(string str, RegexTrafoRule rule)
		{
			RegexOptions options = RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.Singleline;

			// Only the plain ".*" mask with a single activation takes the whole-string fast path;
			// any other mask or count goes through the masked, repeated substitution.
			if (!rule.mMask.Equals(".*") || rule.mActivation > 1)
			{
				StringBuilder composer = new StringBuilder();

				// Each pass searches the mask again on the already rewritten text; with
				// mActivation of 0 or less the text is returned unchanged.
				for (int activation = 0; activation < rule.mActivation; activation++)
				{
					// locate the masked region and apply the substitution on it only
					Match maskmatch = Regex.Match(str, rule.mMask, options);
					if (!maskmatch.Success)
					{
						break;
					}
					string substituted = Regex.Replace(maskmatch.Value, rule.mSearch, rule.mReplace, options);

					composer.Clear();
					// Only a successful mask match gets here, so the substitution is spliced into
					// the matched region.
					composer.Append(str.Substring(0, maskmatch.Index));
					composer.Append(substituted);
					composer.Append(str.Substring(maskmatch.Index + maskmatch.Length));
					str = composer.ToString();

					// stop as soon as nothing changes anymore
					if (!maskmatch.Success || substituted.Equals(maskmatch.Value))
					{
						break;
					}
				}
			}
			else
			{
				str = Regex.Replace(str, rule.mSearch, rule.mReplace, options);
			}

			return str;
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

			RegexTrafoRule rule;
			bool multiline = false;
			string multistr = "";

			/*
			 * Note that the order of rule execution is important since we have rule requirements/predecessors.
			 * Rule applications are cumulative, i.e. the output of a rule is fed as input into a successor.
			 */
			List<RegexTrafoRule> appliedrules = new List<RegexTrafoRule>();
			// Rules whose predecessors never complete stay in this list forever, so a predecessor
			// cycle makes the outer while loop spin without end.
			List<RegexTrafoRule> applicablerules = new List<RegexTrafoRule>();

			applicablerules.AddRange(mTrafoRules.Values);

			while (applicablerules.Count > 0)
			{
				// build list of rules that can be applied now (all rule predecessors have been processed and their applications have completed successfully)
				for (int ruleindex = applicablerules.Count - 1; ruleindex >= 0; ruleindex -= 1)
				{
					rule = applicablerules[ruleindex];

					bool outstanding_predecessors = true;
					foreach (int p in rule.mPredecessors)
					{
						// True only when every predecessor has been applied; an empty predecessor
						// array leaves it true, so such rules run in the first round.
						outstanding_predecessors &= mTrafoRules[p].mIsApplied;
					}

					if (outstanding_predecessors)
					{
						appliedrules.Add(rule);
						applicablerules.Remove(rule);
					}
				}

				// apply the rules that can be applied now following their applicability order
				foreach (RegexTrafoRule appliedrule in appliedrules)
				{
					if (appliedrule.mMultiline)
					{
						if (!multiline)
						{
							// concate target source lines to hold multiline strings into (this may include lines for which this rule may be not applicable)
							multistr = string.Join("\n", (from x in lines select string.Join("\n", x.Value)));
							multiline = true;
						}

						// involve as much text as possible to fulfill multiline filter mask conditions ...
						multistr = DoApplyRegexTrafoRule(multistr, appliedrule);
					}
					else
					{
						if (multiline)
						{
							// Splitting renumbers from 0 with one line per entry, so the original
							// keys and multi-line entries are lost after any multiline rule.
							string[] openlines = multistr.Split(new char[] { '\n' });
							int openxmllineno = 0;
							lines = new Dictionary<int, List<string>>();
							foreach (string openline in openlines)
							{
								lines.Add(openxmllineno, new List<string>());
								lines[openxmllineno++].Add(openline);
							}

							multiline = false;
						}

						// Assumption: without XML serialization we need to iterate over the attributes collections
						// and apply the substitutions on each and every one of them
						foreach (KeyValuePair<int, List<string>> item in lines)
						{
							for (int index = 0; index < item.Value.Count; index++)
							{
								item.Value[index] = DoApplyRegexTrafoRule(item.Value[index], appliedrule);
							}
						}
					}

					appliedrule.mIsApplied = true;
				}

				// Every rule in appliedrules has mIsApplied set above, so this empties the list
				// for the next round.
				for (int ruleindex = appliedrules.Count - 1; ruleindex >= 0; ruleindex--)
				{
					if (appliedrules[ruleindex].mIsApplied == true)
					{
						appliedrules.Remove(appliedrules[ruleindex]);
					}
				}
			}

			// recompose accumulated multiline string (should be only one line ...)
			if (multiline)
			{
				string[] openlines = multistr.Split(new char[] { '\n' });
				int openxmllineno = 0;
				lines = new Dictionary<int, List<string>>();
				foreach (string openline in openlines)
				{
					lines.Add(openxmllineno, new List<string>());
					lines[openxmllineno++].Add(openline);
				}
			}

			int sourcelineno = 0;
			Dictionary<int, List<string>> decomposedlines = new Dictionary<int, List<string>>();
			// Output keys are renumbered from 1 with one line per key, regardless of how input
			// entries held several lines.
			foreach (KeyValuePair<int, List<string>> item in lines)
			{
				foreach (string sourceline in item.Value)
				{
					sourcelineno += 1;
					if (!decomposedlines.ContainsKey(sourcelineno)) decomposedlines[sourcelineno] = new List<string>();
					decomposedlines[sourcelineno].Add(sourceline);
				}
			}

			TextOut.StoreTextData(decomposedlines);
			return true;
		}
	}
}
