using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// LoadSensing function block LoadSensingTable xml element representation.
    /// </summary>
    public class FBLoadSensingTable : SerializationIdElement, IList<FBLoadSensingTableRow>
    {
        #region Constants (1)

        /// <summary>
        /// XML element name used in exported / imported
        /// </summary>
        public const string XML_NAME = "LoadSensingTable";

        #endregion Constants

        #region Fields (1)

        /// <summary>
        /// List of LoadSensingTable rows
        /// </summary>
        List<FBLoadSensingTableRow> mItems;

        #endregion Fields

        #region Properties (2)

        /// <summary>
        /// Gets the LoadSensing function block.
        /// </summary>
        /// <value>The FBLoadSensing function block.</value>
        public FBLoadSensing FunctionBlock
        {
            // Null when the parent is not an FBLoadSensing, because the cast uses "as" and never
            // throws.
            get { return Parent as FBLoadSensing; }
        }

        #endregion Properties

        #region Constructors (1)

        /// <summary>
        /// Creates a new FBLoadSensingTable
        /// </summary>
        /// <param name="parent"></param>
        public FBLoadSensingTable(FBLoadSensing parent)
            : base(parent)
        {
            // The row list must exist before any IList member is used, so the constructor builds
            // an empty one straight away.
            Initialize();
        }

        #endregion Constructors

        #region Methods (13)

        // Public Methods (7) 

        /// <summary>
        /// Checks if a LoadSensing rows is contained.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>true, if the item is contained.</returns>
        public bool Contains(FBLoadSensingTableRow item)
        {
            return mItems.Contains(item);
        }

        /// <summary>
        /// Copies list to an array,
        /// </summary>
        /// <param name="array">The dest array.</param>
        /// <param name="arrayIndex">The dest array index.</param>
        public void CopyTo(FBLoadSensingTableRow[] array, int arrayIndex)
        {
            mItems.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets an enumerator of the LoadSensing rows.
        /// </summary>
        /// <returns>An enumerator of LoadSensing rows.</returns>
        public IEnumerator<FBLoadSensingTableRow> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        /// <summary>
        /// Gets the index of the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The index of the item, -1 if not found.</returns>
        public int IndexOf(FBLoadSensingTableRow item)
        {
            return mItems.IndexOf(item);
        }

        /// <summary>
        /// Loads the LoadSensing table rows for given xml node.
        /// </summary>
        /// <param name="result">The result conversion messages.</param>
        /// <param name="node">The appropriate xml node.</param>
        public override void Load(ConversionMessages result, XmlNode node)
        {
            // Any rows from an earlier load are dropped first, so loading the same object twice
            // never doubles the rows.
            Initialize();
            // A null node is only reported here, not thrown; the failed check below is what keeps
            // LoadChildNodes from dereferencing it.
            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");
            }
            // This also returns when the messages had already failed before this call, so a single
            // failure stops every later element from loading.
            if (result.Failed)
            {
                return;
            }

            // When loading fails, the rows read before the failure stay in the list.
            LoadChildNodes(result, node);
            if (result.Failed)
            {
                return;
            }
        }

        /// <summary>
        /// Inserts a LoadSensing item.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item to insert.</param>
        public void Insert(int index, FBLoadSensingTableRow item)
        {
            if (IsReadOnly)
            {
                // IsReadOnly is always false here, so this throw can never be reached while that
                // stays so.
                throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<LoadSensingTableRow>"));            
            }
            mItems.Insert(index, item);
        }

        /// <summary>
        /// Removes a LoadSensing item at the given index.
        /// </summary>
        /// <param name="index">The index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<LoadSensingTableRow>"));
            }
            // Throws ArgumentOutOfRangeException for an index outside 0 to Count - 1, as List
            // does.
            mItems.RemoveAt(index); 
        }

        /// <summary>
        /// Removes a LoadSensing row.
        /// </summary>
        /// <param name="item">The row to remove.</param>
        /// <returns>Success of removing.</returns>
        public bool Remove(FBLoadSensingTableRow item)
        {            
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<LoadSensingTableRow>"));
            }
            // Returns false, and changes nothing, when the row is not in the table.
            return mItems.Remove(item);
        }

        /// <summary>
        /// Writes this LoadSensing table xml information using given xml text writer.
        /// </summary>
        /// <param name="result">The result conversion messages.</param>
        /// <param name="writer">The xml text writer.</param>
        /// <param name="version">The safety logic version.</param>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // An older version only adds a message; unlike the row's Write, the start element is
            // still written afterwards.
            if (version < new Version(0, 19))
            {
	            ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            // The element name comes from XML_NAME, so Load reads back exactly what this writes.
            writer.WriteStartElement(FBLoadSensingTable.XML_NAME);

            // Rows are written in list order, which is the order Load read them in.
            foreach (FBLoadSensingTableRow row in this)
            {                
                row.Write(result, writer, version);
                if (result.Failed)
                {
                    // On failure the method returns without closing the element, so the writer is
                    // left with an open LoadSensingTable element.
                    return;
                }
            }

            writer.WriteEndElement(); // </LoadSensingTable>
        }

        // Private Methods (3) 

        /// <summary>
        /// Initializes FBLoadSensingTable parameters.
        /// </summary>
        private void Initialize()
        {
            mItems = new List<FBLoadSensingTableRow>();
        }

        /// <summary>
        /// Loads LoadSensing table row child xml nodes.
        /// </summary>
        /// <param name="result">The result conversion messages.</param>
        /// <param name="node">The appropriate xml node.</param>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // Only direct child elements named LoadSensingTableRow are picked up; any other
            // children are ignored.
            XmlNodeList rows = node.SelectNodes(FBLoadSensingTableRow.XML_NAME);
            foreach (XmlNode rowRode in rows)
            {
                FBLoadSensingTableRow row = new FBLoadSensingTableRow(this);
                // A row is added even when its own load failed, so the table may hold a partly
                // filled row.
                row.Load(result, rowRode);
                mItems.Add(row);
            }
            // The count is checked only after every row has been loaded, so a table with 0 rows or
            // more than 25 rows is still parsed in full before the check reports it.
            CheckElementCount(result, node, XML_NAME, rows, 1, 25);
            if (result.Failed)
            {
                return;
            }
        }

        #endregion Methods

        #region IList<LoadSensingTableRow> Members (5)

        /// <summary>
        /// Gets a LoadSensing item.
        /// </summary>
        /// <param name="index">The index of the item.</param>
        /// <returns>The item at the given index.</returns>
        public FBLoadSensingTableRow this[int index]
        {
            get
            {
                return mItems[index];
            }
            set
            {
                if (IsReadOnly)
                {
                    throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<LoadSensingTableRow>"));                    
                }
                // The new row is stored as given; its Parent is not changed to this table.
                mItems[index] = value;
            }
        }


        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(FBLoadSensingTableRow item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<LoadSensingTableRow>"));                
            }
            // Duplicates and null are accepted, since List allows both.
            mItems.Add(item);
        }

        /// <summary>
        /// Inits the rows list.
        /// </summary>
        public void Clear()
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<LoadSensingTableRow>"));                
            }
            mItems.Clear();
        }

        /// <summary>
        /// Gets the number of items of the LoadSensing table.
        /// </summary>
        public int Count
        {
            get { return mItems.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether the list is read only.
        /// </summary>
        /// <value>
        /// <c>true</c> if the list is read only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get { return false; }
        }

        #endregion

        #region IEnumerable Members (1)

        /// <summary>
        /// Gets the an enumerator object of all LoadSensing table rows.
        /// </summary>
        /// <returns>A result LoadSensing rows enumerator object.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        #endregion

        #region SerializationElement Members (1)

        /// <summary>
        /// Returns a new list each time, so callers can change it without changing the table. It is
        /// empty when mItems is null.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
	        get 
	        { 
                List<SerializationElement> children = new List<SerializationElement>();
                if (mItems != null)
                {
                    children.AddRange(mItems);
                }
                return children;
	        }
        }

        #endregion
    }
}
