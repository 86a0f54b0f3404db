using System;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// The messages the serializers of this domain model add to the result of a load or save: each
	/// records its kind, its text and the reader's line and column where there is one.
	/// </summary>
	public static class ComponentsSerializationBehaviorSerializationMessages
	{
		private static void Add(SerializationContext serializationContext, XmlReader reader, SerializationMessageKind kind, string format, params object[] args)
		{
			string message = string.Format(CultureInfo.CurrentCulture, format, args);
			SerializationUtilities.AddMessage(serializationContext, kind, message, reader as IXmlLineInfo);
		}

		/// <summary>
		/// An element cannot be referred to by moniker: the class has no name to build it from.
		/// </summary>
		public static void CannotMonikerizeElement(SerializationContext serializationContext, string elementClassName)
		{
			Add(serializationContext, null, SerializationMessageKind.Error, "Cannot create a moniker for an element of class {0}.", elementClassName);
		}

		/// <summary>
		/// A relationship element lacks the role player it refers to; the relationship is dropped.
		/// </summary>
		public static void DanglingRelationship(SerializationContext serializationContext, XmlReader reader, string relationshipName)
		{
			Add(serializationContext, reader, SerializationMessageKind.Warning, "The relationship {0} has no role player and is ignored.", relationshipName);
		}

		public static void ExpectingFullFormRelationship(SerializationContext serializationContext, XmlReader reader, Type relationshipType)
		{
			Add(serializationContext, reader, SerializationMessageKind.Error, "The relationship {0} is expected in full form.", relationshipType != null ? relationshipType.Name : string.Empty);
		}

		public static void ExpectingShortFormRelationship(SerializationContext serializationContext, XmlReader reader, Type relationshipType)
		{
			Add(serializationContext, reader, SerializationMessageKind.Error, "The relationship {0} is expected in short form.", relationshipType != null ? relationshipType.Name : string.Empty);
		}

		/// <summary>
		/// A property value that cannot be converted; the property keeps its value and loading goes on.
		/// </summary>
		public static void IgnoredPropertyValue(SerializationContext serializationContext, XmlReader reader, string propertyName, Type propertyType, string value)
		{
			Add(serializationContext, reader, SerializationMessageKind.Warning, "The value '{0}' of {1} is not a valid {2} and is ignored.", value, propertyName, propertyType != null ? propertyType.Name : string.Empty);
		}

		/// <summary>
		/// A property value that cannot be converted where the element cannot do without it.
		/// </summary>
		public static void InvalidPropertyValue(SerializationContext serializationContext, XmlReader reader, string propertyName, Type propertyType, string value)
		{
			Add(serializationContext, reader, SerializationMessageKind.Error, "The value '{0}' of {1} is not a valid {2}.", value, propertyName, propertyType != null ? propertyType.Name : string.Empty);
		}

		/// <summary>
		/// An element without Id; it has been given <paramref name="newId"/>.
		/// </summary>
		public static void MissingId(SerializationContext serializationContext, XmlReader reader, Guid newId)
		{
			Add(serializationContext, reader, SerializationMessageKind.Warning, "The element has no Id and is given {0}.", newId);
		}

		public static void MissingMoniker(SerializationContext serializationContext, XmlReader reader, string monikerAttributeName)
		{
			Add(serializationContext, reader, SerializationMessageKind.Error, "The moniker attribute {0} is missing.", monikerAttributeName);
		}

		/// <summary>
		/// An element the serializer does not know; it is skipped.
		/// </summary>
		public static void UnexpectedXmlElement(SerializationContext serializationContext, XmlReader reader)
		{
			Add(serializationContext, reader, SerializationMessageKind.Warning, "The element {0} is not expected here and is skipped.", reader.Name);
		}

		/// <summary>
		/// The file was written by a newer version than the one that reads it.
		/// </summary>
		public static void VersionMismatch(SerializationContext serializationContext, XmlReader reader, Version expectedVersion, Version actualVersion)
		{
			Add(serializationContext, reader, SerializationMessageKind.Error, "The file has version {1}, newer than the version {0} this editor reads.", expectedVersion, actualVersion);
		}
	}
}
