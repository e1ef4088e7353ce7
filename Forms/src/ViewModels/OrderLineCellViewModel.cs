/*
 * Builds the display text and icon for one order line in a list. Text goes into a top, middle and
 * bottom line plus an optional fourth, each built with " - " as separator, and is chosen by line
 * type, permissions and settings. The icon is picked from the line type.
 */
using Common.Database;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    public class OrderLineCellViewModel : EntityCellViewModel
    {
        public OrderLineCellViewModel(OrderLine line, IAppSettings appSettings) : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell(null)), line.Id, appSettings)
        {
            var top = new LineBuilder(" - ");
            var middle = new LineBuilder(" - ");
            var bottom = new LineBuilder(" - ");
            // A service-tech line with a repair item, when many actual times per tech line are
            // allowed, shows the repair item instead of the line.
            bool isEmptyLine = line.LineType == "ServiceTech" && line.RepairItemId != null && SettingsAbstraction.Instance.AllowManyActualTimesPerTechLine;
            var lines = new System.Collections.Generic.List<string>();

            if (isEmptyLine)
            {
                var repairItem = line.RepairItem;
                top.Add(repairItem.InventoryNumber);
                middle.Add(repairItem.Description);
            }
            else if (PermissionManager.Instance.HasRight<OrderSegment>(RightAction.View, RightState.InProgress) && line.LineType == "ServiceTech")
            {
                var o = line.OrderSegment;
                // Same rule as the collection title: the segment number is used unless IsVista is
                // set and the segment was never integrated.
                var segmentNumber = !(SettingsAbstraction.Instance.IsVista && o.LastIntegratedDateTime == null) ? o.SegmentNumber : LLR.Instance.MobileNewSegment;
                if (!string.IsNullOrEmpty(segmentNumber))
                {
                    top.Add($"{LLR.Instance.Segment}: {segmentNumber}");
                }
                middle.Add(o.Description);
                // The technician's name is shown only for lines that belong to someone other than
                // the current tech.
                if (line.ServiceTechId != MobileApp.CurrentApp.CurrentTechId && !string.IsNullOrWhiteSpace(line.Description))
                {
                    bottom.Add($"{LLR.Instance.MobileTechnician}: {line.Description}");
                }
            }
            else
            {
                top.Add(line.ItemNumber);
                middle.Add(line.Description);
            }

            lines.Add(top.ToString());
            lines.Add(middle.ToString());
            lines.Add(bottom.ToString());

            // Since isEmptyLine is false here, this adds a repair-item line only for lines of
            // other types, or when the user may not view in-progress segments.
            if (!isEmptyLine && line.RepairItemId != null && SettingsAbstraction.Instance.AllowManyActualTimesPerTechLine)
            {
                lines.Add($"{LLR.Instance.RepairItem}: {line.RepairItem.InventoryNumber}");
            }

            SetLines(lines);

            // Assign the right image.
            if (line.LineType == "Inspection")
            {
                Icon = ImagesHelper.Instance.InspectionTab;
            }
            else if (line.LineType == "Task")
            {
                Icon = ImagesHelper.Instance.TaskMenu;
            }
            else if (isEmptyLine)
            {
                Icon = ImagesHelper.Instance.AssetMenu;
            }
            else if (line.LineType == "ServiceTech")
            {
                Icon = ImagesHelper.Instance.Segment;
            }
            else if (line.LineType == "Inventory")
            {
                // Line types not named here leave Icon as the base class set it.
                Icon = ImagesHelper.Instance.PartMenu;
            }
        }
    }
}
