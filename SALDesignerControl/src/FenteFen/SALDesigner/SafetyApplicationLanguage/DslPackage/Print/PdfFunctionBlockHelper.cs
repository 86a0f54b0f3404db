/*
 * Splits each function block's ports into print pages of at most 20 port slots, and creates, draws
 * and collects one FunctionBlockBasePage per page. The constructor runs the whole pass, so
 * FunctionBlockBasePages is complete once construction returns. For each block, a slot count
 * decides how many pages it needs. In, out and parameter ports are then handed out page by page as
 * Min/Max index ranges, with start indices and remaining counts carried from one page to the next.
 * Each page is drawn as soon as its ranges and frame are set, and then its graphics context is
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfFunctionBlockHelper
    {
        /// <summary>
        /// Passed to FunctionBlockBasePage.FactoryMethod for every page created.
        /// </summary>
        private SafetyProjectDocument mSafetyProjectDocument;
        /// <summary>
        /// Blocks to paginate, walked in list order, so each block's pages sit next to each other
        /// in the output list.
        /// </summary>
        private List<FunctionBlockBase> mFunctionBlocks;
        /// <summary>
        /// Output list filled by Initialize; it starts empty for every new helper.
        /// </summary>
        private List<FunctionBlockBasePage> mFunctionBlockBasePages;

        public List<FunctionBlockBasePage> FunctionBlockBasePages
        {
            get { return mFunctionBlockBasePages; }
            set { mFunctionBlockBasePages = value; }
        }

        /// <summary>
        /// All pagination happens here; fbs must not be null, since Initialize enumerates it with
        /// foreach.
        /// </summary>
        public PdfFunctionBlockHelper(SafetyProjectDocument safetyProjectDocument,
                                      List<FunctionBlockBase> fbs)
        {
            mSafetyProjectDocument = safetyProjectDocument;
            mFunctionBlocks = fbs;
            mFunctionBlockBasePages = new List<FunctionBlockBasePage>();

            this.Initialize();
        }

        /// <summary>
        /// For each block it derives the slot count, then the number of extra pages, then the
        /// ranges of every page.
        /// </summary>
        private void Initialize()
        {
            foreach (FunctionBlockBase fb in mFunctionBlocks)
            {
                List<FunctionBlockPort> fbFunctionBlockPorts = new List<FunctionBlockPort>();
                int portNum = 0;

                // In and out ports are counted by the larger of the two, matching the Math.Max
                // used for each page's PortNum below.
                if (fb.InPorts.Count > fb.OutPorts.Count)
                {
                    portNum = fb.InPorts.Count;
                }
                else
                {
                    portNum = fb.OutPorts.Count;
                }

                // For these three block types the parameter count used for paging is reduced by 7,
                // 7 and 1. pSingleCount below still uses the full ParameterPorts.Count when ranges
                // are handed out.
                int fbParamPortsNum = fb.ParameterPorts.Count;

                if (fb is FBCamMonitor)
                {
                    fbParamPortsNum = fbParamPortsNum - 7;
                }
                else if (fb is FBSLP)
                {
                    fbParamPortsNum = fbParamPortsNum - 7;
                }
                else if (fb is FBSBT)
                {
                    fbParamPortsNum = fbParamPortsNum - 1;
                }

                // Each parameter port takes two slots; for example, 25 in, 3 out and 4 parameter
                // ports give 25 + 4 * 2 = 33 slots.
                portNum = portNum + fbParamPortsNum * 2;

                // divide is the number of pages after the first, so the total is the ceiling of
                // portNum / 20. For example, 33 gives 1 (two pages), 40 gives 40 / 20 - 1 = 1 (two
                // pages), and 20 gives 0 (one page).
                int divide = portNum / 20;
                // Without this check, 0 % 20 == 0 would turn divide into -1, the loop below would
                // not run, and the block would get no page.
                if (portNum == 0)
                {
                    divide = 0;
                }
                else
                {
                    divide = (portNum % 20 == 0) ? (divide - 1) : divide;
                }
                //Based on above to generate corresponding draw in the page
                //Initialize the pointer position: 

                int minIIndex = 0;
                //inPorts: single FB input port + index of input ports
                int iSingleCount = fb.InPorts.Count;

                // Each minXIndex is where the next page's range starts, and each xSingleCount is
                // the end index of ports not yet placed. Both drop to 0 once a kind is used up, so
                // later pages get an empty 0..0 range for it.
                int minOIndex = 0;
                //outPorts: single FB single output port + index of input ports
                int oSingleCount = fb.OutPorts.Count;

                //parameterPorts index
                int minPIndex = 0;

                //parameterPorts + singleParameterPorts count 
                int pSingleCount = fb.ParameterPorts.Count;

                // One page: every port from index 0 up to its count, with the full slot count and
                // frame Rects[0].
                if (divide == 0)
                {
                    //only one
                    FunctionBlockBasePage oneFunctionBlockPage = FunctionBlockBasePage.FactoryMethod(mSafetyProjectDocument, fb);
                    oneFunctionBlockPage.MinI = minIIndex;
                    oneFunctionBlockPage.MinO = minOIndex;
                    oneFunctionBlockPage.MinP = minPIndex;
                    oneFunctionBlockPage.MaxI = iSingleCount;
                    oneFunctionBlockPage.MaxO = oSingleCount;
                    oneFunctionBlockPage.MaxP = pSingleCount;
                    oneFunctionBlockPage.PortNum = portNum;
                    oneFunctionBlockPage.Rect = FunctionBlockBasePage.Rects[0];
                    // Draw must run before the page's Gfx is disposed; the page object stays in
                    // the list after disposal.
                    oneFunctionBlockPage.Draw();
                    mFunctionBlockBasePages.Add(oneFunctionBlockPage);
                    oneFunctionBlockPage.Gfx.Dispose();
                }
                else
                {
                    //more others
                    for (int i = 0; i <= divide; i++)
                    {
                        // Frames are chosen by position: Rects[1] for the first of several pages,
                        // Rects[2] for middle pages and Rects[3] for the last.
                        FunctionBlockBasePage functionBlockPage = FunctionBlockBasePage.FactoryMethod(mSafetyProjectDocument, fb);

                        //Need initialize the pointers and set the rect size
                        if (divide >= 1 && i == 0 )
                        {
                            #region
                            functionBlockPage.MinI = minIIndex;
                            functionBlockPage.MinO = minOIndex;
                            functionBlockPage.MinP = minPIndex;
                            // Takes all in ports if fewer than 20 exist, otherwise the first 20;
                            // in the example, 25 in ports give the range 0..20 here.
                            functionBlockPage.MaxI = ((20 - iSingleCount) > 0) ? iSingleCount : 20;
                            functionBlockPage.MaxO = ((20 - oSingleCount) > 0) ? oSingleCount : 20;

                            int diff = Math.Max((functionBlockPage.MaxI - functionBlockPage.MinI), (functionBlockPage.MaxO - functionBlockPage.MinO));

                            // Parameter ports take two slots each, so they are offered half of
                            // what the in/out column leaves; a column of 3 leaves (20 - 3) / 2 =
                            // 8. The else branch is reached only when diff is 0.
                            int leftAndRightFreeSize = (20 - diff) / 2;
                            if (leftAndRightFreeSize < 10)
                            {
                                functionBlockPage.MaxP = leftAndRightFreeSize;
                            }
                            else
                            {
                                functionBlockPage.MaxP = (10 + minPIndex - pSingleCount) > 0 ? pSingleCount : (10 + minPIndex);
                            }
                            // A page whose in or out range fills all 20 slots gets no parameter
                            // ports, as in the example's first page.
                            if (functionBlockPage.MaxI == (20 + minIIndex) || functionBlockPage.MaxO == (20 + minOIndex))
                            {
                                functionBlockPage.MinP = 0;
                                functionBlockPage.MaxP = 0;
                            }

                            // Counts the taller in/out column plus two slots per parameter port,
                            // capped at 20; the example's first page gives max(20, 3) + 0 = 20.
                            int maxPortNum = (Math.Max(functionBlockPage.MaxI, functionBlockPage.MaxO) + (functionBlockPage.MaxP * 2));
                            functionBlockPage.PortNum = (maxPortNum > 20) ? 20 : maxPortNum;
                            functionBlockPage.Rect =  FunctionBlockBasePage.Rects[1];
                            #endregion
                        }
                        else if (divide >= 1 && i > 0)
                        {
                            // The last page runs each kind up to its full count, or gives an empty
                            // range for a kind already used up.
                            if (i == divide)
                            {
                                #region
                                functionBlockPage.MinI = minIIndex;
                                functionBlockPage.MinO = minOIndex;
                                functionBlockPage.MinP = minPIndex;
                                functionBlockPage.MaxI = (iSingleCount == 0) ? iSingleCount : fb.InPorts.Count;
                                functionBlockPage.MaxO = (oSingleCount == 0) ? oSingleCount : fb.OutPorts.Count;
                                functionBlockPage.MaxP = (pSingleCount == 0) ? pSingleCount : fb.ParameterPorts.Count;

                                // Counts only this page's share; in the example MinI 20, MaxI 25,
                                // MaxO 0 and MaxP 4 give 5 + 4 * 2 = 13, with no cap at 20.
                                int lastPortNum = Math.Max((functionBlockPage.MaxI - minIIndex), (functionBlockPage.MaxO - minOIndex)) + (functionBlockPage.MaxP - minPIndex) * 2;
                                functionBlockPage.PortNum = lastPortNum;

                                functionBlockPage.Rect = FunctionBlockBasePage.Rects[3];
                                #endregion
                            }
                            else
                            {
                                #region
                                functionBlockPage.MinI = minIIndex;
                                functionBlockPage.MinO = minOIndex;
                                functionBlockPage.MinP = minPIndex;
                                // Middle pages take at most 20 more in or out ports from where the
                                // previous page stopped.
                                functionBlockPage.MaxI = ((20 + minIIndex - iSingleCount) > 0) ? iSingleCount : (20 + minIIndex);
                                functionBlockPage.MaxO = ((20 + minOIndex - oSingleCount) > 0) ? oSingleCount : (20 + minOIndex);
                                int portNumBeforePaginationCounter = Math.Max((functionBlockPage.MaxI - functionBlockPage.MinI), (functionBlockPage.MaxO - functionBlockPage.MinO));

                                int leftAndRightFreeSize = (20 - portNumBeforePaginationCounter) / 2;
                                if (leftAndRightFreeSize < 10)
                                {
                                    functionBlockPage.MaxP = leftAndRightFreeSize;
                                }
                                else
                                {
                                    functionBlockPage.MaxP = (10 + minPIndex - pSingleCount) > 0 ? pSingleCount : (10 + minPIndex);
                                }

                                if (functionBlockPage.MaxI == (20 + minIIndex) || functionBlockPage.MaxO == (20 + minOIndex))
                                {
                                    functionBlockPage.MinP = 0;
                                    functionBlockPage.MaxP = 0;
                                }

                                int maxPortNum = (Math.Max(functionBlockPage.MaxI, functionBlockPage.MaxO) + (functionBlockPage.MaxP * 2));
                            functionBlockPage.PortNum = (maxPortNum > 20) ? 20 : maxPortNum;
                            functionBlockPage.Rect = FunctionBlockBasePage.Rects[2];
                            #endregion
                            }
                        }

                        // Advances the cursors. If this page reached the remaining end, the kind
                        // is marked used up by zeroing both values; otherwise the next page starts
                        // at this page's MaxI. In the example, page 0 leaves minIIndex at 20 and
                        // clears the out ports, since all 3 were placed.
                        if (functionBlockPage.MaxI == iSingleCount)
                        {
                            minIIndex = 0;
                            iSingleCount = 0;
                        }
                        else
                        {
                            minIIndex = functionBlockPage.MaxI;
                        }
                        //------------------
                        if (functionBlockPage.MaxO == oSingleCount)
                        {
                            minOIndex = 0;
                            oSingleCount = 0;
                        }
                        else
                        {
                            minOIndex = functionBlockPage.MaxO;
                        }

                        // Parameter ports follow the same rule; the example's first page has MaxP
                        // 0, so all 4 stay for the last page.
                        if (functionBlockPage.MaxP == pSingleCount)
                        {
                            minPIndex = 0;
                            pSingleCount = 0;
                        }
                        else
                        {
                            minPIndex = functionBlockPage.MaxP;
                        }

                        // Same order as the single-page path: draw, keep the page, then release
                        // its graphics context.
                        functionBlockPage.Draw();

                        mFunctionBlockBasePages.Add(functionBlockPage);
                        functionBlockPage.Gfx.Dispose();
                    }

                }
            }
        }
    }
}
