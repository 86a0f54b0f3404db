/*
 * Builds the printable definition pages for a user function block while the object is being
 * constructed. InitializePort pairs each non-local variable with the earliest input or output port
 * it connects to and collects the parameter ports flagged for use in the user block. It then calls
 * InitializePage, which splits those lists across pages using a 40-row budget per page, where each
 * parameter costs two rows. InitializePage gives each page index windows into the lists, draws the
 * page and its CRC, and appends the result to UserFbDefinitionPages. The list is therefore
 * complete as soon as the constructor returns.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;

    using PdfSharp;
    using PdfSharp.Drawing;
    using PdfSharp.Pdf;

    public class UserFbDefinitionHelper
    {
        private SafetyProjectDocument mSafetyProjectDocument;

        private SafetyApplication mSafetyUfb;

        private string mUfbName = string.Empty;

        /// <summary>
        /// Stays null with the three-argument constructor; the CRC is drawn without library data
        /// only when both this and mLibraryUserFbData are null.
        /// </summary>
        private UserFbLibrary mUserLibrary = null;

        private LibraryUserFbData mLibraryUserFbData = null;

        /// <summary>
        /// Every function block of every network in the user block; the parameter ports are
        /// gathered from these.
        /// </summary>
        private List<FunctionBlockBase> mFbBases;

        /// <summary>
        /// Interface inputs as (variable, first input port it feeds), sorted by execution order and
        /// then port number; each page's MinI/MaxI window is measured against this list's count.
        /// </summary>
        private List<Tuple<Variable, InPort>> mInps;

        private List<Tuple<Variable, OutPort>> mOutps;

        /// <summary>
        /// Parameter ports marked UseInUserFb, each keyed by its UserFbPortName.
        /// </summary>
        private List<Tuple<string, ParameterPort>> mParamps;

        private List<UserFbDefinitionPage> mUserFbDefinitionPages;

        /// <summary>
        /// Builds all pages before returning, with the CRC drawn without library data.
        /// </summary>
        public UserFbDefinitionHelper(SafetyProjectDocument safetyProjectDocument, SafetyApplication safetyUfb, string ufbName)
        {
            this.mSafetyProjectDocument = safetyProjectDocument;
            this.mSafetyUfb = safetyUfb;
            this.mUfbName = ufbName;
            this.mUserFbDefinitionPages = new List<UserFbDefinitionPage>();

            this.InitializePort();
        }

        /// <summary>
        /// Same as the other constructor, but the library and its user FB data are passed on to
        /// DrawCRC.
        /// </summary>
        public UserFbDefinitionHelper(SafetyProjectDocument safetyProjectDocument, SafetyApplication safetyUfb, string ufbName, UserFbLibrary userLibrary, LibraryUserFbData libraryUserFbData)
        {
            this.mSafetyProjectDocument = safetyProjectDocument;
            this.mSafetyUfb = safetyUfb;
            this.mUfbName = ufbName;
            this.mUserLibrary = userLibrary;
            this.mLibraryUserFbData = libraryUserFbData;
            this.mUserFbDefinitionPages = new List<UserFbDefinitionPage>();

            this.InitializePort();
        }

        /// <summary>
        /// Replacing the list does not rebuild anything; the pages are only generated by the
        /// constructors.
        /// </summary>
        public List<UserFbDefinitionPage> UserFbDefinitionPages
        {
            get
            {
              return this.mUserFbDefinitionPages;
            }

            set
            {
                this.mUserFbDefinitionPages = value;
            }
        }

        private void InitializePort()
        {
            this.mFbBases = this.mSafetyUfb.Networks.SelectMany(x => x.FunctionBlockBases).ToList();

            this.mInps = new List<Tuple<Variable, InPort>>();
            this.mOutps = new List<Tuple<Variable, OutPort>>();

            this.mParamps = new List<Tuple<string, ParameterPort>>();

            var variables = this.mSafetyUfb.Variables;

            foreach (var v in variables.Where(i => !i.IsLocal))
            {
                // A variable is an input only if ports read it (target usages) and nothing writes
                // it (no source usages).
                if (v.TargetUsages != null && v.TargetUsages.Usages.Any())
                {
                    if (v.SourceUsages == null || v.SourceUsages.Usages.Count == 0)
                    {
                        // Picks the usage whose block runs first, then the lowest port number;
                        // FirstOrDefault gives null when no FbPortUsage exists. If the earliest
                        // port is not an InPort, the variable is skipped even if a later usage is
                        // one.
                        var fbu = v.TargetUsages.Usages.Where(i => i is FbPortUsage).Cast<FbPortUsage>().ToList().OrderBy(i => i.FunctionBlockPort.FbBase.OrderOfExecution).ThenBy(i => i.FunctionBlockPort.PortNum).FirstOrDefault();
                        if (fbu != null && fbu.FunctionBlockPort is InPort)
                        {
                            this.mInps.Add(new Tuple<Variable, InPort>(fbu.Variable, (InPort)fbu.FunctionBlockPort));
                        }
                    }
                }

                // Checked independently of the input branch: any variable with source usages can
                // only become an output, because the input branch requires none.
                if (v.SourceUsages != null && v.SourceUsages.Usages.Any())
                {
                    var fbu = v.SourceUsages.Usages.Where(i => i is FbPortUsage).Cast<FbPortUsage>().ToList().OrderBy(i => i.FunctionBlockPort.FbBase.OrderOfExecution).ThenBy(i => i.FunctionBlockPort.PortNum).FirstOrDefault();
                    if (fbu != null && fbu.FunctionBlockPort is OutPort)
                    {
                        this.mOutps.Add(new Tuple<Variable, OutPort>(fbu.Variable, (OutPort)fbu.FunctionBlockPort));
                    }
                }
            }

            // Re-sorts by the owning block's OrderOfExecution and PortNum, so rows follow
            // execution order rather than the order of the variable collection.
            this.mInps = this.mInps.OrderBy(i => i.Item2.FunctionBlockBase.OrderOfExecution).ThenBy(i => i.Item2.PortNum).ToList();
            this.mOutps = this.mOutps.OrderBy(i => i.Item2.FunctionBlockBase.OrderOfExecution).ThenBy(i => i.Item2.PortNum).ToList();

            var parameterPorts = this.mFbBases.SelectMany(i => i.ParameterPorts).Where(j => j.UseInUserFb).ToList();
            foreach (var pp in parameterPorts)
            {
                this.mParamps.Add(new Tuple<string, ParameterPort>(pp.UserFbPortName, pp));
            }

            // Pages are built from the lists as they stand here.
            this.InitializePage();
        }

        private void InitializePage()
        {
            var maxPortNum = 0;

            if (this.mInps.Count > this.mOutps.Count)
            {
                maxPortNum = this.mInps.Count;
            }
            else
            {
                maxPortNum = this.mOutps.Count;
            }

            // Row budget is the longer of the input and output columns plus two rows per
            // parameter; for example, 30 inputs, 10 outputs and 8 parameters give 30 + 16 = 46.
            maxPortNum = maxPortNum + (this.mParamps.Count * 2);

            var pageCount = maxPortNum / 40;

            if (maxPortNum == 0)
            {
                pageCount = 0;
            }
            else
            {
                // pageCount ends up as the index of the last page: 46 gives 1 (two pages), 40
                // gives 0 (one page), 80 gives 1, and 81 gives 2.
                pageCount = maxPortNum % 40 == 0 ? pageCount - 1 : pageCount;
            }

            // index of u k input port
            var minI = 0;
            var maxI = this.mInps.Count;

            // index of u k output port
            var minO = 0;
            var maxO = this.mOutps.Count;

            // index of u k parameter port
            var minP = 0;
            var maxP = this.mParamps.Count;

            // Everything fits on one page, so each window spans its whole list.
            if (pageCount == 0)
            {
                ITable table = new TablePage((tableNum) => UserFbDefinitionPage.FactoryMethod(this.mSafetyProjectDocument, PageOrientation.Portrait, this.mSafetyUfb, this.mUfbName, this.mInps, this.mOutps, this.mParamps, tableNum));

                UserFbDefinitionPage t = table.NewPdfPage as UserFbDefinitionPage;
                t.MinI = minI;
                t.MinO = minO;
                t.MinP = minP;

                t.MaxI = maxI;
                t.MaxO = maxO;
                t.MaxP = maxP;
                t.PortNum = maxPortNum;

                // Rects index by page role: 0 for a single page, 1 for the first page, 2 for a
                // middle page and 3 for the last page.
                t.Rect = FunctionBlockBasePage.Rects[0];

                // Picks the DrawCRC overload according to which constructor was used.
                if (this.mUserLibrary == null && this.mLibraryUserFbData == null)
                {
                    t.DrawCRC();
                }
                else
                {
                    t.DrawCRC(this.mUserLibrary, this.mLibraryUserFbData);
                }

                t.Draw();

                // A table can yield several PDF pages, so all of them are collected, not just t.
                this.mUserFbDefinitionPages.AddRange(table.NewPdfPages.Cast<UserFbDefinitionPage>().ToList());

                // The graphics context is released only after Draw and after the pages have been
                // collected.
                t.Gfx.Dispose();
            }
            else
            {
                // Inclusive bound, because pageCount is the last index, not the number of pages.
                for (int pageIndex = 0; pageIndex <= pageCount; pageIndex++)
                {
                    ITable table = new TablePage((tableNum) => UserFbDefinitionPage.FactoryMethod(this.mSafetyProjectDocument, PageOrientation.Portrait, this.mSafetyUfb, this.mUfbName, this.mInps, this.mOutps, this.mParamps, tableNum));
                    UserFbDefinitionPage t = table.NewPdfPage as UserFbDefinitionPage;

                    // First page: the CRC is drawn only here, never on later pages.
                    if (pageCount >= 1 && pageIndex == 0)
                    {
                        t.MinI = minI;
                        t.MinO = minO;
                        t.MinP = minP;

                        // MaxI is the maximum index for loop
                        t.MaxI = (40 - maxI) > 0 ? maxI : 40 - minI;
                        t.MaxO = (40 - maxO) > 0 ? maxO : 40 - minO;

                        // Parameters get half of the rows left over, since each takes two. With 30
                        // inputs and 10 outputs the span is 30, so the margin is (40 - 30) / 2 =
                        // 5. Only an empty span gives 20, which sends control to the else branch,
                        // where the count is capped at 20 parameters.
                        var _maxPortNum = Math.Max(t.MaxI - t.MinI, t.MaxO - t.MinO);

                        var margin = (40 - _maxPortNum) / 2;
                        if (margin < 20)
                        {
                            t.MaxP = margin;
                        }
                        else
                        {
                            // MaxP is the maximum index for loop
                            t.MaxP = (20 + minP - maxP) > 0 ? maxP : 20 + minP;
                        }

                        // if required ports are 40, do not print parameter input port and output port
                        if ((t.MaxI == 40 - minI) || (t.MaxO == 40 - minO))
                        {
                            t.MinP = 0;
                            t.MaxP = 0;
                        }

                        // The row count of a full page is capped at 40.
                        var _portNum = Math.Max(t.MaxI, t.MaxO) + t.MaxP * 2;
                        t.PortNum = _portNum > 40 ? 40 : _portNum;

                        t.Rect = FunctionBlockBasePage.Rects[1];

                        if (this.mUserLibrary == null && this.mLibraryUserFbData == null)
                        {
                            t.DrawCRC();
                        }
                        else
                        {
                            t.DrawCRC(this.mUserLibrary, this.mLibraryUserFbData);
                        }
                    }
                    else if (pageCount >= 1 && pageIndex > 0)
                    {
                        // The last page takes whatever remains in each list. A list already used
                        // up has its max reset to 0, so it contributes nothing.
                        if (pageIndex == pageCount)
                        {
                            t.MinI = minI;
                            t.MinO = minO;
                            t.MinP = minP;

                            t.MaxI = maxI == 0 ? maxI : this.mInps.Count;
                            t.MaxO = maxO == 0 ? maxO : this.mOutps.Count;
                            t.MaxP = maxP == 0 ? maxP : this.mParamps.Count;

                            // Continuing the 30/10/8 example: inputs and outputs are exhausted,
                            // minP is 5 and MaxP is 8, giving max(0, 0) + (8 - 5) * 2 = 6 rows.
                            var _portNum = Math.Max(t.MaxI - minI, t.MaxO - minO) + (t.MaxP - minP) * 2;

                            t.PortNum = _portNum;

                            t.Rect = FunctionBlockBasePage.Rects[3];
                        }
                        else
                        {
                            // Middle page: each window runs from where the previous page stopped,
                            // up to 40 rows or to the end of the list, whichever comes first.
                            t.MinI = minI;
                            t.MinO = minO;
                            t.MinP = minP;

                            // MaxI is the maximum index for loop
                            t.MaxI = (40 + minI - maxI) > 0 ? maxI : 40 + minI;
                            t.MaxO = (40 + minO - maxO) > 0 ? maxO : 40 + minO;

                            var _maxPortNum = Math.Max(t.MaxI - t.MinI, t.MaxO - t.MinO);

                            var margin = (40 - _maxPortNum) / 2;

                            if (margin < 20)
                            {
                                t.MaxP = margin;
                            }
                            else
                            {
                                // MaxP is the maximum index for loop
                                t.MaxP = (20 + minP - maxP) > 0 ? maxP : 20 + minP;
                            }

                            // if required ports are 40, do not print parameter input port and output port
                            if ((t.MaxI == 40 + minI) || (t.MaxO == 40 + minO))
                            {
                                t.MinP = 0;
                                t.MaxP = 0;
                            }

                            var _portNum = Math.Max(t.MaxI, t.MaxO) + t.MaxP * 2;
                            t.PortNum = _portNum > 40 ? 40 : _portNum;

                            t.Rect = FunctionBlockBasePage.Rects[2];
                        }
                    }

                    // Advances the windows for the next page. When a page reached the end of a
                    // list, both bounds drop to 0 so later pages skip that list; otherwise the
                    // next page starts at this page's end index. In the example, page 0 ends at
                    // MaxI 30 and MaxO 10, which clears both lists, while MaxP 5 leaves minP at 5.
                    if (t.MaxI == maxI)
                    {
                        minI = 0;
                        maxI = 0;
                    }
                    else
                    {
                        minI = t.MaxI;
                    }

                    if (t.MaxO == maxO)
                    {
                        minO = 0;
                        maxO = 0;
                    }
                    else
                    {
                        minO = t.MaxO;
                    }

                    if (t.MaxP == maxP)
                    {
                        minP = 0;
                        maxP = 0;
                    }
                    else
                    {
                        minP = t.MaxP;
                    }

                    // Drawing happens after the bookkeeping, but it uses only the values already
                    // stored on t.
                    t.Draw();

                    this.mUserFbDefinitionPages.AddRange(table.NewPdfPages.Cast<UserFbDefinitionPage>().ToList());

                    t.Gfx.Dispose();
                }
            }
        }
    }
}
