/*
 * Tablet color picker over ColorView: the constructor builds the XAML, passes GridViewTablet to
 * the base setup, then applies animation settings. The finalizer detaches tap gestures from that
 * grid.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SignaturePad.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColorViewTablet : ColorView
    {
        public ColorViewTablet() : this(true)
        {
        }

        public ColorViewTablet(bool animationEnabled, double? selectedScale = null, uint? animationLength = null)
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates GridViewTablet.
            InitalizeColorView(GridViewTablet);
            Configure(animationEnabled, selectedScale, animationLength, null);
        }

        ~ColorViewTablet()
        {
            CleanupTapGestured(GridViewTablet);
        }

        public override T GetSelectedView<T>()
        {
            T result = default(T);
            try
            {
                // Selection is the first child shrunk below scale 1; no match, a non-T child or
                // any exception yields default.
                result = GridViewTablet?.Children?.FirstOrDefault(x => x.Scale < 1) as T;
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Setups the background color.
        /// </summary>
        protected override void SetupBackgroundColor(string backgroundColorHex)
        {
            // Null or empty hex keeps the current background.
            if (!string.IsNullOrEmpty(backgroundColorHex))
            {
                GridViewTablet.BackgroundColor = Color.FromHex(backgroundColorHex);
            }
        }
    }
}
