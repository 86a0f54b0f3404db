/*
 * Cuts a safety application's diagram into fixed-size, overlapping print tiles and gives each tile
 * a PdfDrawLayout holding only the networks, function blocks, ports and wired links that touch it.
 * The constructor does the work: it finds the diagram, measures its width and expanded height,
 * builds one tree of PDF wrappers for the whole diagram, then walks the tiles row by row and
 * filters that tree for each one. mGfx is shared state: it must exist before the tree is built,
 * because port labels are measured with it, and it is replaced for each tile.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using Microsoft.VisualStudio.Modeling;
    
    using PdfSharp.Drawing;
    using XFontStyle = PdfSharp.Drawing.XFontStyleEx;

    public class PdfLayoutHelper
    {
        /// <summary>
        /// Model element whose diagram is printed.
        /// </summary>
        private SafetyApplication mSafety;

        /// <summary>
        /// Supplies the PdfDocument for each XForm and the string splitting and measuring helpers.
        /// </summary>
        private SafetyProjectDocument mSafetyProjectDocument;

        /// <summary>
        /// Current graphics context; it is set before the tree is built, then replaced and disposed
        /// for every tile.
        /// </summary>
        private XGraphics mGfx;
        /// <summary>
        /// One layout per tile, in row order: left to right, then top to bottom.
        /// </summary>
        private List<PdfDrawLayout> mPdfDiagramLayoutList;

        public List<PdfDrawLayout> PdfDiagramLayoutList
        {
            get { return mPdfDiagramLayoutList; }
            set { mPdfDiagramLayoutList = value; }
        }

        /// <summary>
        /// The layouts are built inside the constructor, so PdfDiagramLayoutList is filled once it
        /// returns.
        /// </summary>
        public PdfLayoutHelper(SafetyApplication safety, SafetyProjectDocument safetyProjectDocument)
        {
            mSafety = safety;
            mSafetyProjectDocument = safetyProjectDocument;
            mPdfDiagramLayoutList = new List<PdfDrawLayout>();
            this.Initialize();
        }

        private void Initialize()
        {
            SafetyApplicationLanguageDiagram diagram;
            // Uses the first presentation of the model element; if that is not a
            // SafetyApplicationLanguageDiagram, no layouts are made and the list stays empty.
            diagram = PresentationViewsSubject.GetPresentation(mSafety)[0] as SafetyApplicationLanguageDiagram;

            if (diagram != null)
            {
                // Tile step sizes, converted with PdfPrintHelper.ConvertToXRectSize.
                double commonWidth = PdfPrintHelper.ConvertToXRectSize(18.5);
                double commonHeight = PdfPrintHelper.ConvertToXRectSize(10.5);

                XSize pageSize = new XSize(commonWidth, commonHeight);
                // Each tile's form is 20 larger than the step in both directions, so neighbouring
                // tiles overlap by 20.
                XSize xFormSize = new XSize(commonWidth + 20, commonHeight + 20);
                XForm xForm = new XForm(mSafetyProjectDocument.PdfDocument, xFormSize);
                // GetPdfCoordinate measures port label text with mGfx, so this first context has
                // to be set before it is called.
                mGfx = XGraphics.FromForm(xForm);

                // Force the diagram expand heigh is calculated which could be the largest bound of a page. 

                double diagramExpandHeigh = this.UpdateDiagramExpandHeigh(diagram);
                PdfSafetyApplication safetyApplication = this.GetPdfCoordinate(mSafety, diagram);

                // Width is the diagram's current absolute width, converted the same way.
                double diagramExpandWidth = PdfPrintHelper.ConvertToXRectSize(diagram.AbsoluteBounds.Width);
                double diagramExpandHeigChecking = diagramExpandHeigh;

                int widthNum = Convert.ToInt32(Math.Ceiling(diagramExpandWidth / commonWidth));
                int heighNum = Convert.ToInt32(Math.Ceiling(diagramExpandHeigChecking / commonHeight));
                
                double heighCheck = 0;
                // Both loops are do-while, so even a zero-size diagram yields one tile. Tiles
                // start at multiples of the step until the start reaches the total; a width of 2.5
                // steps gives tiles at 0, 1 and 2 steps.
                do
                {
                    double widthCheck = 0;
                    do
                    {
                        XPoint totalBoundXPoint = new XPoint(widthCheck, heighCheck );
                        // The tile rectangle uses the enlarged form size, which gives the overlap.
                        XRect totalBoundXRect = new XRect(totalBoundXPoint, xFormSize);

                        // Each tile gets its own form and graphics context, which are handed to
                        // the layout together with the filtered elements.
                        xForm = new XForm(mSafetyProjectDocument.PdfDocument, xFormSize);
                        mGfx = XGraphics.FromForm(xForm);
                        PdfSafetyApplication pdfSafetyApplication = this.GetElementWithinArea(totalBoundXRect, safetyApplication);

                        PdfDrawLayout diagramLayout = new PdfDrawLayout(xForm, mGfx, totalBoundXRect, mSafetyProjectDocument, pdfSafetyApplication);

                        mPdfDiagramLayoutList.Add(diagramLayout);
                        // Disposed once the layout has been created and stored.
                        mGfx.Dispose();
                        widthCheck = widthCheck + commonWidth;
                    } while (widthCheck < diagramExpandWidth);

                    heighCheck = heighCheck + commonHeight;

                } while (heighCheck < diagramExpandHeigh);
            }
        }

        /// <summary>
        /// Sums the heights of the swim lanes among the diagram's nested shapes: a collapsed lane
        /// adds the height ExpandSize reports, and an expanded lane adds its bounding box height.
        /// The total is converted with ConvertToXRectSize, like the width.
        /// </summary>
        private double UpdateDiagramExpandHeigh(SafetyApplicationLanguageDiagram diagram)
        {
            double diagramExpandHeigh = 0;
            foreach (NetworkSwimLane swimLane in diagram.NestedChildShapes.Where(x => x is NetworkSwimLane))
            {
                if (!swimLane.IsExpanded)
                {
                    diagramExpandHeigh = diagramExpandHeigh + (swimLane.ExpandSize(swimLane).Height);
                }
                else
                {
                    diagramExpandHeigh = diagramExpandHeigh + (swimLane.AbsoluteBoundingBox.Size.Height);
                }
            }
            return PdfPrintHelper.ConvertToXRectSize(diagramExpandHeigh);
        }
        /// <summary>
        /// Builds the full wrapper tree: the application holds one PdfNetwork per swim lane, each
        /// network holds its wired links and function blocks, and each block holds its in, out and
        /// parameter ports.
        /// </summary>
        private PdfSafetyApplication GetPdfCoordinate(SafetyApplication safety, SafetyApplicationLanguageDiagram diagram)
        {
            // Arial at size 5 is the font used to measure port variable text.
            XFont xFont = new XFont("Arial", 5, XFontStyle.Regular);
            XStringFormat xsfcenter = new XStringFormat();
            
            PdfSafetyApplication pdfSafetyApplication = new PdfSafetyApplication(diagram);
           
            foreach (NetworkSwimLane swimLane in diagram.NestedChildShapes.Where(x => x is NetworkSwimLane))
            {
                // For each network(swimLane), set the Safety Diagram
                PdfNetwork pdfNetwork = new PdfNetwork(pdfSafetyApplication, swimLane);
                // For each safety, add the safety > network - SafetyApplication contains the network
                pdfSafetyApplication.Add(pdfNetwork);
                // For each network > wiredLinks - the network contains the wiredLinks
                PdfWiredLinks pdfWiredLinks = new PdfWiredLinks(pdfNetwork);
                // For each network > functionBlocks - the network contains the functionBlocks
                PdfFunctionBlocks pdfFunctionBlocks = new PdfFunctionBlocks(pdfNetwork);

                // Only function block shapes are wrapped; wired link connectors among the nested
                // shapes are skipped.
                foreach (ShapeElement fbs in (ReadOnlyLinkedElementCollection<ShapeElement>)swimLane.NestedChildShapes)
                {
                    if (!(fbs is WiredLinkConnector) && fbs is FunctionBlockBaseShape)
                    {
                        FunctionBlockBaseShape functionBlockBaseShape = fbs as FunctionBlockBaseShape;
                        var functionBlock = functionBlockBaseShape.ModelElement;
                        // The link collection is pointed at each block in turn, and SetWiredLink
                        // is called once per block.
                        pdfWiredLinks.ConnectedFb = functionBlockBaseShape;
                        pdfWiredLinks.SetWiredLink();
                        // For each network > functionBlocks > functionBlock - the functionBlocks contains the functionBlock
                        PdfFunctionBlock pdfFunctionBlock = new PdfFunctionBlock(pdfFunctionBlocks, functionBlockBaseShape);
                        pdfFunctionBlocks.Add(pdfFunctionBlock);
                        // For each network > functionBlocks > functionBlock > inPorts - the functionBlock contains the inPorts
                        PdfInPorts pdfInPorts = new PdfInPorts(pdfFunctionBlock);
                        // For each network > functionBlocks > functionBlock > outPorts - the functionBlock contains the outPorts
                        PdfOutPorts pdfOutPorts = new PdfOutPorts(pdfFunctionBlock);

                        // For each network > functionBlocks > functionBlock > parameterPorts - the functionBlock contains the parameterPorts
                        PdfParameterPorts pdfParameterPorts = new PdfParameterPorts(pdfFunctionBlock);

                        // Initialize the variable before every iteration to avoid leakage to the next FB

                        Tuple<double, double> portSize = null;

                        double maxInPortWidth = 0;
                        double maxOutPortWidth = 0;

                        // Ports are sorted by shape type; any other child shape is ignored.
                        foreach (ShapeElement port in functionBlockBaseShape.RelativeChildShapes)
                        {
                            if (port is InPortShape)
                            {
                                InPort fbInPort = port.ModelElement as InPort;

                                PdfInPort pdfInPort = new PdfInPort(pdfInPorts, (InPortShape)port);
                                pdfInPorts.Add(pdfInPort);

                                // The assigned variable is split with a limit of 100 using the
                                // shared mGfx, and only the first piece's width goes into the
                                // running maximum for that side.
                                IList<string> splitStrings = this.mSafetyProjectDocument.PdfStringInfos.SplitByLength(
                                    xFont, mGfx, fbInPort.AssignedVariable, 100);
                                if (splitStrings.Count > 0)
                                {
                                    XSize textSize = this.mSafetyProjectDocument.PdfStringInfos.GetTextSize(xFont, mGfx, splitStrings[0]);
                                    maxInPortWidth = Math.Max(textSize.Width, maxInPortWidth);
                                }
                            }
                            else if (port is OutPortShape)
                            {
                                OutPort fbOutPort = port.ModelElement as OutPort;
                                PdfOutPort pdfOutPort = new PdfOutPort(pdfOutPorts, (OutPortShape)port);
                                pdfOutPorts.Add(pdfOutPort);

                                IList<string> splitStrings = this.mSafetyProjectDocument.PdfStringInfos.SplitByLength(
                                   xFont, mGfx, fbOutPort.AssignedVariable, 100);
                                
                                if (splitStrings.Count > 0)
                                {
                                    XSize textSize = this.mSafetyProjectDocument.PdfStringInfos.GetTextSize(xFont, mGfx, splitStrings[0]);
                                    maxOutPortWidth = Math.Max(textSize.Width, maxOutPortWidth);
                                }
                                
                            }
                            else if (port is ParamPortShape)
                            {
                                PdfParameterPort pdfParameterPort = new PdfParameterPort(pdfParameterPorts, (ParamPortShape)port);
                                pdfParameterPorts.Add(pdfParameterPort);
                            }
                        }
                        pdfFunctionBlock.PortSize = portSize;

                        pdfFunctionBlock.InPorts = pdfInPorts;
                        pdfFunctionBlock.OutPorts = pdfOutPorts;
                        pdfFunctionBlock.ParameterPorts = pdfParameterPorts;
                    }
                }

                // The network receives its collections only after all of its blocks are processed,
                // and only then is CalculateCumulativeExpandHeigh called.
                pdfNetwork.WiredLinks = pdfWiredLinks;
                pdfNetwork.FunctionBlocks = pdfFunctionBlocks;                                
                pdfNetwork.CalculateCumulativeExpandHeigh();
            }
            return pdfSafetyApplication;
        }

        /// <summary>
        /// Builds a new tree holding only what overlaps the tile: networks whose swim lane
        /// rectangle intersects it, and within those only the blocks whose rectangle, including
        /// ports, intersects it. The source tree is left as it is; the copies refer to the same
        /// shapes and take over their computed rectangles.
        /// </summary>
        private PdfSafetyApplication GetElementWithinArea(XRect totalBoundXRect, PdfSafetyApplication pdfSafety)
        {

            PdfSafetyApplication pdfSafetyApp = new PdfSafetyApplication(pdfSafety.SafetyDiagram);

            foreach (PdfNetwork pdfNetwork in pdfSafety.Networks)
            {
                // A copy is made for every network but added only when its lane meets the tile; an
                // intersecting lane with no intersecting block is still added, empty.
                PdfNetwork tempPdfNetwork = new PdfNetwork(pdfSafetyApp, pdfNetwork.Swimlane);
                if (pdfNetwork.SwimlaneXRect.IntersectsWith(totalBoundXRect))
                {
                    tempPdfNetwork.FunctionBlocks = new PdfFunctionBlocks(tempPdfNetwork);
                    tempPdfNetwork.WiredLinks = new PdfWiredLinks(tempPdfNetwork);
                    tempPdfNetwork.SwimlaneXRect = pdfNetwork.SwimlaneXRect;
                    pdfSafetyApp.Add(tempPdfNetwork);

                    
                    foreach (PdfFunctionBlock pdfFb in pdfNetwork.FunctionBlocks)
                    {
                        // Once a block meets the tile, all of its ports are copied, including any
                        // that lie outside the tile.
                        if (pdfFb.FunctionBlockBaseShapeWithPortSize.IntersectsWith(totalBoundXRect))
                        {
                            // Finds the network copy just added, so the block and its links go
                            // into it.
                            int networkIndex = pdfSafetyApp.IndexOf(tempPdfNetwork);

                            #region FB

                            PdfFunctionBlock tempPdfFb = new PdfFunctionBlock(tempPdfNetwork.FunctionBlocks, pdfFb.FunctionBlockBaseShape);
                            tempPdfFb.FunctionBlockBaseShapeXRect = pdfFb.FunctionBlockBaseShapeXRect;
                            pdfSafetyApp.ElementAt(networkIndex).FunctionBlocks.Add(tempPdfFb);
                            #endregion

                            tempPdfFb.InPorts = new PdfInPorts(tempPdfFb);
                            tempPdfFb.OutPorts = new PdfOutPorts(tempPdfFb);
                            tempPdfFb.ParameterPorts = new PdfParameterPorts(tempPdfFb);
                            foreach (PdfInPort inPorts in pdfFb.InPorts)
                            {
                                PdfInPort tempInPort = new PdfInPort(tempPdfFb.InPorts, inPorts.InPortShape);
                                tempInPort.InPortShapeXRect = inPorts.InPortShapeXRect;                                                                
                                tempPdfFb.InPorts.Add(tempInPort);
                            }
                            foreach (PdfOutPort outPorts in pdfFb.OutPorts)
                            {
                                PdfOutPort tempOutPort = new PdfOutPort(tempPdfFb.OutPorts, outPorts.OutPortShape);
                                tempOutPort.OutPortShapeXRect = outPorts.OutPortShapeXRect;                                                             
                                tempPdfFb.OutPorts.Add(tempOutPort);
                            }
                            foreach (PdfParameterPort parameterPorts in pdfFb.ParameterPorts)
                            {
                                PdfParameterPort tempParameterPort = new PdfParameterPort(tempPdfFb.ParameterPorts, parameterPorts.ParamPortShape);
                                tempParameterPort.ParamPortShapeXRect = parameterPorts.ParamPortShapeXRect;
                                tempPdfFb.ParameterPorts.Add(tempParameterPort);
                            }

                            #region WL

                            // Links are reached only through their connected block, so a link is
                            // kept only when that block meets the tile.
                            foreach (PdfWiredLink wl in pdfNetwork.WiredLinks.Where(x => x.ConnectedFb == pdfFb.FunctionBlockBaseShape))
                            {
                                #region WL

                                PdfWiredLink tempWl = new PdfWiredLink(tempPdfNetwork.WiredLinks, wl.WiredLinkConnector);
                                tempWl.WiredLinkConnectorXRect = wl.WiredLinkConnectorXRect;
                                pdfSafetyApp.ElementAt(networkIndex).WiredLinks.Add(tempWl);                                
                                #endregion

                            }
                            #endregion
                        }
                    }
                }
            }
            return pdfSafetyApp;
        }
    }
}
