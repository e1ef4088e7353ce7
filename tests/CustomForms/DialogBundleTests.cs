/*
 * Each test round-trips one dialog type through its fragment's ConvertToBundle and
 * ConvertFromBundle, then compares the copy with what was set. Several settings are packed into
 * one tuple, so a single assert covers them. The fragments are used only for their conversion
 * methods here and are never shown. A localization object has to come back with its concrete type,
 * which is why the tests carry TestLocalization, a settable IViewLocalization, through the bundle.
 */
using System.Collections.Generic;
using Pelravel.Common.Visual;
using Pelravel.CustomForms.Dialogs;
using Pelravel.CustomForms.Droid.Fragments;
using Pelravel.Localization.Interfaces;
using Xunit;

namespace ServicePro.Tests.CustomForms
{
    /// <summary>A dialog fragment gets its dialog's settings through its Bundle, and rebuilds the dialog from
    /// it when it is created (again, after the screen is recreated).</summary>
    public class DialogBundleTests
    {
        /// <summary>
        /// Plain settable properties let the test set a few texts and read them back off the copy.
        /// Its type must survive the bundle, as the first test asserts.
        /// </summary>
        public class TestLocalization : IViewLocalization
        {
            public string Ok { get; set; }
            public string Dismiss { get; set; }
            public string Done { get; set; }
            public string Cancel { get; set; }
            public string Yes { get; set; }
            public string No { get; set; }
            public string Clear { get; set; }
            public string Search { get; set; }
            public string Filter { get; set; }
            public string Warning { get; set; }
            public string Retry { get; set; }
            public string Save { get; set; }
            public string Confirm { get; set; }
            public string Delete { get; set; }
            public string Minutes { get; set; }
            public string Hours { get; set; }
            public string EnterTime { get; set; }
            public string TimePickerTitle { get; set; }
            public string DatePickerTitle { get; set; }
            public string TimeSpanPickerTitle { get; set; }
        }

        [Fact]
        public void InputDialogKeepsItsSettingsAndItsLocalizationsType()
        {
            var fragment = new StringInputDialogFragment();
            var dialog = new PelravelInputDialog("Serial")
            {
                Body = "Enter the serial number",
                IsCancelable = true,
                EnableNegativeButton = true,
                PlaceHolder = "SN",
                IsRequired = true,
                InputRegex = @"^\d+$",
                MaxInputLength = 12,
                Localization = new TestLocalization { Ok = "Okay", Cancel = "Back" },
            };

            // The bundle goes straight back through the same fragment, as happens when the
            // fragment is created again after the screen is recreated.
            var copy = fragment.ConvertFromBundle(fragment.ConvertToBundle(dialog));

            // IsCancelableOnOutsideTouch is never set on the dialog and is expected to come back
            // false.
            Assert.Equal(("Serial", "Enter the serial number", true, false, true), (copy.Title, copy.Body, copy.IsCancelable, copy.IsCancelableOnOutsideTouch, copy.EnableNegativeButton));
            Assert.Equal(("SN", true, @"^\d+$", 12), (copy.PlaceHolder, copy.IsRequired, copy.InputRegex, copy.MaxInputLength));
            // IsType checks the exact type, so the copy must rebuild a TestLocalization, not some
            // other IViewLocalization holding the same texts.
            var localization = Assert.IsType<TestLocalization>(copy.Localization);
            Assert.Equal(("Okay", "Back"), (localization.Ok, localization.Cancel));
        }

        [Fact]
        public void MultiInputDialogKeepsBothInputsSettings()
        {
            var fragment = new MultiStringInputDialogFragment();
            var dialog = new PelravelMultiInputDialog("Quantities")
            {
                PrimaryPlaceHolder = "Hours: 3",
                SecondaryPlaceHolder = "Miles: 0",
                PrimaryInputRegex = @"(^\d*$)",
                SecondaryInputRegex = @"(^\d+$)",
                PrimaryMaxInputLength = 4,
                SecondaryMaxInputLength = 6,
            };

            var copy = fragment.ConvertFromBundle(fragment.ConvertToBundle(dialog));

            Assert.Equal(("Quantities", "Hours: 3", "Miles: 0"), (copy.Title, copy.PrimaryPlaceHolder, copy.SecondaryPlaceHolder));
            Assert.Equal((@"(^\d*$)", @"(^\d+$)", 4, 6), (copy.PrimaryInputRegex, copy.SecondaryInputRegex, copy.PrimaryMaxInputLength, copy.SecondaryMaxInputLength));
            // With no localization set on the dialog, the copy is expected to have none either.
            Assert.Null(copy.Localization);
        }

        [Fact]
        public void SearchListDialogKeepsItsItemsSelectionAndDelays()
        {
            var fragment = new SearchDialogFragment();
            // The two constructor numbers are the search and close delays in milliseconds, as the
            // asserted MillisecondsDelayBeforeSearch of 300 and MillisecondsDelayBeforeClose of
            // 150 show.
            var dialog = new PelravelSearchListDialog(300, 150)
            {
                Title = "Modifier",
                IsSingleSelect = true,
                IsSearchEnabled = true,
                SelectedItemColor = "#FF3084BF",
                DisplayItemSource = new List<DisplayItem> { new DisplayItem(7, 0, "Rush", "same day"), new DisplayItem(9, 1, "Warranty", null, true) },
            };

            var copy = fragment.ConvertFromBundle(fragment.ConvertToBundle(dialog));

            // The delays are read back from the copy, not passed again, so they must travel in the
            // bundle like the other settings.
            Assert.Equal((300, 150, "Modifier", true, true, "#FF3084BF"), (copy.MillisecondsDelayBeforeSearch, copy.MillisecondsDelayBeforeClose, copy.Title, copy.IsSingleSelect, copy.IsSearchEnabled, copy.SelectedItemColor));
            // Items keep their order, ids and link indexes. The first item was given no selection
            // flag and comes back unselected. The second was built with a null subtitle and is
            // expected back with an empty string.
            Assert.Collection(copy.DisplayItemSource,
                item => Assert.Equal((7, 0, "Rush", "same day", false), (item.Id, item.IndexInLinkedSource, item.Title, item.Subtitle, item.IsSelected)),
                item => Assert.Equal((9, 1, "Warranty", "", true), (item.Id, item.IndexInLinkedSource, item.Title, item.Subtitle, item.IsSelected)));
        }

        [Fact]
        public void TimedDialogKeepsItsCountdownAndButtons()
        {
            var fragment = new TimedDialogFragment();
            // The constructor takes the countdown in milliseconds, the title and the positive and
            // negative button flags, which the assert reads back in that order.
            var dialog = new PelravelTimedDialog(30000, "Update available", true, false) { Body = "A newer version is out." };

            var copy = fragment.ConvertFromBundle(fragment.ConvertToBundle(dialog));

            Assert.Equal((30000, "Update available", "A newer version is out.", true, false), (copy.MillisecondsBeforeClose, copy.Title, copy.Body, copy.EnablePostiveButton, copy.EnableNegativeButton));
        }
    }
}
