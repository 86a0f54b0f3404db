/*
 * Holds a global variable list as an observable collection of GlobalVariable items that supports
 * undo/redo, change gating, XML serialization and CRC-checked loading and saving through memory
 * streams. Every mutation, whether a property setter or a collection override, first asks
 * CanChange. CanChange allows the change while serializing or initializing; otherwise it returns
 * the QueryCanChangeCallback result, or false if no callback is set. Each applied change builds
 * ModelHierarchyItemChangedEventArgs with undo and redo lambdas and passes them to
 * SuccessorChanged. SuccessorChanged records the change in the UndoManager when allowed and raises
 * Changed. Loading deserializes into a separate instance and then copies it in under
 * IsInitializing; the event args walk the parent chain, and two usage subclasses add a GUID
 * element to their XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL
{
	#region Model Root

	/// <summary>
	/// The list itself is the variable collection; XmlSerializer names the root element
	/// GlobalVariables and uses the IXmlSerializable members below for the content.
	/// </summary>
	[XmlRoot("GlobalVariables")]
	public class GlobalVariableList : ObservableCollection<GlobalVariable>, IVariableContainer, IXmlSerializable, ISerializingStatus, IUndoableFileModel, ICloneable, IGlobalVariableListHierarchyItem
	{
		#region Construction and Init

		/// <summary>
		/// InitDefaults runs with IsInitializing set, so its setters and Clear pass CanChange
		/// instead of being refused. The UndoManager is created afterwards, so nothing from the
		/// default setup is recorded.
		/// </summary>
		public GlobalVariableList()
		{
			bool initStateBackup = IsInitializing;
			try
			{
				this.IsInitializing = true;
				InitDefaults();
				this.UndoManager = new UndoManager();

			}
			finally
			{
				// Restores the saved flag instead of forcing it to false.
				this.IsInitializing = initStateBackup;
			}
		}

		#endregion Construction and Init

		#region File status

		// has the CRC been checked and failed?
		public bool FileCrcMismatch
		{
			// Set by CreateFromMemoryStream and carried over by CopyFrom; it raises
			// PropertyChanged only and creates no undo entry.
			get { return mFileCrcMismatch; }
			internal set
			{
				if (value != mFileCrcMismatch)
				{
					mFileCrcMismatch = value;
					OnPropertyChanged(nameof(FileCrcMismatch));
				}
			}
		}
		private bool mFileCrcMismatch;

		// is initializing - skip change events and checking for read-only state => pure memory operations
		public bool IsInitializing
		{
			get { return mIsInitializing; }
			protected set
			{
				if (value != mIsInitializing)
				{
					mIsInitializing = value;
					OnPropertyChanged(nameof(IsInitializing));
				}
			}
		}
		private bool mIsInitializing;

		// FileFormatVersion property
		public Version FileFormatVersion
		{
			get
			{
				return mFileFormatVersion;
			}
			// If CanChange refuses, the field keeps its old value but PropertyChanged is still
			// raised because the values differ. The undo and redo lambdas call this setter again,
			// so replaying a change passes through the same gate.
			private set
			{
				if (value != mFileFormatVersion)
				{
					if (this.CanChange())
					{
						Version oldValue = mFileFormatVersion;
						Version newValue = value;
						mFileFormatVersion = newValue;
						OnChanged(new ModelHierarchyItemChangedEventArgs(this,
																		 oldValue,
																		 newValue,
																		 () => { FileFormatVersion = oldValue; },
																		 () => { FileFormatVersion = newValue; },
																		 Resources.ChangeFileFormatName));
					}
					// The XML constant equals the property name, so listeners see
					// "FileFormatVersion".
					OnPropertyChanged(XML_FILEFORMATVERSION);
				}
			}
		}
		private Version mFileFormatVersion;

		#endregion File status

		#region IVariableContainer

		#region Share names with GlobalVariableListIdentifiers

		public event EventHandler<VariableContainerNameChangedEventArgs> VariableContainerNameChanged;

		#endregion Share names with GlobalVariableListIdentifiers

		public Guid Id
		{
			get
			{
				return mId;
			}
			private set
			{
				// Same gated, undoable pattern as FileFormatVersion; InitDefaults assigns a fresh
				// Guid here each time it runs.
				if (value != mId)
				{
					if (this.CanChange())
					{
						System.Guid oldValue = mId;
						System.Guid newValue = value;
						mId = newValue;
						OnChanged(new ModelHierarchyItemChangedEventArgs(this,
																		 oldValue,
																		 newValue,
																		 () => { this.Id = oldValue; },
																		 () => { this.Id = newValue; },
																		 Resources.ChangeIdName));
					}
					OnPropertyChanged(XML_ID);
				}
			}
		}
		private Guid mId;

		public VariableScope Scope
		{
			// Fixed value, which also supplies the fallback name in VariableContainerName.
			get { return VariableScope.Global; }
		}

		public string VariableContainerName
		{
			// A null name falls back to the scope name. After setting null, the effective name is
			// "Global".
			get { return mVariableContainerName ?? Scope.ToString(); }
			set
			{
				if (value != mVariableContainerName)
				{
					// Read through the getter, so oldName is the effective name with the fallback
					// applied, not the raw field.
					string oldName = this.VariableContainerName;

					mVariableContainerName = value;

					string actualName = this.VariableContainerName;

					OnPropertyChanged(nameof(VariableContainerName));

					// The name-changed event fires only when the effective name differs. Setting
					// "Global" over a null name raises PropertyChanged only.
					if (oldName != actualName)
					{
						OnVariableContainerNameChanged(oldName, actualName);
					}
				}
			}
		}

		private string mVariableContainerName;

		// nothing to do because IEnumerable interface of variables is the list itself => GlobalVarialbe interface is IVariable
		public IEnumerable<IVariable> Variables
		{
			// Returns the list object itself, not a copy, so callers see later changes, and
			// modifying the list while enumerating this throws.
			get { return this; }
		}

		#endregion IVariableContainer

		#region implementation GlobalVariableList.IVariableContainer

		public bool CanAddNewVariable()
		{
			// Always true; AddNewVariable still checks the change gate itself.
			return true;
		}

		IVariable IVariableContainer.AddNewVariable()
		{
			// Returns null when the change is refused. Otherwise the name comes from GetUniqueName
			// with the counter forced, so an empty list gets "Variable1". Add then goes through
			// InsertItem, which records the undo entry.
			GlobalVariable newVariable = null;
			if (((IGlobalVariableListHierarchyItem)this).SuccessorQueryCanChange(this))
			{
				newVariable = new GlobalVariable(GetUniqueName(XML_VARIABLE, true));
				this.Add(newVariable);
			}
			return newVariable;
		}

		bool IVariableContainer.CanRemoveVariable(IVariable variable)
		{
			// A variable of another IVariable type, or one held by a different list, cannot be
			// removed here.
			return (variable is GlobalVariable) && this.Contains(variable as GlobalVariable);
		}

		bool IVariableContainer.RemoveVariable(IVariable variable)
		{
			bool removed = false;
			if (((IVariableContainer)this).CanRemoveVariable(variable))
			{
				// Remove ends in RemoveItem, which throws InvalidOperationException when CanChange
				// refuses, so this call can throw instead of returning false.
				removed = this.Remove(variable as GlobalVariable);
			}
			return removed;
		}

		bool IVariableContainer.CanCleanupUnusedVariables()
		{
			// True when at least one variable reports IsInUse as false; an empty list gives false.
			return this.Any(v => !v.IsInUse);
		}

		void IVariableContainer.CleanupUnusedVariables()
		{
			if (((IVariableContainer)this).CanCleanupUnusedVariables())
			{
				// Each variable is removed by its own call, so each removal becomes a separate
				// undo entry.
				var unusedList = this.Where(v => !v.IsInUse).ToList();
				if (unusedList.Count > 0)   // don't remove stuff inside enumeration (would throw exception)
				{
					foreach (var gv in unusedList)
					{
						((IVariableContainer)this).RemoveVariable(gv);
					}
				}
			}
		}
		#endregion

		#region Serializing Status

		// is serializing (including serialization) - skip change events and checking for read-only state => pure memory operations
		public bool IsSerializing
		{
			get { return mIsSerializing; }
			private set
			{
				if (value != mIsSerializing)
				{
					// While this is true, SuccessorQueryCanChange allows every change and
					// SuccessorChanged records nothing for undo.
					mIsSerializing = value;
					OnPropertyChanged(nameof(IsSerializing));
				}
			}
		}
		private bool mIsSerializing;

		#endregion Serializing Status

		#region IXmlSerializable

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			// IXmlSerializable expects null here; no schema is provided.
			return null;
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			try
			{
				// Writing does not mutate the list. The flag is reset to false afterwards instead
				// of restoring its previous value.
				this.IsSerializing = true;
				WriteAttributes(writer);
				WriteElements(writer);
			}
			finally
			{
				this.IsSerializing = false;
			}
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			try
			{
				this.IsSerializing = true;
				// Resets to a fresh Guid, a null name and the latest version, and clears all
				// items. This runs while IsSerializing is set, so Clear passes CanChange and no
				// undo entries are recorded. Attributes read next replace the Id only when one is
				// present.
				InitDefaults();
				//use the passed XmlReader, advance it to the next element
				reader.MoveToContent();
				ReadAttributes(reader);
				ReadElements(reader);
			}
			finally
			{
				this.IsSerializing = false;
			}
		}

		#endregion IXmlSerializable

		#region Undo/Redo Manager

		public IUndoManager UndoManager
		{
			get { return mUndoManager; }
			// Setting null turns off undo recording; SuccessorChanged checks for null before
			// adding.
			set
			{
				if (value != mUndoManager)
				{
					mUndoManager = value;
					OnPropertyChanged(nameof(UndoManager));
				}
			}
		}
		private IUndoManager mUndoManager;

		#endregion Undo/Redo Manager

		#region Change status

		// delegate to provide context specific information (e.g. system state is operational), not part of the model/app state
		public Func<bool> QueryCanChangeCallback
		{
			get { return mQueryCanChangeCallback; }
			// Without a callback, every change outside initialization and serialization is
			// refused.
			set
			{
				if (value != mQueryCanChangeCallback)
				{
					mQueryCanChangeCallback = value;
					OnPropertyChanged(nameof(QueryCanChangeCallback));
				}
			}
		}
		private Func<bool> mQueryCanChangeCallback;

		#endregion Change status

		#region FileModel

		public void LoadFromMemoryStream(System.IO.MemoryStream memStream)
		{
			// Builds the loaded list as a separate instance and then copies it into this one under
			// IsInitializing. The load therefore records no undo entries, though Changed is still
			// raised for each copied change.
			GlobalVariableList loadGlobalVariableList = CreateFromMemoryStream(memStream);
			this.CopyFrom(loadGlobalVariableList);
		}

		public System.IO.MemoryStream SaveToMemoryStream()
		{
			// Serializes through the CRC writer, then rereads the whole stream with the CRC reader
			// before returning it. The caller receives the stream at position 0 and owns it; on
			// any exception the stream is disposed and the exception rethrown.
			System.IO.MemoryStream memStream = null;
			try
			{
				memStream = new System.IO.MemoryStream();
				using (var xmlWriter = new Variables.GVL.XmlCrcSerialization.GlobalVariableListXmlCrcWriter(memStream))
				{
					var serializer = new XmlSerializer(typeof(Variables.GVL.GlobalVariableList));
					serializer.Serialize(xmlWriter, this);
				}
				// The stream is rewound so the verification pass reads from the start.
				memStream.Position = 0;
				using (var xmlReader = new Variables.GVL.XmlCrcSerialization.GlobalVariableListXmlCrcReader(memStream))
				{
					while (!xmlReader.EOF) { xmlReader.Read(); }  // CRC is verified after complete read, trivial reading algorithm
				}
				memStream.Position = 0;
				return memStream;
			}
			catch (Exception)
			{
				memStream.Dispose();
				throw;
			}
		}
		#endregion FileModel

		#region IGlobalVariableListHierarchyItem

		/// <summary>
		/// The list is the root of the hierarchy: it has no parent and its children are its
		/// variables. GlobalVariableListChangedEventArgs stops its parent walk here.
		/// </summary>
		GlobalVariableList IGlobalVariableListHierarchyItem.Root { get { return this; } }

		IGlobalVariableListHierarchyItem IGlobalVariableListHierarchyItem.Parent { get { return null; } }

		IEnumerable<IGlobalVariableListHierarchyItem> IGlobalVariableListHierarchyItem.Children { get { return this; } }

		/// <summary>
		/// Query the model whether a successor can change
		/// </summary>
		/// <param name="successor"></param>
		/// <returns>true if the successor can change otherwise false</returns>
		bool IGlobalVariableListHierarchyItem.SuccessorQueryCanChange(IGlobalVariableListHierarchyItem successor)
		{
			// Default is false, so a list without a callback refuses changes outside
			// initialization and serialization.
			bool ret = false;
			if (this.IsSerializing)
			{
				ret = true; // deserialization changes GVL
			}
			else if (this.IsInitializing)
			{
				ret = true;
			}
			else if (this.QueryCanChangeCallback != null)
			{
				ret = this.QueryCanChangeCallback();
			}
			return ret;
		}

		/// <summary>
		/// Notification that a successor has changed.
		/// </summary>
		/// <param name="successor">the changed object</param>
		/// <param name="e">change details</param>
		void IGlobalVariableListHierarchyItem.SuccessorChanged(IGlobalVariableListHierarchyItem successor, ModelHierarchyItemChangedEventArgs e)
		{
			// add the undo/redo item
			if (this.mUndoManager != null && !this.mUndoManager.IsInUndoOrRedo && !IsInitializing && !IsSerializing)
			{
				this.mUndoManager.Add(e);
			}

			// raise the list changed event
			GlobalVariableListChangedEventArgs args = new GlobalVariableListChangedEventArgs(e.Source as IGlobalVariableListHierarchyItem);
			// Changed is raised even when the undo entry was skipped.
			OnChanged(args);
		}

		#endregion IGlobalVariableListHierarchyItem

		#region ICloneable

		/// <summary>
		/// The clone gets its own UndoManager and no QueryCanChangeCallback. CopyFrom copies the
		/// Id, so the clone has the same Id as the source.
		/// </summary>
		public virtual object Clone()
		{
			// new instance
			GlobalVariableList clone = new GlobalVariableList();

			// copy over
			clone.CopyFrom(this);

			return clone;
		}

		#endregion ICloneable

		#region ObservableCollection overloads

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			// Old items are detached before new items are attached. For a replace of the same
			// instance, the variable therefore ends up pointing at this list. Back-references are
			// set before base raises CollectionChanged, so handlers see the updated parent.
			if (e.OldItems != null)
			{
				foreach (object obj in e.OldItems)
				{
					GlobalVariable variable = obj as GlobalVariable;
					if (variable != null)
					{
						variable.GlobalVariableList = null;
					}
				}
			}

			if (e.NewItems != null)
			{
				foreach (object obj in e.NewItems)
				{
					GlobalVariable variable = obj as GlobalVariable;
					if (variable != null)
					{
						variable.GlobalVariableList = this;
					}
				}
			}

			// notify that the list has changed
			base.OnCollectionChanged(e);
		}

		protected override void ClearItems()
		{
			// Unlike the property setters, which skip refused changes, the collection overrides
			// throw InvalidOperationException. InitDefaults calls Clear, so it must only run while
			// initializing or serializing, or when the callback allows changes.
			if (this.CanChange())
			{
				ObservableCollection<GlobalVariable> oldValue = new ObservableCollection<GlobalVariable>(this);
				base.ClearItems();
				var newValue = new ObservableCollection<GlobalVariable>(this);
				OnChanged(new ModelHierarchyItemChangedEventArgs(this,
																 oldValue,
																 newValue,
																 () => {
																	 // Undo re-adds the saved variables one by one, each
																	 // through InsertItem; redo clears again.
																	 foreach (var v in oldValue) { this.Add(v); }
																 },
																 () => { ClearItems(); },
																 Resources.ClearVariablesName));
			}
			else { throw new InvalidOperationException(); }
		}

		protected override void InsertItem(int index, GlobalVariable item)
		{
			if (this.CanChange())
			{
				var oldValue = new ObservableCollection<GlobalVariable>(this);
				base.InsertItem(index, item);
				var newValue = new ObservableCollection<GlobalVariable>(this);
				// Undo removes at the same index, which is only correct if later changes were
				// undone first, as the undo history replays in reverse order.
				OnChanged(new ModelHierarchyItemChangedEventArgs(this,
																 oldValue,
																 newValue, () => { this.RemoveAt(index); },
																 () => { InsertItem(index, item); },
																 Resources.AddVariableName));
			}
			else { throw new InvalidOperationException(); }
		}

		protected override void MoveItem(int oldIndex, int newIndex)
		{
			if (this.CanChange())
			{
				var oldValue = new ObservableCollection<GlobalVariable>(this);
				base.MoveItem(oldIndex, newIndex);
				var newValue = new ObservableCollection<GlobalVariable>(this);
				// Undo moves the item back by swapping the two indices, for example a move from 2
				// to 0 is undone by moving from 0 to 2.
				OnChanged(new ModelHierarchyItemChangedEventArgs(this,
																 oldValue,
																 newValue,
																 () => { MoveItem(newIndex, oldIndex); },
																 () => { MoveItem(oldIndex, newIndex); },
																 Resources.ChangeVariablesName));
			}
			else { throw new InvalidOperationException(); }
		}

		protected override void SetItem(int index, GlobalVariable item)
		{
			if (this.CanChange())
			{
				var oldValue = new ObservableCollection<GlobalVariable>(this);
				// Captured before the replacement so undo can put the original variable back at
				// this index.
				var replacedItem = this[index];
				base.SetItem(index, item);
				var newValue = new ObservableCollection<GlobalVariable>(this);
				OnChanged(new ModelHierarchyItemChangedEventArgs(this,
																 oldValue,
																 newValue,
																 () => { SetItem(index, replacedItem); },
																 () => { SetItem(index, item); },
																 Resources.ChangeVariablesName));
			}
			else { throw new InvalidOperationException(); }
		}

		protected override void RemoveItem(int index)
		{
			if (this.CanChange())
			{
				var oldValue = new ObservableCollection<GlobalVariable>(this);
				// Captured before removal so undo can reinsert the same instance at its old index.
				var removedItem = this[index];
				base.RemoveItem(index);
				var newValue = new ObservableCollection<GlobalVariable>(this);
				OnChanged(new ModelHierarchyItemChangedEventArgs(this,
																 oldValue,
																 newValue,
																 () => { InsertItem(index, removedItem); },
																 () => { RemoveItem(index); },
																 Resources.RemoveVariableName));
			}
			else { throw new InvalidOperationException(); }
		}

		#endregion ObservableCollection overloads

		#region Static Methods

		/// <summary>
		/// A CRC mismatch does not throw here; it sets FileCrcMismatch on the result instead.
		/// Reading starts at position 0, and the caller's original position is restored even if
		/// deserialization fails.
		/// </summary>
		public static GlobalVariableList CreateFromMemoryStream(System.IO.MemoryStream memStream)
		{
			GlobalVariableList loadGlobalVariableList = null;
			long oldPos = memStream.Position;
			try
			{
				memStream.Position = 0;
				using (var xmlReader = new Variables.GVL.XmlCrcSerialization.GlobalVariableListXmlCrcReader(memStream))
				{
					xmlReader.CrcSettings.ThrowExceptionOnCrcMismatch = false;
					var serializer = new System.Xml.Serialization.XmlSerializer(typeof(Variables.GVL.GlobalVariableList));
					loadGlobalVariableList = serializer.Deserialize(xmlReader) as Variables.GVL.GlobalVariableList;
					// IsCrcVerified is read after Deserialize has consumed the document.
					loadGlobalVariableList.FileCrcMismatch = !xmlReader.IsCrcVerified;
				}
			}
			finally
			{
				memStream.Position = oldPos;
			}
			return loadGlobalVariableList;
		}

		#endregion Static Methods

		#region Helper

		protected virtual void InitDefaults()
		{
			// Id and the name go through their setters and change events, the version is written
			// to the field directly without an event, and Clear goes through ClearItems with its
			// gate.
			this.Id = System.Guid.NewGuid();
			this.VariableContainerName = null;
			this.mFileFormatVersion = LATEST_FILEFORMATVERSION;
			this.Clear();
		}

		protected virtual bool CanChange()
		{
			// Delegates to the root's hierarchy query, passing this list as the successor.
			return ((IGlobalVariableListHierarchyItem)this).SuccessorQueryCanChange(this);
		}

		/// <summary>
		/// This overload enters the undo path through SuccessorChanged; the other overload only
		/// raises Changed.
		/// </summary>
		protected virtual void OnChanged(ModelHierarchyItemChangedEventArgs e)
		{
			((IGlobalVariableListHierarchyItem)this).SuccessorChanged(this, e);
		}

		protected virtual void OnChanged(GlobalVariableListChangedEventArgs args)
		{
			changed?.Invoke(this, args);
		}

		/// <summary>
		/// Explicit add and remove accessors forward to this private field; OnChanged invokes it.
		/// </summary>
		private event EventHandler<GlobalVariableListChangedEventArgs> changed;
		/// <summary>
		/// Raised when the list has changed
		/// </summary>
		public event EventHandler<GlobalVariableListChangedEventArgs> Changed
		{
			add
			{
				changed += value;
			}
			remove
			{
				changed -= value;
			}
		}

		// raise PropertyChanged with property name
		protected void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		// raise VariableContainerNameChanged
		private void OnVariableContainerNameChanged(string oldName, string newName)
		{
			this.VariableContainerNameChanged?.Invoke(this, new VariableContainerNameChangedEventArgs(oldName, newName));
		}

		// document property names, also in serialization (writer/reader)
		private const string XML_ID = "Id";
		private const string XML_FILEFORMATVERSION = "FileFormatVersion";
		private const string XML_VARIABLE = "Variable";

		/// <summary>
		/// Written to XML as "1.0" because WriteAttributes uses ToString(2).
		/// </summary>
		private static readonly Version LATEST_FILEFORMATVERSION = new Version(1, 0);

		protected virtual void WriteAttributes(System.Xml.XmlWriter writer)
		{
			System.Guid xmlId = this.Id;
			writer.WriteAttributeString(XML_ID, System.Xml.XmlConvert.ToString(xmlId));
			// The attribute is left out only when the field is null.
			if ((Version)null != mFileFormatVersion)
			{
				// ToString(2) writes major.minor only, for example "1.0".
				writer.WriteAttributeString(XML_FILEFORMATVERSION, mFileFormatVersion.ToString(2));
			}
		}

		protected virtual void WriteElements(System.Xml.XmlWriter writer)
		{
			foreach (GlobalVariable variableItem in this)
			{
				// Each variable is wrapped in a Variable element, with GlobalVariable.WriteXml
				// writing its contents inside.
				writer.WriteStartElement(XML_VARIABLE);
				variableItem.WriteXml(writer);
				writer.WriteEndElement();
			}
		}

		protected virtual void ReadAttributes(System.Xml.XmlReader reader)
		{
			string readString;
			// A missing or blank attribute, or Guid.Empty, keeps the Guid assigned by
			// InitDefaults. Malformed text makes XmlConvert.ToGuid throw.
			readString = reader.GetAttribute(XML_ID);
			if (false == String.IsNullOrWhiteSpace(readString))
			{
				System.Guid newIdentifier = System.Xml.XmlConvert.ToGuid(readString);
				if (Guid.Empty != newIdentifier)
				{
					Id = newIdentifier;
				}
			}
			readString = reader.GetAttribute(XML_FILEFORMATVERSION);
			if (false == String.IsNullOrWhiteSpace(readString))
			{
				// Version.Parse throws on malformed text; the setter passes CanChange because
				// IsSerializing is set.
				FileFormatVersion = Version.Parse(readString);
			}
		}

		private void ReadElements(System.Xml.XmlReader reader)
		{
			// initialDepth is the container's depth, or -1 before the first read. The loop runs
			// while the reader is inside the container or on its end tag, and that end tag is read
			// past before the loop stops. For example, with the root at depth 0: after the last
			// Variable, the reader sits on the end tag at depth 0, reads past it, and the next
			// node fails the condition.
			int initialDepth = reader.NodeType != XmlNodeType.None ? reader.Depth : -1;
			bool isEmptyElement = reader.IsEmptyElement;
			// Move past container
			reader.ReadStartElement();
			if (!isEmptyElement)
			{
				do
				{
					bool isParsed;
					// Only parse start tags.
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
							// ReadElement must consume the whole element it is given, so the loop
							// does not call Read after it; an override that leaves the reader in
							// place would loop forever.
							ReadElement(reader);
							isParsed = true;
							break;
						case XmlNodeType.EndElement:
							isParsed = false;
							break;
						default:
							isParsed = false;
							break;
					}

					// only read on in case of a non-parsed node
					if (!isParsed && !reader.Read())
					{
						// End of input ends the loop.
						break;
					}
				}
				while ((initialDepth < reader.Depth)
					|| ((initialDepth == reader.Depth) && (reader.NodeType == XmlNodeType.EndElement)));
			}
		}

		protected virtual void ReadElement(System.Xml.XmlReader reader)
		{
			// potentially interrupting situation
			if (reader.NodeType != XmlNodeType.Element)
			{
				return;
			}

			// start of the real processing, think about what will happen when calling Read* variants in a reader

			if (reader.LocalName == XML_VARIABLE)
			{
				// Add goes through InsertItem while IsSerializing is set, so the variable is
				// attached to this list but no undo entry is recorded.
				GlobalVariable variableItem = new GlobalVariable();
				variableItem.ReadXml(reader);
				this.Add(variableItem);
			}
			else // not already handled by a calling loop hierarchy level
			{
				// Skips the unknown element together with its children and moves to the next
				// sibling.
				reader.Skip();
			}
		}

		public virtual void CopyFrom(GlobalVariableList copyFrom)
		{
			// InitDefaults first empties this list, and the copy then runs under IsInitializing,
			// so no undo entries are made. The Id is copied, and each source variable is added as
			// the result of its Clone, not as the source instance.
			bool initStateBackup = this.IsInitializing;
			try
			{
				this.IsInitializing = true;
				InitDefaults();
				this.FileCrcMismatch = copyFrom.FileCrcMismatch;
				this.Id = copyFrom.Id;
				this.VariableContainerName = copyFrom.VariableContainerName;
				this.FileFormatVersion = copyFrom.FileFormatVersion;
				foreach (GlobalVariable item in copyFrom)
				{
					this.Add((GlobalVariable)item.Clone());
				}
			}
			finally
			{
				this.IsInitializing = initStateBackup;
			}
		}

		private string GetUniqueName(string proposal, bool alwaysAppendCounterPrefix)
		{
			// Blank names are ignored. The default HashSet comparer is used, so "Variable1" and
			// "variable1" are treated as different names.
			HashSet<string> usedNames = new HashSet<string>(this.Select(v => v.Name).Where(s => !String.IsNullOrWhiteSpace(s)));
			if (String.IsNullOrWhiteSpace(proposal))
			{
				proposal = XML_VARIABLE;
			}
			int counter = 0;
			string uniqueName = proposal;
			if (alwaysAppendCounterPrefix)
			{
				// With the counter forced, names start at 1. Example: with "Variable1" and
				// "Variable2" taken, this tries Variable1, then Variable2, then returns
				// "Variable3". Without forcing, the bare proposal is used if it is free.
				uniqueName = string.Format("{0}{1}", proposal, ++counter);
			}
			while (usedNames.Contains(uniqueName))
			{
				uniqueName = string.Format("{0}{1}", proposal, ++counter);
			}
			return uniqueName;
		}

		#endregion Helper

	}

	#endregion Model Root

	#region EventSupport

	/// <summary>
	/// Event args for a global variable list change
	/// </summary>
	public class GlobalVariableListChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the source of the change
		/// </summary>
		public object Source { get; private set; }

		/// <summary>
		/// Gets the list that contains the change
		/// </summary>
		public GlobalVariableList List { get; private set; }

		/// <summary>
		/// Gets the top-level variable that contains the change
		/// </summary>
		public GlobalVariable Variable { get; private set; }

		/// <summary>
		/// Gets the variable usages that contain the change
		/// </summary>
		public GlobalVariableUsages Usages { get; private set; }

		/// <summary>
		/// Gets the variable usage that contains the change
		/// </summary>
		public GlobalVariableUsage Usage { get; private set; }

		/// <summary>
		/// Internal ctor
		/// </summary>
		/// <param name="source">source of the change</param>
		internal GlobalVariableListChangedEventArgs(IGlobalVariableListHierarchyItem source)
		{
			// A null source is rejected before the walk starts.
			if (null == source) { throw new ArgumentNullException("source"); }
			Source = source;
			IGlobalVariableListHierarchyItem item = source;
			// Walks from the source up through Parent until the list root, whose Parent is null,
			// and fills one property per level. A change in a usage sets Usage, Usages, Variable
			// and List.
			while (null != item)
			{
				InitializeProperty(item);
				item = item.Parent;
			}
		}

		/// <summary>
		/// Initialize a hierarchy item property for the event argument
		/// </summary>
		/// <param name="item">hierarchy item</param>
		private void InitializeProperty(IGlobalVariableListHierarchyItem item)
		{
			if (item != null)
			{
				// Types are tested in this order and the first match wins; an item matching none
				// of them sets nothing.
				if (item is GlobalVariableList)
				{
					this.List = item as GlobalVariableList;
					return;
				}
				if (item is GlobalVariable)
				{
					this.Variable = item as GlobalVariable;
					return;
				}
				if (item is GlobalVariableUsages)
				{
					this.Usages = item as GlobalVariableUsages;
					return;
				}
				if (item is GlobalVariableUsage)
				{
					this.Usage = item as GlobalVariableUsage;
					return;
				}
			}
		}
	}

	/// <summary>
	/// Event args for a Name change
	/// </summary>
	public class GlobalVariableNameChangedEventArgs : EventArgs
	{

		/// <summary>
		/// The old name
		/// </summary>
		public string OldName { get; private set; }

		/// <summary>
		/// The new name
		/// </summary>
		public string NewName { get; private set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="oldName">the old name</param>
		/// <param name="newName">the new Name</param>
		public GlobalVariableNameChangedEventArgs(string oldName, string newName)
		{
			this.OldName = oldName;
			this.NewName = newName;
		}
	}

	#endregion EventSupport

	#region public GlobalVariableUsage class

	#region BlockFB usage

	/// <summary>
	/// Usage variant whose extra state is a group port GUID, serialized as a ModelElementId element
	/// after the base elements.
	/// </summary>
	public class GlobalVariableGroupPortUsage : GlobalVariableUsage, IGroupPortUsage
	{
		private const string XML_MODELELEMENTID = "ModelElementId";

		public GlobalVariableGroupPortUsage()
		{
			bool initStateBackup = this.IsInitializing;
			try
			{
				this.IsInitializing = true;
				// The field already defaults to Guid.Empty, so here the setter finds no change and
				// raises nothing.
				InitDefaults();
			}
			finally
			{
				this.IsInitializing = initStateBackup;
			}
		}


		#region override for serialization of additional items

		protected override void WriteElements(System.Xml.XmlWriter writer)
		{
			// base first
			base.WriteElements(writer);

			// then own stuff
			writer.WriteStartElement(XML_MODELELEMENTID);
			// The element is always written; for Guid.Empty it stays empty, and ReadElement maps
			// blank text back to Guid.Empty.
			if (this.GroupPortId != System.Guid.Empty)
			{
				writer.WriteString(System.Xml.XmlConvert.ToString(GroupPortId));
			}
			writer.WriteEndElement();
		}


		protected override void ReadElement(System.Xml.XmlReader reader)
		{
			if (reader.NodeType != XmlNodeType.Element) { return; }

			if (reader.LocalName == XML_MODELELEMENTID)
			{
				// ReadElementString consumes the whole element, which satisfies the caller's rule
				// that an element must be consumed; malformed GUID text throws.
				string elementText = reader.ReadElementString();
				this.GroupPortId = String.IsNullOrWhiteSpace(elementText) ? Guid.Empty : System.Xml.XmlConvert.ToGuid(elementText);
			}
			else
			{
				// Unrecognized elements go to the base usage reader.
				base.ReadElement(reader);
			}
		}
		#endregion override for serialization of additional items

		#region ICloneable

		public override object Clone()
		{
			// new instance
			GlobalVariableGroupPortUsage clone = new GlobalVariableGroupPortUsage();

			// copy over
			clone.CopyFrom(this);

			return clone;
		}

		#endregion ICloneable

		#region copy support

		public override void CopyFrom(GlobalVariableUsage copyFrom)
		{
			bool initStateBackup = this.IsInitializing;
			try
			{
				this.IsInitializing = true;
				// The port id is reset before the base copy. It is taken from the source only when
				// the source is the same subclass; otherwise it stays Guid.Empty.
				InitDefaults();
				base.CopyFrom(copyFrom);
				GlobalVariableGroupPortUsage copyFromVarible = copyFrom as GlobalVariableGroupPortUsage;
				if (null != copyFromVarible)
				{
					this.GroupPortId = copyFromVarible.GroupPortId;
				}
			}
			finally
			{
				this.IsInitializing = initStateBackup;
			}
		}

		#region support point: target assign usage

		/// <summary>
		/// true for target input or output/assignment direction
		/// false for target input reference direction
		/// </summary>
		public bool TargetAssignsValueToVariable { get { return this.IsAssignment; } }

		#endregion support point: target assign usage

		#endregion copy support

		#region IGroupPortUsageCollectionItem
		public Guid GroupPortId
		{
			get { return mModelElementId; }
			set
			{
				if (value != mModelElementId)
				{
					// Same gated, undoable pattern as the list's setters; undo and redo reassign
					// through this setter.
					if (this.CanChange())
					{
						Guid oldValue = mModelElementId;
						Guid newValue = value;
						mModelElementId = newValue;
						OnChanged(new ModelHierarchyItemChangedEventArgs(this,
																		 oldValue,
																		 newValue,
																		 () => { this.GroupPortId = oldValue; },
																		 () => { this.GroupPortId = newValue; },
																		 Resources.ChangeVariableUsageName));
					}
					// PropertyChanged carries the element name "ModelElementId", not the property
					// name.
					OnPropertyChanged(XML_MODELELEMENTID);
				}
			}
		}
		private Guid mModelElementId;

		#endregion IUsageTargetType

		private void InitDefaults()
		{
			this.GroupPortId = Guid.Empty;
		}
	}
	#endregion BlockFB usage
	#region TcSafeLogic usage

	/// <summary>
	/// Same structure as the group port usage, but the GUID is exposed as FbPortId through
	/// IFbPortUsage; it uses the same ModelElementId XML element name.
	/// </summary>
	public class GlobalVariableFbPortUsage : GlobalVariableUsage, IFbPortUsage
	{
		private const string XML_MODELELEMENTID = "ModelElementId";

		public GlobalVariableFbPortUsage()
		{
			bool initStateBackup = this.IsInitializing;
			try
			{
				this.IsInitializing = true;
				InitDefaults();
			}
			finally
			{
				this.IsInitializing = initStateBackup;
			}
		}

		#region override for serialization of additional items

		protected override void WriteElements(System.Xml.XmlWriter writer)
		{
			// base first
			base.WriteElements(writer);

			// then own stuff
			writer.WriteStartElement(XML_MODELELEMENTID);
			// An empty ModelElementId element stands for Guid.Empty and reads back as Guid.Empty.
			if (this.FbPortId != System.Guid.Empty)
			{
				writer.WriteString(System.Xml.XmlConvert.ToString(FbPortId));
			}
			writer.WriteEndElement();
		}

		protected override void ReadElement(System.Xml.XmlReader reader)
		{
			if (reader.NodeType != XmlNodeType.Element) { return; }

			if (reader.LocalName == XML_MODELELEMENTID)
			{
				string elementText = reader.ReadElementString();
				// Consumes the element; blank text maps to Guid.Empty, malformed text throws.
				this.FbPortId = String.IsNullOrWhiteSpace(elementText) ? Guid.Empty : System.Xml.XmlConvert.ToGuid(elementText);
			}
			else
			{
				base.ReadElement(reader);
			}
		}
		#endregion override for serialization of additional items

		#region ICloneable

		public override object Clone()
		{
			// new instance
			GlobalVariableFbPortUsage clone = new GlobalVariableFbPortUsage();

			// copy over
			clone.CopyFrom(this);

			return clone;
		}

		#endregion ICloneable

		#region copy support

		public override void CopyFrom(GlobalVariableUsage copyFrom)
		{
			bool initStateBackup = this.IsInitializing;
			try
			{
				this.IsInitializing = true;
				InitDefaults();
				// The base copy runs after the reset, and FbPortId is copied only from another fb
				// port usage.
				base.CopyFrom(copyFrom);
				GlobalVariableFbPortUsage copyFromVarible = copyFrom as GlobalVariableFbPortUsage;
				if (null != copyFromVarible)
				{
					this.FbPortId = copyFromVarible.FbPortId;
				}
			}
			finally
			{
				this.IsInitializing = initStateBackup;
			}
		}

		#region support point: target assign usage

		/// <summary>
		/// true for target input or output/assignment direction
		/// false for target input reference direction
		/// </summary>
		public bool TargetAssignsValueToVariable { get { return this.IsAssignment; } }

		#endregion support point: target assign usage

		#endregion copy support

		#region IFbPortUsageCollectionItem
		public Guid FbPortId
		{
			get { return mModelElementId; }
			set
			{
				if (value != mModelElementId)
				{
					if (this.CanChange())
					{
						Guid oldValue = mModelElementId;
						Guid newValue = value;
						mModelElementId = newValue;
						OnChanged(new ModelHierarchyItemChangedEventArgs(this,
																		 oldValue,
																		 newValue,
																		 () => { this.FbPortId = oldValue; },
																		 () => { this.FbPortId = newValue; },
																		 Resources.ChangeVariableUsageName));
					}
					// Like the group port variant, listeners receive "ModelElementId" as the
					// property name.
					OnPropertyChanged(XML_MODELELEMENTID);
				}
			}
		}
		private Guid mModelElementId;

		#endregion IUsageTargetType

		private void InitDefaults()
		{
			// Runs in the constructor and at the start of CopyFrom, putting the port id back to
			// Guid.Empty.
			this.FbPortId = Guid.Empty;
		}
	}
	#endregion TcSafeLogic usage

	#endregion public GlobalVariableUsage class
}
