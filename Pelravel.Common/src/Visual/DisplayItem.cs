/*
 * An identifiable display entry with a title, a subtitle, a selection flag and an index into its
 * linked source.
 */
using System;
using Pelravel.Common.Models;

namespace Pelravel.Common.Visual
{
    public class DisplayItem : IIdentifiableObject
    {
        public int Id { get; set; }
        public int IndexInLinkedSource { get; set; }
        public bool IsSelected { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }

        public DisplayItem(int id, int index, string title, string subtitle = null, bool isSelected = false)
        {
            Id = id;
            IndexInLinkedSource = index;
            Title = title;
            // A null subtitle becomes an empty string, so Subtitle starts non-null.
            Subtitle = subtitle ?? String.Empty;
            IsSelected = isSelected;
        }
    }
}
