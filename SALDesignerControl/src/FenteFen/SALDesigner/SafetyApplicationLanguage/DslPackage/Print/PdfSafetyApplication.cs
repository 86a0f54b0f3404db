/*
 * Root of the PDF print-layout tree for one safety application diagram, with a null parent. Its
 * list of PdfNetwork entries serves as both its children and its IList contents. PdfNetwork reads
 * the order of this list to decide which earlier swimlanes push it down, so insertion order
 * matters. Mutating members check IsReadOnly, which is false here. Errors use a resource string
 * loaded from the PrintDocumentDialog resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Microsoft.VisualStudio.Modeling.Diagrams;
using PdfSharp.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfSafetyApplication : PdfCoordinateDiagram, IList<PdfNetwork>
    {
        #region Attributes

        private ComponentResourceManager mResources;
        private SafetyApplication mSafety;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the backing list itself, so changes made through it skip the IsReadOnly checks.
        /// </summary>
        public List<PdfNetwork> Networks
        {
            get { return mItems; }
        }

        public SafetyApplicationLanguageDiagram SafetyDiagram
        {
            get;
            set;
        }

        public SafetyApplication Safety
        {
            // Casts the diagram's model element. SafetyDiagram must be set first.
            get { return (SafetyApplication)SafetyDiagram.ModelElement; }
            set { mSafety = value; }
        }

        private List<PdfNetwork> mItems;

        /// <summary>
        /// Recomputed from the diagram's current bounding box on each read. Assigning a value has
        /// no effect.
        /// </summary>
        public XRect SafetyDiagramXRect
        {
            get
            {
                XRect diagramXRect = new XRect(
                    PdfPrintHelper.ConvertToXRectSize(SafetyDiagram.AbsoluteBoundingBox.X),
                    PdfPrintHelper.ConvertToXRectSize(SafetyDiagram.AbsoluteBoundingBox.Y),
                    PdfPrintHelper.ConvertToXRectSize(SafetyDiagram.AbsoluteBoundingBox.Width),
                    PdfPrintHelper.ConvertToXRectSize(SafetyDiagram.AbsoluteBoundingBox.Height));

                return diagramXRect;
            }
            set
            {
            }
        }

        private void Initialize()
        {
            mItems = new List<PdfNetwork>();
            // Must run before any mutating member. Those members read mResources when building
            // their exception.
            mResources = new ComponentResourceManager(typeof(PrintDocumentDialog));
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The base receives null because this node is the top of the tree.
        /// </summary>
        public PdfSafetyApplication(SafetyApplicationLanguageDiagram diagram)
            : base(null)
        {
            SafetyDiagram = diagram;

            Initialize();
        }

        #endregion

        #region Children Implementation

        /// <summary>
        /// Returns a copy, so editing the result leaves the network list unchanged.
        /// </summary>
        public override IEnumerable<PdfCoordinateDiagram> Children
        {
            get
            {
                List<PdfCoordinateDiagram> retValue = new List<PdfCoordinateDiagram>();

                if (mItems != null)
                {
                    retValue.AddRange(mItems);
                }

                return retValue;
            }
        }

        #endregion

        #region IList<Network> Implementation

        public int IndexOf(PdfNetwork item)
        {
            return mItems.IndexOf(item);
        }

        public void Insert(int index, PdfNetwork item)
        {
            // IsReadOnly is false in this class, so the guard does not throw here. The message has
            // no format argument, unlike the generic collections.
            if (IsReadOnly)
            {
                throw new NotSupportedException(mResources.GetString("PDF_ReadOnly_Exception"));
            }

            mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(mResources.GetString("PDF_ReadOnly_Exception"));
            }

            mItems.RemoveAt(index);
        }

        /// <summary>
        /// The setter replaces the entry without changing the new item's Parent.
        /// </summary>
        public PdfNetwork this[int index]
        {
            get
            {
                return mItems[index];
            }
            set
            {
                if (IsReadOnly)
                {
                    throw new NotSupportedException(mResources.GetString("PDF_ReadOnly_Exception"));
                }

                mItems[index] = value;
            }
        }

        /// <summary>
        /// Does not set the item's Parent. PdfNetwork is constructed with this object as its parent
        /// for that.
        /// </summary>
        public void Add(PdfNetwork item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(mResources.GetString("PDF_ReadOnly_Exception"));
            }

            mItems.Add(item);
        }

        public void Clear()
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(mResources.GetString("PDF_ReadOnly_Exception"));
            }

            mItems.Clear();
        }

        public bool Contains(PdfNetwork item)
        {
            return mItems.Contains(item);
        }

        public void CopyTo(PdfNetwork[] array, int arrayIndex)
        {
            mItems.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(PdfNetwork item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(mResources.GetString("PDF_ReadOnly_Exception"));
            }

            return mItems.Remove(item);
        }

        public IEnumerator<PdfNetwork> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        #endregion
    }
}
