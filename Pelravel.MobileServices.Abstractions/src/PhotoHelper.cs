using System;
using System.Threading.Tasks;
using Pelravel.Localization.Interfaces;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
namespace Pelravel.MobileServices.Abstractions
{
    /// <summary>
    /// Photo helper which allows users to easily take a photo or choose a photo from their gallery.
    /// This class does everything needed for these two operations, and also handles permission generation.
    /// </summary>
    public class PhotoHelper : IVisualInterface
    {
        /// <summary>
        /// Inialized or not.
        /// </summary>
        private bool _initalized;
        /// <summary>
        /// The not inialzed message
        /// </summary>
        private const string _notInialziedMessage = "You have not performed the Initalize operation to setup the cross functionality.";
        /// <summary>
        /// The dialoger
        /// </summary>
        private IDialoger _dialoger;
        /// <summary>
        /// The media
        /// </summary>
        private IMedia _media;
        /// <summary>
        /// The permissions
        /// </summary>
        private IPermissions _permissions;
        /// <summary>
        /// The media localizer
        /// </summary>
        private IMediaLocalization _mediaLocalizer;
        /// <summary>
        /// The graphic transformer
        /// </summary>
        private IGraphicTransformer _graphicTransformer;
        /// <summary>
        /// The default quality
        /// </summary>
        private int _defaultQuality;
        /// <summary>
        /// The default maximum height width
        /// </summary>
        private int _defaultMaxHeightWidth;
        /// <summary>
        /// Initializes a new instance of the <see cref="PhotoHelper"/> class.
        /// </summary>
        public PhotoHelper()
        {
            // The other fields stay null until Initalize runs, so every public entry point checks
            // this flag before touching them.
            _initalized = false;
        }
        /// <summary>
        /// Initalizes the helper.
        /// </summary>
        /// <param name="dialoger">The dialoger.</param>
        /// <param name="media">The media.</param>
        /// <param name="permissions">The permissions.</param>
        /// <param name="localizer">The localizer.</param>
        /// <param name="graphicTransformer">The graphic transformer.</param>
        /// <param name="defaultQuality">The default quality.</param>
        /// <param name="defaultMaxHeightWidth">Default width of the maximum height.</param>
        public void Initalize(IDialoger dialoger, IMedia media, IPermissions permissions, IMediaLocalization localizer,
            IGraphicTransformer graphicTransformer, int defaultQuality, int defaultMaxHeightWidth)
        {
            // Nothing here checks for null, so a null dialoger, media, permissions or localizer
            // only fails later, inside GetMedia.
            _dialoger = dialoger;
            _media = media;
            _permissions = permissions;
            _mediaLocalizer = localizer;
            _graphicTransformer = graphicTransformer;
            _defaultQuality = defaultQuality;
            _defaultMaxHeightWidth = defaultMaxHeightWidth;
            // Set last, so the flag turns true only after every dependency has been assigned.
            _initalized = true;
        }
        /// <summary>
        /// Gets a photo from the camera or gallery.
        /// </summary>
        public Task<MediaFile> GetMedia() => GetMedia(true, true, false);

        /// <summary>
        /// Gets a photo from the camera or gallery.
        /// </summary>
        /// <param name="canTakePhoto">if set to <c>true</c> [can take photo].</param>
        /// <param name="canUseGallery">if set to <c>true</c> [can use gallery].</param>
        public Task<MediaFile> GetMedia(bool canTakePhoto, bool canUseGallery) => GetMedia(canTakePhoto, canUseGallery, false);

        /// <summary>
        /// Gets a photo from the camera or the gallery.
        /// </summary>
        /// <param name="canTakePhoto">if set to <c>true</c> [can take photo].</param>
        /// <param name="canUseGallery">if set to <c>true</c> [can use gallery].</param>
        /// <param name="shouldRotate">Should rotate image based off of size vs picture</param>
        /// <exception cref="System.Exception">
        /// You must allow permission to use either the camera or the gallery. Please set the appropriate parameter canTakePhoto or canUseGallery
        /// </exception>
        public async Task<MediaFile> GetMedia(bool canTakePhoto, bool canUseGallery, bool shouldRotate)
        {
            // Reaching this point without Initalize would otherwise fail on a null _media with a
            // less helpful error.
            if (!_initalized)
            {
                throw new Exception(_notInialziedMessage);
            }

            // Rejected before any plugin call, because with both sources off the fallback branch
            // would show an access-denied alert that the caller itself caused.
            if (!canTakePhoto && !canUseGallery)
            {
                throw new Exception("You must allow permission to use either the camera or the gallery. Please set the appropriate parameter canTakePhoto or canUseGallery");
            }
            
            // The media plugin must be initialized before its support and availability flags can
            // be read.
            await _media.Initialize();
            // The caller's request is narrowed to what the device can actually do, so true only
            // means permitted and possible.
            canTakePhoto = canTakePhoto && _media.IsTakePhotoSupported && _media.IsCameraAvailable;
            canUseGallery = canUseGallery && _media.IsPickPhotoSupported;

            // Only when both sources remain is the user asked to choose; otherwise the single
            // remaining source is used with no prompt.
            if (canTakePhoto && canUseGallery)
            {
                string source = await _dialoger.DisplayActionSheet(_mediaLocalizer.SelectMedia, _mediaLocalizer.Cancel, null, _mediaLocalizer.Camera,
                    _mediaLocalizer.Gallery);

                // The choice is matched by its localized button text, so the Camera and Gallery
                // strings must differ from each other and from Cancel.
                if (source.Equals(_mediaLocalizer.Camera))
                {
                    return await TakePhotoAsync(shouldRotate); 
                }
                else if (source.Equals(_mediaLocalizer.Gallery))
                {
                    return await PickPhotoAsync();
                }
                // Cancel, or any other returned text, produces null rather than an exception.
                return null;
            }
            else if (canTakePhoto)
            {
                return await TakePhotoAsync(shouldRotate);
            }
            else if (canUseGallery)
            {
                return await PickPhotoAsync();
            }
            else
            {
                // Reached when the device supports neither requested source, not when a permission
                // is denied.
                await _dialoger.DisplayAlert(_mediaLocalizer.AccessDeniedHeader, _mediaLocalizer.UnableToAccessGalleryOrCamera, _mediaLocalizer.Ok);
                return null;
            }
        }

        /// <summary>
        /// Takes the photo from the camera.
        /// </summary>
        /// <param name="shouldRotate">Should rotate image based off of size vs picture</param>
        private async Task<MediaFile> TakePhotoAsync(bool shouldRotate)
        {
            // Repeats the guard from GetMedia, so the method stays safe if it is called from
            // somewhere else.
            if (!_initalized)
            {
                throw new Exception(_notInialziedMessage);
            }
            // See if we have the camera permission
            if (await _permissions.CheckPermissionStatusAsync(Permission.Camera) != PermissionStatus.Granted)
            {
                // Should we show a rationale?
                if (await _permissions.ShouldShowRequestPermissionRationaleAsync(Permission.Camera))
                {
                    // The rationale alert is shown before the request, so the explanation reaches
                    // the user before the system prompt.
                    await _dialoger.DisplayAlert(_mediaLocalizer.NeedCameraHeader, _mediaLocalizer.NeedCameraError, _mediaLocalizer.Ok);
                }

                // request camera permission if not
                var results = await _permissions.RequestPermissionsAsync(Permission.Camera);
                // A denial ends the method with null after an alert, so callers must handle a null
                // result.
                if (results[Permission.Camera] != PermissionStatus.Granted)
                {
                    await _dialoger.DisplayAlert(_mediaLocalizer.AccessDeniedHeader, _mediaLocalizer.AccessDeniedError, _mediaLocalizer.Ok);
                    return null;
                }
            }

            // The location is awaited while the options are built, before the camera opens; it is
            // null when location permission is missing.
            MediaFile retval = await _media.TakePhotoAsync(new StoreCameraMediaOptions
            {
                DefaultCamera = CameraDevice.Rear,
                SaveToAlbum = false,
                PhotoSize = PhotoSize.Full,
                AllowCropping = false,
                SaveMetaData = true,
                Location = await GetPhotoLocationDataAsync()
            });
            // Rotation is only tried when a transformer was supplied and a photo was taken; a
            // cancelled capture gives a null retval.
            if (shouldRotate && _graphicTransformer != null && retval != null)
            {
                // The file at retval.Path is rotated and rewritten as a JPEG using the default
                // quality and maximum dimension passed to Initalize.
                await _graphicTransformer.RotateImageAsync(retval.Path, new TransformSettings { IsJpeg = true, Quality = _defaultQuality, MaxDimension = _defaultMaxHeightWidth });
            }
            return retval;
        }

        /// <summary>
        /// Picks a photo from the gallery.
        /// </summary>
        private async Task<MediaFile> PickPhotoAsync()
        {
            // Repeats the guard from GetMedia, so the method stays safe if it is called from
            // somewhere else.
            if (!_initalized)
            {
                throw new Exception(_notInialziedMessage);
            }
            // See if we have the photos permission
            if (await _permissions.CheckPermissionStatusAsync(Permission.Photos) != PermissionStatus.Granted)
            {
                // Explain if necessary
                if (await _permissions.ShouldShowRequestPermissionRationaleAsync(Permission.Photos))
                {
                    await _dialoger.DisplayAlert(_mediaLocalizer.NeedGalleryAccessHeader, _mediaLocalizer.NeedGalleryAccessError, _mediaLocalizer.Ok);
                }

                // request photos permission if not
                var results = await _permissions.RequestPermissionsAsync(Permission.Photos);
                // A denial ends the method with null after an alert asking the user to enable
                // gallery access.
                if (results[Permission.Photos] != PermissionStatus.Granted)
                {
                    await _dialoger.DisplayAlert(_mediaLocalizer.AccessDeniedHeader, _mediaLocalizer.PleaseEnableGalleryAccess, _mediaLocalizer.Ok);
                    return null;
                }
            }
            return await _media.PickPhotoAsync();
        }

        /// <summary>
        /// Gets the location information.
        /// </summary>
        /// <exception cref="FeatureNotSupportedException">
        /// Thrown if the features is not supported on the device.
        /// </exception>
        private async Task<Location> GetPhotoLocationDataAsync()
        {
            //Get the actual Photo Location Data
            Location locationToReturn = null;

            // Fields are only copied onto this object once a fix exists; with no fix it is
            // discarded and null is returned.
            Location photoLocationData = new Location();

            // This uses the global CrossPermissions instance, not the injected _permissions, and
            // only checks; it never requests location permission.
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);

            if (status == PermissionStatus.Granted)
            {
                // The last known fix is used, so the tag may be stale, and it is null when the
                // device has no cached fix.
                var results = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();

                if (results != null)
                {
                    photoLocationData.Latitude = results.Latitude;
                    photoLocationData.Longitude = results.Longitude;
                    // Optional readings are copied only when present, so missing ones keep the
                    // Location defaults.
                    if (results.Altitude.HasValue)
                    {
                        photoLocationData.Altitude = results.Altitude.Value;
                    }
                    // The offset is dropped and only the DateTime part of the timestamp is stored.
                    photoLocationData.Timestamp = results.Timestamp.DateTime;
                    if (results.Course.HasValue)
                    {
                        // The geolocation Course value is stored as the photo Direction.
                        photoLocationData.Direction = results.Course.Value;
                    }
                    if (results.Speed.HasValue)
                    {
                        photoLocationData.Speed = results.Speed.Value;
                    }
                    if (results.Accuracy.HasValue)
                    {
                        photoLocationData.HorizontalAccuracy = results.Accuracy.Value;
                    }

                    locationToReturn = photoLocationData;
                }
            }


            return locationToReturn;
        }

    }
}
