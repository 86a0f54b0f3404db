/*
 * Generic list of shape layout nodes that belong to one PdfNetwork, used for its function blocks
 * and its wired links. The class wraps a private List<T> and exposes it through IList<T>, so
 * callers add items and iterate them in insertion order. The same items, copied into a fresh list,
 * form the node's Children. Each mutating member checks IsReadOnly first and, if it is true,
 * throws NotSupportedException. The message comes from a resource string formatted with the
 * element type name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public abstract class PdfShapeElements<T> : PdfCoordinateDiagram, IList<T> where T : PdfShapeElement
    {
        #region Attributes
        /// <summary>
        /// Source of the read-only exception message. It is created in Initialize before any member
        /// can use it.
        /// </summary>
        private System.ComponentModel.ComponentResourceManager mResources;
        #endregion

        #region Properties

        /// <summary>
        /// Returns null if the parent is not a PdfNetwork.
        /// </summary>
        public PdfNetwork Network
        {
            get { return Parent as PdfNetwork; }
        }

        private List<T> mItems;

        /// <summary>
        /// Gives derived types direct access to the backing list, which skips the IsReadOnly
        /// checks.
        /// </summary>
        protected List<T> Items
        {
            get { return mItems; }
        }

        private void Initialize()
        {
            mItems = new List<T>();
            // Runs from the constructor, so mItems is never null after construction. The check in
            // Children only guards against a null list.
            mResources = new System.ComponentModel.ComponentResourceManager(typeof(PrintDocumentDialog));
        }

        #endregion

        #region Constructor

        protected PdfShapeElements(PdfNetwork parent)
            : base(parent)
        {
            Initialize();
        }

        #endregion

        #region Children Implementation

        /// <summary>
        /// Builds a new list on each read. Callers can change it without affecting the collection.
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

        #region IList<T> Implementation

        public int IndexOf(T item)
        {
            return mItems.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            if (IsReadOnly)
            {
                // The resource string is expected to take the element type name as its format
                // argument, for example "PdfFunctionBlock".
                throw new NotSupportedException(string.Format(mResources.GetString("PDF_ReadOnly_Exception"), typeof(T).Name));
            }

            mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(mResources.GetString("PDF_ReadOnly_Exception"), typeof(T).Name));
            }

            mItems.RemoveAt(index);
        }

        /// <summary>
        /// The setter replaces the entry in place. It does not change the new item's Parent.
        /// </summary>
        public T this[int index]
        {
            get
            {
                return mItems[index];
            }
            set
            {
                if (IsReadOnly)
                {
                    throw new NotSupportedException(string.Format(mResources.GetString("PDF_ReadOnly_Exception"), typeof(T).Name));
                }

                mItems[index] = value;
            }
        }

        /// <summary>
        /// Duplicates are allowed. Parent is not set here and comes from the item's constructor.
        /// </summary>
        public void Add(T item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(mResources.GetString("PDF_ReadOnly_Exception"), typeof(T).Name));
            }

            mItems.Add(item);
        }

        public void Clear()
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(mResources.GetString("PDF_ReadOnly_Exception"), typeof(T).Name));
            }

            mItems.Clear();
        }

        public bool Contains(T item)
        {
            return mItems.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            mItems.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        /// <summary>
        /// Always false, so the guarded members pass straight through to the list.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(mResources.GetString("PDF_ReadOnly_Exception"), typeof(T).Name));
            }

            return mItems.Remove(item);
        }

        /// <summary>
        /// The list's enumerator throws if items are added or removed during iteration.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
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
