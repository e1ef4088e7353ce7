using System;
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    /// <summary>
    /// List view that highlights rows in SelectedColor, can jump to an end when its items are
    /// replaced, and reports scroll direction and scroll start and end through the handlers below.
    /// </summary>
    public class PelravelListView : ListView
    {
        public static readonly BindableProperty SelectedColorProperty =
            BindableProperty.Create(nameof(SelectedColor), typeof(Color), typeof(PelravelListView), Color.Transparent);

        public PelravelListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
        }

        public Color SelectedColor
        {
            get => (Color)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        public ScrollTo ScrollToOnItemSourceChange { get; set; }

        public EventHandler<ScrolledEventArgs> ScrolledUp;
        public EventHandler<ScrolledEventArgs> ScrolledDown;
        public EventHandler<ScrolledEventArgs> ScrollStarted;
        public EventHandler<ScrolledEventArgs> ScrollCompleted;
    }
}
