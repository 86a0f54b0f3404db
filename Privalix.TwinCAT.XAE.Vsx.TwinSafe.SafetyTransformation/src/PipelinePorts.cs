namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Xml;
#if NET35
	using System.Xml.Linq;
#else
	using System.Xml.Linq;
#endif
	using System.Linq;

	public enum ReportItemLevel {
		Info,
		Warning,
		Error
	}

	public enum TransformationSuccess {
		Errors,
		Warnings,
		OK
	}

	public class DataLogPort: ReportPortBase
	{
		public DataLogPort (PipelineModuleBase module): base(module) {
		}
			
		public override void AddItem(ReportItem item) {
			item.mLevel = ReportItemLevel.Info;
			base.AddItem (item);
		}
	}
	
	public class ErrorMessagePort: ReportPortBase
	{
		public ErrorMessagePort (PipelineModuleBase module): base(module) {
		}
			
		public override void AddItem(ReportItem item) {
			item.mLevel = ReportItemLevel.Error;
			base.AddItem (item);
		}
	}

	public class GenericConfigPort: ConfigPortBase
	{
		public GenericConfigPort (PipelineModuleBase module): base(module) {
		}
	}

	public class NotifyPort: DataProvidePortBase<IPipelineSync>
	{
		public NotifyPort (PipelineModuleBase module): base(module) {
		}

		public override bool OutputUpdate(int portnum = 0)
		{
			// this port simply notify the next receiver to fetch real data
			mRequester.NotifyData ();
			return true;
		}
	}

	public interface IPipelineTextDataIn: IPipelineTextData
	{
		Dictionary<int, List<string>> GetTextData();
	}

	public interface IPipelineTextDataOut: IPipelineTextData
	{
		void StoreTextData(Dictionary<int, List<string>> text);
		Dictionary<int, List<string>> FetchTextData();
	}

	public class TextProvidePort: DataProvidePortBase<IPipelineTextData>, IPipelineTextDataOut
	{
		protected Dictionary<int, List<string>> mText;

		public TextProvidePort (PipelineModuleBase module): base(module) {
		}

		public void StoreTextData(Dictionary<int, List<string>> text) {
			mText = text;
		}
		
		public Dictionary<int, List<string>> FetchTextData() {
			return mText;
		}
		
		public override bool OutputUpdate(int portnum = 0)
		{
			mRequester.NotifyData ();
			if (PipelineModuleBase.DataPortLogging) {
				string datalog_filename = PipelineModuleBase.RelPath + mModule.GetName() + "." + portnum.ToString() + ".log";
				try {
					StreamWriter output = new StreamWriter (new FileStream (datalog_filename, FileMode.Create));
					foreach (var cp in mText) {
						foreach (string value in cp.Value)
							output.WriteLine (value);
					}
					output.Close ();
				} catch {
					mModule.Errors.AddItem (string.Format ("Port {0} failed to write text output data to log file {1}!", portnum, datalog_filename));
				}
			}
			return true;
		}
	}

	public abstract class TextRequestPort: DataRequestPortBase<IPipelineTextData>, IPipelineTextDataIn
	{
		protected Dictionary<int, List<string>> mText;
		
		public TextRequestPort (PipelineModuleBase m): base(m) {
		}

		public Dictionary<int, List<string>> GetTextData() {
			return mText;
		}
	}

	public class TextRequestForwardPort: TextRequestPort
	{		
		public TextRequestForwardPort (PipelineModuleBase module): base(module) {
		}

		public override bool InputUpdate(int portnum = 0) {
			mText = (mProvider as IPipelineTextDataOut).FetchTextData();
			return true;
		}

	}
	
	public class TextRequestCopyPort: TextRequestPort {		
		public TextRequestCopyPort (PipelineModuleBase module): base(module) {
		}

		public override bool InputUpdate(int portnum = 0) {
			mText = new Dictionary<int, List<string>>();
			foreach (var cp in (mProvider as IPipelineTextDataOut).FetchTextData()) {
				mText [cp.Key] = new List<string>();
				foreach (string value in cp.Value)
					mText [cp.Key].Add (value);
			}
			return true;
		}
	}

	public interface IPipelineXmlDataOut: IPipelineXmlData
	{
		void StoreXmlData(XDocument xml);
		XDocument FetchXmlData();
	}
	
	public class XmlProvidePort: DataProvidePortBase<IPipelineXmlData>, IPipelineXmlDataOut
	{
		protected XDocument mXml;
		
		public static string XmlDgmlStrGen(XDocument xdoc, bool comments, string select = "") {
			// we do not want to modify the original copy... 
		
			XDocument cdoc = new XDocument(xdoc);
			
			XNamespace dgml = XNamespace.Get("http://schemas.microsoft.com/vs/2009/dgml");
			XElement nodes = new XElement(dgml + "Nodes");
			XElement links = new XElement(dgml + "Links");
			XElement proper = new XElement(dgml + "Properties");
			
			XDocument dirgraph = new XDocument(
				new XDeclaration("1.0", "utf-8", null),
				new XElement(dgml+"DirectedGraph", 
				             new XAttribute("GraphDirection", "TopToBottom"),
				             new XAttribute("Layout", "Sugiyama"),
				             nodes, links, proper));

			int curid = 0;
			
			// add a unique integer identifier into each element node
			foreach (var element in cdoc.Descendants()) {
				try {
					element.Add (new XAttribute("Id",curid.ToString()));
				} catch {}
				++curid;
			}

			// add a dummy node directly after each comment only
			// the comments are today the trick of integrating position information
			// into an XSD validated XML, so in order to make useful graph image,
			// this trick needs to be reversed...
			foreach (XNode bc in cdoc.DescendantNodes()) {
				if (bc.NodeType == XmlNodeType.Comment && bc.ElementsBeforeSelf().Count() == 0 && bc.ElementsAfterSelf().Count() == 0) {
					bc.AddAfterSelf(new XElement("Dummy", new XAttribute("Id", "-1")));
				}
			}
			
			// if no type for root node is given, insert the root node
			// element NAME as the type-selector
			if (select.Equals ("")) {
				select = cdoc.Root.Name.ToString();
			}
			
			// just do the selected graph from here
			var works = cdoc.Descendants(select);
			int line = 0;
			foreach (XElement e in works.Concat(works.Descendants())) {
				// each selected element will be a single node
				// the attributes will be copied to the node...
				// sometimes we want Line and Value as well
				XElement node = null;
				line = XmlRequestPort.GetInputLineByElement(e);
				string bgcolour = "#FFFFFF";
				node = new XElement(dgml + "Node",
				                    new XAttribute("Label", e.Name.ToString()),
				                    e.Attributes(),
				                    new XAttribute("Line", line.ToString())
				                   );
				
				// if the selected element has a direct string value, we copy it too
				if (e.HasElements == false) {
					node.Add (new XAttribute("Value", e.Value));
				} else {
					// give slightly darker colour for nodes which have more nodes below them
					bgcolour = "#EEEEEE";
				}
				
				// we need to add a link from the node representing the current element
				// to the its parent node, which will have the id of its parent element
				XNode prev = e;
				List<XNode> walker = new List<XNode>();
				walker.Add (prev);
				if (e.Name.ToString() != select) {
					walker.InsertRange(0,
					                   e.NodesBeforeSelf()
					                   .Reverse().TakeWhile
					                   (it => it.NodeType == XmlNodeType.Comment)
					                   .Reverse()
					                  );
					// if this element is the last sibling to have a direct comment as predecessor,
					// we also add that comment to the output list - but NOT at the beginning
					// of the output list, as this is the expected position for the node				
					if (e.ElementsAfterSelf().Count() == 0) {
						walker.AddRange(
							e.NodesAfterSelf()
							.TakeWhile (it => it.NodeType == XmlNodeType.Comment)
						);
					}
				}
				
				// for each element including its comments (which we make look like
				// elements) - we do the same action: the comment will become a
				// node with a grey font colour and some funny attributes, so the
				// report can still identify these comment nodes
				// which ARE actually holding the INTERESTING line numbers
				foreach (XNode walk in walker) {
					if (walk.NodeType == XmlNodeType.Element) {
						if (e.Name.ToString () != "Dummy") {
							if (e.Name.ToString() != select) {
								links.Add(new XElement(dgml + "Link",
								    new XAttribute("Source",e.Parent.Attribute("Id").Value),
								    new XAttribute("Target",e.Attribute("Id").Value)
								));
							} else {
								bgcolour = "#BBBBBB";
							}
							node.Add (new XAttribute("Background", bgcolour));
							nodes.Add (node);
						}
					} else {
						XComment comm = walk as XComment;
						nodes.Add(new XElement(dgml + "Node",
						   new XAttribute("Label", "L" + comm.Value),
						   new XAttribute("Id", curid.ToString()),
						   new XAttribute("FontSize", "9"),
						   new XAttribute("Foreground", "#BBBBBB"),
						   new XAttribute("StrokeDashArray", "1,3"),
						   new XAttribute("StrokeThickness", "0.8"),
						   new XAttribute("NodeRadius", "90")
						));
						links.Add(new XElement(dgml + "Link",
						   new XAttribute("Source", e.Parent.Attribute("Id").Value),
						   new XAttribute("Target", curid.ToString()),
						   new XAttribute("StrokeThickness", "0.8"),
						   new XAttribute("StrokeDashArray", "1,2")
						));
						++curid;
					}
				}
			}
			
			// cleanup: remove all "Dummy" elements
			cdoc.Descendants ("Dummy").Remove();

			return dirgraph.ToString();
		}


		public XmlProvidePort (PipelineModuleBase module): base(module) {
		}
		
		public void StoreXmlData(XDocument xml) {
			mXml = xml;
		}
		
		public XDocument FetchXmlData() {
			return mXml;
		}

		public override bool OutputUpdate(int portnum = 0) {
			if (PipelineModuleBase.DataPortLogging) {
				string datalog_filename = PipelineModuleBase.RelPath + mModule.GetName() + "." + portnum.ToString();
				try {
					StreamWriter output = new StreamWriter (new FileStream (datalog_filename + ".log", FileMode.Create));
					output.WriteLine (mXml.ToString ());
					output.Close ();
				} catch {
					mModule.Errors.AddItem (string.Format ("Port {0} failed to write XML output data to log file {1}!", portnum, datalog_filename));
				}
			}
			mRequester.NotifyData ();
			return true;
		}	
	}

	public interface IPipelineXmlDataIn: IPipelineXmlData
	{
		XDocument GetXmlData();
	}
	
	public abstract class XmlRequestPort: DataRequestPortBase<IPipelineXmlData>, IPipelineXmlDataIn
	{
		protected XDocument mXml;

		public XmlRequestPort (PipelineModuleBase m): base(m) {
		}
		
		public XDocument GetXmlData() {
			return mXml;
		}

		public static int GetInputLineByElement(XElement el, int mode = 0) {
			return GetInputLineByElementFast(el);
		}
		
		public static int GetInputLineByElementSlow(XElement el) {
			// an evil but very effective way to map nodes 
			// to their corresponding input line 
			// it is SLOOOOW though :-(
			// use it for pattern search only in cases where the "fast" version
			// gives unexpected results
			
			if (el == el.Document.Root)
				return 1;
			int line = 1;
			while (el != null) {
				foreach (XNode node in el.Document.DescendantNodes()) {
					if (node.NodeType == XmlNodeType.Element) {
						if ((node as XElement) == el) {
							return line;
						}
					}
					else if (node.NodeType == XmlNodeType.Comment) {
						int.TryParse((node as XComment).Value,out line);
					}
				}
			}
			
			return 0;
		}
		
		public static int GetInputLineByElementFast(XElement el) {
			// give back the next comment above the element node
			// which will be normally its own line number
			// even if the namespaces are defined in between before
			// the first element...
			// and take a lot less time than walking the "document order" every time...
			if (el == el.Document.Root) {
				return 1;
			}
			XNode node = el;
			do {
				node = GetPrevious(node);
			} while (node != null && node.NodeType != XmlNodeType.Comment);
			
			if (node != null && node.NodeType == XmlNodeType.Comment) {
				int line = 1;
				int.TryParse((node as XComment).Value, out line);
				return line;
			}
			return 1;
		}

		static XNode GetLastDescendant(XNode curr) {
			XNode result = curr;
			if (curr != null && curr.NodeType == XmlNodeType.Element) {
				var child = (curr as XElement).LastNode;
				if (child != null) {
					result = GetLastDescendant(child);
				}
			}
			return result;
		}

		static XNode GetPrevious(XNode curr) {
			XNode result = null;
			if (curr == null) {
				return result;
			}
			if (curr.PreviousNode != null) {
				result = curr.PreviousNode;
				var last = GetLastDescendant(result);
				if (last != null) {
					result = last;
				}
			} else if (curr.Parent != null) {
				result = GetPrevious(curr.Parent);
			}
			
			return result;
		}
		
		// this function does the same as the first one, but not recursively - and
		// DescendantNodes seems to be "faster" here the second and subsequent
		// time it is called.
		public static int GetInputLineByElement4 (XElement el) {
			XNode[] walker = el.Document.DescendantNodes().ToArray();
			XNode curr = walker.Length == 0 ? null : walker[0];
			int line = 1, i = 0;
			while (i < walker.Length) {
				if (curr.NodeType == XmlNodeType.Element && 
				    (XElement)curr == el) 
				{
					break;
				}
				curr = walker[++i];
			}
			for (;i>=0;curr=walker[i--]) {
				if (curr.NodeType == XmlNodeType.Comment) {
					break;
				}
			}
			if (curr != null && curr.NodeType == XmlNodeType.Comment) {
				int.TryParse((curr as XComment).Value, out line);
			}
			return line;
			
		}
	}
	
	public class XmlRequestForwardPort: XmlRequestPort
	{		
		public XmlRequestForwardPort (PipelineModuleBase module): base(module) {
		}

		public override bool InputUpdate(int portnum = 0) {
			mXml = (mProvider as IPipelineXmlDataOut).FetchXmlData ();
			return true;
		}
	}
	
	public class XmlRequestCopyPort: XmlRequestPort
	{		
		public XmlRequestCopyPort (PipelineModuleBase module): base(module) {
		}

		public override bool InputUpdate(int portnum = 0) {
			mXml = new XDocument((mProvider as IPipelineXmlDataOut).FetchXmlData ());
			return true;
		}
	}

	public class WarnMessagePort: ReportPortBase
	{
		public WarnMessagePort (PipelineModuleBase module): base(module) {
		}
			
		public override void AddItem(ReportItem item) {
			item.mLevel = ReportItemLevel.Warning;
			base.AddItem (item);
		}
	}

	public class WaitPort: DataRequestPortBase<IPipelineSync>
	{
		public WaitPort (PipelineModuleBase m) : base (m) {
		}

		public override bool InputUpdate(int portnum = 0) {
			return true;
		}
	}
}
