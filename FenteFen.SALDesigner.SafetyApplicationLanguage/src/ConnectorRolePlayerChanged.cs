using System;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Verifies and reorders the subject for a connector whenever a connection is made.
	/// </summary>
	[RuleOn(typeof(WiredLink), FireTime = TimeToFire.LocalCommit, Priority = 300100, InitiallyDisabled = true)]
	[RuleOn(typeof(CommentReferencesFunctionBlockBases), FireTime = TimeToFire.LocalCommit, Priority = 300100, InitiallyDisabled = true)]
	internal sealed class ConnectorRolePlayerChanged : RolePlayerChangeRule
	{
		/// <summary>
		/// Reverses the shape roles of a connector if necessary.
		/// </summary>
		public override void RolePlayerChanged(RolePlayerChangedEventArgs e)
		{
			// The rule is registered disabled, so it runs only where it has been enabled; it fires
			// at local commit for wired links and comment links alike.
			if (e == null) throw new ArgumentNullException("e");

			var subjects = PresentationViewsSubject.GetLinksToPresentation(e.ElementLink);
			foreach (PresentationViewsSubject subject in subjects)
			{
				// Get the connector shape if present
				BinaryLinkShape linkShape = subject.Presentation as BinaryLinkShape;
				if (linkShape == null)
				{
					continue;
				}
				
				// Only handle connectors that are placed on this language's diagram
				SafetyApplicationLanguageDiagram parentDiagram = linkShape.Diagram as SafetyApplicationLanguageDiagram;
				if (parentDiagram == null)
				{
					continue;
				}
				// A removed role player leaves nothing to attach to, so the shape is deleted
				// instead of being rerouted.
				if (e.NewRolePlayer == null)
				{
					// If a role is deleted simply delete the link,
					// as the link cannot stand on its own.
					linkShape.Delete();
					continue;
				}

				// Find the source and the target
				NodeShape source;
				NodeShape target;
				// The diagram decides which node is the source and which the target; the shape
				// ends are then made to match, and either end being null deletes the shape.
				parentDiagram.GetSourceAndTargetForConnector(linkShape, out source, out target);
				if (source != null && target != null)
				{
					// Need to make sure that the links are the right way around
					if (!object.Equals(source, linkShape.FromShape))
					{
						linkShape.FromShape = source;
					}
					if (!object.Equals(linkShape.ToShape, target))
					{
						linkShape.ToShape = target;
					}
				}
				else
				{
					// If a role is deleted simply delete the link,
					// as the link cannot stand on its own.
					linkShape.Delete();
				}
			}

		}

	}
}
