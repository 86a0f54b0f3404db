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
		// Elements by name; elements of different classes may share a name, as the files name the
		// class of what a moniker refers to by its tag.
		private readonly Dictionary<string, List<ModelElement>> elements = new Dictionary<string, List<ModelElement>>(StringComparer.Ordinal);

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

		/// <summary>The names a moniker may give the element: its qualified name, and that name under its qualifier.</summary>
		private List<string> NamesOf(ModelElement element)
		{
			List<string> names = new List<string>();
			DomainClassXmlSerializer s = this.directory.GetSerializer(element.GetDomainClass().Id);
			if (s == null || string.IsNullOrEmpty(s.MonikerTagName)) return names;
			string name = s.CalculateQualifiedName(this.directory, element);
			if (string.IsNullOrEmpty(name)) return names;
			names.Add(name);
			string qualifier = s.GetMonikerQualifier(this.directory, element);
			if (!string.IsNullOrEmpty(qualifier) && !name.StartsWith(qualifier + "/", StringComparison.Ordinal)) names.Add(qualifier + "/" + name);
			return names;
		}

		/// <summary>Registers an element under its qualified name; throws where another element of its class has the name.</summary>
		public void ProcessAddedElement(ModelElement element)
		{
			List<string> names = this.NamesOf(element);
			for (int i = 0; i < names.Count; i++)
			{
				List<ModelElement> named;
				if (!this.elements.TryGetValue(names[i], out named))
				{
					named = new List<ModelElement>();
					this.elements[names[i]] = named;
				}
				ModelElement existing = named.FirstOrDefault(e => e != element && !e.IsDeleted && e.GetDomainClass() == element.GetDomainClass());
				if (existing != null && i == 0)
				{
					throw new AmbiguousMonikerException(names[i], existing);
				}
				named.Remove(existing);
				if (!named.Contains(element)) named.Add(element);
			}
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
					catch (Exception) { }
				}
				e = this.Find(moniker);
			}
			return e;
		}

		private ModelElement Find(Moniker moniker)
		{
			List<ModelElement> named;
			if (!this.elements.TryGetValue(moniker.Key.MonikerString, out named)) return null;
			DomainClassInfo wanted = this.store.DomainDataDirectory.FindDomainClass(moniker.Key.DomainClassId);
			return named.FirstOrDefault(e => !e.IsDeleted && (wanted == null || e.GetDomainClass().IsDerivedFrom(wanted)));
		}
	}
}
