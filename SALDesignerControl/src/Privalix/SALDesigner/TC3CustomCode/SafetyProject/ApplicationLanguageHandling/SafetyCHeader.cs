using System;
using System.Linq;
using System.Collections.Generic;

using System.IO;

using Microsoft.VisualStudio.Project;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling
{
    /// <summary>
    /// SafetyCHeader class mostly represents SafetyFileNode -> Header as data entity and provides
    /// some functionality like read and write file content. Writing file content is a special
    /// functionality, SafetyDesigner doesn't implement IDesignMergable interface for SafetyFileNode.
    /// Only DesignSurface editor implement it, which means there are no known simple way how to 
    /// reload file content and prevent the .Net from truggering File Modified dialog window, which 
    /// is unacceptable for current solution. That's why SafetyCHeader implements another approach. 
    /// If the C-file is not opened, current file informations will be reloaded from hard drive, otherwise 
    /// "test edditor" will be used to reload text document code line-by-line, there the edditing state 
    /// will prevent the triggering of the File Modified dialog window.
    /// </summary>
    public class SafetyCHeader : ISafetyC
    {
        /// <summary>
        /// Reference to the current SALDesigner's SafetyProjectNode
        /// </summary>
        protected SafetyProjectNode mSafetyProjectNode;
        /// <summary>
        /// Reference to the current C-file SafetyFileNode
        /// </summary>
        protected SafetyFileNode mSafetyFileNode;

        /// <summary>
        /// Reference to ad hoc caught text document (MS VisualStudio.NET - EnvDTE.TextDocument).
        /// </summary>
        protected TextDocument mOpenedFileContent;

        /// <summary>
        /// Retrieve software safety C file name.
        /// </summary>
        public string Name
        {
            get { return mSafetyFileNode.Caption; }
        }

        /// <summary>
        /// Return the C-file disk fath
        /// </summary>
        public string FilePath
        {
            get { return mSafetyFileNode.Url; }
        }

        /// <summary>
        /// Return the C-file node
        /// </summary>
        public SafetyFileNode SafetyFileNode
        {
            get { return mSafetyFileNode; }
        }

        /// <summary>
        /// Indicator for file state. If the file is opened (true), means 
        /// user is able to read/ write content.
        /// </summary>
        public bool IsOpen
        {
            get 
            {
                // A null GetService result throws NullReferenceException here, unlike
                // SafetyCSource.IsOpen, which checks for null.
                foreach (Document d in (mSafetyProjectNode.GetService(typeof(DTE)) as DTE).Documents)
                {
                    foreach (Window w in d.Windows)
                    {
                        // Windows are matched by the full path of their document, so only this
                        // file counts as open.
                        if (string.Equals(d.FullName, mSafetyFileNode.Url, StringComparison.OrdinalIgnoreCase))
                        {
                            // Reading IsOpen has a side effect: it caches the TextDocument that
                            // WriteFileContent in derived classes edits. It must be read right
                            // before mOpenedFileContent is used.
                            mOpenedFileContent = w.get_DocumentData() as TextDocument;
                            return true;
                        }
                    }
                }
                  
                return false; 
            }
        }

        protected List<string> mContent = new List<string>();
        /// <summary>
        /// Retrieve and setup the C-file content.
        /// </summary>
        public List<string> Content
        {
            get { return mContent; }
            set 
            {
                // A null assignment is ignored, so Content is never null.
                if (value != null)
                    mContent = value; 
            }
        }

        /// <summary>
        /// Constructor is taking arguments such as C-file node and current SafetyProjectNode,
        /// which later will be used for read/write operations.
        /// </summary>
        /// <param name="sfn">SafetyFileNode CFile</param>
        /// <param name="spn">SafetyProjectNode SafetyDesigner</param>
        public SafetyCHeader(SafetyFileNode sfn, SafetyProjectNode spn)
        {
            mSafetyProjectNode = spn;
            mSafetyFileNode = sfn;

            // Content is loaded once at construction; later disk changes are seen only after
            // another ReadFileContent call.
            ReadFileContent();
        }

        /// <summary>
        /// Read current file content.
        /// </summary>
        public void ReadFileContent()
        {
            // A missing file leaves the previous content untouched instead of clearing it.
            if (!File.Exists(mSafetyFileNode.Url))
                return;

            // Clearing happens before the read, so a read that fails partway leaves partial
            // content with no error raised.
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
                // File-change notifications are suppressed while writing so the project does not
                // react to its own write; the finally block always turns them back on.
                mSafetyFileNode.IgnoreItemFileChanges(true);

                // StreamWriter truncates the file and writes UTF-8 without BOM; WriteLine uses
                // Environment.NewLine, so each line ends with CRLF on Windows.
                using (StreamWriter sw = new StreamWriter(mSafetyFileNode.Url))
                {
                    foreach (String item in mContent)
                    {
                        sw.WriteLine(item);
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
