// Stand-in for the DSL Tools modeling framework (not served by any registry): the XML
// serialization base used by the generated serializers: context, result and messages, the
// serializer directory, the class and relationship serializer bases, monikers and their
// resolution, and the value conversions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;

namespace Microsoft.VisualStudio.Modeling
{
	public enum SerializationMessageKind { Error = 0, Warning = 1, Info = 2 }

	public class SerializationMessage
	{
		public SerializationMessage() { }

		public SerializationMessage(SerializationMessageKind kind, string message, string location, int line, int column)
			: this(kind, message, location, line, column, null) { }

		public SerializationMessage(SerializationMessageKind kind, string message, string location, int line, int column, Exception exception)
		{
			this.Kind = kind;
			this.Message = message;
			this.Location = location;
			this.Line = line;
			this.Column = column;
			this.Exception = exception;
		}
		public SerializationMessageKind Kind { get; set; }
		public string Message { get; set; }
		public string Location { get; set; }
		public int Line { get; set; }
		public int Column { get; set; }
		public Exception Exception { get; private set; }
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "{0}({1},{2}): {3}: {4}", this.Location, this.Line, this.Column, this.Kind, this.Message);
		}
	}

	/// <summary>The messages of a load or save; failed once an error was added.</summary>
	public class SerializationResult : IEnumerable<SerializationMessage>
	{
		private readonly List<SerializationMessage> messages = new List<SerializationMessage>();
		private bool failed;

		public bool Failed
		{
			get { return this.failed; }
			set { this.failed = value; }
		}
		public Encoding Encoding { get; set; }
		public int Count { get { return this.messages.Count; } }

		public void AddMessage(SerializationMessage message)
		{
			this.messages.Add(message);
			if (message.Kind == SerializationMessageKind.Error) this.failed = true;
		}

		public void Add(SerializationMessage message) { this.AddMessage(message); }
		public void AddRange(IEnumerable<SerializationMessage> messages) { foreach (SerializationMessage m in messages) this.AddMessage(m); }
		public IEnumerator<SerializationMessage> GetEnumerator() { return this.messages.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
	}

	/// <summary>Thrown by code that a text template generates when a model fails to load.</summary>
	public class SerializationException : Exception
	{
		public SerializationException(SerializationResult serializationResult)
			: base(string.Join(Environment.NewLine, serializationResult.Select(m => m.ToString())))
		{
			this.SerializationResult = serializationResult;
		}

		public SerializationResult SerializationResult { get; private set; }
	}

	public class SerializationContext
	{
		/// <summary>The key under which a loading transaction's context holds the serialization context.</summary>
		public static readonly object TransactionContextKey = new object();

		private readonly Dictionary<object, object> contextInfo = new Dictionary<object, object>();

		public SerializationContext(DomainXmlSerializerDirectory directory, string location, SerializationResult result)
		{
			this.Directory = directory;
			this.Location = location;
			this.Result = result ?? new SerializationResult();
		}

		public DomainXmlSerializerDirectory Directory { get; private set; }
		public string Location { get; private set; }
		public SerializationResult Result { get; private set; }
		public bool WriteOptionalPropertiesWithDefaultValue { get; set; }
		public Dictionary<object, object> ContextInfo { get { return this.contextInfo; } }
	}

	/// <summary>Where the newest version of a domain model's schema is, as asked for by a load.</summary>
	public interface ISchemaResolver
	{
		IList<string> ResolveSchema(string targetNamespace);
	}

	/// <summary>Finds the domain model that serializes an XML namespace.</summary>
	public interface ISerializerLocator
	{
		Type LocateDomainModel(string xmlNamespace);
	}

	/// <summary>Settings for the root element written by a save.</summary>
	public class RootElementSettings
	{
		public string SchemaTargetNamespace { get; set; }
		public Version Version { get; set; }
	}

	public class DomainXmlSerializerDirectoryEntry
	{
		public DomainXmlSerializerDirectoryEntry(Guid domainClassId, Type serializerType)
		{
			this.DomainClassId = domainClassId;
			this.SerializerType = serializerType;
		}
		public Guid DomainClassId { get; private set; }
		public Type SerializerType { get; private set; }
	}

	public class DomainXmlSerializerNamespaceEntry
	{
		public DomainXmlSerializerNamespaceEntry(string xmlNamespace, Type domainModelType)
		{
			this.XmlNamespace = xmlNamespace;
			this.DomainModelType = domainModelType;
		}
		public string XmlNamespace { get; private set; }
		public Type DomainModelType { get; private set; }
	}

	/// <summary>A set of serializers (and namespaces) a domain model adds to a directory.</summary>
	public abstract class DomainXmlSerializationBehavior
	{
		public abstract ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> AllSerializers { get; }
		public virtual ReadOnlyCollection<DomainXmlSerializerNamespaceEntry> AllNamespaces { get { return new ReadOnlyCollection<DomainXmlSerializerNamespaceEntry>(new DomainXmlSerializerNamespaceEntry[0]); } }
	}

	/// <summary>Maps domain class ids to serializer instances.</summary>
	public class DomainXmlSerializerDirectory
	{
		private readonly Dictionary<Guid, DomainClassXmlSerializer> serializers = new Dictionary<Guid, DomainClassXmlSerializer>();
		private readonly Dictionary<Guid, Type> serializerTypes = new Dictionary<Guid, Type>();
		private readonly List<DomainXmlSerializerNamespaceEntry> namespaces = new List<DomainXmlSerializerNamespaceEntry>();

		public void AddBehavior(DomainXmlSerializationBehavior behavior)
		{
			foreach (DomainXmlSerializerDirectoryEntry e in behavior.AllSerializers)
			{
				this.serializerTypes[e.DomainClassId] = e.SerializerType;
				this.serializers.Remove(e.DomainClassId);
			}
			this.namespaces.AddRange(behavior.AllNamespaces);
		}

		public ReadOnlyCollection<DomainXmlSerializerNamespaceEntry> Namespaces { get { return this.namespaces.AsReadOnly(); } }

		/// <summary>The serializer registered for the class, created on first use; null where none is.</summary>
		public DomainClassXmlSerializer GetSerializer(Guid domainClassId)
		{
			DomainClassXmlSerializer s;
			if (this.serializers.TryGetValue(domainClassId, out s)) return s;
			Type t;
			if (!this.serializerTypes.TryGetValue(domainClassId, out t)) return null;
			s = (DomainClassXmlSerializer)Activator.CreateInstance(t, true);
			this.serializers[domainClassId] = s;
			return s;
		}

		/// <summary>Drops the state the serializers keep between calls.</summary>
		public void Reset()
		{
			foreach (DomainClassXmlSerializer s in this.serializers.Values) s.Reset();
		}
	}

	/// <summary>Base of every serializer in a directory: how an element is named in monikers.</summary>
	public abstract class DomainXmlSerializer
	{
		public virtual void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader) { }

		/// <summary>Writes a nested (non-root) element: no root settings.</summary>
		public void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			this.Write(serializationContext, element, writer, null);
		}

		public virtual void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings) { }

		/// <summary>The name a moniker of the element is written with; its Id where the class has no name.</summary>
		public virtual string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return element.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>The scope in which qualified names are unique.</summary>
		public virtual string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return string.Empty;
		}
	}

	/// <summary>Base of the generated class serializers; they override what they read and write.</summary>
	public abstract class DomainClassXmlSerializer : DomainXmlSerializer
	{
		protected DomainClassXmlSerializer() { }

		public virtual string XmlTagName { get { return string.Empty; } }
		public virtual string MonikerTagName { get { return string.Empty; } }
		public virtual string MonikerAttributeName { get { return string.Empty; } }

		public virtual void Reset() { }


		public virtual void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer) { }

		public virtual ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) { return null; }

		protected virtual ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) { return null; }

		public virtual Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) { return null; }

		protected virtual Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) { return null; }

		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader) { }

		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer) { }

		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader) { }

		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer) { }

	}

	/// <summary>Base of the generated relationship serializers.</summary>
	public abstract class DomainRelationshipXmlSerializer : DomainClassXmlSerializer
	{
		protected DomainRelationshipXmlSerializer() { }

		/// <summary>Whether links are written in full form (link element around the target).</summary>
		public virtual bool UsesFullForm { get { return false; } }

		/// <summary>Whether the link's own Id is written.</summary>
		public virtual bool SerializesId { get { return false; } }

		public virtual ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) { return null; }

		/// <summary>Turns the moniker text read for a target role player into a moniker to resolve.</summary>
		public virtual Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
		{
			return new Moniker(new MonikerKey(monikerString, this.DomainRelationshipId(store), domainClassId, string.Empty), store);
		}

		/// <summary>The moniker text written for a target role player.</summary>
		public virtual string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			DomainXmlSerializerDirectory directory = serializationContext.Directory;
			return directory.GetSerializer(targetElement.GetDomainClass().Id).CalculateQualifiedName(directory, targetElement);
		}

		private Guid DomainRelationshipId(Store store)
		{
			foreach (DomainRelationshipInfo rel in store.DomainDataDirectory.DomainRelationships)
			{
				// relationship serializers are named after their relationship
				if (this.GetType().Name == rel.ImplementationClass.Name + "Serializer") return rel.Id;
			}
			return Guid.Empty;
		}
	}

	/// <summary>Base of a domain model's serialization helper: how attributes and extension data are read and written.</summary>
	public abstract class SerializationHelper
	{
		public virtual string ReadAttribute(SerializationContext serializationContext, ModelElement element, XmlReader reader, string attributeName)
		{
			return reader.GetAttribute(attributeName);
		}

		public virtual void WriteAttributeString(SerializationContext serializationContext, ModelElement element, XmlWriter writer, string attributeName, string attributeValue)
		{
			writer.WriteAttributeString(attributeName, attributeValue);
		}

		public virtual void WriteElementString(SerializationContext serializationContext, ModelElement element, XmlWriter writer, string elementName, string elementValue)
		{
			writer.WriteElementString(elementName, elementValue);
		}

		/// <summary>Reads the extension data stored with an element; a model without extensions stores none.</summary>
		public virtual void ReadExtensions(SerializationContext serializationContext, ModelElement element, XmlReader reader) { }

		/// <summary>Writes the extension data of an element; a model without extensions has none.</summary>
		public virtual void WriteExtensions(SerializationContext serializationContext, ModelElement element, XmlWriter writer) { }
	}

	public static class SerializationUtilities
	{
		/// <summary>Moves past the current element (and its content) to the next node.</summary>
		public static void Skip(XmlReader reader)
		{
			if (reader.EOF) return;
			reader.Skip();
			SkipToNextElement(reader);
		}

		/// <summary>Moves into the current element's first child element (or past its end).</summary>
		public static void SkipToFirstChild(XmlReader reader)
		{
			if (reader.IsEmptyElement)
			{
				reader.Read();
			}
			else
			{
				reader.Read();
			}
			SkipToNextElement(reader);
		}

		/// <summary>Moves to the next start element or end element.</summary>
		public static void SkipToNextElement(XmlReader reader)
		{
			while (!reader.EOF && reader.NodeType != XmlNodeType.Element && reader.NodeType != XmlNodeType.EndElement)
			{
				reader.Read();
			}
		}

		public static bool TryGetValue<T>(SerializationContext serializationContext, string input, out T output)
		{
			try
			{
				output = GetValue<T>(input);
				return true;
			}
			catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is OverflowException || ex is NotSupportedException || ex is InvalidCastException)
			{
				output = default(T);
				return false;
			}
		}

		public static T GetValue<T>(string input)
		{
			Type t = typeof(T);
			if (t == typeof(string)) return (T)(object)input;
			if (t.IsEnum) return (T)Enum.Parse(t, input);
			if (t == typeof(Guid)) return (T)(object)new Guid(input);
			if (t == typeof(bool)) return (T)(object)bool.Parse(input);
			if (t == typeof(Version)) return (T)(object)new Version(input);
			TypeConverter converter = TypeDescriptor.GetConverter(t);
			if (converter != null && converter.CanConvertFrom(typeof(string)))
			{
				return (T)converter.ConvertFromString(null, CultureInfo.InvariantCulture, input);
			}
			return (T)Convert.ChangeType(input, t, CultureInfo.InvariantCulture);
		}

		public static string GetString<T>(SerializationContext serializationContext, T value)
		{
			object o = value;
			if (o == null) return string.Empty;
			if (o is string) return (string)o;
			if (o is bool) return ((bool)o) ? "true" : "false";
			if (o is Enum || o is Guid) return o.ToString();
			if (o is double) return ((double)o).ToString("R", CultureInfo.InvariantCulture);
			if (o is float) return ((float)o).ToString("R", CultureInfo.InvariantCulture);
			if (o is IFormattable && !(o is System.Drawing.Color)) return ((IFormattable)o).ToString(null, CultureInfo.InvariantCulture);
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
			if (converter != null && converter.CanConvertTo(typeof(string)))
			{
				return converter.ConvertToString(null, CultureInfo.InvariantCulture, o);
			}
			return o.ToString();
		}

		/// <summary>Writes the xmlns declarations of the directory's namespaces other than the root's.</summary>
		public static void WriteDomainModelNamespaces(DomainXmlSerializerDirectory directory, XmlWriter writer, string rootNamespace)
		{
			int i = 0;
			foreach (DomainXmlSerializerNamespaceEntry e in directory.Namespaces)
			{
				if (string.IsNullOrEmpty(e.XmlNamespace) || e.XmlNamespace == rootNamespace) continue;
				writer.WriteAttributeString("xmlns", "dm" + (i++).ToString(CultureInfo.InvariantCulture), null, e.XmlNamespace);
			}
		}

		/// <summary>Loads, through the locator, the domain models whose namespaces the root element declares.</summary>
		public static void ResolveDomainModels(XmlReader reader, ISerializerLocator serializerLocator, Store store)
		{
			if (serializerLocator == null || reader == null) return;
			reader.MoveToContent();
			if (reader.NodeType != XmlNodeType.Element) return;
			List<Type> models = new List<Type>();
			if (reader.MoveToFirstAttribute())
			{
				do
				{
					if (reader.Prefix == "xmlns" || reader.Name == "xmlns")
					{
						Type t = serializerLocator.LocateDomainModel(reader.Value);
						if (t != null && store.DomainModels.All(m => m.GetType() != t)) models.Add(t);
					}
				}
				while (reader.MoveToNextAttribute());
				reader.MoveToElement();
			}
			if (models.Count > 0) store.LoadDomainModels(models.ToArray());
		}

		public static void AddMessage(SerializationContext serializationContext, SerializationMessageKind kind, string message, IXmlLineInfo lineInfo)
		{
			serializationContext.Result.AddMessage(new SerializationMessage(kind, message, serializationContext.Location,
				lineInfo != null ? lineInfo.LineNumber : 0, lineInfo != null ? lineInfo.LinePosition : 0));
		}

		public static void AddMessage(SerializationContext serializationContext, SerializationMessageKind kind, string message, int line, int column)
		{
			serializationContext.Result.AddMessage(new SerializationMessage(kind, message, serializationContext.Location, line, column));
		}

		public static void AddMessage(SerializationContext serializationContext, SerializationMessageKind kind, Exception exception, params KeyValuePair<string, object>[] data)
		{
			XmlException xe = exception as XmlException;
			serializationContext.Result.AddMessage(new SerializationMessage(kind, exception.Message, serializationContext.Location,
				xe != null ? xe.LineNumber : 0, xe != null ? xe.LinePosition : 0, exception));
		}

		/// <summary>The element's name where its class has one, else its class name and Id.</summary>
		public static string GetElementName(ModelElement element)
		{
			if (element == null) return string.Empty;
			string name;
			if (DomainClassInfo.TryGetName(element, out name) && !string.IsNullOrEmpty(name)) return name;
			return element.GetDomainClass().Name + " " + element.Id.ToString("D", CultureInfo.InvariantCulture);
		}
	}
}
