using System;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    /// <summary>
    /// Raised by <see cref="ColorView.SelectedColorChanged"/> with the colour before and after the change.
    /// </summary>
    public class ColorChangedEventArgs : EventArgs
    {
        public ColorChangedEventArgs(Color oldColor, Color newColor)
        {
            OldColor = oldColor;
            NewColor = newColor;
        }

        public Color OldColor { get; }

        public Color NewColor { get; }
    }
}
