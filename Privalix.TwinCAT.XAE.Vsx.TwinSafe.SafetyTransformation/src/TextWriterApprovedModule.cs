using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Pipeline module operating on TextData sinking the processed input data into a file once approved.
	/// </summary>
	public class TextWriterApprovedModule : TextWriterModule
	{
		public WaitPort ApprovalInH;
		public WaitPort ApprovalInCpp;

		public override bool IsConnected()
		{
			// Non-short-circuit & so all three ports are queried even when one already fails.
			return RPort.IsConnected() & ApprovalInH.IsConnected() & ApprovalInCpp.IsConnected();
		}

		public override bool IsReady()
		{
			// The file is written only once the data and both approval ports are ready.
			return RPort.IsReady() & ApprovalInH.IsReady() & ApprovalInCpp.IsReady();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Arbitrary name string to identify the module, may be empty.</param>
		/// <param name="list">Optional list space for arbitrary module constructor parameters.</param>
		public TextWriterApprovedModule(string name, params object[] list)
			: base(name, list)
		{
			ApprovalInH = new WaitPort(this);
			ApprovalInCpp = new WaitPort(this);
		}
	}

	/// <summary>
	/// Pipeline module operating on TextData sinking the processed input data into a file.
	/// </summary>
	public class TextWriterModule : SinkModuleBase<IPipelineTextData>
	{

		public TextRequestForwardPort TextIn;
		FileStream mFile;
		StreamWriter mWriter;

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
			return this.DoInit();
		}

		/// <summary>
		/// Implementation of the module's cleanup code.
		/// Clears up module attributes.
		/// </summary>
		public override void DoCleanup()
		{
			try
			{
				// DoCleanup may run when DoProcess never ran, leaving these fields null; the catch
				// then only traces.
				mWriter.Close();
				mFile.Close();
			}
			catch
			{
				Trace.WriteLine("TextWriterModule " + mName +" failed to close file " + PipelineModuleBase.RelPath + (String)Config.GetAttrib("OutputFile") + "!");
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Arbitrary name string to identify the module, may be empty.</param>
		/// <param name="list">Optional list space for arbitrary module constructor parameters.</param>
		public TextWriterModule(string name, params object[] list)
			: base(name, list)
		{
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
			// Write data to file

			String filename = (String)Config.GetAttrib("OutputFile");
			// resolve relative output paths against the pipeline's base path
			if (!Path.IsPathRooted(filename))
			{
				filename = PipelineModuleBase.RelPath + filename;
			}

			try
			{
				Dictionary<int, List<string>> lines = TextIn.GetTextData();
				// FileMode.Create overwrites an existing file.
				using (mFile = new FileStream(filename, FileMode.Create))
				{
					mWriter = new StreamWriter(mFile);

					if (StdPortLogging)
					{
						Log.AddItem(filename);
					}

					foreach (KeyValuePair<int, List<string>> item in lines)
					{
						foreach (string l in item.Value)
						{
							mWriter.WriteLine(l);
						}
					}

					mWriter.Close();
					mFile.Close();
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(string.Format("{0} Exception caught.", e));
				return false;
			}

			return true;
		}
	}
}
