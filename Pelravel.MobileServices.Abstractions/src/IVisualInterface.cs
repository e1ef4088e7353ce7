using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using System.Threading.Tasks;
using Pelravel.Localization.Interfaces;
namespace Pelravel.MobileServices.Abstractions
{
    /// <summary>
    /// Contract implemented by PhotoHelper; Initalize must be called before any GetMedia overload.
    /// </summary>
    public interface IVisualInterface
    {
        void Initalize(IDialoger dialoger, IMedia media, IPermissions permissions, IMediaLocalization localizer, 
            IGraphicTransformer graphicTransformer, int defaultQuality, int defaultMaxHeightWidth);

        /// <summary>
        /// When shouldRotate is true, a photo from the camera is rotated after capture.
        /// </summary>
        Task<MediaFile> GetMedia(bool canTakePhoto, bool canUseGallery, bool shouldRotate);

        /// <summary>
        /// Gets a photo from the camera or gallery.
        /// </summary>
        /// <param name="canTakePhoto">if set to <c>true</c> [can take photo].</param>
        /// <param name="canUseGallery">if set to <c>true</c> [can use gallery].</param>
        Task<MediaFile> GetMedia(bool canTakePhoto, bool canUseGallery);
        /// <summary>
        /// Offers both camera and gallery, with no rotation.
        /// </summary>
        Task<MediaFile> GetMedia();
    }
}
