/*
 * Builds the list-cell view model for an order line that carries an inspection. One constructor
 * makes a plain inspection cell and the other makes a checklist cell. Both fill the display lines,
 * colors, icon and delete state set on the base cell, and both use the shared helpers that format
 * segment, repair-item and completion text. Tapping the cell runs DetailCommand, which passes this
 * instance to the callback assigned through InfoFunc. A flag ignores further taps while that
 * callback is still being awaited.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Extensions;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Pelravel.Localization.Interfaces;
using ViewModels.Infos;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    public class InspectionLineCellViewModel : EntityCellViewModel
    {
        #region Properties
        private ICommand _detailCommand;
        private Func<InspectionLineCellViewModel, Task> _infoFunc;
        /// <summary>
        /// Set while the callback is running, so overlapping runs of DetailCommand are ignored
        /// rather than queued.
        /// </summary>
        private bool _isDetailing;

        public int? InspectionId { get; set; }

        public int? InspectionResultId { get; set; }

        public bool DetailEnabled { get; set; }

        public bool IsComplete { get; set; }

        public bool IsCustomerSurvey { get; set; }

        public bool IsChecklist { get; set; }

        #endregion

        #region Binding Properties

        public ICommand DetailCommand
        {
            // The command is created on first read and reused after that, so every binding gets
            // the same command instance.
            get { return _detailCommand ?? (_detailCommand = new Command(ExecuteDetailCommand)); }
        }

        public bool ShouldDisplayInfoContextButton
        {
            get
            {
                // True once a callback has been assigned through InfoFunc, which has a setter but
                // no getter.
                return _infoFunc != null;
            }
        }

        public Func<InspectionLineCellViewModel, Task> InfoFunc
        {
            set { SetProperty(ref _infoFunc, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// This is async void because Command takes a plain action; the guard and the exception
        /// handling live in the awaited method below.
        /// </summary>
        private async void ExecuteDetailCommand()
        {
            await ExecuteDetailCommandAsync();
        }

        private async Task ExecuteDetailCommandAsync()
        {
            // A tap that arrives while an earlier callback is still awaited returns here without
            // doing anything.
            if (_isDetailing)
            {
                return;
            }

            _isDetailing = true;
            try
            {
                if (_infoFunc != null)
                {
                    // The callback receives this cell, so it can read InspectionId,
                    // InspectionResultId and the IsChecklist, IsComplete and IsCustomerSurvey
                    // flags.
                    await _infoFunc.Invoke(this);
                }
            }
            catch (Exception)
            {
                // consumer should wrap their task in a try/catch to prevent
                // _infoFunc from possibly erroring and never getting set to false
            }

            // This line is reached after a normal finish and after a caught exception, so the
            // guard is cleared in both cases.
            _isDetailing = false;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the plain inspection cell, where the version and completion text is placed
        /// according to whether any segment or repair-item text exists.
        /// </summary>
        public InspectionLineCellViewModel(OrderLine orderLine, IAppSettings appSettings)
            : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), orderLine.Id, appSettings)
        {
            IsChecklist = false;
            // The title is the item number plus the inspection name when there is one; for
            // example, item "INS-1" with name "Roof" gives "INS-1 Roof".
            var inspectionString = orderLine.ItemNumber;
            if (!string.IsNullOrEmpty(orderLine.Inspection?.InspectionName))
            {
                inspectionString = $"{inspectionString} {orderLine.Inspection.InspectionName}";
            }
            var segmentAndRepairItemString = GetSegmentAndRepairItemString(orderLine);
            var moreInfoHelper = new System.Collections.Generic.List<string>();
            if (orderLine.Inspection != null)
            {
                moreInfoHelper.Add($"{LLR.Instance.Version}: {orderLine.Inspection.VersionNumber}");
                IsCustomerSurvey = orderLine.Inspection.IsCustomerSurvey .GetValueOrDefault();
            }
            if (orderLine.InspectionResult?.CompletedDateTime != null)
            {
                moreInfoHelper.Add(GetCompletedInfoString(orderLine.InspectionResult.CompletedDateTime.Value,
                                                           orderLine.InspectionResult.CompletedTech?.ServiceTechName));
            }
            // Holds line three, which stays empty when the version and completion text moves up
            // into the subtitle; for example, with no segment or repair item and version 3, the
            // subtitle becomes "<Version>: 3".
            string three = string.Empty;
            if (string.IsNullOrWhiteSpace(segmentAndRepairItemString)) // no segment or repair item, just show other stuff in part 2
            {
                segmentAndRepairItemString = string.Join(", ", moreInfoHelper);
            }
            else // put other stuff in line part 3
            {
                three = string.Join(", ", moreInfoHelper);
            }

            IsComplete = orderLine.InspectionResult?.CompletedDateTime != null;
            var titleColor = string.Empty;
            // The color is chosen in this order: an invalid or incomplete line gets the incomplete
            // color; without edit rights on order-line statuses the fixed blue resource is used;
            // otherwise the status color is used, falling back to blue when it is missing.
            if (!orderLine.ArePropertiesValid() || !IsComplete)
            {
                titleColor = SettingsAbstraction.Instance.MobileIncompleteCellColor;
            }
            else if (!PermissionManager.Instance.HasRight<OrderLineStatus>(RightAction.Edit))
            {
                titleColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex();
            }
            else
            {
                titleColor = orderLine?.OrderLineStatus?.Color ?? ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex();
            }
            // On platforms other than UWP in dark theme, an exact "#000000" color is replaced with
            // the selectable color resource.
            if (DeviceInfo.Platform != DevicePlatform.UWP && MobileApp.CurrentApp.GetAppTheme() == AppTheme.Dark && titleColor == "#000000")
            {
                titleColor = ((Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]).ToHex();
            }

            ItemTypeString = "inspection";
            SetTitle(inspectionString);
            TitleColor = titleColor;
            Subtitle = segmentAndRepairItemString;
            LineThree = three;
            // A completed inspection cannot be deleted, and the inactive-delete message says why;
            // an incomplete one gets an empty message.
            CanDelete = !IsComplete;
            Icon = IsComplete ? ImagesHelper.Instance.InspectionComplete : ImagesHelper.Instance.InspectionTab;
            ImageColor = titleColor;
            DeleteInactiveString = IsComplete ? LLR.Instance.MobileCannotDeleteInspection : string.Empty;
            InspectionId = orderLine.InspectionId;
            InspectionResultId = orderLine.InspectionResultId;

            // Line four shows the sync warning only when at least one failed request attempt is
            // recorded; otherwise line four is not set here.
            if (orderLine.FailedRequestAttempts?.Any() == true)
            {
                LineFour = LLR.Instance.UnableToSyncInspection;
            }

            DetailEnabled = SettingsAbstraction.Instance.MobileBypassInspectionLanding;
        }

        /// <summary>
        /// Builds the checklist cell, which can never be deleted; its title and icon are red when
        /// the checklist is required and use the default text color when it is not.
        /// </summary>
        public InspectionLineCellViewModel(OrderLine orderLine, bool isRequired, bool displayingOnDetailPage, IAppSettings appSettings)
            : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), orderLine.Id, appSettings)
        {
            IsChecklist = true;
            IsComplete = orderLine.InspectionResult?.CompletedDateTime != null;
            InspectionId = orderLine.InspectionId;
            InspectionResultId = orderLine.InspectionResultId;
            CanDelete = false;
            DetailEnabled = SettingsAbstraction.Instance.MobileBypassInspectionLanding;
            ItemTypeString = "checklist";
            var requiredColor = isRequired ? ((Color)MobileApp.CurrentApp.Resources["ServiceProRed"]).ToHex() : ((Color)MobileApp.CurrentApp.Resources["DefaultTextColor"]).ToHex();
            Icon = IsComplete ? ImagesHelper.Instance.InspectionComplete : ImagesHelper.Instance.InspectionTab;
            ImageColor = requiredColor;
            SetTitle(orderLine.Inspection.InspectionName);
            TitleColor = requiredColor;
            // On the detail page, the segment line and the order-line number and description are
            // left unset.
            if (!displayingOnDetailPage)
            {
                Subtitle = GetSegmentAndRepairItemString(orderLine);
                LineThree = $"{LLR.Instance.OrderLine}: #{orderLine.LineNumber}, {orderLine.Description}";
            }
            if (IsComplete)
            {
                // Completion text goes on line four here, while the plain inspection constructor
                // adds it to its shared info list instead.
                LineFour = GetCompletedInfoString(orderLine.InspectionResult.CompletedDateTime.Value,
                                                           orderLine.InspectionResult.CompletedTech?.ServiceTechName);
            }
            var requiredString = isRequired ? ((ICommonLocalization)LLR.Instance).Yes : ((ICommonLocalization)LLR.Instance).No;
            // Line five always shows whether the checklist is required, as a localized yes or no.
            LineFive = $"{LLR.Instance.Required}: {requiredString}";
        }

        /// <summary>
        /// Joins the parts with ", ": the segment (only with edit rights on segments), the
        /// inventory number, and the non-blank serial and equipment numbers; for example, inventory
        /// "P-7" with serial "S9" and nothing else gives "P-7, &lt;abbr&gt;: S9". It returns an
        /// empty string when nothing applies.
        /// </summary>
        private string GetSegmentAndRepairItemString(OrderLine orderLine)
        {
            var lineOneHelper = new System.Collections.Generic.List<string>();
            if (PermissionManager.Instance.HasRight<OrderSegment>(RightAction.Edit) && orderLine.OrderSegment != null)
            {
                // When IsVista is set and the segment has no LastIntegratedDateTime, a new-segment
                // label is shown instead of the segment number.
                lineOneHelper.Add($"{LLR.Instance.Segment}: {(SettingsAbstraction.Instance.IsVista && !orderLine.OrderSegment.LastIntegratedDateTime.HasValue ? LLR.Instance.MobileNewSegment : orderLine.OrderSegment.SegmentNumber)}");
            }
            if (orderLine.RepairItem != null)
            {
                lineOneHelper.Add(orderLine.RepairItem.InventoryNumber);
                if (!string.IsNullOrWhiteSpace(orderLine.RepairItem.SerialNumber))
                {
                    lineOneHelper.Add($"{LLR.Instance.SerialNumberAbbreviated}: {orderLine.RepairItem.SerialNumber}");
                }

                if (!string.IsNullOrWhiteSpace(orderLine.RepairItem.Equipment?.EquipmentNumber))
                {
                    lineOneHelper.Add($"{LLR.Instance.EquipmentNumber}: {orderLine.RepairItem.Equipment.EquipmentNumber}");
                }
            }

            return string.Join(", ", lineOneHelper);
        }

        private string GetCompletedInfoString(DateTime completedDateTime, string serviceTechName)
        {
            // The date uses the current culture's short month name, a two-digit day and a
            // four-digit year; the trailing space stays even when no technician name follows.
            var returnStr = $"{LLR.Instance.MapSettingsCompleted} {completedDateTime.ToString("MMM dd yyyy")} ";
            if (!string.IsNullOrWhiteSpace(serviceTechName))
            {
                // The localized template is formatted with the technician name as its only
                // argument.
                returnStr += string.Format(LLR.Instance.MobileCompletedByTechName, serviceTechName);
            }

            return returnStr;
        }

        #endregion
    }
}
