/*
 * A Xamarin.Forms resource dictionary whose entries InitializeComponent loads when it is
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms {
    public partial class DarkResourceDictionary : ResourceDictionary {
        public DarkResourceDictionary() {
            InitializeComponent();
        }
    }
}
