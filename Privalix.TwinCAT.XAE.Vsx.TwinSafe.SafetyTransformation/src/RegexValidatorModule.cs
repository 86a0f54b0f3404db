using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Helper class for <code>RegexValidatorModule</code> implementation.
	/// </summary>
	public class RegexValidationRule
	{
		/// <summary>
		/// Regular expression string to search for.
		/// </summary>
		public string mSearch;

		/// <summary>
		/// Is the rule active, i.e. should its transformation be performed.
		/// </summary>
		public bool mActive;

		/// <summary>
		/// Error format string to be used for rule violation reports.
		/// Inline format prompts: check RegexValidatorModule::DoProcess and WellformednessCheck.xsl for details on current
		/// format directives in use.
		/// </summary>
		public string mErrorFormat;

		/// <summary>
		/// Compiled version of mSearch.
		/// </summary>
		public Regex mCompiledRegex;

		/// <summary>
		/// Constructor to specify the regular expression rule activation state.
		/// </summary>
		/// <param name="active">True if the rule should be activated, false otherwise.</param>
		public RegexValidationRule(bool active, string search, string errorformatstr = "")
		{
			mActive = active;
			mSearch = search;
			mErrorFormat = errorformatstr;
		}
	}

	/// <summary>
	/// Pipeline module operating on TextData, validating twincat compiler preparator input conformance rules.
	/// </summary>
	public class RegexValidatorModule : SinkModuleBase<IPipelineTextData>
	{
		public TextRequestForwardPort TextIn;

		Dictionary<int, RegexValidationRule> mValidationRules;

		/// <summary>
		/// Method that should be used to add transformation rules to this model!
		/// </summary>
		/// <param name="id"></param>
		/// <param name="r"></param>
		public void SetValidationRule(int id, RegexValidationRule r)
		{
			mValidationRules.Add(id, r);
		}

		/// <summary>
		/// Implementation of the module's initialization code.
		/// Fills the transformation rule container with the rules stored in the module's configuration storage.
		/// </summary>
		/// <returns>True on success, false otherwise.</returns>
		public override bool DoInit()
		{
			Regex.CacheSize = 10000;

			try
			{
				// Log contents if logging is enabled
				if (StdPortLogging)
				{
					foreach (KeyValuePair<string, System.Object> file in Config.GetAllAttribs())
					{
						Log.AddItem(string.Format("{0}\t{1}\t{2}", file.Key, ((RegexValidationRule)file.Value).mActive, ((RegexValidationRule)file.Value).mSearch));
					}
				}

				foreach (KeyValuePair<string, System.Object> rule in Config.GetAllAttribs())
				{
					int id;
					RegexValidationRule r = (RegexValidationRule)rule.Value;
					Int32.TryParse(rule.Key, out id);
					mValidationRules.Add(id, r);
				}

				foreach (KeyValuePair<int, RegexValidationRule> item in mValidationRules)
				{
					// The Compiled value should provide constant query performance at longer initialization period times.
					item.Value.mCompiledRegex = new Regex(item.Value.mSearch, RegexOptions.Compiled);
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
		public RegexValidatorModule(string name, params object[] list)
			: base(name, list)
		{
			mValidationRules = new Dictionary<int, RegexValidationRule>();
			RPort = new TextRequestForwardPort(this);
			TextIn = (TextRequestForwardPort)RPort;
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

			// Stays false once any active rule matches any line, so all violations are reported in
			// one run instead of stopping at the first.
			bool success = true; // moved from inner loop, updated if a rule validation succeeded but would fail inner loop itertations

			// For ErrWarn, we need to keep track of the current line number:
			int currentlinenumber = 1;
			Match match;


			foreach (KeyValuePair<int, List<string>> item in lines)
			{


				for (int index = 0; index < item.Value.Count; index++)
				{
					// Try to parse the source line number from the xml protection comments
					match = Regex.Match(item.Value[index], @"(?<=/\*<)[0-9]+(?=>\*/)", RegexOptions.Compiled | RegexOptions.Singleline);
					if (match.Success)
					{
						// A failed parse sets currentlinenumber to 0.
						Int32.TryParse(match.Value, out currentlinenumber);
					}

					int validationrulecount = 0;

					foreach (KeyValuePair<int, RegexValidationRule> rule_item in mValidationRules)
					{
						validationrulecount += 1;

						if (rule_item.Value.mActive == true)
						{
							match = Regex.Match(item.Value[index], rule_item.Value.mSearch, RegexOptions.Compiled | RegexOptions.Singleline);

							if (match.Success)
							{
								// Add ErrWarn for the violation detected and mark the transformation pipeline as failed.
								// The error format to be used here is held by the same structure as the regex rule itself, so the ModelTransformation stage can decide
								// frmo within a single central configuration file.
								int validationrulenumber = 2000 + validationrulecount;
								if (!rule_item.Value.mErrorFormat.Equals(""))
								{
									Errors.AddItem(new ReportItem(validationrulenumber, currentlinenumber, String.Format(rule_item.Value.mErrorFormat, currentlinenumber, item.Value[index], rule_item.Value.mSearch, match.ToString()), false));
									// Format arguments: {0} line number, {1} line text, {2} search
									// pattern, {3} matched text, {4} report code.
									Errors.AddItem(String.Format("T{4} at line {0}: " + rule_item.Value.mErrorFormat, currentlinenumber, item.Value[index], rule_item.Value.mSearch, match.ToString(), validationrulenumber));
								}
								else
								{
									// A rule without an error format is still a violation, but it
									// is reported under the generic code 1400.
									Errors.AddItem(new ReportItem(1400, currentlinenumber, string.Format("interal transformation model error"), false));
									Errors.AddItem(string.Format("T1400 at line {0}: internal transformation model error", currentlinenumber));
								}
								success = false;
							}
						} // active rule

					} //evaluate all rules for each line

				} // all lines

			} // for all line blocks

			return success;
		}

	}
}
