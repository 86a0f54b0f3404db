/*
 * Saves and loads SafetyApplication models and their diagrams as XML through a DSL serializer
 * directory that is kept once per store. Each save opens a file or memory stream and goes through
 * WriteToStream, which builds a context, resets the shared directory and writes the root element
 * with its namespace and version. Each load goes through ReadFile, which creates the root element
 * and reads it in a serializing transaction that is rolled back if the result has failed.
 * LoadModelAndDiagram loads the model first, then reads or creates the diagram and binds it to the
 * model. The moniker resolver registered on the store uses the same cached directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Core of saving and loading SafetyApplication models and their diagrams: the serializer
	/// directory of a store, the root element read and write, and the plain (not CRC protected)
	/// file forms that SafetyApplicationLanguageSerializationHelper refines.
	/// </summary>
	public abstract class SafetyApplicationLanguageSerializationHelperBase
	{
		/// <summary>
		/// XML namespace of the root elements.
		/// </summary>
		private const string RootXmlNamespace = ComponentsSerializationBehaviorBase.DomainModelXmlNamespace;

		/// <summary>
		/// Format version written into the root elements.
		/// </summary>
		private static readonly Version DslVersion = new Version("1.5.0.0");

		/// <summary>
		/// Being static, the table is shared by every helper instance; being weak, it keeps a
		/// directory only while its store is alive.
		/// </summary>
		private static readonly ConditionalWeakTable<Store, DomainXmlSerializerDirectory> directories = new ConditionalWeakTable<Store, DomainXmlSerializerDirectory>();

		protected SafetyApplicationLanguageSerializationHelperBase()
		{
		}

		#region Serialization set-up
		/// <summary>
		/// Registers the moniker resolver of this domain model on the store (called by the domain model).
		/// </summary>
		public virtual void InitializeSerialization(Store store)
		{
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}
			// Loads and saves reach this through InitializeSerializationContext, so only the first
			// call per store adds a resolver and later calls keep it.
			if (store.FindMonikerResolver(SafetyApplicationLanguageDomainModel.DomainModelId) == null)
			{
				store.AddMonikerResolver(SafetyApplicationLanguageDomainModel.DomainModelId, new SimpleMonikerResolver(store, this.GetDirectory(store)));
			}
		}

		/// <summary>
		/// The moniker resolvers of the store, by domain model id.
		/// </summary>
		public virtual IDictionary<Guid, IMonikerResolver> GetMonikerResolvers(Store store)
		{
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}
			// Domain models without a resolver are left out, not mapped to null.
			Dictionary<Guid, IMonikerResolver> result = new Dictionary<Guid, IMonikerResolver>();
			foreach (DomainModelInfo modelInfo in store.DomainDataDirectory.DomainModels)
			{
				IMonikerResolver resolver = store.FindMonikerResolver(modelInfo.Id);
				if (resolver != null)
				{
					result[modelInfo.Id] = resolver;
				}
			}
			return result;
		}

		/// <summary>
		/// The serializer directory of the store, made once per store with the serializers of this
		/// domain model.
		/// </summary>
		public virtual DomainXmlSerializerDirectory GetDirectory(Store store)
		{
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}
			// The factory result is stored under the store, so later calls return the same
			// directory and its serializers.
			return directories.GetValue(store, s =>
			{
				DomainXmlSerializerDirectory directory = new DomainXmlSerializerDirectory();
				// Both behaviors go into one directory, which then serves the model file and the
				// diagram file alike.
				directory.AddBehavior(CoreDesignSurfaceSerializationBehavior.Instance);
				directory.AddBehavior(ComponentsSerializationBehavior.Instance);
				return directory;
			});
		}

		/// <summary>
		/// Prepares a context before a load or save: the resolver is in place and the serializers
		/// hold no state of an earlier run.
		/// </summary>
		protected virtual void InitializeSerializationContext(Partition partition, SerializationContext serializationContext, bool isLoading)
		{
			this.InitializeSerialization(partition.Store);
			// The directory is shared by all loads and saves on the store, so state left in its
			// serializers by an earlier run is cleared first.
			serializationContext.Directory.Reset();
		}

		/// <summary>
		/// Settings of the readers that load models and diagrams.
		/// </summary>
		public virtual XmlReaderSettings CreateXmlReaderSettings(SerializationContext serializationContext, bool isValidating)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreWhitespace = true;
			settings.IgnoreComments = true;
			settings.IgnoreProcessingInstructions = true;
			// The reader leaves the stream open; the caller's using block on the stream closes it.
			settings.CloseInput = false;
			return settings;
		}

		/// <summary>
		/// Reads the encoding from the XML declaration the reader stands on.
		/// </summary>
		protected static bool TryGetEncoding(XmlReader reader, out Encoding encoding)
		{
			encoding = null;
			// The encoding is read only when the reader stands on the declaration. An absent or
			// empty attribute, or a name that GetEncoding rejects, yields false, while "utf-8"
			// yields the UTF-8 encoding.
			if (reader.NodeType == XmlNodeType.XmlDeclaration)
			{
				string name = reader.GetAttribute("encoding");
				if (!string.IsNullOrEmpty(name))
				{
					try
					{
						encoding = Encoding.GetEncoding(name);
					}
					catch (ArgumentException)
					{
						encoding = null;
					}
				}
			}
			return encoding != null;
		}
		#endregion

		#region Attributes and extensions
		/// <summary>
		/// The value of an attribute of the element being read; null where it is missing.
		/// </summary>
		public virtual string ReadAttribute(SerializationContext serializationContext, ModelElement element, XmlReader reader, string attributeName)
		{
			return reader.GetAttribute(attributeName);
		}

		public virtual void WriteAttributeString(SerializationContext serializationContext, ModelElement element, XmlWriter writer, string attributeName, string attributeValue)
		{
			writer.WriteAttributeString(attributeName, attributeValue);
		}

		/// <summary>
		/// This domain model has no extension elements: nothing is read.
		/// </summary>
		public virtual void ReadExtensions(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		/// <summary>
		/// This domain model has no extension elements: nothing is written.
		/// </summary>
		public virtual void WriteExtensions(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}
		#endregion

		#region Root elements
		/// <summary>
		/// Writes the root element (model or diagram) with its namespace and format version.
		/// </summary>
		protected virtual void WriteRootElement(SerializationContext serializationContext, ModelElement rootElement, XmlWriter writer)
		{
			// The serializer is looked up by the exact class of the root, so models and diagrams
			// each need one in the directory. When it is missing, the save methods throw after the
			// file stream has already been opened with FileMode.Create.
			DomainClassXmlSerializer rootSerializer = serializationContext.Directory.GetSerializer(rootElement.GetDomainClass().Id);
			if (rootSerializer == null)
			{
				throw new InvalidOperationException("No serializer is registered for " + rootElement.GetDomainClass().Name + ".");
			}
			RootElementSettings rootElementSettings = new RootElementSettings();
			rootElementSettings.SchemaTargetNamespace = RootXmlNamespace;
			// These settings put the namespace and the dslVersion attribute on the root, which
			// CheckVersion reads back.
			rootElementSettings.Version = DslVersion;
			rootSerializer.Write(serializationContext, rootElement, writer, rootElementSettings);
		}

		/// <summary>
		/// Reads the root element the reader stands on into <paramref name="rootElement"/>, after
		/// the version check.
		/// </summary>
		protected virtual void ReadRootElement(SerializationContext serializationContext, ModelElement rootElement, XmlReader reader, ISchemaResolver schemaResolver)
		{
			this.CheckVersion(serializationContext, reader);
			// Reading goes on unless the version check has left the result failed.
			if (serializationContext.Result.Failed)
			{
				return;
			}
			DomainClassXmlSerializer rootSerializer = serializationContext.Directory.GetSerializer(rootElement.GetDomainClass().Id);
			rootSerializer.Read(serializationContext, rootElement, reader);
		}

		/// <summary>
		/// Reports a file written by a newer format version.
		/// </summary>
		protected virtual void CheckVersion(SerializationContext serializationContext, XmlReader reader)
		{
			string loadedVersion = reader.GetAttribute("dslVersion");
			Version version;
			if (loadedVersion != null && Version.TryParse(loadedVersion, out version) && version > DslVersion)
			{
				ComponentsSerializationBehaviorSerializationMessages.VersionMismatch(serializationContext, reader, DslVersion, version);
			}
		}
		#endregion

		#region Model and diagram creation
		/// <summary>
		/// A new empty model in <paramref name="partition"/>.
		/// </summary>
		public virtual SafetyApplication CreateModelHelper(Partition partition)
		{
			// Inside the caller's transaction, the element is created there and commits or rolls
			// back with it. Otherwise the store needs a transaction of its own to create it.
			if (partition.Store.TransactionActive)
			{
				return new SafetyApplication(partition);
			}
			using (Transaction transaction = partition.Store.TransactionManager.BeginTransaction("Create model"))
			{
				SafetyApplication modelRoot = new SafetyApplication(partition);
				transaction.Commit();
				return modelRoot;
			}
		}

		/// <summary>
		/// A new diagram in <paramref name="diagramPartition"/> that shows <paramref name="modelRoot"/>.
		/// </summary>
		public virtual SafetyApplicationLanguageDiagram CreateDiagramHelper(Partition diagramPartition, ModelElement modelRoot)
		{
			if (diagramPartition.Store.TransactionActive)
			{
				return NewDiagram(diagramPartition, modelRoot);
			}
			using (Transaction transaction = diagramPartition.Store.TransactionManager.BeginTransaction("Create diagram"))
			{
				SafetyApplicationLanguageDiagram diagram = NewDiagram(diagramPartition, modelRoot);
				transaction.Commit();
				return diagram;
			}
		}

		private static SafetyApplicationLanguageDiagram NewDiagram(Partition diagramPartition, ModelElement modelRoot)
		{
			SafetyApplicationLanguageDiagram diagram = new SafetyApplicationLanguageDiagram(diagramPartition);
			// Binding the diagram to the root makes it show that model.
			diagram.ModelElement = modelRoot;
			return diagram;
		}

		/// <summary>
		/// Reports the shapes of the diagram whose model element is missing.
		/// </summary>
		protected virtual void CheckForOrphanedShapes(Diagram diagram, SerializationResult serializationResult)
		{
			// Only the top level of nested shapes is checked, and a hit is a warning, so the
			// result does not fail.
			foreach (ShapeElement shape in diagram.NestedChildShapes)
			{
				if (shape.ModelElement == null || shape.ModelElement.IsDeleted)
				{
					// The message carries no location: an empty file name and line and column 0.
					serializationResult.AddMessage(new SerializationMessage(SerializationMessageKind.Warning,
						"The shape " + shape.Id + " shows no model element.", string.Empty, 0, 0));
				}
			}
		}
		#endregion

		#region Plain save and load
		/// <summary>
		/// The model as an XML string.
		/// </summary>
		public virtual string GetSerializedModelString(SafetyApplication modelRoot, Encoding encoding)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				// Messages of this write go into a result that is then dropped, so the caller gets
				// only the string. The encoding must not be null because GetString is called on
				// it.
				this.WriteToStream(new SerializationResult(), modelRoot, string.Empty, stream, encoding, false);
				return encoding.GetString(stream.ToArray());
			}
		}

		public void SaveModel(SerializationResult serializationResult, SafetyApplication modelRoot, string fileName)
		{
			// UTF-8, and optional properties with default values are left out.
			this.SaveModel(serializationResult, modelRoot, fileName, Encoding.UTF8, false);
		}

		public virtual void SaveModel(SerializationResult serializationResult, SafetyApplication modelRoot, string fileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			// FileMode.Create makes or truncates the file, and FileShare.None keeps others from
			// opening it during the write.
			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				this.WriteToStream(serializationResult, modelRoot, fileName, stream, encoding, writeOptionalPropertiesWithDefaultValue);
			}
		}

		public virtual void SaveDiagram(SerializationResult serializationResult, SafetyApplicationLanguageDiagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			using (FileStream stream = new FileStream(diagramFileName, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				this.WriteToStream(serializationResult, diagram, diagramFileName, stream, encoding, writeOptionalPropertiesWithDefaultValue);
			}
		}

		public void SaveModelAndDiagram(SerializationResult serializationResult, SafetyApplication modelRoot, string modelFileName, SafetyApplicationLanguageDiagram diagram, string diagramFileName)
		{
			this.SaveModelAndDiagram(serializationResult, modelRoot, modelFileName, diagram, diagramFileName, Encoding.UTF8, false);
		}

		public void SaveModelAndDiagram(SerializationResult serializationResult, SafetyApplication modelRoot, string modelFileName, SafetyApplicationLanguageDiagram diagram, string diagramFileName, bool writeOptionalPropertiesWithDefaultValue)
		{
			this.SaveModelAndDiagram(serializationResult, modelRoot, modelFileName, diagram, diagramFileName, Encoding.UTF8, writeOptionalPropertiesWithDefaultValue);
		}

		public virtual void SaveModelAndDiagram(SerializationResult serializationResult, SafetyApplication modelRoot, string modelFileName, SafetyApplicationLanguageDiagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			this.SaveModel(serializationResult, modelRoot, modelFileName, encoding, writeOptionalPropertiesWithDefaultValue);
			// The diagram is written only after a model save that did not fail. Both saves report
			// into the same result, and a model file already written stays on disk if the diagram
			// save fails.
			if (!serializationResult.Failed)
			{
				this.SaveDiagram(serializationResult, diagram, diagramFileName, encoding, writeOptionalPropertiesWithDefaultValue);
			}
		}

		private void WriteToStream(SerializationResult serializationResult, ModelElement rootElement, string location, Stream stream, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			// The encoding is recorded in the result so the caller can see what was used.
			serializationResult.Encoding = encoding;
			DomainXmlSerializerDirectory directory = this.GetDirectory(rootElement.Store);
			SerializationContext serializationContext = new SerializationContext(directory, location, serializationResult);
			this.InitializeSerializationContext(rootElement.Partition, serializationContext, false);
			// This is set after InitializeSerializationContext, so the argument overrides whatever
			// an override sets there.
			serializationContext.WriteOptionalPropertiesWithDefaultValue = writeOptionalPropertiesWithDefaultValue;
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.Encoding = encoding;
			// CloseOutput keeps its default, so disposing the writer flushes it but leaves the
			// stream open for the caller.
			using (XmlWriter writer = XmlWriter.Create(stream, settings))
			{
				this.WriteRootElement(serializationContext, rootElement, writer);
			}
		}

		/// <summary>
		/// Loads a model file into <paramref name="partition"/> inside the caller's transaction.
		/// </summary>
		public virtual SafetyApplication LoadModel(SerializationResult serializationResult, Partition partition, string fileName, ISchemaResolver schemaResolver, ValidationController validationController, ISerializerLocator serializerLocator)
		{
			// ReadFile runs its own serializing transaction. It returns null after a failure, and
			// the load then yields null. It also returns null when the file has no recognized
			// root, and without a failure that gives a new empty model.
			return this.ReadFile(serializationResult, partition, fileName, schemaResolver, SafetyApplication.DomainClassId) as SafetyApplication
				?? (serializationResult.Failed ? null : this.CreateModelHelper(partition));
		}

		public virtual SafetyApplication LoadModelAndDiagram(SerializationResult serializationResult, Partition modelPartition, string modelFileName, Partition diagramPartition, string diagramFileName, ISchemaResolver schemaResolver, ValidationController validationController, ISerializerLocator serializerLocator)
		{
			SafetyApplication modelRoot = this.LoadModel(serializationResult, modelPartition, modelFileName, schemaResolver, validationController, serializerLocator);
			// After a failed model load no diagram is read or made, and the null model is
			// returned.
			if (serializationResult.Failed)
			{
				return modelRoot;
			}
			// A missing diagram file is no error: a new diagram takes its place below.
			SafetyApplicationLanguageDiagram diagram = File.Exists(diagramFileName)
				? this.ReadFile(serializationResult, diagramPartition, diagramFileName, schemaResolver, SafetyApplicationLanguageDiagram.DomainClassId) as SafetyApplicationLanguageDiagram
				: null;
			// A failed diagram read gets no new diagram. A file with no recognized root, but no
			// failure, does get one.
			if (diagram == null && !serializationResult.Failed)
			{
				diagram = this.CreateDiagramHelper(diagramPartition, modelRoot);
			}
			if (diagram != null && !serializationResult.Failed)
			{
				// A loaded diagram is bound to the loaded model as well, before
				// PostDeserialization is told the load succeeded and orphaned shapes are reported.
				diagram.ModelElement = modelRoot;
				diagram.PostDeserialization(true);
				this.CheckForOrphanedShapes(diagram, serializationResult);
			}
			return modelRoot;
		}

		private ModelElement ReadFile(SerializationResult serializationResult, Partition partition, string fileName, ISchemaResolver schemaResolver, Guid rootClassId)
		{
			DomainXmlSerializerDirectory directory = this.GetDirectory(partition.Store);
			DomainClassXmlSerializer rootSerializer = directory.GetSerializer(rootClassId);
			ModelElement rootElement = null;
			using (FileStream stream = File.OpenRead(fileName))
			{
				// The stream's full path is the location given in messages.
				SerializationContext serializationContext = new SerializationContext(directory, stream.Name, serializationResult);
				this.InitializeSerializationContext(partition, serializationContext, true);
				TransactionContext transactionContext = new TransactionContext();
				transactionContext.Add(SerializationContext.TransactionContextKey, serializationContext);
				// The context is placed under SerializationContext.TransactionContextKey so code
				// run during the transaction can reach it. The true argument marks a serializing
				// transaction, which the variable rules test through InSerializationTransaction
				// before returning early.
				using (Transaction transaction = partition.Store.TransactionManager.BeginTransaction("Load " + fileName, true, transactionContext))
				{
					try
					{
						using (XmlReader reader = XmlReader.Create(stream, this.CreateXmlReaderSettings(serializationContext, false)))
						{
							// This moves the reader past the declaration and comments onto the
							// root element.
							reader.MoveToContent();
							// When the element does not match the serializer's class, this gives
							// null, nothing is read and an empty transaction commits.
							rootElement = rootSerializer.TryCreateInstance(serializationContext, reader, partition);
							if (rootElement != null && !serializationResult.Failed)
							{
								this.ReadRootElement(serializationContext, rootElement, reader, schemaResolver);
							}
						}
					}
					catch (XmlException ex)
					{
						// Only XML errors become messages here; other exceptions leave the
						// transaction uncommitted, and its disposal rolls it back.
						SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, ex);
					}
					if (serializationResult.Failed)
					{
						// Rolling back removes every element created during the read, version
						// failures included, so the partition holds no half-loaded model.
						transaction.Rollback();
						return null;
					}
					transaction.Commit();
				}
			}
			return rootElement;
		}
		#endregion
	}
}
