/*
 * Finishes a launcher-started Activity that is not the root of its task, so a second launch from
 * the home screen closes the new copy instead of stacking it on the running task.
 */
using System;
using Android.App;
using Android.Content;
using Plugin.CurrentActivity;

namespace Pelravel.CustomForms.Droid
{
    public static class ActivityExtensions
    {
        public static bool CheckFirstLaunch(this Activity activity)
        {
            if (!activity.IsTaskRoot)
            {
                var intentAction = activity.Intent.Action;
                if (activity.Intent.HasCategory(Intent.CategoryLauncher) && !string.IsNullOrEmpty(intentAction) && intentAction.Equals(Intent.ActionMain))
                {
                    activity.Finish();
                    // Returns true so the caller can tell the activity has been finished.
                    return true;
                }
            }

            return false;
        }
    }
}
