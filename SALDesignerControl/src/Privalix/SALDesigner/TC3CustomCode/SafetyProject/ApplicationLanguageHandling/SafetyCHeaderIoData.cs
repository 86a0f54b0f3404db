using System;
using System.Linq;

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
    /// TwinSAFE Group IoDefs header file. The main tasks for this class are reading 
    /// all necessary information from the file content and write file content back.
    /// </summary>
    public class SafetyCHeaderIoData : SafetyCHeader
    {
        Dictionary<string, List<string>> mAliasDeviceId_Struct = new Dictionary<string, List<string>>();

        /// <summary>
        /// Get all alias device ids and the structs corresponding to them. 
        /// </summary>
        public Dictionary<string, List<string>> AliasDeviceIdStructs
        {
            get { return mAliasDeviceId_Struct; }
        }

        public SafetyCHeaderIoData(SafetyFileNode sfn, SafetyProjectNode spn)
            : base(sfn, spn){}

        public override void WriteFileContent()
        {
            try
            {
                mSafetyFileNode.IgnoreItemFileChanges(true);
                //opened file write case
                if (IsOpen)
                {
                    // IsOpen must run first because it sets mOpenedFileContent. Editing through
                    // the editor keeps the IDE from showing a "file changed" prompt.
                    EditPoint newPoint = mOpenedFileContent.CreateEditPoint(mOpenedFileContent.StartPoint);

                    //removing all lines
                    newPoint.Delete(mOpenedFileContent.EndPoint);

                    //adding new content line-by-line
                    string fullContent = string.Empty;
                    foreach (string codeLine in mContent)
                        fullContent += codeLine + "\n";

                    newPoint.Insert(fullContent);

                    // Saving through the editor document keeps editor and disk in step, so the
                    // file is not written a second time with StreamWriter.
                    mOpenedFileContent.Parent.Save();
                }
                //otherwise just live write file content to disk
                else if (mSafetyProjectNode.CanEditFile(mSafetyFileNode.Url))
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
                //Just ignore the IO exception issue
            }
            
            finally
            {
                mSafetyFileNode.IgnoreItemFileChanges(false);
            }
        }

        /// <summary>
        /// Insert a new code line into current content.
        /// </summary>
        /// <param name="index">Insert code line at index position</param>
        /// <param name="codeLine">Inserted code line</param>
        public void InsertCodeLine(int index, string codeLine)
        {
            // The index must be in 0..Count, otherwise ArgumentOutOfRangeException is thrown.
            mContent.Insert(index, codeLine);
        }

        /// <summary>
        /// Insert a new code snippet into current content.
        /// </summary>
        /// <param name="index">Insert code snippet at index position</param>
        /// <param name="codeRange">Inserted code snippet</param>
        public void InserCodeRange(int index, List<string> codeRange)
        {
            mContent.InsertRange(index, codeRange);
        }

        /// <summary>
        /// Removes the line from current content.
        /// </summary>
        /// <param name="codeLine">Code line that has to be removed</param>
        public void RemoveCodeLine(string codeLine)
        {
            mContent.Remove(codeLine);
        }

        /// <summary>
        /// Removes the line from current content.
        /// </summary>
        /// <param name="index">Index of the code line that has to be removed</param>
        public void RemoveCodeLine(int index)
        {
            mContent.RemoveAt(index);
        }

        /// <summary>
        /// Removes the code snippet from current content.
        /// </summary>
        /// <param name="codeRange">Code snippet that has to be removed</param>
        public void RemoveCodeRange(List<string> codeRange)
        {
            // Each pass removes the first equal line anywhere in the content, not necessarily the
            // lines that sit next to each other.
            foreach (string codeLine in codeRange)
                mContent.Remove(codeLine);
        }

        /// <summary>
        /// Removes the code snippet from current content.
        /// </summary>
        /// <param name="indicators">List of line indexes which has to be removed</param>
        public void RemoveCodeRange(List<int> indicators)
        {
            // Each RemoveAt shifts the later lines down by one, so indexes must be given in
            // descending order. For example [2,5] removes the original lines 2 and 6.
            foreach (int index in indicators)
                mContent.RemoveAt(index);
        }

        /// <summary>
        /// Removes the code snippet from current content.
        /// </summary>
        /// <param name="startIndex">Code snippet starting index</param>
        /// <param name="endIndex">Code snippet closing index</param>
        public void RemoveCodeRange(int startIndex, int endIndex)
        {
            // endIndex is exclusive: (3,6) removes lines 3, 4 and 5 by repeatedly removing at
            // startIndex.
            int totalLines = endIndex - startIndex;
            for (int i = 0; i < totalLines; i++)
                mContent.RemoveAt(startIndex);
        }

        /// <summary>
        /// Replaces the old code line with new code line.
        /// </summary>
        /// <param name="newCodeLine">New code line</param>
        /// <param name="oldCodeLine">The code line that has to be updated</param>
        public void ReplaceCodeLine(string newCodeLine, string oldCodeLine)
        {
            // If oldCodeLine is missing, IndexOf returns -1 and RemoveAt throws. Only the first
            // match is replaced.
            int removalIndex = mContent.IndexOf(oldCodeLine);
            mContent.RemoveAt(removalIndex);
            mContent.Insert(removalIndex, newCodeLine);
        }

        /// <summary>
        /// Replaces the provided snippet of type and name with another type and name.
        /// </summary>
        /// <param name="newCodeName">New name</param>
        /// <param name="oldCodeName">Name that has to be updated</param>
        public void ReplaceCodeName(string newCodeName, string oldCodeName)
        {
            // The matching lines are copied to a list first because ReplaceCodeLine changes
            // mContent during the loop. Matching is a plain substring test, so it also hits longer
            // names that contain oldCodeName.
            var codeLines = mContent.Where(s => s.Contains(oldCodeName)).ToList();
            string updateCode = null;
            foreach (string cLine in codeLines)
            {
                updateCode = cLine.Replace(oldCodeName, newCodeName);
                ReplaceCodeLine(updateCode, cLine);
            }
        }

        /// <summary>
        /// Replaces the old code snippet with new code snippet.
        /// </summary>
        /// <param name="newCodeRange">New code snippet</param>
        /// <param name="oldCodeRange">The code snippet that has to be updated</param>
        public void ReplaceCodeRange(List<string> newCodeRange, List<string> oldCodeRange)
        {
            // The range is located only by its first line, and the next Count lines are removed
            // without checking that they match oldCodeRange.
            int indexer = mContent.IndexOf(oldCodeRange.First());
            mContent.RemoveRange(indexer, oldCodeRange.Count);
            mContent.InsertRange(indexer, newCodeRange);
        }

        /// <summary>
        /// In case of non stable code writing behaviour we need this helper method to find the deepening 
        /// for the code block, otherwise there is no way how to define <code></code> ending index. By 
        /// providing the code block opening index, helper method is going to find the real code block 
        /// deepening and provide the closing block index. 
        /// </summary>
        /// <param name="openedBracketIndex"></param>
        /// <returns></returns>
        public int GetClosedBracketIndex(int openedBracketIndex)
        {
            // A return of 0 means either that the opening line has no "{" or that no matching "}"
            // was found.
            int closedBracketIndex = 0;

            //we need to start checking the deep only if the code block opening contains ending line
            if (mContent.ElementAt(openedBracketIndex).Contains("{"))
            {
                //get elements from the openning block index 
                List<string> elements = mContent.GetRange(openedBracketIndex, mContent.Count - openedBracketIndex);
                int openedBracketCounter = 0;
                int closedBracketCounter = 0;
                int tempBracketIndex = 0;
                foreach (string codeLine in elements)
                {
                    //closed brackets always lose by hitting closed bracket
                    if (codeLine.Contains("{"))
                        openedBracketCounter++;

                    //opened brackters always win, because only them increase deep
                    if (codeLine.Contains("}"))
                    {
                        closedBracketCounter++; 
                        //if at some index, opened brackets count has eaten closed brackets
                        if (openedBracketCounter == closedBracketCounter) 
                        {
                            //it means it's the end of the block
                            closedBracketIndex = tempBracketIndex + openedBracketIndex;
                            break;
                        }
                    }

                    // The offset counts lines from openedBracketIndex, so index 10 with the
                    // closing line four lines later returns 14.
                    tempBracketIndex++;
                }
            }

            return closedBracketIndex;
        }
    }
}
