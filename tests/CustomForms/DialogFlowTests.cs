/*
 * Drives dialogs end to end on the Android side. Each test shows a dialog from shared code and
 * waits for its AlertDialog to appear. It then works the dialog's views as a user would and awaits
 * the show task to see what the callback received.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Widget;
using Pelravel.Common.Visual;
using Pelravel.CustomForms.Dialogs;
using Pelravel.CustomForms.Droid;
using Pelravel.CustomForms.Droid.Helpers;
using Pelravel.CustomForms.Helpers;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xunit;
using AlertDialog = Android.App.AlertDialog;

namespace ServicePro.Tests.CustomForms
{
    /// <summary>A dialog shown from the shared code goes through DialogHelper to Pelravel.CustomForms.Droid's DialogService, which
    /// shows its fragment over the current activity; what the user does there comes back to the caller.</summary>
    // The phone's device state is shared with the start tests, which run one after another in this collection.
    [Collection(nameof(Common.Helpers.DependencyManager))]
    public class DialogFlowTests
    {
        /// <summary>
        /// Each test sets up Xamarin.Forms, registers the Android DialogService as IDialogService,
        /// and gives the current-activity plugin an activity for the dialog to be shown over.
        /// </summary>
        public DialogFlowTests()
        {
            Xamarin.Forms.Forms.Init(new AndroidX.AppCompat.App.AppCompatActivity(), null);
            DependencyService.Register<IDialogService, DialogService>();
            CrossCurrentActivity.Current.Activity = new AndroidX.AppCompat.App.AppCompatActivity();
        }

        /// <summary>
        /// Polls every 10 ms, up to 200 times (about two seconds), for any showing AlertDialog and
        /// returns the last one. The show task must still be running, since the tests expect it to
        /// finish only after the user answers.
        /// </summary>
        static async Task<AlertDialog> Shown(Task showing)
        {
            for (var i = 0; i < 200 && !AlertDialog.Showing.Any(); i++)
                await Task.Delay(10);
            Assert.False(showing.IsCompleted);
            return (AlertDialog)AlertDialog.Showing.Last();
        }

        /// <summary>
        /// Same polling as Shown, but for any condition. It asserts the condition at the end, so a
        /// timeout fails the test.
        /// </summary>
        static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
                await Task.Delay(10);
            Assert.True(condition());
        }

        [Fact]
        public async Task MultiInputDialogHandsBackBothTextsOnceOkIsTappedWithMatchingInput()
        {
            string primary = null, secondary = null;
            var dialog = new PelravelMultiInputDialog("Quantities") { Body = "Bulk inspect", PrimaryPlaceHolder = "Hours: 3", PrimaryInputRegex = @"(^\d*$)", SecondaryInputRegex = @"(^\d*$)" };

            var showing = dialog.Show((first, second) => (primary, secondary) = (first, second));
            var shown = await Shown(showing);
            var ok = shown.GetButton((int)Android.Content.DialogButtonType.Positive);
            var primaryEntry = shown.FindViewById<EditText>(Resource.Id.SIPrimaryEntry);
            Assert.Equal(("Quantities", "Bulk inspect", "Hours: 3"), (shown.Title, shown.FindViewById<TextView>(Resource.Id.SIBody).Text, primaryEntry.Hint));
            // Ok is expected to become disabled once the dialog is up, before anything is typed;
            // the wait allows for that happening a little after it is shown.
            await Until(() => !ok.Enabled);

            // 3x fails the primary regex (^\d*$), so Ok stays disabled. Then 3 and 12 both match,
            // which is expected to enable it.
            primaryEntry.Text = "3x";
            Assert.False(ok.Enabled);
            primaryEntry.Text = "3";
            shown.FindViewById<EditText>(Resource.Id.SISecondaryEntry).Text = "12";
            // PerformClick returns true when a click handler ran. Awaiting showing afterwards
            // makes sure the callback has stored both texts before they are checked.
            Assert.True(ok.PerformClick());
            await showing;

            Assert.Equal(("3", "12"), (primary, secondary));
            Assert.DoesNotContain(shown, AlertDialog.Showing);
        }

        [Fact]
        public async Task SearchListDialogClosesOnASinglePickAndHandsBackTheItemTapped()
        {
            IList<DisplayItem> selected = null;
            // Zero delays let a pick close the dialog without waiting.
            var dialog = new PelravelSearchListDialog(0, 0)
            {
                Title = "Call type",
                IsSingleSelect = true,
                IsCancelable = true,
                DisplayItemSource = new List<DisplayItem> { new DisplayItem(4, 0, "Repair"), new DisplayItem(8, 1, "Install", "new unit") },
            };

            var showing = dialog.Show(items => selected = items);
            var shown = await Shown(showing);
            var list = shown.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.List);
            // Each of the two items is expected to get a row view.
            Assert.Equal(2, list.ChildCount);
            var row = list.GetChildAt(1);
            Assert.Equal(("Install", "new unit"), (row.FindViewById<TextView>(Resource.Id.Title).Text, row.FindViewById<TextView>(Resource.Id.Subtitle).Text));

            // With IsSingleSelect, tapping one row is expected to close the dialog and hand back a
            // list holding only that item, id 8.
            Assert.True(row.PerformClick());
            await showing;

            Assert.Equal(8, Assert.Single(selected).Id);
        }
    }
}
