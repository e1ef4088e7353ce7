/*
 * Chooses the Xamarin.Forms cell template for each item a list binds, by testing the item's
 * runtime type against a fixed sequence of checks and returning one of the shared static
 * DataTemplates. Most view model types map straight to one template. A few cases look further into
 * the item: a reading's meter type, a switch's subtitle, a date-time property's name or
 * user-defined type, a string's user-defined type, max length and the device idiom, and a picker's
 * generic type or entity and property names. The first matching check wins, so a type deriving
 * from another must be tested before its base. An item no check accepts throws
 * NotSupportedException.
 */
using System;
using Common.Models;
using Common.Models.Generated;
using Forms.ViewModels;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;

namespace Forms.Views
{
    /// <summary>
    /// Holds no per-instance state, so every selector instance behaves the same and they all return
    /// the same shared template objects.
    /// </summary>
    public class EntityDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each template is built once, when the type is first used, so repeated calls for the same
        /// kind of item hand back the identical DataTemplate object rather than a new one per call.
        /// </summary>
        private static DataTemplate _buttonCellTemplate = new DataTemplate(typeof(EntityButtonCell));
        private static DataTemplate _boolTemplate = new DataTemplate(typeof (EntityPropertySwitchCell));
        private static DataTemplate _boolSubtitleTemplate = new DataTemplate (typeof (EntityPropertySubtitleSwitchCell));
        private static DataTemplate _dateTemplate = new DataTemplate(typeof(EntityPropertyDateCell));
        private static DataTemplate _timeTemplate = new DataTemplate(typeof(EntityPropertyTimeCell));
        private static DataTemplate _dateTimeTemplate = new DataTemplate(typeof(EntityPropertyDateTimeCell));
        private static DataTemplate _decimalTemplate = new DataTemplate(typeof(EntityPropertyDecimalCell));
        private static DataTemplate _numberTemplate = new DataTemplate(typeof(EntityPropertyNumberCell));
        private static DataTemplate _floatTemplate = new DataTemplate (typeof (EntityPropertyFloatCell));
        private static DataTemplate _integerTemplate = new DataTemplate(typeof(EntityPropertyIntegerCell));
        private static DataTemplate _entryTemplate = new DataTemplate(typeof(EntityPropertyEntryCell));
        private static DataTemplate _multilineEntryTemplate = new DataTemplate(typeof(EntityPropertyMultiLineEntryCell));
        private static DataTemplate _parsableEntryTemplate = new DataTemplate (typeof (EntityPropertyParsableEditorCell));
        private static DataTemplate _requiredEntryTemplate = new DataTemplate(typeof(EntityPropertyRequiredEntryCell));
        private static DataTemplate _stringTemplate = new DataTemplate(typeof(EntityPropertyStringDisplayCell));
        private static DataTemplate _timeSpanTemplate = new DataTemplate(typeof(EntityPropertyTimeSpanPickerCell));
        private static DataTemplate _multiPickerTemplate = new DataTemplate(typeof(EntityMultiSelectPickerCell));
        private static DataTemplate _pickerTemplate = new DataTemplate(typeof(EntityPropertyPickerCell));
        private static DataTemplate _urlTemplate = new DataTemplate(typeof(EntityUrlCell));
        private static DataTemplate _signatureTemplate = new DataTemplate(typeof(EntityPropertySignatureCell));
        private static DataTemplate _entityTemplate = new DataTemplate(typeof(EntityCell));
        private static DataTemplate _inventoryaddTemplate = new DataTemplate(typeof(AddedInventoryCell));
        private static DataTemplate _taskCheckboxTemplate = new DataTemplate(typeof(TaskLineCheckboxCell));
        private static DataTemplate _clientInventoryTemplate = new DataTemplate(typeof(ClientInventoryCell));
        private static DataTemplate _readingTemplate = new DataTemplate(typeof(ReadingQuickEntryCell));
        private static DataTemplate _readingLocationTemplate = new DataTemplate(typeof(LocationReadingQuickEntryCell));
        private static DataTemplate _checkBoxSettingsTemplate = new DataTemplate(typeof (EntityPropertyCheckboxSettingCell));
        private static DataTemplate _sliderTemplate = new DataTemplate(typeof (EntityPropertySliderCell));
        private static DataTemplate _punchClockTemplate = new DataTemplate(typeof(PunchClockCell));
        private static DataTemplate _locationTemplate = new DataTemplate(typeof(EntityPropertyLocationCell));
        private static DataTemplate _serialNumberTemplate = new DataTemplate(typeof(EntitySerialNumberCell));
        private static DataTemplate _laborLineTemplate = new DataTemplate(typeof(LaborLineChooseCell));
        private static DataTemplate _laborCellTemplate = new DataTemplate(typeof(LaborCell));
        private static DataTemplate _inspectionVersionPreviewTemplate = new DataTemplate(typeof(InspectionVersionPreviewCell));
        private static DataTemplate _inspectLineTemplate = new DataTemplate(typeof(InspectionLineCell));
        private static DataTemplate _equipmentTemplate = new DataTemplate(typeof(EquipmentCell));
        private static DataTemplate _imageCellTemplate = new DataTemplate(typeof(EntityPropertyImageCell));
        private static DataTemplate _labelCellTemplate = new DataTemplate(typeof(LabelCell));
        private static DataTemplate _filteredPickerTemplate = new DataTemplate (typeof (EntityPropertyFilteredPickerCell));
        private static DataTemplate _appointmentStatusPickerTemplate =
            new DataTemplate(typeof(AppointmentStatusPickerCell));
        private static DataTemplate _inventorySerialNumberTemplate = new DataTemplate (typeof (SerializedInventoryCell));
        private static DataTemplate _equipmentTransferTemplate = new DataTemplate(typeof(EquipmentTransferCell));
        private static DataTemplate _totalTimeListTemplate = new DataTemplate(typeof(TotalTimeListCell));
        private static DataTemplate _predictedApptDistanceListTemplate = new DataTemplate(typeof(PredictedApptDistanceCell));
        private static DataTemplate _serviceableItemTemplate = new DataTemplate(typeof(ServiceableItemCell));
        private static DataTemplate _webViewCell = new DataTemplate(typeof(EntityWebViewCell));
        private static DataTemplate _inspectionReviewCellTemplate = new DataTemplate(typeof(InspectionReviewCell));
        private static DataTemplate _poItemInventorySelectionCell = 
            new DataTemplate(typeof(PurchaseOrderItemInventorySelectionCell));
        private static DataTemplate _attachmentTemplate = new DataTemplate (typeof (AttachmentCell));
        private static DataTemplate _baseServiceableItemTemplate = new DataTemplate(typeof(BaseServiceableItemCell));
        private static DataTemplate _taskTemplate = new DataTemplate(typeof(TaskCell));
        private static DataTemplate _partTemplate = new DataTemplate(typeof(PartCell));

        /// <summary>
        /// Runs down the type tests in order and returns at the first one that matches. Null yields
        /// no template. A recognised type whose inner checks all fail drops through to the later
        /// tests, and if none of those match it reaches the throw at the end.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Sits ahead of the null check, which is harmless because an is-test is false for
            // null.
            if (item is PurchaseOrderItemInventorySelectionCellViewModel)
            {
                return _poItemInventorySelectionCell;
            }

            // A null item gets no template and raises no exception.
            if (item == null)
                return null;

            if (item is EntityButtonCellViewModel)
            {
                return _buttonCellTemplate;
            }

            if (item is LabelCellViewModel)
            {
                return _labelCellTemplate;
            }

            if (item is InspectionVersionPreviewCellViewModel)
            {
                return _inspectionVersionPreviewTemplate;
            }

            if (item is InspectionLineCellViewModel)
            {
                return _inspectLineTemplate;
            }

            if (item is ServiceableItemCellViewModel)
            {
                return _serviceableItemTemplate;
            }

            if (item is EquipmentCellViewModel)
            {
                return _equipmentTemplate;
            }

            // Tested before the generic EntityCellViewModel check further down, so a reading view
            // model gets its own quick-entry cell and not the generic entity cell.
            var readingQuickEntry = item as ReadingQuickEntryCellViewModel;
            if (readingQuickEntry != null)
            {
                // Only Location meters get the location reading cell. Standard, Unknown
                // and any other meter type share the plain reading cell.
                switch (readingQuickEntry.MeterType)
                {
                    case EquipmentMeterType.Standard:
                        return _readingTemplate;
                    case EquipmentMeterType.Location:
                        return _readingLocationTemplate;
                    case EquipmentMeterType.Unknown:
                    default:
                        return _readingTemplate;
                }
            }

            if (item is EntityUrlCellViewModel)
            {
                return _urlTemplate;
            }

            if (item is EntitySignatureCellViewModel)
            {
                return _signatureTemplate;
            }

            if (item is LaborCellViewModel)
            {
                return _laborCellTemplate;
            }

            if (item is SerialNumberCellViewModel)
            {
                return _inventorySerialNumberTemplate;
            }

            if (item is EquipmentTransferCellViewModel)
            {
                return _equipmentTransferTemplate;
            }

            if (item is AddedInventoryCellViewModel)
            {
                return _inventoryaddTemplate;
            }

            if (item is ClientInventoryCellViewModel)
            {
                return _clientInventoryTemplate;
            }

            // Three unrelated view model types share the task checkbox cell, so any change to that
            // cell affects all three.
            if (item is TaskCheckboxCellViewModel || item is OrderSegmentTaskCellViewModel || item is FieldVisibilitySettingsCellViewModel)
            {
                return _taskCheckboxTemplate;
            }

            if (item is EntitySliderCellViewModel)
            {
                return _sliderTemplate;
            }

            if (item is EntityPropertyLocationCellViewModel)
            {
                return _locationTemplate;
            }

            if (item is EntitySerialNumberCellViewModel)
            {
                return _serialNumberTemplate;
            }

            if (item is LaborLineChooseCellViewModel)
            {
                return _laborLineTemplate;
            }

            if (item is PunchClockCellViewModel)
            {
                return _punchClockTemplate;
            }

            if (item is InspectionReviewCellViewModel)
            {
                return _inspectionReviewCellTemplate;
            }

            if (item is AttachmentCellViewModel)
            {
                return _attachmentTemplate;
            }

            if (item is BaseServiceableItemCellViewModel)
            {
                return _baseServiceableItemTemplate;
            }

            if (item is TaskCellViewModel)
            {
                return _taskTemplate;
            }

            if (item is PartCellViewModel)
            {
                return _partTemplate;
            }

            // Comes after the specific cell view models above, so an item matching both one of
            // those checks and this one gets the earlier, more specific template.
            if (item is EntityCellViewModel)
            {
                return _entityTemplate;
            }

            if (item is EntityImageCellViewModel)
            {
                return _imageCellTemplate;
            }

            // Null when the item does not implement IPropertyCellViewModel. The date-time and
            // string branches below read prop with no null check, so those view model types are
            // expected to implement the interface.
            var prop = item as IPropertyCellViewModel;

            if (item is EntityBoolCellViewModel)
            {
                // check subtitle, if it's null or empty then run switch template else run switch subtitle template
                if (string.IsNullOrWhiteSpace(((EntityBoolCellViewModel) item).Subtitle))
                    return _boolTemplate;
                // Reached for any subtitle with at least one non-whitespace character; a subtitle
                // made only of spaces gets the plain switch above.
                return _boolSubtitleTemplate;
            }
            if (item is EntityDateCellViewModel)
            {
                return _dateTemplate;
            }

            // Comparisons are exact and case-sensitive, so "time" does not match. Any other value
            // falls through to the checks below, including the EntityDateTimeCellViewModel branch
            // if the item is also one of those.
            if (item is UserDefinedDateTimeCellViewModel)
            {
                // Show time template
                if (prop.UserDefinedType == "TIME")
                    return _timeTemplate;

                // Show datetime template
                if (prop.UserDefinedType == "DATETIME")
                    return _dateTimeTemplate;
            }

            if (item is EntityDateTimeCellViewModel)
            {
                // Must run before the EndsWith("Time") test below, because "StartDateTime" also
                // ends in "Time" and would otherwise get a time-only cell. Examples:
                // "StartDateTime" gives date and time, and so does "PunchClockIn" through its
                // prefix.
                if (prop.PropertyName.EndsWith("DateTime")
                    || prop.PropertyName.StartsWith("PunchClock")
                    || prop.PropertyName.Equals("CallTime")
                    || prop.PropertyName.Equals("DateTaken")
                    || prop.PropertyName.Equals("DateMeterRead"))
                    return _dateTimeTemplate;

                // Without this, StartedTime and EndedTime on a PunchClock would hit the "Time"
                // suffix rule below and show only a time.
                if (prop.EntityType == "PunchClock") // PunchClocks should all show both dates and times
                {
                    if (prop.PropertyName == "StartedTime" || prop.PropertyName == "EndedTime")
                        return _dateTimeTemplate;
                }
                // For example "ArrivalTime" shows a time-only picker.
                if (prop.PropertyName.EndsWith("Time"))
                    return _timeTemplate;

                // For example "DueDate" shows a date-only picker. A name matching none of these
                // rules, such as "Created", leaves the branch and goes on to the later type tests.
                if (prop.PropertyName.EndsWith("Date"))
                    return _dateTemplate;
            }

            if (item is EntityDecimalCellViewModel)
            {
                return _decimalTemplate;
            }

            if (item is EntityDoubleCellViewModel)
            {
                return _numberTemplate;
            }

            if (item is EntityFloatCellViewModel)
            {
                return _floatTemplate;
            }

            if (item is EntityIntegerCellViewModel)
            {
                return _integerTemplate;
            }

            if (item is EntityStringDisplayCellViewModel)
            {
                return _stringTemplate;
            }

            // Tested before EntityStringCellViewModel, so if the required type derives from it,
            // required fields still get the required-entry cell.
            if (item is EntityRequiredStringCellViewModel)
            {
                return _requiredEntryTemplate;
            }

            if (item is EntityStringCellViewModel)
            {
                // An explicit user-defined type decides single or multi-line before the length
                // rule below is applied.
                if (prop.UserDefinedType == "TEXTAREA")
                    return _multilineEntryTemplate;

                if (prop.UserDefinedType == "STRING")
                    return _entryTemplate;

                // Phones allow shorter single-line text than other idioms. On a phone, MaxLength
                // 30 gives a single-line entry and 40 gives multi-line, because the test is
                // strictly less than. On a tablet, 50 gives single-line.
                var maxSingleLineLength = Device.Idiom == TargetIdiom.Phone ? 40 : 100;
                // A MaxLength of -1 is excluded here, so it always ends up multi-line whatever the
                // device.
                if (prop.MaxLength < maxSingleLineLength && prop.MaxLength != -1)
                    return _entryTemplate;

                return _multilineEntryTemplate;
            }

            if (item is EntityParsableStringCellViewModel)
            {
                return _parsableEntryTemplate;
            }

            if (item is EntityCheckBoxSettingCellViewModel)
            {
                return _checkBoxSettingsTemplate;
            }

            if (item is EntityTimeSpanCellViewModel)
            {
                return _timeSpanTemplate;
            }

            // Any item implementing the picker interface lands in this branch. It always returns a
            // template, so no picker reaches the checks further down.
            var pickerCell = item as IPickerCellViewModel;
            if (pickerCell != null)
            {
                // Compares the runtime type's open generic definition, so
                // EntityFilteredPickerViewModel<T> matches whatever T is. A class deriving from it
                // would not match here and would fall to the checks below.
                var entityType = pickerCell.GetType();
                if (entityType.IsGenericType &&
                    entityType.GetGenericTypeDefinition() == typeof (EntityFilteredPickerViewModel<>))
                    return _filteredPickerTemplate;

                // Both names are compared exactly and case-sensitively; only the appointment
                // status property gets the status picker, and every other picker gets the standard
                // one.
                if (pickerCell.EntityType == "Appointment" && pickerCell.PropertyName == "AppointmentStatusId")
                    return _appointmentStatusPickerTemplate;

                return _pickerTemplate;
            }

            // Model objects bound directly to a list rather than through a cell view model are
            // handled here, after all the cell view model checks.
            if (item is OrdersAndTimes)
            {
                return _totalTimeListTemplate;
            }

            // Matches only TravelDistance closed over Appointment, or a subclass of it; a
            // TravelDistance of any other entity type is not caught here.
            if (item is TravelDistance<Appointment>)
            {
                return _predictedApptDistanceListTemplate;
            }

            if (item is EntityWebViewCellViewModel)
            {
                return _webViewCell;
            }

            // Every item type bound to a list using this selector must match one of the checks
            // above. A new cell view model needs its own branch, placed before any check for its
            // base type.
            throw new NotSupportedException("EntityDataTemplateSelector does not support " + item.GetType().Name);
        }
    }
}
