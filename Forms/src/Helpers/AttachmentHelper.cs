using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Common.Helpers;
using Pelravel.MobileServices;
using SignaturePad.Forms;
using Pelravel.MobileServices.Abstractions;
using Xamarin.Forms;

namespace Forms.Helpers
{
    /// <summary>
    /// Helper class to aid with Native Attachments and annotating them.
    /// </summary>
    public class AttachmentHelper
    {
        /// <summary>
        ///     Method which will use Pelravel Xamarin to display the attachment on the native application.
        /// </summary>
        /// <param name="fileName"> File to be displayed</param>
        /// <param name="token"> This cancellation token can be used to cancel task</param>
        public static async Task DisplayNativeAttachment(string fileName, CancellationToken token = default)
        {
            // Any failure while resolving the path, reading its MIME type or opening it is
            // swallowed here, so a caller never sees an exception from this method.
            try
            {
                var path = CrossFileStorage.Current.GetAttachmentFilePath(fileName);
                var contentType = CrossMimeService.Current.GetMime(path);
                // A false result means no app on the device could open the file; the user gets an
                // alert instead of an exception.
                if (!await CrossFileOpener.Current.TryOpenAsync(path, contentType))
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileUnableToOpenAttachmentHeader,
                        LLR.Instance.MobileUnableToOpenAttachmentWarning, LLR.Instance.Ok);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        ///     Method to annotate an existing image of the specified file name.
        ///     Executes defined FinishOperations if the save button was clicked.
        /// </summary>
        /// <param name="backgroundFileName"> Name of the file to place in the background</param>
        /// <param name="imageQuality"> Transformation quality of the background image </param>
        /// <param name="FinishOperations"> Functions to execute after annotation is saved. </param>
        /// <param name="token"> This cancellation token can be used to cancel task</param>
        /// <param name="isJpeg"> False for PNG</param>
        public static Task ExecuteAnnotate(string backgroundFileName, int imageQuality,
            Func<string, Task> FinishOperations = null, CancellationToken token = default, bool isJpeg = true)
        {
            var filePath = CrossFileStorage.Current.GetAttachmentFilePath(backgroundFileName);

            // The background image path is handed to the canvas so the user draws over the
            // existing photo rather than a blank page.
            var signatureConfiguration = new CanvasEditPage(false, filePath, SignatureImageFormat.Jpeg);
            signatureConfiguration.ConfigurePage(true, true, ((Color) MobileApp.CurrentApp.Resources["ServiceProBlack"]).ToHex());

            var annotatedImageTransSettings = new TransformSettings
            {
                IsJpeg = isJpeg,
                Quality = imageQuality,
                MaxDimension = SettingsAbstraction.Instance.MobileMaxImageHeightOrWidth
            };

            // Runs after the canvas has been saved. The background photo's EXIF is copied onto
            // the annotated file, which is then resized in place under the same name.
            async Task AfterImageTrans(FileInfo finalFile)
            {
                // Capture passes null when the save was cancelled, so nothing is resized and
                // FinishOperations is not called.
                if (finalFile == null) return;
                await CrossGraphicTransformer.Current.ResizeImageAsync(filePath,
                    finalFile.FullName,
                    annotatedImageTransSettings);

                if (FinishOperations != null)
                {
                    // Only the file name is passed on, not the full path; callers resolve it again
                    // through the attachment storage.
                    await FinishOperations(finalFile.Name);
                }
            }

            // The token parameter is not passed on, so this capture cannot be cancelled through
            // it.
            return Capture(signatureConfiguration, AfterImageTrans, isJpeg);
        }


        /// <summary>
        ///     Method to take a zoom-able snapshot of a signature from a CanvasPage and Capture it.
        /// </summary>
        /// <param name="afterImageFunctionality"> Functions to execute after annotation is saved. </param>
        /// <param name="isJpeg"> True to save as JPEG, false for PNG</param>
        /// <param name="shouldCrop"> True to crop the captured sketch</param>
        public static Task CaptureSignature(Func<FileInfo, Task> afterImageFunctionality, bool isJpeg = false,
            bool shouldCrop = true)
        {
            // Signatures are cropped by default and start on a blank canvas with no background
            // file.
            CanvasEditPage signatureConfiguration = new CanvasEditPage(shouldCrop, null, SignatureImageFormat.Png);
            signatureConfiguration.ConfigurePage(false, true, ((Color) MobileApp.CurrentApp.Resources["ServiceProBlack"]).ToHex());
            
            return Capture( signatureConfiguration, afterImageFunctionality, isJpeg);
        }

        /// <summary>
        ///     Method to take a zoom-able snapshot of a drawing sketch from a CanvasPage and Capture it.
        /// </summary>
        /// <param name="afterImageFunctionality"> Functions to execute after annotation is saved. </param>
        /// <param name="isJpeg"> True to save as JPEG, false for PNG</param>
        /// <param name="shouldCrop"> True to crop the captured sketch</param>
        public static Task CaptureSketch(Func<FileInfo, Task> afterImageFunctionality, bool isJpeg = false,
            bool shouldCrop = false)
        {
            // Sketches are not cropped by default, unlike signatures, and also start with no
            // background file.
            var signatureConfiguration = new CanvasEditPage(shouldCrop, null, SignatureImageFormat.Jpeg);
            signatureConfiguration.ConfigurePage(true, true,((Color) MobileApp.CurrentApp.Resources["ServiceProBlack"]).ToHex());
            
            return Capture(signatureConfiguration, afterImageFunctionality, isJpeg);
        }


        /// <summary>
        ///     Method which will attempt to revert and image to it's original state with an alert. Executes defined
        ///     ConfirmedOperations if the user clicks "Yes".
        /// </summary>
        /// <param name="ConfirmedOperations"> Functions to execute after user clicks "yes" </param>
        /// <param name="token"> This cancellation token can be used to cancel task</param>
        public static async Task RevertAnnotatedImage(Func<Task> ConfirmedOperations, CancellationToken token = default)
        {
            try
            {
                if (await FormsDialoger.Instance.DisplayAlert(
                    LLR.Instance.AreYouSure,
                    LLR.Instance.AreYouSureAboutRevert,
                    LLR.Instance.Ok,
                    LLR.Instance.Cancel))
                {
                    // The delegate is invoked but its Task is not awaited, so an exception it
                    // throws after its first await is not caught below.
                    ConfirmedOperations?.Invoke();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        ///     Check to see if this app has access to Camera & storage permissions
        /// </summary>
        public static async Task<bool> CheckPermissions()
        {
            var retval = true;
            // iOS checks Photos, while Android and UWP check Storage. On any other platform
            // OnPlatform returns the enum's default value.
            var platformGalleryPermission = DeviceHelper.OnPlatform<Plugin.Permissions.Abstractions.Permission>(
                Plugin.Permissions.Abstractions.Permission.Photos,
                Plugin.Permissions.Abstractions.Permission.Storage,
                Plugin.Permissions.Abstractions.Permission.Storage);

            var galleryPermission = await Plugin.Permissions.CrossPermissions.Current
                .CheckPermissionStatusAsync(platformGalleryPermission);
            var cameraPermission = await Plugin.Permissions.CrossPermissions.Current
                .CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);


            // A request is made only while the status is Unknown. A status that is already Denied
            // or Restricted skips straight to the alert below.
            if (cameraPermission == Plugin.Permissions.Abstractions.PermissionStatus.Unknown)
            {
                var permissions = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(
                    Plugin.Permissions.Abstractions.Permission.Camera);
                // If the request result has no Camera entry, cameraPermission keeps whatever value
                // TryGetValue set, and the checks below decide.
                if (permissions.TryGetValue(Plugin.Permissions.Abstractions.Permission.Camera, out cameraPermission))
                {
                    if (cameraPermission != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        // Returns early without an alert when the user has just refused the
                        // prompt.
                        return false;
                    }
                }
            }

            if (galleryPermission == Plugin.Permissions.Abstractions.PermissionStatus.Unknown
            )
            {
                var permissions = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(
                    platformGalleryPermission);
                if (permissions.TryGetValue(platformGalleryPermission, out galleryPermission))
                {
                    if (galleryPermission != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        return false;
                    }
                }
            }

            // When both permissions are missing, one alert names both. The following branches each
            // name a single permission, so the user never gets two alerts.
            if (cameraPermission != Plugin.Permissions.Abstractions.PermissionStatus.Granted
                && galleryPermission != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                await FormsDialoger.Instance.DisplayPermissionAlert(Xamarin.Essentials.AppInfo.Name, LLR.Instance,
                    Plugin.Permissions.Abstractions.Permission.Camera.ToString(), platformGalleryPermission.ToString());
                retval = false;
            }
            else if (cameraPermission !=
                     Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                await FormsDialoger.Instance.DisplayPermissionAlert(Xamarin.Essentials.AppInfo.Name, LLR.Instance,
                    Plugin.Permissions.Abstractions.Permission.Camera.ToString());
                retval = false;
            }
            else if (galleryPermission != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                await FormsDialoger.Instance.DisplayPermissionAlert(Xamarin.Essentials.AppInfo.Name, LLR.Instance,
                    platformGalleryPermission.ToString());
                retval = false;
            }

            return retval;
        }

        /// <summary>
        ///      Private helper method for capturing a signature.
        ///     Executes defined afterImageFunctionality on the image that is produced.
        /// </summary>
        /// <param name="canvasPage"> Page to be activated for canvas drawing</param>
        /// <param name="afterImageFunctionality"> Functions to execute after signature is saved </param>
        /// <param name="isJpeg"> False to be saved as a png</param>
        private static async Task Capture(CanvasEditPage canvasPage, Func<FileInfo, Task> afterImageFunctionality,
            bool isJpeg = false)
        {
            var pagePushed = false;
            try
            {
                // Configure canvas

                uint background = 150;
                // The background value differs on UWP only. 150 is the value for every other
                // platform.
                switch (Device.RuntimePlatform)
                {
                    case Device.UWP:
                        background = 250;
                        break;
                }

                canvasPage.SetToolbarIcons
                (
                    ImagesHelper.Instance.Save,
                    ImagesHelper.Instance.SettingTab,
                    ImagesHelper.Instance.Trash
                );
                canvasPage.SetToolbarText("Save", "Configure", "Erase");
                canvasPage.ConfigureColorView(true, null, animationLength: background,
                backgroundColorHex: ((Color) MobileApp.CurrentApp.Resources["ServiceProBlack"]).ToHex());

                // Gestures stay disabled for the whole time the canvas is open. The finally block
                // always re-enables them, even after an exception.
                MobileApp.CurrentApp.SetIsGestureEnabled(false);

                await FormsNavigator.Instance.PushPageAsync(canvasPage, FormsNavigator.Instance.ShowingModal, false, false);
                pagePushed = true;

                // This is a fresh token that can never be cancelled. Cancellation therefore
                // reaches the OperationCanceledException handler only if GetStream or the save
                // throws it.
                var token = new CancellationToken();
                var transformer = CrossGraphicTransformer.Current;
                var attachmentFilePath =
                    CrossFileStorage.Current.GetAttachmentFilePath(GetDefaultFileName(isJpeg));

                FileInfo fileData = null;
                using (var ms = new MemoryStream())
                {
                    // GetStream returns after the user finishes on the canvas. A null stream means
                    // nothing was saved, so afterImageFunctionality is not called and the page is
                    // still popped.
                    using (var stream = await canvasPage.GetStream())
                    {
                        if (stream != null)
                        {
                            await stream.CopyToAsync(ms);
                            // The image is copied into memory first so the full byte array can be
                            // passed to SaveAsAttachmentAsync.
                            fileData = await CrossFileStorage.Current.SaveAsAttachmentAsync(ms.ToArray(),
                                attachmentFilePath, transformer, token);
                        }
                    }
                }

                if (fileData != null)
                {
                    await afterImageFunctionality(fileData);
                }

                // The page is popped here on the success path. After an exception the finally
                // block pops the canvas page.
                pagePushed = false;
                await FormsNavigator.Instance.PopPageAsync(false);
            }
            catch (OperationCanceledException)
            {
                // The capture is cancelled when the canvas page is left (back), so it is no
                // longer on the stack to pop.
                pagePushed = false;
                // Callers receive null on cancellation and must handle it, as AfterImageTrans
                // does.
                await afterImageFunctionality(null);
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning,
                    LLR.Instance.MobileNotSaved, LLR.Instance.Dismiss);
            }
            catch (Exception ex)
            {
                await FormsDialoger.Instance.DisplayAlert(
                    LLR.Instance.MobileErrorCapturingSignatureHeader,
                    LLR.Instance.MobileErrorCapturingSignatureError,
                    LLR.Instance.Ok);
                HandleException(ex);
            }
            finally
            {
                // Clearing the canvas and forcing a collection releases the memory held by the
                // image after every capture, whatever the outcome.
                canvasPage.ClearCanvas(true);
                GC.Collect();

                MobileApp.CurrentApp.SetIsGestureEnabled(true);

                if (pagePushed)
                {
                    await FormsNavigator.Instance.PopPageAsync(false);
                }
            }
        }

        /// <summary>
        ///     Composes the default file name.
        /// </summary>
        /// <returns>The default file name, with extension.</returns>
        /// <param name="isJpeg">If set to <c>true</c> is jpeg.</param>
        private static string GetDefaultFileName(bool isJpeg)
        {
            // A GUID name keeps each capture from overwriting an earlier attachment, for example
            // "3f2a…e1.png" when isJpeg is false.
            return $"{Guid.NewGuid()}{(isJpeg ? ".jpg" : ".png")}";
        }

        private static void HandleException(Exception ex)
        {
        }
    }
}
