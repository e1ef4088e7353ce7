using System.IO;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace Forms.Helpers
{
    /// <summary>
    /// An image loaded from a file path through a stream, for platforms (UWP) where a file image
    /// source cannot read from the app's storage folders.
    /// </summary>
    public class AltFileImageSource : StreamImageSource
    {
        public AltFileImageSource()
        {
            Stream = token => Task.FromResult<Stream>(System.IO.File.OpenRead(File));
        }

        public string File { get; set; }
    }
}
