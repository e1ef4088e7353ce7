using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    /// <summary>
    /// Tabbed page whose tab text, icons and indicator are drawn in TabColor, and SelectedColor for
    /// the selected tab.
    /// </summary>
    public class PelravelTabbedPage : TabbedPage
    {
        public static readonly BindableProperty SelectedColorProperty =
            BindableProperty.Create(nameof(SelectedColor), typeof(Color), typeof(PelravelTabbedPage), PelravelColor.Blue);
        public static readonly BindableProperty TabColorProperty =
            BindableProperty.Create(nameof(TabColor), typeof(Color), typeof(PelravelTabbedPage), PelravelColor.LabelGray);

        public Color SelectedColor
        {
            get => (Color)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        public Color TabColor
        {
            get => (Color)GetValue(TabColorProperty);
            set => SetValue(TabColorProperty, value);
        }

        /// <summary>
        /// Icon of the tab that holds the pages that don't fit.
        /// </summary>
        public string MoreIcon { get; set; }
    }
}
