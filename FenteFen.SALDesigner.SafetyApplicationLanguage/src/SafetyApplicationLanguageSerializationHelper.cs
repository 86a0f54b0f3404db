/*
 * Saves and loads a SafetyApplication model and its diagram as XML that carries a CRC. Each save
 * goes through InternalSaveModelWithCrc or InternalSaveDiagramWithCrc, which serialize into a
 * MemoryStream; the public save methods then copy that stream to a file or decode it to a string,
 * but only if the SerializationResult has not failed. Loads read from a file, a string or a memory
 * stream inside a transaction on the target store, report CRC status through out parameters, and
 * fall back to a fresh model or diagram when nothing was read. A diagram is loaded only after its
 * model and is then bound to that model root. The one SerializationResult passed through every
 * call is the shared state, and its Failed flag decides whether each later step runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;

#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Sealed, and its only constructor is private, so code outside the class can reach an instance
	/// only through the static Instance property.
	/// </summary>
	public sealed class SafetyApplicationLanguageSerializationHelper : SafetyApplicationLanguageSerializationHelperBase
	{
		///<summary>
		/// Serializes the model to a string.
		/// NOTE: this is not the standard behavior. It is overridden to serialized to the string formatted version.
		///</summary>
		///<param name="modelRoot">Existing ModelRoot from which to construct the serialized document</param>
		///<param name="encoding">Encoding to use for serialization of the string</param>
		///<returns>Encoded serialized model as a string</returns>
		public override string GetSerializedModelString(SafetyApplication modelRoot, Encoding encoding)
		{
			// The result stays empty when modelRoot is null, when serialization fails, or when no
			// stream comes back.
			var serializedDocument = string.Empty;
			if (modelRoot != null)
			{
				SerializationResult serializationResult = new SerializationResult();

				// Serializes with an empty file name and without optional default-valued
				// properties, because the output is only needed in memory.
				using (MemoryStream stream = InternalSaveModelWithCrc(serializationResult, modelRoot, string.Empty, encoding, false))
				{
					if (!serializationResult.Failed)
					{
						if (stream != null)
						{
							serializedDocument = new string(encoding.GetChars(stream.GetBuffer()));
							int index = serializedDocument.IndexOf('<');
							// An index of 0 means the text already starts with '<'. An index of -1
							// means there is no '<' at all, and the text is kept unchanged.
							if (index > 0)
							{
								serializedDocument = serializedDocument.Substring(index);
							}
							// Removes the '\0' characters that came from the zero-filled tail of
							// the buffer returned by GetBuffer.
							serializedDocument = serializedDocument.TrimEnd('\0');
						}
					}
				}
			}
			return serializedDocument;
		}

		/// <summary>
		/// Diagram counterpart of GetSerializedModelString. It serializes the first presentation
		/// element of the model root, and only if that element is a
		/// SafetyApplicationLanguageDiagram. Otherwise it returns an empty string, and it uses the
		/// same trimming of leading characters and trailing '\0' characters.
		/// </summary>
		public string GetSerializedDiagramString(SafetyApplication modelRoot, Encoding encoding)
		{
			var serializedDocument = string.Empty;
			if (modelRoot != null)
			{
				// Gets the presentation elements attached to the model root; a model that is not
				// shown on any diagram yields an empty list.
				var pes = PresentationViewsSubject.GetPresentation(modelRoot);

				if (pes.Count == 0)
				{
					return serializedDocument;
				}

				// Only the first presentation element is considered, even if the model has
				// several.
				var diagram = pes[0] as SafetyApplicationLanguageDiagram;

				if (diagram == null)
				{
					return serializedDocument;
				}

				SerializationResult serializationResult = new SerializationResult();

				using (MemoryStream stream = InternalSaveDiagramWithCrc(serializationResult, diagram, string.Empty, encoding, false))
				{
					if (!serializationResult.Failed)
					{
						if (stream != null)
						{
							serializedDocument = new string(encoding.GetChars(stream.GetBuffer()));
							int index = serializedDocument.IndexOf('<');
							if (index > 0)
							{
								serializedDocument = serializedDocument.Substring(index);
							}
							serializedDocument = serializedDocument.TrimEnd('\0');
						}
					}
				}
			}
			return serializedDocument;
		}

		/// <summary>
		/// Writes the model file only after the whole model has serialized into memory without
		/// failure, so a failed serialization leaves any existing file untouched. After a
		/// successful save, the root's LoadedDslVersion is stamped and IdIsAutogenerated is
		/// cleared.
		/// </summary>
		public override void SaveModel(SerializationResult serializationResult, SafetyApplication modelRoot, string fileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
            if (serializationResult == null)
            {
                throw new ArgumentNullException("serializationResult");
            }
			if (modelRoot == null)
			{
				throw new ArgumentNullException("modelRoot");
			}
			if (String.IsNullOrEmpty(fileName))
			{
				throw new ArgumentNullException("fileName");
			}
			// A result that arrives already failed makes this call a no-op, so several saves can
			// share one result and stop after the first error.
			if (serializationResult.Failed)
			{
				return;
			}
			using (MemoryStream memoryStream = InternalSaveModelWithCrc(serializationResult, modelRoot, fileName, encoding, writeOptionalPropertiesWithDefaultValue))
			{
				if (!serializationResult.Failed)
				{
					if (memoryStream != null)
					{
						// FileMode.Create replaces an existing file, and FileShare.None blocks
						// other openers while the bytes are written.
						using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
						{
							// BinaryWriter.Write(byte[]) writes the raw bytes without a length
							// prefix, so the encoding passed to the writer does not change the
							// file content.
							using (BinaryWriter writer = new BinaryWriter(fileStream, encoding))
							{
								// ToArray copies only up to Length, so, unlike GetBuffer, no zero
								// tail reaches the file.
								writer.Write(memoryStream.ToArray());
							}
						}
					}
				}
			}
			if (!serializationResult.Failed)
			{
				// Keeps the current undo state so it can be restored in the finally block after
				// the version stamp.
				UndoState oldUndoState = modelRoot.Store.UndoManager.UndoState;
				try
				{
					// Undo recording is switched off, without flushing the existing undo stack,
					// only when no outer transaction is running. Inside a caller's transaction,
					// the undo state is left as it is.
					if (!modelRoot.Store.TransactionActive)
					{
						modelRoot.Store.UndoManager.UndoState = UndoState.DisabledNoFlush;
					}
					using (Transaction serializerTransaction = modelRoot.Store.TransactionManager.BeginTransaction("Update LoadedDslVersion"))
					{
						// This is the same version literal that CheckVersion compares loaded files
						// against, so a file saved here never triggers its version-mismatch
						// message.
						modelRoot.LoadedDslVersion = "1.5.0.0";
						serializerTransaction.Commit();
					}
					modelRoot.IdIsAutogenerated = false;
				}
				finally
				{
					// Restores the undo state under the same condition that was checked before
					// changing it.
					if (!modelRoot.Store.TransactionActive)
					{
						modelRoot.Store.UndoManager.UndoState = oldUndoState;
					}
				}
			}
		}

		/// <summary> 
		/// Saves given model and diagram using the supplied encoding.
		/// </summary>
		/// <param name="modelRoot">Model root to serialize</param>
		/// <param name="modelFileName">File to save model to</param>
		/// <param name="diagram">Diagram to serialize</param>
		/// <param name="diagramFileName">File to save diagram to</param>
		/// <param name="encoding">Encoding to use for the serialized XML</param>
		public override void SaveModelAndDiagram(SerializationResult serializationResult, SafetyApplication modelRoot, string modelFileName, SafetyApplicationLanguageDiagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
            // Both streams are fully serialized before either file is opened, so a serialization
            // failure in either the model or the diagram leaves both files untouched. Note that
            // modelRoot is passed on without its own null check.
            if (serializationResult == null)
            {
                throw new ArgumentNullException("serializationResult");
            }
			
			if (String.IsNullOrEmpty(modelFileName))
			{
				throw new ArgumentNullException("modelFileName");
			}
			if (diagram == null)
			{
				throw new ArgumentNullException("diagram");
			}
			if (String.IsNullOrEmpty(diagramFileName))
			{
				throw new ArgumentNullException("diagramFileName");
			}
			if (serializationResult.Failed)
			{
				return;
			}
			
		    // The model is serialized first; the diagram is not serialized at all if the model
		    // step fails.
		    using (MemoryStream modelMemoryStream = InternalSaveModelWithCrc(serializationResult, modelRoot, modelFileName, encoding, writeOptionalPropertiesWithDefaultValue))
			{
                // Returns inside the using block, so the model stream is still disposed.
                if (serializationResult.Failed) return;
				using (MemoryStream diagramMemoryStream = InternalSaveDiagramWithCrc(serializationResult, diagram, diagramFileName, encoding, writeOptionalPropertiesWithDefaultValue))
				{
					if (!serializationResult.Failed)
					{
						if (modelMemoryStream != null)
						{
							using (FileStream fileStream = new FileStream(modelFileName, FileMode.Create, FileAccess.Write, FileShare.None))
							{
								using (BinaryWriter writer = new BinaryWriter(fileStream, encoding))
								{
									writer.Write(modelMemoryStream.ToArray());
								}
							}
						}
						// The model and diagram files are written in that order, each with
						// FileMode.Create, which replaces any existing file.
						if (diagramMemoryStream != null)
						{
							using (FileStream fileStream = new FileStream(diagramFileName, FileMode.Create, FileAccess.Write, FileShare.None))
							{
								using (BinaryWriter writer = new BinaryWriter(fileStream, encoding))
								{
									writer.Write(diagramMemoryStream.ToArray());
								}
							}
						}
					}
                }
			}
		}

		///<summary>
		/// Saves the diagram to a file.
		///</summary>
		///<param name="serializationResult">needed for verification</param>
		/// <param name="diagram">Diagram to serialize</param>
		/// <param name="diagramFileName">File to save diagram to</param>
		/// <param name="encoding">Encoding to use for the serialized XML</param>
		public override void SaveDiagram(SerializationResult serializationResult, SafetyApplicationLanguageDiagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
		    // Follows the same pattern as SaveModel for the diagram alone: it checks the
		    // arguments, stops on a result that has already failed, serializes into memory, and
		    // only then replaces the file.
		    if (serializationResult == null)
		    {
		        throw new ArgumentNullException("serializationResult");
		    }
			if (diagram == null)
			{
				throw new ArgumentNullException("diagram");
			}
			if (String.IsNullOrEmpty(diagramFileName))
			{
				throw new ArgumentNullException("diagramFileName");
			}
			if (serializationResult.Failed)
			{
				return;
			}
			using (MemoryStream memoryStream = InternalSaveDiagramWithCrc(serializationResult, diagram, diagramFileName, encoding, writeOptionalPropertiesWithDefaultValue))
			{
				if (!serializationResult.Failed)
				{
					if (memoryStream != null)
					{
						using (FileStream fileStream = new FileStream(diagramFileName, FileMode.Create, FileAccess.Write, FileShare.None))
						{
							using (BinaryWriter writer = new BinaryWriter(fileStream, encoding))
							{
								writer.Write(memoryStream.ToArray());
							}
						}
					}
				}
			}
		}

		///<summary>
		/// Saves model to a stream with errorcorrectionAlgo.
		///</summary>
		///<param name="modelRoot"></param>
		///<param name="encoding"></param>
		/// <param name="serializationResult">needed for verification</param>
		internal MemoryStream InternalSaveModelWithCrc(SerializationResult serializationResult, SafetyApplication modelRoot, string fileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			// Records the requested encoding on the result before writing anything, even if the
			// encoding check below then fails.
			serializationResult.Encoding = encoding;

			// The serializer directory comes from the model's store, and the context carries the
			// file name and the shared result so that messages land in one place.
			DomainXmlSerializerDirectory directory = GetDirectory(modelRoot.Store);
			MemoryStream memStream = new MemoryStream();
			SerializationContext serializationContext = new SerializationContext(directory, fileName, serializationResult);
			// The false argument sets up the context for saving rather than loading.
			InitializeSerializationContext(modelRoot.Partition, serializationContext, false);
			serializationContext.WriteOptionalPropertiesWithDefaultValue = writeOptionalPropertiesWithDefaultValue;
			// The writer targets the memory stream. The caller, not this method, disposes the
			// returned stream.
			using (ModelAndDiagramCrcXmlWriter writer = new ModelAndDiagramCrcXmlWriter(memStream))
			{
				 // Writes only if the writer's fixed CRC dictionary encoding has the same WebName
				 // as the requested one, using a case-sensitive String.Compare. For example,
				 // Encoding.UTF8 ("utf-8") against a "utf-8" dictionary writes, while
				 // Encoding.Unicode ("utf-16") does not.
				 if (String.Compare(writer.CrcSettings.CrcDictionary.Encoding.WebName, encoding.WebName) == 0)
				 {
					WriteRootElement(serializationContext, modelRoot, writer);
				}
				else
				{
					// On an encoding mismatch an error message is added, which marks the result as
					// failed. The stream is still returned, but WriteRootElement has written
					// nothing into it.
					SerializationMessage serializationMessage = new SerializationMessage();
					serializationMessage.Kind = SerializationMessageKind.Error;
					serializationMessage.Message = ErrorLists.SafetyApplicationSerializationHelper_InternalSaveModelWithCrc1 + " " 
                        + writer.CrcSettings.CrcDictionary.Encoding.WebName + " "
                        + ErrorLists.SafetyApplicationSerializationHelper_InternalSaveWithCrc;
					serializationResult.AddMessage(serializationMessage);
				}
			}
			return memStream;
		}

		/// <summary>
		/// Saves diagram to a stream with crc.
		/// </summary>
		internal MemoryStream InternalSaveDiagramWithCrc(SerializationResult serializationResult, SafetyApplicationLanguageDiagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			// Diagram counterpart of InternalSaveModelWithCrc, with the same encoding check.
			// Unlike the model version, it does not set serializationResult.Encoding.
			DomainXmlSerializerDirectory directory = GetDirectory(diagram.Store);
			MemoryStream memStream = new MemoryStream();
			SerializationContext serializationContext = new SerializationContext(directory, diagramFileName, serializationResult);
			InitializeSerializationContext(diagram.Partition, serializationContext, false);
			serializationContext.WriteOptionalPropertiesWithDefaultValue = writeOptionalPropertiesWithDefaultValue;
			using (ModelAndDiagramCrcXmlWriter writer = new ModelAndDiagramCrcXmlWriter(memStream))
			{
                if (String.Compare(writer.CrcSettings.CrcDictionary.Encoding.WebName, encoding.WebName) == 0)
                {
                    WriteRootElement(serializationContext, diagram, writer);
                }
                else
                {
                    SerializationMessage serializationMessage = new SerializationMessage();
                    serializationMessage.Kind = SerializationMessageKind.Error;
                    serializationMessage.Message = ErrorLists.SafetyApplicationSerializationHelper_InternalSaveDiagramWithCrc1 + " " 
                        + writer.CrcSettings.CrcDictionary.Encoding.WebName + " "
                        + ErrorLists.SafetyApplicationSerializationHelper_InternalSaveWithCrc;
                    serializationResult.AddMessage(serializationMessage);
                }
			}
			return memStream;
		}

		/// <summary>
		/// Satisfies the base signature by calling the CRC-reporting overload and discarding its
		/// CRC outputs.
		/// </summary>
		public override SafetyApplication LoadModel(SerializationResult serializationResult, Partition partition, string fileName, ISchemaResolver schemaResolver, ValidationController validationController, ISerializerLocator serializerLocator)
		{
		    bool isCrcValidFalse;
		    uint crcValueByZero;
            return LoadModel(serializationResult, partition, fileName, schemaResolver, validationController, serializerLocator, out isCrcValidFalse, out crcValueByZero);
		}

		/// <summary>
		/// returns SafetyApplication
		/// </summary>
		/// <param name="serializationResult">needed for verification</param>
		public SafetyApplication LoadModel(
            SerializationResult serializationResult,
            Partition partition,
            string fileName,
            ISchemaResolver schemaResolver,
            ValidationController validationController,
            ISerializerLocator serializerLocator,
            out bool isCrcValid,
            out uint accCrc)
		{
			// Preconditions: the result, the partition and a non-empty file name are required, and
			// the partition's store must already be inside a transaction. The load opens its own
			// nested transaction under that outer one.
			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			if (String.IsNullOrEmpty(fileName))
			{
				throw new ArgumentNullException("fileName");
			}
            // The CRC outputs keep these defaults of false and 0 whenever the file is not actually
            // parsed: when no root serializer exists, when the file is 5 bytes or shorter, or when
            // an XmlException occurs before the reader's status is read.
            isCrcValid = false;
            accCrc = 0;

			if (!partition.Store.TransactionActive)
			{
				throw new InvalidOperationException(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("MissingTransaction"));
			}
			SafetyApplication modelRoot = null;

			// Without a serializer registered for the SafetyApplication class, the method returns
			// null without opening the file.
			DomainXmlSerializerDirectory xmlSerializerDirectory = GetDirectory(partition.Store);
			DomainClassXmlSerializer rootElementSerializer = xmlSerializerDirectory.GetSerializer(SafetyApplication.DomainClassId);
			if (rootElementSerializer != null)
			{
                bool needsCrcProtectionCheck;
			    // The header is pre-read in a separate pass to decide whether the real reader must
			    // verify a CRC. If that pre-read fails, the file is read without CRC verification
			    // and the main parse reports the problem.
			    if (!IsCrcCheckNeeded(
                    fileName,
                    out needsCrcProtectionCheck))
			    {
			        needsCrcProtectionCheck = false;
			    }

				// Opens the file a second time; the stream used by the pre-read in
				// IsCrcCheckNeeded was already closed.
				using (FileStream fileStream = File.OpenRead(fileName))
				{
					// The file's full path becomes the context location, so messages point at this
					// file.
					SerializationContext serializationContext = new SerializationContext(xmlSerializerDirectory, fileStream.Name, serializationResult);
                    // The true argument prepares the context for loading.
                    InitializeSerializationContext(partition, serializationContext, true);
					TransactionContext transactionContext = new TransactionContext();
					// Stores the context in the transaction context under the standard key, so
					// that code running within the load transaction can find it.
					transactionContext.Add(SerializationContext.TransactionContextKey, serializationContext);
					// The true argument marks this as a serializing transaction.
					using (Transaction loadTransaction = partition.Store.TransactionManager.BeginTransaction("Load Model from " + fileName, true, transactionContext))
					{
						if (fileStream.Length > 5)
						{
							try
							{
								XmlReaderSettings xmlReaderSettings = Instance.CreateXmlReaderSettings(serializationContext, false);
                                using (XmlReader reader = CreateXmlReader(fileStream, xmlReaderSettings, needsCrcProtectionCheck))
								{
									// The first Read positions the reader on the XML declaration
									// so that TryGetEncoding can pick up its encoding before
									// MoveToContent skips past it.
									reader.Read();
									Encoding encoding;
									if (TryGetEncoding(reader, out encoding))
									{
										serializationResult.Encoding = encoding;
									}
									// Resolves the domain models the document refers to before the
									// reader is moved onto the root element.
									SerializationUtilities.ResolveDomainModels(reader, serializerLocator, partition.Store);
									reader.MoveToContent();

									modelRoot = rootElementSerializer.TryCreateInstance(serializationContext, reader, partition) as SafetyApplication;
									if (modelRoot != null)
									{
										// The root's content is read only if creating the instance
										// reported no error.
										if (!serializationResult.Failed)
										{
											ReadRootElement(serializationContext, modelRoot, reader, schemaResolver);
										}
									}
									// The CRC status is read only after ReadRootElement has
									// consumed the content. A plain reader counts as valid, and
									// accCrc then stays 0.
									if (reader is ModelAndDiagramCrcXmlReader)
									{
										isCrcValid = ((ModelAndDiagramCrcXmlReader)reader).IsCrcVerified;
										accCrc = ((ModelAndDiagramCrcXmlReader)reader).AccCrc;
									}
									else
									{
										isCrcValid = true;
									}
								}
							}
							catch (XmlException ex)
							{
								// Only an XmlException is turned into an error message. Any other
								// exception escapes, and disposing the uncommitted transaction
								// discards the partial load.
								SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, ex, new KeyValuePair<string, object>[0]);
							}
						}
						// A missing or unrecognised root without any error still produces a usable
						// default model.
						if (modelRoot == null && !serializationResult.Failed)
						{
							modelRoot = CreateModelHelper(partition);
						}
						// Commits only if the transaction is still active at this point.
						if (loadTransaction.IsActive)
						{
							loadTransaction.Commit();
						}
					}
					// Load-category validation runs after the commit and only on success; the
					// observer routes its messages into the same result.
					if (!serializationResult.Failed && validationController != null)
					{
						using (new SerializationValidationObserver(serializationResult, validationController))
						{
							validationController.Validate(partition, ValidationCategories.Load);
						}
					}
				}
			}
			return modelRoot;
		}

        /// <summary>
        /// String-based variant of LoadModel. The whole XML text is given instead of a path, so
        /// there is no size check, no pre-read and no encoding detection, and the context location
        /// is empty. The reader is always CRC-verifying.
        /// </summary>
        public SafetyApplication LoadModelFromUserFbLib(
            SerializationResult serializationResult,
            Partition partition,
            string serializedXml,
            ISchemaResolver schemaResolver,
            ValidationController validationController,
            ISerializerLocator serializerLocator,
            out bool isCrcValid,
            out uint accCrc)
        {
            if (serializationResult == null)
            {
                throw new ArgumentNullException("serializationResult");
            }
            if (partition == null)
            {
                throw new ArgumentNullException("partition");
            }
            // An empty string is rejected with ArgumentNullException, just like null.
            if (String.IsNullOrEmpty(serializedXml))
            {
                throw new ArgumentNullException("serializedXml");
            }
            isCrcValid = false;
            accCrc = 0;

            if (!partition.Store.TransactionActive)
            {
                throw new InvalidOperationException(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("MissingTransaction"));
            }
            SafetyApplication modelRoot = null;

            DomainXmlSerializerDirectory xmlSerializerDirectory = GetDirectory(partition.Store);
            DomainClassXmlSerializer rootElementSerializer = xmlSerializerDirectory.GetSerializer(SafetyApplication.DomainClassId);
            if (rootElementSerializer != null)
            {
                var serializationContext = new SerializationContext(xmlSerializerDirectory, String.Empty, serializationResult);
                InitializeSerializationContext(partition, serializationContext, true);
                TransactionContext transactionContext = new TransactionContext();
                transactionContext.Add(SerializationContext.TransactionContextKey, serializationContext);
                using (Transaction loadTransaction = partition.Store.TransactionManager.BeginTransaction("Load Model from UFB Library", true, transactionContext))
                {
                    try
                    {
                        XmlReaderSettings xmlReaderSettings = Instance.CreateXmlReaderSettings(serializationContext, false);
                        // The reader is always wrapped for CRC verification, whatever the
                        // document's version or attributes.
                        using (XmlReader reader = CreateXmlReaderToReadUfbLibrary(serializedXml, xmlReaderSettings))
                        {
                            // No initial Read is done here, so the encoding from the XML
                            // declaration is not copied into the result, unlike in the file
                            // loader.
                            SerializationUtilities.ResolveDomainModels(reader, serializerLocator, partition.Store);
                            reader.MoveToContent();

                            modelRoot = rootElementSerializer.TryCreateInstance(serializationContext, reader, partition) as SafetyApplication;
                            if (modelRoot != null)
                            {
                                if (!serializationResult.Failed)
                                {
                                    ReadRootElement(serializationContext, modelRoot, reader, schemaResolver);
                                }
                            }
                            if (reader is ModelAndDiagramCrcXmlReader)
                            {
                                isCrcValid = ((ModelAndDiagramCrcXmlReader)reader).IsCrcVerified;
                                accCrc = ((ModelAndDiagramCrcXmlReader)reader).AccCrc;
                            }
                            else
                            {
                                isCrcValid = true;
                            }
                        }
                    }
                    catch (XmlException ex)
                    {
                        SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, ex, new KeyValuePair<string, object>[0]);
                    }
                    if (modelRoot == null && !serializationResult.Failed)
                    {
                        modelRoot = CreateModelHelper(partition);
                    }
                    if (loadTransaction.IsActive)
                    {
                        loadTransaction.Commit();
                    }
                }
                if (!serializationResult.Failed && validationController != null)
                {
                    using (new SerializationValidationObserver(serializationResult, validationController))
                    {
                        validationController.Validate(partition, ValidationCategories.Load);
                    }
                }
            }
            return modelRoot;
        }

        /// <summary>
        /// Memory-stream variant of LoadModel. It reads from the stream's current position, so a
        /// stream that has just been written must be rewound first, for example with Seek(0,
        /// SeekOrigin.Begin). The reader is always CRC-verifying.
        /// </summary>
        public SafetyApplication LoadModelFromMemoryStream(
            SerializationResult serializationResult,
            Partition partition,
            MemoryStream memStream,
            ISchemaResolver schemaResolver,
            ValidationController validationController,
            ISerializerLocator serializerLocator,
            out bool isCrcValid,
            out uint accCrc)
        {
            if (serializationResult == null)
            {
                throw new ArgumentNullException("serializationResult");
            }
            if (partition == null)
            {
                throw new ArgumentNullException("partition");
            }
            if (memStream == null)
            {
                throw new ArgumentNullException("memStream");
            }
            isCrcValid = false;
            accCrc = 0;

            if (!partition.Store.TransactionActive)
            {
                throw new InvalidOperationException(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("MissingTransaction"));
            }
            SafetyApplication modelRoot = null;

            DomainXmlSerializerDirectory xmlSerializerDirectory = GetDirectory(partition.Store);
            DomainClassXmlSerializer rootElementSerializer = xmlSerializerDirectory.GetSerializer(SafetyApplication.DomainClassId);
            if (rootElementSerializer != null)
            {
                // An empty location is used because no file name is available for messages.
                var serializationContext = new SerializationContext(xmlSerializerDirectory, String.Empty, serializationResult);
                InitializeSerializationContext(partition, serializationContext, true);
                TransactionContext transactionContext = new TransactionContext();
                transactionContext.Add(SerializationContext.TransactionContextKey, serializationContext);
                using (Transaction loadTransaction = partition.Store.TransactionManager.BeginTransaction("Load model from stream", true, transactionContext))
                {
                    try
                    {
                        XmlReaderSettings xmlReaderSettings = Instance.CreateXmlReaderSettings(serializationContext, false);
                        // Wraps the stream in a CRC-verifying reader, as the string variant does.
                        using (XmlReader reader = CreateXmlReaderFromMemmoryStream(memStream, xmlReaderSettings))
                        {
                            SerializationUtilities.ResolveDomainModels(reader, serializerLocator, partition.Store);
                            reader.MoveToContent();

                            modelRoot = rootElementSerializer.TryCreateInstance(serializationContext, reader, partition) as SafetyApplication;
                            if (modelRoot != null)
                            {
                                if (!serializationResult.Failed)
                                {
                                    ReadRootElement(serializationContext, modelRoot, reader, schemaResolver);
                                }
                            }
                            if (reader is ModelAndDiagramCrcXmlReader)
                            {
                                isCrcValid = ((ModelAndDiagramCrcXmlReader)reader).IsCrcVerified;
                                accCrc = ((ModelAndDiagramCrcXmlReader)reader).AccCrc;
                            }
                            else
                            {
                                isCrcValid = true;
                            }
                        }
                    }
                    catch (XmlException ex)
                    {
                        SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, ex, new KeyValuePair<string, object>[0]);
                    }
                    if (modelRoot == null && !serializationResult.Failed)
                    {
                        modelRoot = CreateModelHelper(partition);
                    }
                    if (loadTransaction.IsActive)
                    {
                        loadTransaction.Commit();
                    }
                }
                if (!serializationResult.Failed && validationController != null)
                {
                    using (new SerializationValidationObserver(serializationResult, validationController))
                    {
                        validationController.Validate(partition, ValidationCategories.Load);
                    }
                }
            }
            return modelRoot;
        }

		/// <summary>
		/// returns SafetyApplication
		/// </summary>
		public override SafetyApplication LoadModelAndDiagram(SerializationResult serializationResult, Partition modelPartition, string modelFileName, Partition diagramPartition, string diagramFileName, ISchemaResolver schemaResolver, ValidationController validationController, ISerializerLocator serializerLocator)
		{
			// Reports a missing model file as an error message and returns null instead of
			// throwing. A missing diagram file is not an error; the inner overload creates a
			// default diagram.
			if (!File.Exists(modelFileName))
			{
				SerializationMessage serializationMessage = new SerializationMessage();
				serializationMessage.Kind = SerializationMessageKind.Error;
				// The message is the two resource texts with the file name placed between them.
				serializationMessage.Message = ErrorLists.SafetyApplicationSerializationHelper_LoadModelAndDiagramFile1 + " " 
                    + modelFileName + " " + ErrorLists.SafetyApplicationSerializationHelper_LoadModelAndDiagramFile2;
				serializationResult.AddMessage(serializationMessage);
				return null;
			}

            bool isCrcValid;
		    uint crcValue;
            // accCrc comes only from the model file. The diagram never contributes to it, so the
            // value stored on the root is the model's CRC.
            var modelRoot = LoadModelAndDiagram(serializationResult, modelPartition, modelFileName, diagramPartition, diagramFileName, schemaResolver, validationController, serializerLocator, out isCrcValid, out crcValue);
            if (modelRoot != null)
            {
                // Stores the model's CRC on the root only when loading produced one; after a
                // failure the root may be null.
                modelRoot.SetCrcValue(crcValue);
            }
		    return modelRoot;
		}

        /// <summary>
        /// returns SafetyApplication
        /// </summary>
        /// <param name="serializationResult">needed for verification</param>
        public SafetyApplication LoadModelAndDiagram(
            SerializationResult serializationResult, 
            Partition modelPartition, 
            string modelFileName, 
            Partition diagramPartition, 
            string diagramFileName, 
            ISchemaResolver schemaResolver, 
            ValidationController validationController, 
            ISerializerLocator serializerLocator,
            out bool isCrcValid,
            out uint accCrc)
        {
			// Loads the model first and stops there if that failed. It then loads or creates the
			// diagram in its own transaction on the diagram store, combines the CRC validity of
			// both files, and finally binds the diagram to the model root.
			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}
			if (modelPartition == null)
			{
				throw new ArgumentNullException("modelPartition");
			}
			if (diagramPartition == null)
			{
				throw new ArgumentNullException("diagramPartition");
			}
            
			if (String.IsNullOrEmpty(diagramFileName))
			{
				throw new ArgumentNullException("diagramFileName");
			}
			// Only the diagram store's transaction is checked here; LoadModel checks the model
			// store's own transaction.
			if (!diagramPartition.Store.TransactionActive)
			{
				throw new InvalidOperationException(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("MissingTransaction"));
			}

		    // These defaults are immediately replaced by the model's values from LoadModel.
		    isCrcValid = false;
		    accCrc = 0;
            // After this call, isCrcValid is the model's CRC status; the diagram can only lower
            // it.
            var modelRoot = LoadModel(serializationResult, modelPartition, modelFileName, schemaResolver, validationController, serializerLocator, out isCrcValid, out accCrc);
			// On a failed model load, the possibly null root is returned and the diagram file is
			// never opened.
			if (serializationResult.Failed)
			{
                return modelRoot;
			}

			SafetyApplicationLanguageDiagram diagram = null;

			DomainXmlSerializerDirectory xmlSerializerDirectory = GetDirectory(diagramPartition.Store);
			DomainClassXmlSerializer rootElementSerializer = xmlSerializerDirectory.GetSerializer(SafetyApplicationLanguageDiagram.DomainClassId);
			if (rootElementSerializer != null)
			{
			    // A missing diagram file is not an error. A default diagram is created for the
			    // loaded model, and its CRC status leaves isCrcValid unchanged.
			    if (!File.Exists(diagramFileName))
			    {
                    diagram = CreateDiagramHelper(diagramPartition, modelRoot);
			    }
			    else
			    {
			        // Same pre-read as in LoadModel, now run on the diagram file.
			        bool needsCrcProtectionCheck;
                    if (!IsCrcCheckNeeded(
                        diagramFileName,
                        out needsCrcProtectionCheck))
                    {
                        needsCrcProtectionCheck = false;
                    }
			        using (FileStream fileStream = File.OpenRead(diagramFileName))
			        {
			            SerializationContext serializationContext = new SerializationContext(xmlSerializerDirectory, fileStream.Name, serializationResult);

			            InitializeSerializationContext(diagramPartition, serializationContext, true);
			            TransactionContext transactionContext = new TransactionContext();
			            transactionContext.Add(SerializationContext.TransactionContextKey, serializationContext);
			            using (Transaction loadTransaction = diagramPartition.Store.TransactionManager.BeginTransaction("LoadDiagram", true, transactionContext))
			            {
			                if (fileStream.Length > 5)
			                {
			                    XmlReaderSettings xmlReaderSettings = Instance.CreateXmlReaderSettings(serializationContext, false);
			                    try
			                    {
                                    using (XmlReader reader = CreateXmlReader(fileStream, xmlReaderSettings, needsCrcProtectionCheck))
			                        {
			                            // Unlike the model load, there is no initial Read,
			                            // encoding detection or domain-model resolution before
			                            // moving to the root element.
			                            reader.MoveToContent();

			                            diagram = rootElementSerializer.TryCreateInstance(serializationContext, reader, diagramPartition) as SafetyApplicationLanguageDiagram;
			                            if (diagram != null)
			                            {
			                                ReadRootElement(serializationContext, diagram, reader, schemaResolver);
			                            }
			                            if (reader is ModelAndDiagramCrcXmlReader)
			                            {
			                                // Combines the two results with AND, so both files
			                                // must verify. For example, a model result of true and
			                                // a diagram result of false gives false.
			                                isCrcValid &= ((ModelAndDiagramCrcXmlReader)reader).IsCrcVerified;
			                            }
			                            else
			                            {
			                                isCrcValid &= true;
			                            }
			                        }
			                    }
			                    catch (XmlException ex)
			                    {
			                        SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, ex, new KeyValuePair<string, object>[0]);
			                    }
			                    if (serializationResult.Failed)
			                    {
			                        diagram = null;
			                        loadTransaction.Rollback();
			                    }
			                }
			                if (diagram == null && !serializationResult.Failed)
			                {
			                    diagram = CreateDiagramHelper(diagramPartition, modelRoot);
			                }
			                if (loadTransaction.IsActive)
			                {
			                    loadTransaction.Commit();
			                }
			            }
			            // Validation covers the diagram partition only; LoadModel already
			            // validated the model partition.
			            if (!serializationResult.Failed && validationController != null)
			            {
			                using (new SerializationValidationObserver(serializationResult, validationController))
			                {
			                    validationController.Validate(diagramPartition, ValidationCategories.Load);
			                }
			            }
			        }
			    }
				// This runs for a diagram that was read or created, whether or not its file
				// existed.
				if (diagram != null)
				{
					if (!serializationResult.Failed)
					{
						// Binds the diagram to the root before PostDeserialization(true); the
						// orphaned-shape check then adds its findings to the result.
						diagram.ModelElement = modelRoot;
						diagram.PostDeserialization(true);
						this.CheckForOrphanedShapes(diagram, serializationResult);
					}
					else
					{
						// This branch runs, for example, when the diagram loaded but Load
						// validation then added errors. PostDeserialization(false) is called
						// without binding the model.
						diagram.PostDeserialization(false);
					}
				}
			}
			return modelRoot;
		}

		/// <summary>
		/// String-based counterpart of the 10-argument LoadModelAndDiagram. The model comes from
		/// LoadModelFromUserFbLib, and the diagram is read from XML text with a CRC-verifying
		/// reader. Unlike the file path, this method itself stores the model's CRC on the root.
		/// </summary>
		public SafetyApplication LoadModelAndDiagramFromUserFbLibrary(
		    SerializationResult serializationResult, 
		    Partition modelPartition,
		    string modelSerializedXml,
		    Partition diagramPartition, 
		    string diagramSerializedXml, 
		    ISchemaResolver schemaResolver, 
		    ValidationController validationController, 
		    ISerializerLocator serializerLocator,
		    out bool isCrcValid,
		    out uint accCrc)
        {
            if (serializationResult == null)
            {
                throw new ArgumentNullException("serializationResult");
            }
            if (modelPartition == null)
            {
                throw new ArgumentNullException("modelPartition");
            }
            if (diagramPartition == null)
            {
                throw new ArgumentNullException("diagramPartition");
            }

            // An empty model string is rejected later by LoadModelFromUserFbLib, which throws
            // ArgumentNullException("serializedXml").
            if (String.IsNullOrEmpty(diagramSerializedXml))
            {
                throw new ArgumentNullException("diagramFileName");
            }
            if (!diagramPartition.Store.TransactionActive)
            {
                throw new InvalidOperationException(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("MissingTransaction"));
            }

            isCrcValid = false;
            accCrc = 0;
            var modelRoot = LoadModelFromUserFbLib(serializationResult, modelPartition, modelSerializedXml, schemaResolver, validationController, serializerLocator, out isCrcValid, out accCrc);
            if (serializationResult.Failed)
            {
                return modelRoot;
            }
            // The CRC is stored right after the model load and before the diagram is read, so it
            // reflects the model XML only.
            modelRoot.SetCrcValue(accCrc);

            SafetyApplicationLanguageDiagram diagram = null;

            DomainXmlSerializerDirectory xmlSerializerDirectory = GetDirectory(diagramPartition.Store);
            DomainClassXmlSerializer rootElementSerializer = xmlSerializerDirectory.GetSerializer(SafetyApplicationLanguageDiagram.DomainClassId);
            if (rootElementSerializer != null)
            {
                // An empty location is used for messages, since the diagram has no file.
                var serializationContext = new SerializationContext(xmlSerializerDirectory, String.Empty, serializationResult);

                InitializeSerializationContext(diagramPartition, serializationContext, true);
                TransactionContext transactionContext = new TransactionContext();
                transactionContext.Add(SerializationContext.TransactionContextKey, serializationContext);
                using (Transaction loadTransaction = diagramPartition.Store.TransactionManager.BeginTransaction("LoadDiagram", true, transactionContext))
                {
                    XmlReaderSettings xmlReaderSettings = Instance.CreateXmlReaderSettings(serializationContext, false);
                    try
                    {
                        using (XmlReader reader = CreateXmlReaderToReadUfbLibrary(diagramSerializedXml, xmlReaderSettings))
                        {
                            reader.MoveToContent();

                            diagram = rootElementSerializer.TryCreateInstance(serializationContext, reader, diagramPartition) as SafetyApplicationLanguageDiagram;
                            if (diagram != null)
                            {
                                ReadRootElement(serializationContext, diagram, reader, schemaResolver);
                            }
                            if (reader is ModelAndDiagramCrcXmlReader)
                            {
                                // The diagram's status is combined with AND with the model's
                                // status, as in the file-based loader.
                                isCrcValid &= ((ModelAndDiagramCrcXmlReader)reader).IsCrcVerified;
                            }
                            else
                            {
                                isCrcValid &= true;
                            }
                        }
                    }
                    catch (XmlException ex)
                    {
                        SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, ex, new KeyValuePair<string, object>[0]);
                    }
                    // Here the rollback check runs for every attempt, because there is no length
                    // gate around the parse.
                    if (serializationResult.Failed)
                    {
                        diagram = null;
                        loadTransaction.Rollback();
                    }
                    // A diagram string whose root is not recognised, with no error reported, gets
                    // a default diagram bound to the model.
                    if (diagram == null && !serializationResult.Failed)
                    {
                        diagram = CreateDiagramHelper(diagramPartition, modelRoot);
                    }
                    if (loadTransaction.IsActive)
                    {
                        loadTransaction.Commit();
                    }
                }
                if (!serializationResult.Failed && validationController != null)
                {
                    using (new SerializationValidationObserver(serializationResult, validationController))
                    {
                        validationController.Validate(diagramPartition, ValidationCategories.Load);
                    }
                }
                if (diagram != null)
                {
                    if (!serializationResult.Failed)
                    {
                        diagram.ModelElement = modelRoot;
                        diagram.PostDeserialization(true);
                        this.CheckForOrphanedShapes(diagram, serializationResult);
                    }
                    else
                    {
                        diagram.PostDeserialization(false);
                    }
                }
            }
            return modelRoot;
        }

        /// <summary>
        /// Loads only a diagram from a memory stream and binds it to a model root that the caller
        /// has already loaded. It reads from the stream's current position. It leaves accCrc at 0,
        /// and it sets isCrcValid to the diagram reader's status alone rather than combining it
        /// with a model result.
        /// </summary>
        public SafetyApplication LoadDiagramFromMemoryStream(
            SerializationResult serializationResult, 
            Partition modelPartition, 
            SafetyApplication modelRoot, 
            Partition diagramPartition, 
            MemoryStream diagramStream, 
            ISchemaResolver schemaResolver, 
            ValidationController validationController,
            ISerializerLocator serializerLocator,
            out bool isCrcValid, 
            out uint accCrc)
        {
            if (serializationResult == null)
            {
                throw new ArgumentNullException("serializationResult");
            }
            if (modelPartition == null)
            {
                throw new ArgumentNullException("modelPartition");
            }
            // The caller must supply the already loaded model root, since this method never reads
            // a model.
            if (modelRoot == null)
            {
                throw new ArgumentNullException("modelRoot");
            }
            if (diagramPartition == null)
            {
                throw new ArgumentNullException("diagramPartition");
            }
            if (diagramStream == null)
            {
                throw new ArgumentNullException("diagramStream");
            }
            if (!diagramPartition.Store.TransactionActive)
            {
                throw new InvalidOperationException(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("MissingTransaction"));
            }

            isCrcValid = false;
            accCrc = 0;

            SafetyApplicationLanguageDiagram diagram = null;

            DomainXmlSerializerDirectory xmlSerializerDirectory = GetDirectory(diagramPartition.Store);
            DomainClassXmlSerializer rootElementSerializer = xmlSerializerDirectory.GetSerializer(SafetyApplicationLanguageDiagram.DomainClassId);
            if (rootElementSerializer != null)
            {
                var serializationContext = new SerializationContext(xmlSerializerDirectory, String.Empty, serializationResult);

                InitializeSerializationContext(diagramPartition, serializationContext, true);
                TransactionContext transactionContext = new TransactionContext();
                transactionContext.Add(SerializationContext.TransactionContextKey, serializationContext);
                using (Transaction loadTransaction = diagramPartition.Store.TransactionManager.BeginTransaction("LoadDiagram", true, transactionContext))
                {
                    XmlReaderSettings xmlReaderSettings = Instance.CreateXmlReaderSettings(serializationContext, false);
                    try
                    {
                        using (XmlReader reader = CreateXmlReaderFromMemmoryStream(diagramStream, xmlReaderSettings))
                        {
                            reader.MoveToContent();

                            diagram = rootElementSerializer.TryCreateInstance(serializationContext, reader, diagramPartition) as SafetyApplicationLanguageDiagram;
                            if (diagram != null)
                            {
                                ReadRootElement(serializationContext, diagram, reader, schemaResolver);
                            }
                            if (reader is ModelAndDiagramCrcXmlReader)
                            {
                                // Assigns rather than combines with AND, because there is no model
                                // result in this method to combine with.
                                isCrcValid = ((ModelAndDiagramCrcXmlReader)reader).IsCrcVerified;
                            }
                            else
                            {
                                isCrcValid = true;
                            }
                        }
                    }
                    catch (XmlException ex)
                    {
                        SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, ex, new KeyValuePair<string, object>[0]);
                    }
                    if (serializationResult.Failed)
                    {
                        diagram = null;
                        loadTransaction.Rollback();
                    }
                    // On success without a recognised diagram root, a default diagram is created
                    // for the supplied model root.
                    if (diagram == null && !serializationResult.Failed)
                    {
                        diagram = CreateDiagramHelper(diagramPartition, modelRoot);
                    }
                    if (loadTransaction.IsActive)
                    {
                        loadTransaction.Commit();
                    }
                }
                if (!serializationResult.Failed && validationController != null)
                {
                    using (new SerializationValidationObserver(serializationResult, validationController))
                    {
                        validationController.Validate(diagramPartition, ValidationCategories.Load);
                    }
                }
                // Same final step as the other diagram loaders: bind the model, then run
                // post-deserialization and the orphaned-shape check, or run post-deserialization
                // with false after a failure.
                if (diagram != null)
                {
                    if (!serializationResult.Failed)
                    {
                        diagram.ModelElement = modelRoot;
                        diagram.PostDeserialization(true);
                        this.CheckForOrphanedShapes(diagram, serializationResult);
                    }
                    else
                    {
                        diagram.PostDeserialization(false);
                    }
                }
            }
            return modelRoot;
        }

	    /// <summary>
	    /// Pre-reads only the root element's attributes to decide whether the real load wraps its
	    /// reader in CRC verification. Returns false when the file is 5 bytes or shorter or its
	    /// header cannot be read, including an unparseable dslVersion without a Crc attribute. Every exception is swallowed
	    /// here so the main load reports it instead.
	    /// </summary>
	    private bool IsCrcCheckNeeded(string fileName, out bool needsCrcProtectionCheck)
	    {
	        bool isCrcValid = false;
	        needsCrcProtectionCheck = false;
	        using (FileStream fileStream = File.OpenRead(fileName))
	        {
	            if (fileStream.Length > 5)
	            {
	                try
	                {
	                    // Uses default reader settings rather than the load's settings, because
	                    // only the root element's attributes are needed.
	                    XmlReaderSettings xrSettings = new XmlReaderSettings();

                        using (XmlReader reader = XmlReader.Create(fileStream, xrSettings))
	                    {
	                        // the 'Read' call also opens the stream
	                        reader.Read();
	                        // MoveToContent skips the XML declaration and any comments, landing on
	                        // the root element whose attributes are checked.
	                        reader.MoveToContent();

	                        // read DslVersion and Crc attribute to determine
	                        // how to create the reader - needed for legacy stuff
	                        string dslVersion = reader.GetAttribute("dslVersion");
	                        string crcValue = reader.GetAttribute("Crc");
	                        // A Crc attribute on the root always calls for verification, whatever
	                        // the version.
	                        if (crcValue != null)
	                        {
	                            needsCrcProtectionCheck = true;
	                            isCrcValid = true;
	                        }

	                        // A root without dslVersion is treated as version 1.0.0.0.
	                        Version version = new Version(1, 0, 0, 0);
	                        if (dslVersion != null)
	                        {
	                            // A malformed version throws here, for example FormatException for
	                            // "1.x" or ArgumentException for "1". The catch below swallows it,
	                            // keeping any flag already set from the Crc attribute.
	                            version = new Version(dslVersion);
	                        }

	                        if ((version > new Version(1, 0, 0, 0)) || (crcValue != null))
	                        {
	                            needsCrcProtectionCheck = true;
	                        }

	                        // Reaching this line means the header was read, so the method reports
	                        // success.
	                        isCrcValid = true;

	                    }
	                }
	                catch
	                {
	                }
	            }
	        }
	        return isCrcValid;
	    }

        /// <summary>
        /// Builds the plain reader and wraps it in a CRC-verifying reader only when the pre-read
        /// asked for it. The same settings object is given to the wrapper as well.
        /// </summary>
        private XmlReader CreateXmlReader(
            FileStream fileStream, XmlReaderSettings settings, bool isCrcCheckNeeded)
        {
            XmlReader reader = XmlReader.Create(fileStream, settings);

            if (isCrcCheckNeeded)
            {
                ModelAndDiagramCrcXmlReaderSettings modelAndDiagramCrcReaderSettings = new ModelAndDiagramCrcXmlReaderSettings();
                modelAndDiagramCrcReaderSettings.XmlReaderSettings = settings;

                reader = new ModelAndDiagramCrcXmlReader(reader, modelAndDiagramCrcReaderSettings);
            }
            return reader;
        }

        /// <summary>
        /// Always wraps the string reader for CRC verification; string sources get no pre-read to
        /// decide this.
        /// </summary>
        private XmlReader CreateXmlReaderToReadUfbLibrary(string serializedXml,
            XmlReaderSettings settings)
        {
            XmlReader reader = XmlReader.Create(
                new StringReader(serializedXml),
                settings);

                ModelAndDiagramCrcXmlReaderSettings modelAndDiagramCrcReaderSettings = new ModelAndDiagramCrcXmlReaderSettings();
                modelAndDiagramCrcReaderSettings.XmlReaderSettings = settings;

                reader = new ModelAndDiagramCrcXmlReader(reader, modelAndDiagramCrcReaderSettings);

            return reader;
        }

        /// <summary>
        /// Always wraps the stream reader for CRC verification. The reader starts at the stream's
        /// current position.
        /// </summary>
        private XmlReader CreateXmlReaderFromMemmoryStream(MemoryStream memStream,
            XmlReaderSettings settings)
        {
            XmlReader reader = XmlReader.Create(memStream, settings);

            ModelAndDiagramCrcXmlReaderSettings modelAndDiagramCrcReaderSettings = new ModelAndDiagramCrcXmlReaderSettings();
            modelAndDiagramCrcReaderSettings.XmlReaderSettings = settings;

            reader = new ModelAndDiagramCrcXmlReader(reader, modelAndDiagramCrcReaderSettings);

            return reader;
        }

		protected override void CheckVersion(SerializationContext serializationContext, XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			Version dslVersion = new Version("1.5.0.0");
			string loadedVersion = reader.GetAttribute("dslVersion");
            if (loadedVersion != null)
			{
				try
				{
					Version modelLoaderDslVersion = new Version(loadedVersion);
					if (modelLoaderDslVersion > dslVersion)
					{
						ComponentsSerializationBehaviorSerializationMessages.VersionMismatch(serializationContext, reader, dslVersion, modelLoaderDslVersion);
					}
				}
				catch (ArgumentException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(Version), loadedVersion);
				}
				catch (FormatException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(Version), loadedVersion);
				}
				catch (OverflowException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(Version), loadedVersion);
				}
			}
		}
		#region constructor

		/// <summary>
		/// Private, so instances can be created only inside the class, which the Instance getter
		/// does.
		/// </summary>
		private SafetyApplicationLanguageSerializationHelper()
		{
		}
        #endregion

        #region public methods
        /// <summary>
        /// gets SafetyApplicationLanguageSerializationHelper
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SafetyApplicationLanguageSerializationHelper Instance
        {
            [DebuggerStepThrough()]
            get
            {
                // Created on the first get and reused for every later call; all load methods also
                // take their reader settings from this instance.
                if (instance == null)
                {
                    instance = new SafetyApplicationLanguageSerializationHelper();
                }
                return instance;
            }
        }
        #endregion

        #region static fields

		/// <summary>
		/// Holds the single helper returned by Instance; it stays null until the first access.
		/// </summary>
		private static SafetyApplicationLanguageSerializationHelper instance;

        #endregion
	}
}
