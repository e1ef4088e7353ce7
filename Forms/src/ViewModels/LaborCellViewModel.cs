/*
 * Builds the title, subtitle, optional third line, icons and color for one labor (actual time)
 * cell from an ActualTime and its order line, service tech and order segment. Both constructors
 * hand the work to BaseCode; the shorter one fixes the flags to show start/end times and the tech
 * name, keep the associated item in the title, and use this entry's own hours. BaseCode fills
 * three lists of text pieces, joins each with " - ", then picks a minor icon and one color shared
 * by title and image. An exception along the way is reported to analytics, and the cell keeps
 * whatever had been set before it.
 */
using Common;
using Common.Factory;
using Common.Helpers;
using Common.Models.Generated;
using Common.Models;
using ViewModels.Infos;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using System;
using Common.Extensions;
using Pelravel.CustomForms.Extensions;
using DeviceInfo = Xamarin.Essentials.DeviceInfo;
using DevicePlatform = Xamarin.Essentials.DevicePlatform;
using Pelravel.MobileServices;

namespace Forms.ViewModels
{
  /// <summary>
  /// This view model can be used inside various Cells, it takes an ActualTime as a parameter for databinding
  /// </summary>
  public class LaborCellViewModel : EntityCellViewModel
  {

    /// <summary>
    /// Taken from ActualOrderLineId; 0 when the entry has no order line id.
    /// </summary>
    public int OrderLineId { get; private set; }
    public LaborCellViewModel(ActualTime actualTime, IAppSettings appSettings) : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), actualTime.Id, appSettings)
    {
      BaseCode(actualTime, true, false, true, false, true);
    }
    public LaborCellViewModel(ActualTime actualTime, IAppSettings appSettings, bool displayStartEndTimes, bool shouldDisplayAssociatedItem, bool shouldDisplayInTitle, bool displayOrderLineQuantity, bool displayActualTimeServiceTechName = false) : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), actualTime.Id, appSettings)
    {
      BaseCode(actualTime, displayStartEndTimes, shouldDisplayAssociatedItem, shouldDisplayInTitle, displayOrderLineQuantity, displayActualTimeServiceTechName);
    }

    private void BaseCode(ActualTime actualTime, bool displayStartEndTimes, bool shouldDisplayAssociatedItem, bool shouldDisplayInTitle, bool displayOrderLineQuantity, bool displayActualTimeServiceTechName)
    {
      try
      {
        var orderLine = actualTime.OrderLine;
        var serviceTech = actualTime.ServiceTech;
        var orderSegment = orderLine?.OrderSegment;
        // An asset entry is a service-tech line that has a repair item; this flag steers line
        // three, the minor icon and whether the segment goes on the subtitle.
        var isAssetType = orderLine?.LineType == Common.Models.Generated.OrderLine.ServiceTechLineType &&
                          orderLine?.RepairItemId != null;
        OrderLineId = actualTime.ActualOrderLineId ?? 0;

        List<string> lineOne = new List<string>();
        List<string> lineTwo = new List<string>();
        List<string> lineThree = new List<string>();

        // A tech name is shown for any line that is not a service-tech line (a missing order line
        // counts too, since null never equals the type), or when the tech name is requested;
        // otherwise a service-tech line shows its own description.
        var lineOneDescription = orderLine?.LineType != Common.Models.Generated.OrderLine.ServiceTechLineType || displayActualTimeServiceTechName ? serviceTech?.ServiceTechName : orderLine?.Description;

        if (lineOneDescription != null)
          lineOne.Add(lineOneDescription);

        // Asset entries describe the repaired item: inventory number first, then its description.
        if (isAssetType)
        {
          var inventoryNumber = orderLine?.RepairItem?.InventoryNumber;

          if (!string.IsNullOrEmpty(inventoryNumber))
            lineThree.Add(inventoryNumber ?? "");

          var description = orderLine?.RepairItem?.Description;

          if (!string.IsNullOrWhiteSpace(description))
            lineThree.Add(description);
        }
        else
        {
          // Segment details go in line three only for service-tech lines and only when the user
          // may view segments; any other case falls back to the order line's item number and
          // description.
          if (PermissionManager.Instance.HasRight<OrderSegment>(RightAction.View, (RightState.New | RightState.InProgress)) &&
              orderLine?.LineType == Common.Models.Generated.OrderLine.ServiceTechLineType)
          {
            // A segment that has never been integrated (LastIntegratedDateTime null, which
            // includes a missing segment) shows the new-segment label when IsVista is set;
            // otherwise its SegmentNumber.
            var segmentNumber =
              orderSegment?.LastIntegratedDateTime == null && SettingsAbstraction.Instance.IsVista
                ? LLR.Instance.MobileNewSegment
                : orderSegment?.SegmentNumber;

            if (!string.IsNullOrEmpty(segmentNumber))
              lineThree.Add(LLR.Instance.Segment + @": " + segmentNumber);

            var segmentDescription = orderSegment?.Description;

            if (!string.IsNullOrWhiteSpace(segmentDescription))
              lineThree.Add(segmentDescription);
          }
          else
          {
            var orderLineItemNumber = orderLine?.ItemNumber;
            if (orderLineItemNumber != null)
              lineThree.Add(orderLineItemNumber);

            var orderLineDescription = orderLine?.Description;

            if (orderLineDescription != null)
              lineThree.Add(orderLineDescription);
          }
        }

        if (displayStartEndTimes)
        {
          // A missing start becomes the default DateTime, and a missing end falls back to the
          // start, so such an entry shows a zero-length range like "9:00 AM-9:00 AM".
          var start = actualTime.StartDateTime.GetValueOrDefault().ToLocalTime();
          var end = actualTime.EndDateTime.GetValueOrDefault(start).ToLocalTime();

          var shortTimePattern = CrossGlobalization.Current.ShortTimePattern;
          lineTwo.Add(start.ToString(shortTimePattern) + @"-" + end.ToString(shortTimePattern));
        }

        // With displayOrderLineQuantity the whole order line's total is shown; otherwise only this
        // entry's hours. A null total counts as 0.
        var orderLineLaborDuration = displayOrderLineQuantity
          ? (orderLine?.TotalActualTimeHours ?? 0).TryFromHours()
          : (actualTime.TotalHours ?? 0).TryFromHours();

        // The "h" specifier is only the hour component, so days must be shown separately once the
        // span reaches a day: 26.5 hours gives "1d 2h 30m", while 1.25 hours gives "1h 15m".
        var tsDuration = orderLineLaborDuration.Days > 0
          ? @"d'd 'h'h 'mm'm'"
          : @"h'h 'mm'm'";
        var durationText = orderLineLaborDuration.ToString(tsDuration, System.Globalization.CultureInfo.CurrentUICulture);
        // Order-line totals stand alone; a single entry's duration is followed by its labor type
        // value.
        lineTwo.Add(displayOrderLineQuantity
          ? durationText ?? ""
          : durationText + @" " + actualTime.LaborType?.Value);

        // Service-tech lines that are not assets already carry their segment in line three when
        // the user may view it, so the subtitle adds the segment only for other line types and for
        // assets.
        if (orderLine?.LineType != Common.Models.Generated.OrderLine.ServiceTechLineType || isAssetType)
        {
          var segmentNumber = orderSegment?.LastIntegratedDateTime == null &&
                              SettingsAbstraction.Instance
                                .IsVista
            ? LLR
              .Instance
              .MobileNewSegment
            : orderSegment
              ?.SegmentNumber;

          if (PermissionManager.Instance.HasRight<OrderSegment>(RightAction.View, (RightState.New | RightState.InProgress)) &&
              !string.IsNullOrEmpty(segmentNumber))
            lineTwo.Add(LLR.Instance.Segment + @": " + segmentNumber);
        }

        // Line three joins the title only when it is not shown on its own line; Union also drops
        // any piece already present in line one.
        var titleText = !shouldDisplayAssociatedItem && shouldDisplayInTitle != false ? lineOne.Union(lineThree) : lineOne;
        SetTitle(string.Join(@" - ", titleText));
        Subtitle = string.Join(@" - ", lineTwo);

        // LineThree is left untouched when the associated item is not shown.
        if (shouldDisplayAssociatedItem)
          LineThree = string.Join(@" - ", lineThree);

        Icon = ImagesHelper.Instance.HourMenu;

        //For tablait view there will be a minor icon indicating what kind of actual time exists
        if (orderLine?.LineType == Common.Models.Generated.OrderLine.InspectionLineType)
        {
          MinorIcon = ImagesHelper.Instance.InspectionTab;
        }
        else if (orderLine?.LineType == Common.Models.Generated.OrderLine.TaskLineType)
        {
          MinorIcon = ImagesHelper.Instance.TaskMenu;
        }
        else if (orderLine?.LineType == Common.Models.Generated.OrderLine.ServiceTechLineType && isAssetType)
        {
          // Reached only for asset entries; this test has to come before the plain service-tech
          // test, which would match them as well. Line types outside this chain leave MinorIcon
          // unset.
          MinorIcon = ImagesHelper.Instance.AssetMenu;
        }
        else if (orderLine?.LineType == Common.Models.Generated.OrderLine.ServiceTechLineType)
        {
          MinorIcon = ImagesHelper.Instance.Segment;
        }
        else if (orderLine?.LineType == Common.Models.Generated.OrderLine.InventoryLineType)
        {
          MinorIcon = ImagesHelper.Instance.PartMenu;
        }
        // Priority: missing required properties take the incomplete color; without the right to
        // view order line statuses the ServiceProBlue resource is used; otherwise the status
        // color, falling back to ServiceProBlue when no status color exists.
        var hex = !actualTime.AreAllRequestedRequiredPropertiesValid(true, RequiredPropertiesDictionary.Instance[nameof(ActualTime)])
            ? SettingsAbstraction.Instance.MobileIncompleteCellColor
            : !PermissionManager.Instance.HasRight<OrderLineStatus>(RightAction.View, (RightState.New | RightState.InProgress))
              ? ((Color)MobileApp.CurrentApp.Resources[@"ServiceProBlue"]).ToHex()
              : orderLine?.OrderLineStatus?.Color ?? ((Color)MobileApp.CurrentApp.Resources[@"ServiceProBlue"]).ToHex();
        if (DeviceInfo.Platform != DevicePlatform.UWP && AppInfo.RequestedTheme == AppTheme.Dark &&
            hex == @"#000000") //setting to black in dark mode does not work if there is a sufficiently dark color in settings - (#030303 for instance will not get set to the default color)
          hex = ((Color)MobileApp.CurrentApp.Resources[@"DefaultSelectableColor"]).ToHex();
        TitleColor = hex;
        ImageColor = hex;
      }
      catch (Exception ex)
      {
        // The error is reported and not rethrown, so a bad record yields a partly filled cell
        // instead of a crash.
        CrossAnalytics.Current.Report(ex);
      }

      // Set outside the try so it holds even when building the text failed.
      ItemTypeString = @"labor actual time entry";
    }

    /// <summary>
    /// Stays null for line types not matched in BaseCode.
    /// </summary>
    public string MinorIcon { get; set; }
  }
}
