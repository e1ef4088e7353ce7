using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    /// <summary>
    /// Frame drawn as a thin outline in BorderColor with rounded corners.
    /// </summary>
    public class PelravelFrame : Frame
    {
    }
}
