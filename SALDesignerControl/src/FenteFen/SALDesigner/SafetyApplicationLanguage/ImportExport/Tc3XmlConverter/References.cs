/*
 * Holds the Reference entries of a TwinCAT export as an editable list, and loads and writes the
 * enclosing References element. Load discards current entries, then creates, loads and appends one
 * Reference for each matching child node in document order. All entries share one
 * ConversionMessages instance. Write emits the entries in list order, and the IList members pass
 * straight through to the inner list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    #region References

    public class References : SerializationElement, IList<Reference>
	{
		#region Constants

		public const string XML_NAME = "References";

		#endregion

		#region Fields

		/// <summary>
		/// Created in the constructor and replaced on each Load, so it is never null after
		/// construction.
		/// </summary>
		private List<Reference> mItems;

		#endregion

		#region Properties

		public TwinCATExport TwinCATExport
		{
			get { return Parent as TwinCATExport; }
		}

		public override IEnumerable<SerializationElement> Children
		{
			get
			{
				// Returns a new list on each call, so callers can't add to or remove from the
				// inner list through it.
				List<SerializationElement> children = new List<SerializationElement>();

				if (mItems != null)
					children.AddRange(mItems);

				return children;
			}
		}

		#endregion

		#region Constructors

		public References(TwinCATExport parent)
			:base(parent)
		{
			Initialize();
		}

		private void Initialize()
		{
			mItems = new List<Reference>();
		}

		#endregion

		#region Methods

		#region Load

		public override void Load(ConversionMessages result, XmlNode node)
		{
			// Replaces the list instead of clearing it, so the entries of an earlier load are
			// dropped.
			Initialize();

			if (node == null)
				ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");

			if (result.Failed)
				return;

			LoadChildNodes(result, node);

            if (result.Failed)
                return;
		}

		private void LoadChildNodes(ConversionMessages result, XmlNode node)
		{
			var list = node.SelectNodes(Reference.XML_NAME);

			foreach (XmlNode childNode in list)
			{
				// Each entry gets this collection as parent, so its References property points
				// back here.
				var element = new Reference(this);
				// The result object is shared. A failed child load is recorded there, but the loop
				// does not stop, and the partly loaded entry is still appended.
				element.Load(result, childNode);

				mItems.Add(element);
			}

			// Counting runs only after all children are loaded, against the same node list.
			CheckElementCount(result, node, Reference.XML_NAME, list, 0);

            if (result.Failed)
                return;
		}

		#endregion

		#region Write

		public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
		{
			if (version < new Version(0, 30))
				ExportMessages.NotSupportedVersionNumber(result, this, version);

			if (result.Failed)
				return;
			
			writer.WriteStartElement(XML_NAME); 

			// Iterates in list order, which for loaded data is the order of the source document.
			foreach (var element in this)
			{
				element.Write(result, writer, version); 
				// Stops at the first entry whose Write leaves the result failed; later entries are
				// not written.
				if (result.Failed)
					return;
			}

			writer.WriteEndElement();
		}

		#endregion

		#endregion

		#region IList<Reference>

		/// <summary>
		/// Used by the mutating members to signal a read-only collection; the message comes from a
		/// resource format string.
		/// </summary>
		private static NotSupportedException CreateReadOnlyException()
		{
			return new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<Reference>"));
		}

		public int IndexOf(Reference item)
		{
			return mItems.IndexOf(item);
		}

		public void Insert(int index, Reference item)
		{
			if (IsReadOnly)
				throw CreateReadOnlyException();

			mItems.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			if (IsReadOnly)
				throw CreateReadOnlyException();

			mItems.RemoveAt(index);
		}

		public Reference this[int index]
		{
			get { return mItems[index]; }
			set
			{
				if (IsReadOnly)
					throw CreateReadOnlyException();

				mItems[index] = value;
			}
		}

		#endregion

		#region ICollection<Reference>

		public void Add(Reference item)
		{
			if (IsReadOnly)
				throw CreateReadOnlyException();

			mItems.Add(item);
		}

		public void Clear()
		{
			if (IsReadOnly)
				throw CreateReadOnlyException();

			mItems.Clear();
		}

		public bool Contains(Reference item)
		{
			return mItems.Contains(item);
		}

		public void CopyTo(Reference[] array, int arrayIndex)
		{
			mItems.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get { return mItems.Count; }
		}

		/// <summary>
		/// Always false, so the read-only guards in the mutating members never throw here.
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool Remove(Reference item)
		{
			if (IsReadOnly)
				throw CreateReadOnlyException();

			return mItems.Remove(item);
		}

		#endregion

		#region IEnumerable<Reference>

		public IEnumerator<Reference> GetEnumerator()
		{
			return mItems.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable)mItems).GetEnumerator();
		}

		#endregion
	}

	#endregion
}
