/*
 * Keeps the ordered list of comment entries that belong to a TwinSafeGroup or a UserFB, and moves
 * it to and from a Comments XML element. Load clears the list, then builds one Comment per direct
 * Comment child in document order, each with this list as parent, and accepts having none. Write
 * opens the Comments element and asks each entry to write itself in list order, stopping at the
 * first failure. The same list is exposed through IList<Comment>, so callers can edit it between a
 * load and a write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /* <Comments>
     *   <Comment>
     *     <Text>Comment0_1</Text>
     *     <AssignedComponents>
     *       <ItemId>FB_Diag_0.SubNetwork_ID</ItemId>
     *       <ItemId>FB_Diag_0.TCOff</ItemId>
     *       <ItemId>FB_Diag_0.TCStop</ItemId>
     *     </AssignedComponents>
     *   </Comment>
     *   <Comment>
     *     <Text>Comment0_2</Text>
     *     <AssignedComponents>
     *       <ItemId>FB_Diag_0.Scanner_flgStart</ItemId>
     *       <ItemId>FB_Diag_0.HWDiag</ItemId>
     *       <ItemId>U404P.SRA3.Out1.Diag_Test_OK</ItemId>
     *     </AssignedComponents>
     *   </Comment>
     *   <Comment>
     *     <Text>Comment1_1</Text>
     *     <AssignedComponents>
     *       <ItemId>FB_Diag_0.Scanner_flgStart</ItemId>
     *       <ItemId>FB_Diag_0.HWDiag</ItemId>
     *       <ItemId>U404P.SRA3.Out1.Diag_Test_OK</ItemId>
     *       <ItemId>U404P.SRA3.Out1.External_Echo_0_OK</ItemId>
     *       <ItemId>U404P.SRA3.Out1.External_Echo_1_OK</ItemId>
     *     </AssignedComponents>
     *   </Comment>
     * </Comments>
     */
    public class Comments : SerializationElement, IList<Comment>
    {
        #region Constants

        public const string XML_NAME = "Comments";
        #endregion

        #region Additional public properties

        /// <summary>
        /// Parent is cast; the result is null when Parent is not a TwinSafeGroup, and UserFb below
        /// works the same way for UserFB.
        /// </summary>
        public TwinSafeGroup TwinSafeGroup { get { return this.Parent as TwinSafeGroup; } }

        public UserFB UserFb { get { return this.Parent as UserFB; } }
        #endregion


        /// <summary>
        /// Backing list; Initialize puts a new empty list here during construction, so every IList
        /// member can use it without a null check.
        /// </summary>
        private List<Comment> mItems = default(List<Comment>);

        #region Constructors

        public Comments(TwinSafeGroup parent)
          : base(parent)
        {
            this.Initialize();
        }


        public Comments(UserFB parent)
          : base(parent)
        {
            this.Initialize();
        }


        #endregion


        #region Additional SerializationElement properties

        /// <summary>
        /// Returns a new list on each get, so adding to or removing from the returned sequence does
        /// not alter this collection.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get {
                var children = new List<SerializationElement>();

                if (this.mItems != null)
                {
                    children.AddRange(this.mItems);
                }

                return children;
            }
        }
        #endregion


        #region Public methods

        #region Implementation of SerializationElement

        #region Load from XML node

        /// <summary>
        /// Load calls this first, so loading replaces any comments already held instead of
        /// appending to them.
        /// </summary>
        private void Initialize()
        {
            // this call needed to set all optional fields
            this.mItems = new List<Comment>();
        }


        public override void Load(ConversionMessages result, XmlNode node)
        {
            this.Initialize();

            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }

            if (result.Failed)
            {
                return;
            }
            this.LoadChildNodes(result, node);
            if (result.Failed)
            {
                return;
            }
        }


        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // SelectNodes with a bare name matches only direct children, so Comment elements
            // nested deeper are not picked up.
            var nodes = node.SelectNodes(Comment.XML_NAME);
            foreach (XmlNode n in nodes)
            {
                var comment = new Comment(this);
                // Each comment is added even when its load fails; once result.Failed is set, later
                // Comment.Load calls return right after resetting, so the remaining entries are
                // added with null Text and AssignedComponents.
                comment.Load(result, n);
                this.mItems.Add(comment);
            }

            // Only a minimum of zero is passed here, unlike the bounds of 1 and 1 used inside
            // Comment, so an empty Comments element loads without a message.
            CheckElementCount(result, node, Comment.XML_NAME, nodes, 0);
            if (result.Failed)
            {
                return;
            }
        }

        #endregion


        #region Write to XML node

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // version number
            if (version < new Version(0, 19))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (result.Failed)
            {
                return;
            }

            // With no entries the element is still written; XmlTextWriter closes an element that
            // has no content in the short form <Comments />.
            writer.WriteStartElement(XML_NAME);

            foreach (var comment in this)
            {
                // Each Comment checks its own Text and AssignedComponents, so one incomplete entry
                // stops the loop and the entries after it are not written.
                comment.Write(result, writer, version);
                if (result.Failed)
                {
                    // Returning here skips WriteEndElement, so the output is left unfinished and
                    // result.Failed is what marks it.
                    return;
                }
            }

            writer.WriteEndElement();
        }


        #endregion
        #endregion
        #endregion


        #region Implementation of IList<Comment>

        public int IndexOf(Comment item)
        {
            return this.mItems.IndexOf(item);
        }


        /// <summary>
        /// Goes straight to List.Insert, so an index outside 0..Count throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void Insert(int index, Comment item)
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException(String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Comment>"));
            }
            this.mItems.Insert(index, item);
        }


        public void RemoveAt(int index)
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException(String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Comment>"));
            }
            this.mItems.RemoveAt(index);
        }


        /// <summary>
        /// Both accessors index mItems directly, so an index outside 0..Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Comment this[int index]
        {
            get { return this.mItems[index]; }
            set {
                if (this.IsReadOnly)
                {
                    throw new NotSupportedException(String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Comment>"));
                }
                this.mItems[index] = value;
            }
        }
        #endregion


        #region Implementation of ICollection<Comment>


        /// <summary>
        /// Add does not change the item's parent; items added here are written by Write in the
        /// position they take in the list.
        /// </summary>
        public void Add(Comment item)
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException(String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Comment>"));
            }
            this.mItems.Add(item);
        }


        public void Clear()
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException(String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Comment>"));
            }
            this.mItems.Clear();
        }


        public bool Contains(Comment item)
        {
            return this.mItems.Contains(item);
        }


        public void CopyTo(Comment[] array, int arrayIndex)
        {
            this.mItems.CopyTo(array, arrayIndex);
        }


        public int Count
        {
            get { return this.mItems.Count; }
        }


        /// <summary>
        /// Fixed at false, so the list can be edited through every IList and ICollection member.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }


        public bool Remove(Comment item)
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException(String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Comment>"));
            }
            return this.mItems.Remove(item);
        }
        #endregion

        #region Implementation of IEnumerable<Comment>


        /// <summary>
        /// Hands out the list's own enumerator, so changing the list while a foreach over it runs,
        /// as in Write, throws InvalidOperationException.
        /// </summary>
        public IEnumerator<Comment> GetEnumerator()
        {
            return this.mItems.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.mItems.GetEnumerator();
        }
        #endregion
    }
}
