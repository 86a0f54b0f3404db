// Stand-in for the DSL Tools modeling framework (not served by any registry): domain roles and
// the static helpers that read and write role players through links.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Microsoft.VisualStudio.Modeling.Design;

namespace Microsoft.VisualStudio.Modeling
{
	public sealed class DomainRoleInfo : DomainObjectInfo
	{
		private readonly DomainRoleAttribute attribute;

		internal DomainRoleInfo(DomainRelationshipInfo relationship, string name, Guid id, DomainRoleAttribute attribute, Type playerType, PropertyInfo clrProperty)
			: base(relationship.DomainModel, id, name)
		{
			this.DomainRelationship = relationship;
			this.attribute = attribute;
			this.PlayerType = playerType;
			this.RolePropertyInfo = clrProperty;
		}

		internal Type PlayerType { get; private set; }
		public PropertyInfo RolePropertyInfo { get; private set; }
		public DomainRelationshipInfo DomainRelationship { get; private set; }
		public DomainClassInfo RolePlayer { get; internal set; }
		public DomainRoleInfo BaseDomainRole { get; internal set; }
		public bool IsSource { get { return this.attribute.Order == DomainRoleOrder.Source; } }
		public DomainRoleInfo OppositeDomainRole { get { return this.DomainRelationship.Roles[this.IsSource ? 1 : 0]; } }
		public bool IsEmbedding { get { return this.DomainRelationship.IsEmbedding && this.IsSource; } }
		public bool IsEmbedded { get { return this.DomainRelationship.IsEmbedding && !this.IsSource; } }
		public bool PropagatesDelete { get { return this.attribute.PropagatesDelete; } }
		public PropagatesCopyOption PropagatesCopy { get { return this.attribute.PropagatesCopy; } }
		public Multiplicity Multiplicity { get { return this.attribute.Multiplicity; } }
		/// <summary>The name of the property, on the player of this role, that gives the opposite players.</summary>
		public string PropertyName { get { return this.attribute.PropertyName; } }
		/// <summary>
		/// This stub gives the role's property name unchanged, whereas the framework gives the
		/// localized display name of the role property.
		/// </summary>
		public string PropertyDisplayName { get { return this.PropertyName; } }
		public override string DisplayName { get { return ResourceText<DisplayNameResourceAttribute>(this.RolePropertyInfo, this.Name); } }

		internal bool IsOrDerivesFrom(DomainRoleInfo role)
		{
			for (DomainRoleInfo r = this; r != null; r = r.BaseDomainRole)
			{
				if (r == role) return true;
			}
			return false;
		}

		#region instance helpers
		public ReadOnlyCollection<ElementLink> GetElementLinks(ModelElement rolePlayer)
		{
			return LinksOf(rolePlayer, this).ToList().AsReadOnly();
		}

		public ReadOnlyCollection<T> GetElementLinks<T>(ModelElement rolePlayer) where T : ElementLink
		{
			return LinksOf(rolePlayer, this).OfType<T>().ToList().AsReadOnly();
		}

		public ModelElement GetRolePlayer(ElementLink link) { return link.PlayerOf(link.GetDomainRelationship().RoleFor(this.Id)); }

		public void SetRolePlayer(ElementLink link, ModelElement rolePlayer) { SetRolePlayer(link, this.Id, rolePlayer); }

		public LinkedElementCollection<ModelElement> GetLinkedElements(ModelElement rolePlayer)
		{
			return new LinkedElementCollection<ModelElement>(rolePlayer, this.Id);
		}
		#endregion

		#region static helpers
		/// <summary>The links in which <paramref name="rolePlayer"/> plays <paramref name="role"/> or a role derived from it.</summary>
		internal static IEnumerable<ElementLink> LinksOf(ModelElement rolePlayer, DomainRoleInfo role)
		{
			foreach (ElementLink link in rolePlayer.PlayedLinks)
			{
				if (link.IsDeleted) continue;
				DomainRelationshipInfo rel = link.GetDomainRelationship();
				foreach (DomainRoleInfo r in rel.Roles)
				{
					if (r != null && link.PlayerOf(r) == rolePlayer && r.IsOrDerivesFrom(role))
					{
						yield return link;
						break;
					}
				}
			}
		}

		private static DomainRoleInfo Role(ModelElement element, Guid roleId)
		{
			if (element == null) throw new ArgumentNullException("element");
			return element.Store.DomainDataDirectory.GetDomainRole(roleId);
		}

		public static ReadOnlyCollection<T> GetElementLinks<T>(ModelElement element, Guid sourceDomainRoleId) where T : ElementLink
		{
			return LinksOf(element, Role(element, sourceDomainRoleId)).OfType<T>().ToList().AsReadOnly();
		}

		public static ReadOnlyCollection<ElementLink> GetAllElementLinks(ModelElement element)
		{
			return element.PlayedLinks.Where(l => !l.IsDeleted).ToList().AsReadOnly();
		}

		/// <summary>The single element at the opposite end of the links where <paramref name="element"/> plays the given role.</summary>
		public static ModelElement GetLinkedElement(ModelElement element, Guid sourceDomainRoleId)
		{
			DomainRoleInfo role = Role(element, sourceDomainRoleId);
			foreach (ElementLink link in LinksOf(element, role))
			{
				DomainRoleInfo own = link.GetDomainRelationship().RoleFor(role.Id);
				return link.PlayerOf(own.OppositeDomainRole);
			}
			return null;
		}

		public static ReadOnlyCollection<ModelElement> GetLinkedElements(ModelElement element, Guid sourceDomainRoleId)
		{
			DomainRoleInfo role = Role(element, sourceDomainRoleId);
			return LinksOf(element, role).Select(l => l.PlayerOf(l.GetDomainRelationship().RoleFor(role.Id).OppositeDomainRole)).ToList().AsReadOnly();
		}

		/// <summary>Makes <paramref name="newLinkedElement"/> the one element opposite the given role: removes the old links, creates a new one.</summary>
		public static void SetLinkedElement(ModelElement element, Guid sourceDomainRoleId, ModelElement newLinkedElement)
		{
			DomainRoleInfo role = Role(element, sourceDomainRoleId);
			List<ElementLink> links = LinksOf(element, role).ToList();
			if (links.Count == 1 && newLinkedElement != null && links[0].PlayerOf(links[0].GetDomainRelationship().RoleFor(role.Id).OppositeDomainRole) == newLinkedElement) return;
			foreach (ElementLink link in links) link.Delete(role.Id, role.OppositeDomainRole.Id);
			if (newLinkedElement != null)
			{
				element.Store.ElementFactory.CreateElementLink(role.DomainRelationship,
					new RoleAssignment(role.Id, element), new RoleAssignment(role.OppositeDomainRole.Id, newLinkedElement));
			}
		}

		public static ModelElement GetRolePlayer(ElementLink link, Guid domainRoleId)
		{
			if (link == null) throw new ArgumentNullException("link");
			return link.PlayerOf(link.GetDomainRelationship().RoleFor(domainRoleId));
		}

		/// <summary>Leaves the role of the link open until the moniker is resolved at the end of the load.</summary>
		public static void SetRolePlayerMoniker(ElementLink link, Guid domainRoleId, Moniker moniker)
		{
			if (link == null) throw new ArgumentNullException("link");
			if (moniker == null) throw new ArgumentNullException("moniker");
			moniker.Link = link;
			moniker.Role = link.GetDomainRelationship().RoleFor(domainRoleId);
			link.Store.PendingMonikers.Add(moniker);
		}

		public static void SetRolePlayer(ElementLink link, Guid domainRoleId, ModelElement rolePlayer)
		{
			if (link == null) throw new ArgumentNullException("link");
			DomainRoleInfo role = link.GetDomainRelationship().RoleFor(domainRoleId);
			link.Store.TransactionManager.SetPlayer(link, role, rolePlayer, true);
		}
		#endregion
	}
}
