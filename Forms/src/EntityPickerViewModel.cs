/*
 * Entity picker cell view model, created from a starting index or from a selected value, with a
 * status text and the same missing-data handling as the filtered picker. Every constructor path
 * ends in Initialize, including the value overload through the constructor it chains to.
 * Initialize loads the app settings and sets the title color from a resource, so AppSettings is
 * set before MarkMissingData reads it.
 */
using System.Collections.Generic;
using Common.Helpers;
using Forms.Providers;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;

namespace Forms
{
    public class EntityPickerViewModel<T> : EntityPickerCellViewModel<T, PickerCellInfo<T>, EntityPickerValueHandler<T>>, ILoadableViewModel where T : class, Pelravel.Common.Models.IIdentifiableObject
    {
        private string _statusText = LLR.Instance.MobileAppointmentTransitioning;

        /// <summary>
        /// The index and value constructors build the handler and picker info from the shared
        /// providers. Only the overloads that take isClearable pass it to the base.
        /// </summary>
        public EntityPickerViewModel(int startingIndex, IEnumerable<T> items)
            : base(
                startingIndex,
                items,
                CellProvider.Instance.CreateEntityPickerHandler<T>(),
                DependencyManager.GetInfo<PickerCellInfo<T>>(x => x.CreatePickerProperty<T>()))
        {
            Initialize();
        }

        public EntityPickerViewModel(int startingIndex, IEnumerable<T> items, bool isClearable)
            : base(
                startingIndex,
                items,
        CellProvider.Instance.CreateEntityPickerHandler<T>(),
        DependencyManager.GetInfo<PickerCellInfo<T>>(x => x.CreatePickerProperty<T>()),
                isClearable)
        {
            Initialize();
        }

        public EntityPickerViewModel(T value, IEnumerable<T> items, bool isClearable)
            : this(
                value,
                items,
                CellProvider.Instance.CreateEntityPickerHandler<T>(),
                DependencyManager.GetInfo<PickerCellInfo<T>>(x => x.CreatePickerProperty<T>()),
                isClearable)
        { }

        public EntityPickerViewModel(T value, IEnumerable<T> items, EntityPickerValueHandler<T> handler, PickerCellInfo<T> info, bool isClearable)
            : base(value, items, handler, info, isClearable)
        {
            Initialize();
        }

        private void Initialize()
        {
            AppSettings = DependencyManager.GetService<IAppSettings>();
            //Set TitleColor to DefaultTextColor
            TitleColor = ((Color)MobileApp.CurrentApp.Resources["DefaultTextColor"]).ToHex();
        }

        public string StatusText
        {
            get => _statusText;
            set => SetProperty(ref _statusText, value);
        }

        /// <summary>
        /// The setter is private because the value is assigned in Initialize rather than directly
        /// in a constructor.
        /// </summary>
        public IAppSettings AppSettings { get; private set; }

        public override void MarkMissingData(int? missingDataId = default)
        {
            // When the new sync setting is off, everything is skipped, including the base marking,
            // so the title keeps its default color and the cell stays editable.
            if (!AppSettings.UseNewSync) return;

            base.MarkMissingData(missingDataId);
            TitleColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProRed"]).ToHex();
            IsEditable = false;
        }
    }
}
