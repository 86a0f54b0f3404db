using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Globalization;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
	/// <summary>
	/// Collection of hash value definitions. InitDefaults always puts a DefaultHashValueCollection
	/// first, followed by the user definitions. XmlSerializer reads and writes it through ReadXml
	/// and WriteXml.
	/// </summary>
	[XmlRoot("HashValueDefinitions")]
	public class HashValueDefinitions :
		ObservableCollection<IHashValueDefinition>,
		IFileModel, IXmlSerializable
	{
		#region Public types / fields

		public static readonly Version LATEST_FILEFORMATVERSION = new Version(1, 0);

		private const string XML_FILEFORMATVERSION = "FileFormatVersion";

		private const string XML_TIMESTAMP = "Timestamp";

		private const string XML_DEFINITION = "Definition";

		private const string XML_TREENODE = "Nodes";

		private const string XML_ID = "Id";

		#endregion

		#region Fields

		private Dictionary<string, byte[]> mHashValueDict;

		private Dictionary<string, string> mHashValueDictTest;

		private Func<bool> mQueryCanChangeCallback;

		private bool mIsSerializing;

		private bool mIsInitializing;

		private Version mFileFormatVersion;

		private bool mCreatingBaseline;

		private HashValueList mBasedOnTree;

		private DateTime mTimestamp;

		#endregion

		#region Properties

		/// <summary>
		/// Used by the GUI to enable/disable edit controls of this object.
		/// </summary>
		public bool IsInitializing
		{
			get { return mIsInitializing; }

			private set
			{
				if (value != mIsInitializing)
				{
					mIsInitializing = value;
					OnPropertyChanged(nameof(IsInitializing));
				}
			}
		}

		public Version FileFormatVersion
		{
			get { return mFileFormatVersion; }

			private set
			{
				if (value != mFileFormatVersion)
				{
					mFileFormatVersion = value;
					OnPropertyChanged(XML_FILEFORMATVERSION);
				}
			}
		}

		public Dictionary<string, byte[]> HashValueDict
		{
			get
			{
				if (mHashValueDict == null)
				{
					mHashValueDict = new Dictionary<string, byte[]>();
				}
				return mHashValueDict;
			}

			set
			{
				mHashValueDict = value;
			}

		}

		public bool HandlingBaselineFile
		{
			get { return mCreatingBaseline; }

			set
			{
				if (value != mCreatingBaseline)
				{
					mCreatingBaseline = value;
					OnPropertyChanged(nameof(HandlingBaselineFile));
				}
			}
		}

		public DateTime Timestamp
		{
			get { return mTimestamp; }
			set
			{
				if (value != mTimestamp)
				{
					mTimestamp = value;
					OnPropertyChanged(XML_TIMESTAMP);
				}
			}
		}

		public HashValueList BasedOnTree
		{
			get { return mBasedOnTree; }

			set
			{
				// Replacement is refused while CanChange() is false, which includes the case where
				// no callback is set outside initialization or serialization.
				if ((value != mBasedOnTree) && CanChange())
				{
					mBasedOnTree = value;
					OnPropertyChanged(nameof(BasedOnTree));
				}
			}
		}

		public Version AssemblyVersionSelected { get; set; }
		#endregion

		public event EventHandler<EventArgs> Changed;

		#region Constructors / destructor
		public HashValueDefinitions()
			:base()
		{
			var oldInitStatus = IsInitializing;
			try
			{
				IsInitializing = true;
				// BasedOnTree must be set before InitDefaults, because InitDefaults calls
				// BasedOnTree.Clear().
				BasedOnTree = new HashValueList(this, true);
				// The handler is attached before InitDefaults fills the collection. OnChanged
				// stays quiet while IsInitializing is true, so construction raises no Changed
				// event.
				this.CollectionChanged += HashValueDefinitions_CollectionChanged;
				InitDefaults();
			}
			finally
			{
				IsInitializing = oldInitStatus;
			}
		}
		#endregion

		#region Methods, Events

		public Func<bool> QueryCanChangeCallback
		{
			get
			{
				return mQueryCanChangeCallback;
			}

			set
			{
				if ((value != mQueryCanChangeCallback))
				{
					mQueryCanChangeCallback = value;
					OnPropertyChanged(nameof(QueryCanChangeCallback));
				}
			}
		}

		public void LoadFromMemoryStream(MemoryStream memStream)
		{
			// The stream is deserialized into a separate instance first, and then its definitions
			// are copied in through CopyFrom.
			var fromStream = CreateFromMemoryStream(memStream);
			CopyFrom(fromStream);
		}

		public MemoryStream SaveToMemoryStream()
		{
			var memStream = new MemoryStream();
			try
			{
				using (var writer = XmlWriter.Create(memStream))
				{
					var serializer = new XmlSerializer(typeof(HashValueDefinitions));
					serializer.Serialize(writer, this);
				}

				// Rewound so callers read from the start; on failure the stream is disposed and
				// the exception is rethrown.
				memStream.Position = 0;
				return memStream;
			}
			catch (Exception)
			{
				memStream.Dispose();
				throw;
			}
		}
		#endregion
		#region ISerializingStatus

		public bool IsSerializing
		{
			get
			{
				return mIsSerializing;
			}

			private set
			{
				if (value != mIsSerializing)
				{
					mIsSerializing = value;
					OnPropertyChanged(nameof(IsSerializing));
				}
			}
		}
		#endregion


		#region IFileModel interface implementations

		public virtual object Clone()
		{
			var output = new HashValueDefinitions();
			output.CopyFrom(this);
			return output;
		}


		/// <summary>
		/// Returns always null as per xml serialization interface spec.
		/// </summary>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Serialize from xml.
		/// </summary>
		/// <param name="reader"></param>
		public void ReadXml(XmlReader reader)
		{
			var oldSerializingState = IsSerializing;
			try
			{
				IsSerializing = true;
				InitDefaults();
				reader.MoveToContent();
				ReadAttributes(reader);
				ReadElements(reader);
			}
			finally
			{
				// The earlier state is put back instead of false, so a nested read inside another
				// serialization keeps the flag set.
				IsSerializing = oldSerializingState;
			}
		}

		/// <summary>
		/// Serialize into xml.
		/// </summary>
		/// <param name="writer"></param>
		public void WriteXml(XmlWriter writer)
		{
			var oldSerializingState = IsSerializing;
			try
			{
				IsSerializing = true;
				WriteAttributes(writer);
				WriteElements(writer);
			}
			finally
			{
				IsSerializing = oldSerializingState;
			}
		}
		#endregion IFileModel interface implementations

		#region (De)serialization

		private void ReadAttributes(XmlReader reader)
		{
			// The default of FileFormatVersion is (Major=0, Minor=0), if not present for compatibility.
			var fileFormatVersionStr = reader.GetAttribute(XML_FILEFORMATVERSION);
			if (!string.IsNullOrWhiteSpace(fileFormatVersionStr))
			{
				FileFormatVersion = Version.Parse(fileFormatVersionStr);
			}
			var timestampString = reader.GetAttribute(XML_TIMESTAMP);
			if (!string.IsNullOrWhiteSpace(timestampString))
			{
				// The culture-independent round-trip form is tried first (exactly, so an older
				// "01.05.2024" is not read month first); older files written in the current culture
				// are still read through DateTime.Parse.
				DateTime parsedTimestamp;
				Timestamp = DateTime.TryParseExact(timestampString, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out parsedTimestamp)
					? parsedTimestamp
					: DateTime.Parse(timestampString);
			}
		}

		// Does not work on first node since it emits reader.NodeType == XmlNodeType.XmlDeclaration and reader.Depth == 0
		private void ReadElements(XmlReader reader)
		{
			int startLevel = (reader.NodeType != XmlNodeType.None) ? reader.Depth : -1;
			var wasEmpty = reader.IsEmptyElement;

			reader.ReadStartElement();

			if (!wasEmpty)
			{
				do
				{
					bool shouldContinue;
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
							ReadElement(reader);
							shouldContinue = true;
							break;
						case XmlNodeType.EndElement:
							shouldContinue = false;
							break;
						default:
							shouldContinue = false;
							break;
					}

					// Safety net if something goes wrong.
					if (!shouldContinue)
					{
						if (!reader.Read())
						{
							// No more nodes to read without reading parent's end element. Stop loop.
							break;
						}
					}
				}
				while ((startLevel < reader.Depth) || ((startLevel == reader.Depth) && (reader.NodeType == XmlNodeType.EndElement)));
				// current node: EndElement on parent element(xml tag "MyElement")
				// next (and last) current node: XmlDeclaration
			}
		}

		protected virtual void ReadElement(XmlReader reader)
		{
			if (reader.NodeType != XmlNodeType.Element)
			{
				return;
			}

			switch (reader.LocalName)
			{
				case XML_DEFINITION:
					var hash = new UserDefinedHashValueCollection();
					hash.ReadXml(reader);
					// A stored definition with the default id is dropped; InitDefaults has already
					// added the default collection.
					if (DefaultHashValueCollection.DefaultHashValueDefinitionId != hash.Id) { 
					Add(hash);
					}
					return;
				case XML_TREENODE:
					var tree = new HashValueList(this, true);
					// The tree is tied to the first definition, which after InitDefaults is the
					// DefaultHashValueCollection, unless definitions were read earlier.
					tree.SetSelectedDefinition(this.FirstOrDefault());
					tree.ReadXml(reader);
					BasedOnTree = tree;
					return;
				default:
					reader.Skip();
					return;
			}
		}

		protected virtual void ReadTimestamp(XmlReader reader)
		{
			Timestamp = reader.ReadContentAsDateTime();

			int startLevel = (reader.NodeType != XmlNodeType.None) ? reader.Depth : -1;
			var wasEmpty = reader.IsEmptyElement;

			reader.ReadStartElement();

			if (!wasEmpty)
			{
				do
				{
					bool shouldContinue;
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
							shouldContinue = true;
							break;
						case XmlNodeType.EndElement:
							shouldContinue = false;
							break;
						default:
							shouldContinue = false;
							break;
					}

					// Safety net if something goes wrong.
					if (!shouldContinue)
					{
						if (!reader.Read())
						{
							// No more nodes to read without reading parent's end element. Stop loop.
							break;
						}
					}
				}
				while ((startLevel < reader.Depth) || ((startLevel == reader.Depth) && (reader.NodeType == XmlNodeType.EndElement)));
			}
		}


		private void WriteAttributes(XmlWriter writer)
		{
			// The latest format version is always written, whatever version was read.
			writer.WriteAttributeString(XML_FILEFORMATVERSION, LATEST_FILEFORMATVERSION.ToString(2));
			writer.WriteAttributeString(XML_TIMESTAMP, Timestamp.ToString("o", CultureInfo.InvariantCulture));
		}

		private void WriteElements(XmlWriter writer)
		{
			foreach (var hashElem in this)
			{
				// The default definition is written only to baseline files; ReadElement then
				// discards it again by its id.
				if (HandlingBaselineFile && (hashElem.GetType() == typeof(DefaultHashValueCollection)))
				{
					writer.WriteStartElement(XML_DEFINITION);
					((DefaultHashValueCollection)hashElem).WriteXml(writer);
					writer.WriteEndElement();
				}
				// The exact type is compared, so instances of derived types are not written.
				if (hashElem.GetType() == typeof(UserDefinedHashValueCollection))
				{
					writer.WriteStartElement(XML_DEFINITION);
					((UserDefinedHashValueCollection)hashElem).WriteXml(writer);
					writer.WriteEndElement();
				}
			}

			if (BasedOnTree != null)
			{
				writer.WriteStartElement(XML_TREENODE);
				BasedOnTree.WriteXml(writer, HandlingBaselineFile);
				writer.WriteEndElement();
			}
		}
		#endregion

		private void InitDefaults()
		{
			// ATTENTION: This type must only be created with FileFormatVersion = Version(1,0) with newer versions there will be further
			//            implications to read and upwards convert new Version(1,0) instances like this, for further information, see
			//            the documentation.
			mFileFormatVersion = LATEST_FILEFORMATVERSION;

			// Clear on the collection raises CollectionChanged, which detaches the removed
			// definitions. The fresh default collection then attaches to this owner.
			BasedOnTree.Clear();

			this.Clear();
			this.Add(new DefaultHashValueCollection());
		}
		/// <summary>
		/// Supports serialization optimization: Since all definitions are serialized into DiffFile, the BasedOnTree (Baseline) may be pruned of
		/// identifier keys no longer required.
		/// </summary>
		/// <param name="keepIds"></param>
		internal void Prune(ICollection<string> keepIds)
		{
			// A null or empty keepIds leaves everything in place instead of pruning every entry.
			if ((keepIds != null) && keepIds.Any() && CanChange())
			{
				foreach (var d in this)
				{
					d.Prune(keepIds);
				}
				BasedOnTree.Prune(keepIds);
			}
		}

		internal int maxNameLength
		{
			get
			{
				return 256;
			}
		}
		internal string GetNameError(string newDefinitionName)
		{
			// Checks run in order and the first failure is returned; an empty string means the
			// name is valid.
			if ((newDefinitionName == string.Empty) || (newDefinitionName == null))
			{
				return "Definition name is empty.";
			}

			// The comparison is exact and case-sensitive, and it includes the definition being
			// renamed, so keeping an unchanged name reports it as not unique.
			var alreadyExists = this.Any(d => d.Name == newDefinitionName);
			if (alreadyExists)
			{
				return "Definition name is not unique.";
			}

			if (newDefinitionName.Length > maxNameLength)
			{
				return string.Format("Definition name length exceeds {0} characters.", maxNameLength);
			}

			if (newDefinitionName.Length != newDefinitionName.Trim().Length)
			{
				return "Definition name contains leading or trailing white-space characters.";
			}
			return string.Empty;
		}

		internal bool IsNameValid(string newDefinitionName)
		{
			var nameError = GetNameError(newDefinitionName);
			return string.IsNullOrEmpty(nameError);
		}

		/// <summary>
		/// Helper function: Checks if this instance may be changed.
		/// </summary>
		protected virtual bool CanChange()
		{
			var canChange = false;
			// Unlike the per-definition CanEdit, a missing callback outside initialization or
			// serialization forbids changes.
			if (IsSerializing)
			{
				canChange = true;
			}
			else if (IsInitializing)
			{
				canChange = true;
			}
			else if (QueryCanChangeCallback != null)
			{
				canChange = QueryCanChangeCallback();
			}
			return canChange;
		}

		private void CopyFrom(HashValueDefinitions other)
		{
			// After InitDefaults, Clear also removes the new default; copies of the definitions of
			// other, including its default, are then attached to this owner, so other keeps its own
			// definitions and their owner.
			InitDefaults();

			Clear();
			foreach (var definition in other)
			{
				Add(((HashValueDefinitionBase)definition).Copy());
			}

			BasedOnTree.CopyFrom(other.BasedOnTree);
			mFileFormatVersion = other.mFileFormatVersion;
			mTimestamp = other.Timestamp;
			// The hash dictionary is copied, not shared with other.
			mHashValueDict = other.mHashValueDict == null ? null : new Dictionary<string, byte[]>(other.mHashValueDict);
			mHashValueDictTest = other.mHashValueDictTest;
		}

		#region INotifyPropertyChanged

		/// <summary>
		/// Helper function for OnPropertyChanged event.
		/// </summary>
		/// <param name="propertyName"></param>
		protected void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		protected virtual void OnChanged()
		{
			var handler = Changed;
			// Changed is suppressed during initialization and serialization, so loading and
			// construction do not report edits.
			if ((handler != null) && !IsInitializing && !IsSerializing)
			{
				handler(this, EventArgs.Empty);
			}
		}

		protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Detaching removed items first keeps a definition that leaves the collection from
			// raising events into this owner.
			if (e.OldItems != null)
			{
				foreach (var definition in e.OldItems.OfType<IHashValueDefinition>())
				{
					if (definition != null)
					{
						definition.HashValueDefinitions = null;
						definition.NameChanged -= Definition_NameChanged;
						definition.CommentChanged -= Definition_CommentChanged;
						definition.IsChangeableChanged -= Definition_IsChangeableChanged;
						definition.HashValueDefinitionChanged -= Definition_HashValueDefinitionChanged;
					}
				}
			}
			if (e.NewItems != null)
			{
				foreach (var definition in e.NewItems.OfType<IHashValueDefinition>())
				{
					if (definition != null)
					{
						definition.HashValueDefinitions = this;
						definition.NameChanged += Definition_NameChanged;
						definition.CommentChanged += Definition_CommentChanged;
						definition.IsChangeableChanged += Definition_IsChangeableChanged;
						definition.HashValueDefinitionChanged += Definition_HashValueDefinitionChanged;
					}
				}
			}
			base.OnCollectionChanged(e);
		}

		private void Definition_NameChanged(object sender, EventArgs e)
		{
			OnChanged();
		}
		private void Definition_CommentChanged(object sender, EventArgs e)
		{
			OnChanged();
		}
		private void Definition_IsChangeableChanged(object sender, EventArgs e)
		{
			OnChanged();
		}
		private void Definition_HashValueDefinitionChanged(object sender, HashValueDefinitionChangedArgs e)
		{
			OnChanged();
		}
		private void HashValueDefinitions_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			OnChanged();
		}
		#endregion

		public static HashValueDefinitions CreateFromMemoryStream(MemoryStream memStream)
		{
			HashValueDefinitions output = null;
			// The caller's stream position is put back even when deserialization throws.
			var oldPosition = memStream.Position;
			try
			{
				memStream.Position = 0;
				using (var reader = XmlReader.Create(memStream))
				{
					var dataSerializer = new XmlSerializer(typeof(HashValueDefinitions));
					output = dataSerializer.Deserialize(reader) as HashValueDefinitions;// This is called before loading real project. Hence, EA(SafetyProject) event handlers are not installed yet.
				}
			}
			finally
			{
				memStream.Position = oldPosition;
			}
			return output;
		}
	}
}
