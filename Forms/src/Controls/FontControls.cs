/*
 * Subclasses of entries, editors, labels and buttons from Xamarin.Forms, Pelravel and Telerik,
 * plus a font image source. Each constructor sets FontFamily to FontIconHelper.Instance.SolidFont,
 * so glyph text renders in the solid icon font without styling each instance. The font is assigned
 * right after the base constructor, so a FontFamily set later, for example by a XAML attribute,
 * replaces it.
 */
using Xamarin.Forms;
using Pelravel.CustomForms;
using Telerik.XamarinForms.Input;
using Forms.Helpers;

namespace Forms.Controls
{
    public class FAEntry : Entry
    {
        public FAEntry() : base()
        {
            // The value is read from the helper's single instance at construction, so a later
            // change to SolidFont does not reach controls that already exist.
            FontFamily = FontIconHelper.Instance.SolidFont;
        }
    }

    public class FAPelravelEntry : PelravelEntry
    {
        public FAPelravelEntry() : base()
        {
            FontFamily = FontIconHelper.Instance.SolidFont;
        }
    }

    public class FAEditor : Editor
    {
        public FAEditor() : base()
        {
            FontFamily = FontIconHelper.Instance.SolidFont;
        }
    }

    public class FAPelravelEditor : PelravelEditor
    {
        public FAPelravelEditor() : base()
        {
            FontFamily = FontIconHelper.Instance.SolidFont;
        }
    }

    public class FALabel : Label
    {
        public FALabel() : base()
        {
            FontFamily = FontIconHelper.Instance.SolidFont;
        }
    }

    public class FAButton : Button
    {
        public FAButton() : base()
        {
            FontFamily = FontIconHelper.Instance.SolidFont;
        }
    }

    public class FAPelravelButton : PelravelButton
    {
        public FAPelravelButton() : base()
        {
            FontFamily = FontIconHelper.Instance.SolidFont;
        }
    }

    public class FARadButton : RadButton
    {
        public FARadButton() : base()
        {
            this.FontFamily = FontIconHelper.Instance.SolidFont;
        }
    }

    public class FAFontImageSource : FontImageSource
    {
        public FAFontImageSource() : base()
        {
            // FontImageSource is an image source, not a view, but it gets the same font so that
            // icon glyphs used as images render in the solid font.
            FontFamily = FontIconHelper.Instance.SolidFont;
        }
    }
}
