// Stand-in for the DSL Tools modeling framework (not served by any registry): monikers (textual
// references read for link targets) and their resolution against the elements of a store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling
{
	public sealed class MonikerKey : IEquatable<MonikerKey>
	{
		public MonikerKey(string monikerString, Guid relationshipId, Guid domainClassId, string qualifier)
		{
			this.MonikerString = monikerString ?? string.Empty;
			this.RelationshipId = relationshipId;
			this.DomainClassId = domainClassId;
			this.Qualifier = qualifier ?? string.Empty;
		}

		public MonikerKey(string monikerString, Guid relationshipId, Guid domainClassId, Store store)
			: this(monikerString, relationshipId, domainClassId, string.Empty) { }

		public string MonikerString { get; private set; }
		public Guid RelationshipId { get; private set; }
		public Guid DomainClassId { get; private set; }
		public string Qualifier { get; private set; }

		public bool Equals(MonikerKey other)
		{
			return other != null && string.Equals(this.MonikerString, other.MonikerString, StringComparison.Ordinal) && this.Qualifier == other.Qualifier;
		}
		public override bool Equals(object obj) { return this.Equals(obj as MonikerKey); }
		public override int GetHashCode() { return this.MonikerString.GetHashCode() ^ this.Qualifier.GetHashCode(); }
		public override string ToString() { return this.MonikerString; }
	}

	/// <summary>A reference, read from a file, to an element found by name after the load.</summary>
	public class Moniker
	{
		public Moniker(MonikerKey key, Store store)
		{
			this.Key = key;
			this.Store = store;
		}

		public MonikerKey Key { get; private set; }
		public Store Store { get; private set; }
		public string MonikerName { get { return this.Key.MonikerString; } }
		public string Location { get; set; }
		public int Line { get; set; }
		public int Column { get; set; }
		public ElementLink Link { get; internal set; }
		public DomainRoleInfo Role { get; internal set; }
		public ModelElement ResolvedElement { get; internal set; }
		public override string ToString() { return this.Key.MonikerString; }
	}

	public interface IMonikerResolver
	{
		ModelElement ResolveMoniker(Moniker moniker);
	}

	public class AmbiguousMonikerException : Exception
	{
		public AmbiguousMonikerException(string moniker, ModelElement element)
			: base(string.Format(CultureInfo.CurrentCulture, "The moniker '{0}' names more than one element.", moniker))
		{
			this.Moniker = moniker;
			this.Element = element;
		}
		public string Moniker { get; private set; }
		public ModelElement Element { get; private set; }
	}

	/// <summary>Resolves monikers by the qualified names the serializers compute for the elements.</summary>
	public class SimpleMonikerResolver : IMonikerResolver
	{
		private readonly Store store;
		private readonly DomainXmlSerializerDirectory directory;
		private readonly Dictionary<MonikerKey, ModelElement> elements = new Dictionary<MonikerKey, ModelElement>();

		public SimpleMonikerResolver(Store store, DomainXmlSerializerDirectory directory)
		{
			this.store = store;
			this.directory = directory;
		}

		public Store Store { get { return this.store; } }

		/// <summary>A name is fully qualified when it starts with '/'.</summary>
		public static bool IsFullyQualified(string name)
		{
			return !string.IsNullOrEmpty(name) && name[0] == '/';
		}

		private MonikerKey KeyOf(ModelElement element)
		{
			DomainClassXmlSerializer s = this.directory.GetSerializer(element.GetDomainClass().Id);
			if (s == null || string.IsNullOrEmpty(s.MonikerTagName)) return null;
			string name = s.CalculateQualifiedName(this.directory, element);
			if (string.IsNullOrEmpty(name)) return null;
			return new MonikerKey(name, Guid.Empty, element.GetDomainClass().Id, s.GetMonikerQualifier(this.directory, element));
		}

		/// <summary>Registers an element under its qualified name; throws where another element has the name.</summary>
		public void ProcessAddedElement(ModelElement element)
		{
			MonikerKey key = this.KeyOf(element);
			if (key == null) return;
			ModelElement existing;
			if (this.elements.TryGetValue(key, out existing) && existing != element && !existing.IsDeleted)
			{
				throw new AmbiguousMonikerException(key.MonikerString, existing);
			}
			this.elements[key] = element;
		}

		public void ProcessDeletedElement(ModelElement element)
		{
			foreach (KeyValuePair<MonikerKey, ModelElement> p in this.elements.Where(p => p.Value == element).ToList()) this.elements.Remove(p.Key);
		}

		public void Reset() { this.elements.Clear(); }

		/// <summary>The element the moniker names; the store's elements are registered on first need.</summary>
		public virtual ModelElement ResolveMoniker(Moniker moniker)
		{
			ModelElement e = this.Find(moniker);
			if (e == null)
			{
				this.Reset();
				foreach (ModelElement element in this.store.ElementDirectory.AllElements)
				{
					try { this.ProcessAddedElement(element); }
					catch (AmbiguousMonikerException) { }
				}
				e = this.Find(moniker);
			}
			return e;
		}

		private ModelElement Find(Moniker moniker)
		{
			DomainClassInfo wanted = this.store.DomainDataDirectory.FindDomainClass(moniker.Key.DomainClassId);
			foreach (KeyValuePair<MonikerKey, ModelElement> p in this.elements)
			{
				if (p.Value.IsDeleted || !string.Equals(p.Key.MonikerString, moniker.Key.MonikerString, StringComparison.Ordinal)) continue;
				if (!string.IsNullOrEmpty(moniker.Key.Qualifier) && p.Key.Qualifier != moniker.Key.Qualifier) continue;
				DomainClassInfo c = p.Value.GetDomainClass();
				if (wanted == null || c == wanted || c.IsDerivedFrom(wanted)) return p.Value;
			}
			return null;
		}
	}
}
