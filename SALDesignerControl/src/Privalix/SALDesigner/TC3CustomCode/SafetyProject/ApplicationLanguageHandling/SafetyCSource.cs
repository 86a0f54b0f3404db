using System;

using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;

using EnvDTE;

using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling
{
    /// <summary>
    /// Provide methods and helpers for the Safety Project C-file which represents 
    /// TwinSAFE Group Source file. The main tasks for this class are reading 
    /// all necessary information from the file content and write file content back.
    /// </summary>
    public class SafetyCSource : ISafetyC
    {
        private SafetyProjectNode mSafetyProjectNode;
        private SafetyFileNode mSafetyFileNode;

        private TextDocument mOpenedFileContent;

        /// <summary>
        /// Retrieve software safety C file name.
        /// </summary>
        public string Name
        {
            get { return mSafetyFileNode.Caption; }
        }

        /// <summary>
        /// Indicator for file state. If the file is opened (true), means 
        /// user is able to read/ write content.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                DTE dte = mSafetyProjectNode.GetService(typeof(DTE)) as DTE;
                // A missing DTE service is treated as "not open", so the write falls back to disk.
                if (dte != null)
                {
                    foreach (Document d in dte.Documents)
                    {
                        foreach (Window w in d.Windows)
                        {
                            if (w.Caption == Path.GetFileName(mSafetyFileNode.Url))
                            {
                                // A Window is cast straight to TextDocument here, unlike the
                                // header version, which uses get_DocumentData.
                                mOpenedFileContent = w as TextDocument;
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Content here has no setter, so callers change the list in place.
        /// </summary>
        private List<string> mContent = new List<string>();
        /// <summary>
        /// Retrieve and setup the C-file content.
        /// </summary>
        public List<string> Content
        {
            get { return mContent; }
        }

        /// <summary>
        /// Constructor is taking arguments such as C-file node and current SafetyProjectNode,
        /// which later will be used for read/write operations.
        /// </summary>
        /// <param name="sfn">SafetyFileNode CFile</param>
        /// <param name="spn">SafetyProjectNode SafetyDesigner</param>
        public SafetyCSource(SafetyFileNode sfn, SafetyProjectNode spn)
        {
            mSafetyProjectNode = spn;
            mSafetyFileNode = sfn;

            ReadFileContent();
        }

        /// <summary>
        /// Read current file content.
        /// </summary>
        public void ReadFileContent()
        {
            // As in the header class, a missing file leaves the old content and a failed read may
            // leave partial lines.
            if (!File.Exists(mSafetyFileNode.Url))
                return;

            mContent.Clear();
            try
            {
                using (StreamReader sr = new StreamReader(mSafetyFileNode.Url))
                {
                    String line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        mContent.Add(line);
                    }
                }
            }
            catch (Exception)
            {
                //ignored
            }
        }

        /// <summary>
        /// Write current file content.
        /// </summary>
        public virtual void WriteFileContent()
        {
            try
            {
                mSafetyFileNode.IgnoreItemFileChanges(true);

                // This class always writes to disk, even when the file is open in the editor. If
                // CanEditFile returns false, the write is skipped silently.
                if (mSafetyProjectNode.CanEditFile(mSafetyFileNode.Url))
                {
                    using (StreamWriter sw = new StreamWriter(mSafetyFileNode.Url))
                    {
                        foreach (String item in mContent)
                        {
                            sw.WriteLine(item);
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ignored
            }
            finally
            {
                mSafetyFileNode.IgnoreItemFileChanges(false);
            }
        }
    }
}
