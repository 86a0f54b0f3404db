using System;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
  /// <summary>
  /// Defines a custom dictionary with type guid and its state flags.
  /// </summary>
  public class PropertyDescriptorStateFlagsCollection : System.Collections.Generic.Dictionary<Guid, PropertyDescriptorStateFlags>
  {
  }
  /// <summary>
  /// Defines the state flags for a specific domain property.
  /// </summary>
  public class PropertyDescriptorStateFlags
  {
    /// <summary>
    /// Defines a domain property (attribute) id of the model element.
    /// </summary>
    public Guid DomainPropertyId { get; set; }

    /// <summary>
    /// Defines whether the property (attribute) of the model element is visible in the property grid, or not.
    /// </summary>
    public bool IsVisible { get; set; }

    /// <summary>
    /// Defines whether the property (attribute) of the model element is readonly in the property grid, or not.
    /// </summary>
    public bool IsReadOnly { get; set; }

    /// <summary>
    /// Defines the redirected model element. 
    /// This is necessary if the visibility of a property is restricted only in context of another model element.
    /// If the property is changeable in the property grid, the redirected model element have to take over the change.
    /// </summary>
    public ModelElement Redirect { get; set; }

    /// <summary>
    /// Use this overload when the property is shown in the context of another element; the grid
    /// then edits the redirect target instead of the element being described.
    /// </summary>
    public PropertyDescriptorStateFlags(Guid domainPropertyId, bool isReadOnly, bool isVisible, ModelElement redirect)
      : this(domainPropertyId, isReadOnly, isVisible)
    {
      this.Redirect = redirect;
    }
    /// <summary>
    /// Leaves Redirect null, so the property descriptor stays bound to the element being described.
    /// </summary>
    public PropertyDescriptorStateFlags(Guid domainPropertyId, bool isReadOnly, bool isVisible)
    {
      this.DomainPropertyId = domainPropertyId;
      this.IsReadOnly = isReadOnly;
      this.IsVisible = isVisible;
    }
  }
}
