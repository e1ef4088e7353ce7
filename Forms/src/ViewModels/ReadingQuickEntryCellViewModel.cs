using System;
using System.Threading.Tasks;

using Common;
using Common.Helpers;
using Common.Models;

using ViewModels;
using ViewModels.Infos;

using Xamarin.Forms;

namespace Forms.ViewModels
{
    /// <summary>
    /// An equipment meter's cell with a quick entry for a new reading: the button runs
    /// ButtonAction on this cell, and a reading it records (LastReading) is shown on the cell's
    /// reading line (line three for location meters, the subtitle for the others).
    /// </summary>
    public class ReadingQuickEntryCellViewModel : EntityCellViewModel
    {
        private string _valueAsString;
        private bool _entryEnabled;
        private string _entryColor;
        private FileImageSource _buttonImage;

        public ReadingQuickEntryCellViewModel(EquipmentMeterData meter, IAppSettings appSettings)
            : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), meter.Id, appSettings)
        {
            _entryColor = TitleColor;
            ButtonCommand = new AsyncRelayCommand(token => ExecuteButtonAction());
        }

        public EquipmentMeterType MeterType { get; set; }

        public string MeterTypeValue { get; set; }

        public string LastReading { get; set; }

        public Func<ReadingQuickEntryCellViewModel, Task> ButtonAction { get; set; }

        public IAsyncCommand ButtonCommand { get; }

        public string ValueAsString
        {
            get => _valueAsString;
            set => SetProperty(ref _valueAsString, value);
        }

        public bool EntryEnabled
        {
            get => _entryEnabled;
            set => SetProperty(ref _entryEnabled, value);
        }

        public string EntryColor
        {
            get => _entryColor;
            set => SetProperty(ref _entryColor, value);
        }

        public FileImageSource ButtonImage
        {
            get => _buttonImage;
            set => SetProperty(ref _buttonImage, value);
        }

        private async Task ExecuteButtonAction()
        {
            if (ButtonAction == null)
            {
                return;
            }

            var previousReading = LastReading;
            await ButtonAction(this);

            // Only a reading the action recorded changes the shown line.
            if (LastReading == previousReading)
            {
                return;
            }

            if (MeterType == EquipmentMeterType.Location)
            {
                LineThree = $"{LLR.Instance.MobileLastReading}: {LastReading}";
            }
            else
            {
                Subtitle = $"{LLR.Instance.MobileType}: {MeterTypeValue}, {LLR.Instance.MobileLastReading}: {LastReading}";
            }
        }
    }
}
