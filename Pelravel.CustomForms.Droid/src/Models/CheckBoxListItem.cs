/*
 * A Java-backed holder for one checkable list row, built from a DisplayItem or from its fields. Id
 * is fixed at construction, while title, subtitle and selection can change.
 */
using Pelravel.Common.Visual;

namespace Pelravel.CustomForms.Droid.Models
{
    public class CheckBoxListItem : Java.Lang.Object
  {
    /// <summary>
    /// Leaves Id at 0 and the other values at their defaults.
    /// </summary>
    public CheckBoxListItem() { }
    public CheckBoxListItem(DisplayItem item)
      : this(item.Id, item.Title, item.Subtitle, item.IsSelected) { }
    public CheckBoxListItem(int id, string title, string subtitle, bool isSelected)
    {
      this.Id = id;
      this.Title = title;
      this.Subtitle = subtitle;
      this.Selected = isSelected;
    }

    public int Id { get; }
    public string Title { get; set; }
    public string Subtitle { get; set; }
    public bool Selected { get; set; }
  }
}
