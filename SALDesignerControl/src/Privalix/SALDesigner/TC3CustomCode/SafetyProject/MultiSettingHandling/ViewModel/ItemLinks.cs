/*
 * Holds the list of links owned by one view-model item, together with a back reference to that
 * item.
 */
using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
  public class ItemLinks
  {
    private List<ILink> mLinks;
    private Item mItem;

    public Item Item
    {
      get { return this.mItem; }
    }

    /// <summary>
    /// Only replaces the list when a different reference is given; no change notification is
    /// raised, and null is accepted.
    /// </summary>
    public List<ILink> Links
    {
      get { return this.mLinks; }
      set
      {
        if (value != this.mLinks)
        {
          this.mLinks = value;
        }
      }
    }

    /// <summary>
    /// Starts with an empty list, so callers can add to Links at once.
    /// </summary>
    public ItemLinks(Item item)
    {
      this.mItem = item;
      this.mLinks = new List<ILink>();
    }
  }
}
