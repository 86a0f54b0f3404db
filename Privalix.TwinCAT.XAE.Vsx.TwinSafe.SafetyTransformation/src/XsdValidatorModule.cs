namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Collections.Generic;
	using System.Xml;
#if NET35
	using System.Xml.Linq;
	using System.Xml.Schema;
#else
	using System.Xml.Schema;
	using System.Xml.Linq;
#endif
	using System.Linq;
	using System.Reflection;
	using System.Text.RegularExpressions;

	public class XsdErrorMessaging
	{
		public string errRegexStr, p0RegexStr, p1RegexStr, p2RegexStr;
		public Func<XElement, string, string[], string> ePrintFunc;

		public XsdErrorMessaging(string estr, string p0str, string p1str, string p2str, Func<XElement, string, string[], string> eprinter) {
			errRegexStr = estr;
			p0RegexStr = p0str;
			p1RegexStr = p1str;
			p2RegexStr = p2str;
			ePrintFunc = eprinter;
		}
	}

	public class XsdValidatorModule: SinkModuleBase<IPipelineXmlData>
	{
		XmlSchemaSet schemas;
		string xsdString = "";
		Dictionary<int, XsdErrorMessaging> messaging = new Dictionary<int, XsdErrorMessaging>();
		public XmlRequestForwardPort XmlIn;

		public XsdValidatorModule(string name, params object[] list): base(name, list) {
			RPort = new XmlRequestForwardPort (this);
			XmlIn = (XmlRequestForwardPort)RPort;
		}
		
		public void AddXsdErrorMessaging(int id, XsdErrorMessaging msg) {
			messaging [id] = msg;
		}
	
		public void SetSchemaData(string str) {
			xsdString = str;
		}
		
		public override bool DoInit()
		{
			try {
				schemas = new XmlSchemaSet ();
				var xmlStringReader =  new StringReader(xsdString);
				schemas.Add ("", XmlReader.Create(xmlStringReader));
			} catch (Exception e) {
				Trace.WriteLine (string.Format ("{0} Exception caught.", e));
				return false;
			}
			return true;
		}

		public override bool DoReinit() {
			return true;
		}

		public override void DoCleanup ()
		{
		}
		
		// the validation handler below is only called if XSD-Validation fails, which
		// we do not expect. We nevertheless keep it in case we see issues with other XML parsers
		// using these schema definitions.
		public override bool DoProcess ()
		{
			XDocument xdoc = XmlIn.GetXmlData();
		
			bool success = true;
			
			PropertyInfo argsInfo = typeof(XmlSchemaValidationException).GetProperty("Args", BindingFlags.NonPublic | BindingFlags.Instance);
			PropertyInfo resInfo =  typeof(XmlSchemaValidationException).GetProperty("GetRes", BindingFlags.NonPublic | BindingFlags.Instance);
			
			xdoc.Validate (schemas, (o, e) => {
				int line = 0;
				int error = 0;
				string errStr = "unknown transformation model grammar issue";
				
				// the properties "Args" and "GetRes" do exist on the exception, but are not public
				// they are unproblematic elements for reading though, so we access them via reflection
				
				XElement ex = o as XElement;
				if (ex != null) {
					line = XmlRequestPort.GetInputLineByElement (ex);
					string msgtxt = resInfo.GetValue (e.Exception, null) as string;
					string[] args = argsInfo.GetValue (e.Exception, null) as string[];
					int argnum = args.Count();
					string[] argcopy = new string[argnum];
					string msgorig = msgtxt;
					foreach (KeyValuePair<int, XsdErrorMessaging> entry in messaging) {
						msgtxt = msgorig;
						Array.Copy (args, argcopy, argnum);
						Match Match;
						if ((Match = Regex.Match (msgtxt, entry.Value.errRegexStr)).Success) {
							msgtxt = Match.Value;
							if (argnum > 0) {
								if (!(Match = Regex.Match (argcopy [0], entry.Value.p0RegexStr)).Success) {
									continue;
								}
								argcopy [0] = Match.Value.Replace("'","");
								if (argnum > 1) {
									if (!(Match = Regex.Match (argcopy [1], entry.Value.p1RegexStr)).Success) {
										continue;
									}
									argcopy [1] = Match.Value.Replace("'","");
									if (argnum > 2) {
										if (!(Match = Regex.Match (argcopy [2], entry.Value.p2RegexStr)).Success) {
											continue;
										}
										argcopy [2] = Match.Value.Replace("'","");
										errStr = entry.Value.ePrintFunc (ex, msgtxt, argcopy);
										error = entry.Key;
										break;
									}
									errStr = entry.Value.ePrintFunc (ex, msgtxt, argcopy);
									error = entry.Key;
									break;
								}
								errStr = entry.Value.ePrintFunc (ex, msgtxt, argcopy);
								error = entry.Key;
								break;
							}
							errStr = entry.Value.ePrintFunc (ex, msgtxt, argcopy);
							error = entry.Key;
							break;
						}
					}

				}
				
				XAttribute ax = o as XAttribute;
				if (ax != null) {
					line = XmlRequestPort.GetInputLineByElement (ax.Parent);
					string msgtxt = resInfo.GetValue (e.Exception, null) as string;
					string[] args = argsInfo.GetValue (e.Exception, null) as string[];
					int argnum = args.Count();
					string[] fullargs = new string[argnum + 1];
					Array.Copy (args, fullargs, argnum);
					fullargs [argnum] = ax.Parent.Name.ToString ();
					Array.Reverse (fullargs);
					string[] fullorig = (string[])fullargs.Clone ();
					string msgorig = msgtxt;
					foreach (KeyValuePair<int, XsdErrorMessaging> entry in messaging) {
						Match Match;
						msgtxt = msgorig;
						Array.Copy (fullorig, fullargs, argnum + 1);
						if ((Match = Regex.Match (msgtxt, entry.Value.errRegexStr)).Success) {
							msgtxt = Match.Value;
							if (argnum > 0) {
								if (!(Match = Regex.Match (fullargs [0], entry.Value.p0RegexStr)).Success) {
									continue;
								}
								fullargs [0] = Match.Value.Replace("'","");
								if (argnum > 1) {
									if (!(Match = Regex.Match (fullargs [1], entry.Value.p1RegexStr)).Success) {
										continue;
									}
									fullargs [1] = Match.Value.Replace("'","");
									if (argnum > 2) {
										if (!(Match = Regex.Match (fullargs [2], entry.Value.p2RegexStr)).Success) {
											continue;
										}
										fullargs [2] = Match.Value.Replace("'","");
										errStr = entry.Value.ePrintFunc (ax.Parent, msgtxt, fullargs);
										error = entry.Key;
										break;
									}
									errStr = entry.Value.ePrintFunc (ax.Parent, msgtxt, fullargs);
									error = entry.Key;
									break;
								}
								errStr = entry.Value.ePrintFunc (ax.Parent, msgtxt, fullargs);
								error = entry.Key;
								break;
							}
							errStr = entry.Value.ePrintFunc (ax.Parent, msgtxt, fullargs);
							error = entry.Key;
							break;
						}
					}
				}


				if (e.Severity == XmlSeverityType.Error) {
					Errors.AddItem (new ReportItem (3001 + error, line, errStr));
					Errors.AddItem (String.Format("T{0} at line {1}: {2}",3001 + error, line, errStr));
				} else if (e.Severity == XmlSeverityType.Warning) {
					Errors.AddItem (new ReportItem (1300, line, "internal transformation model error"));
					Errors.AddItem (String.Format("T1300 at line {0}: internal transformation model error", line));
				}
				
				success = false;
				return;
				
			}, true
			);
		
			return success;
		}
	}
}
