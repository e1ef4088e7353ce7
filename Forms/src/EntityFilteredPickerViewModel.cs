/*
 * Filtered entity picker cell view model that adds a bindable status text. When the new sync
 * setting is on, marking missing data turns the cell into a locked entry with a red title.
 */
using System.Collections.Generic;
using Common;
using Common.Helpers;
using Forms.Providers;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;

namespace Forms
{
    public class EntityFilteredPickerViewModel<T> : EntityFilteredPickerCellViewModel<T, PickerCellInfo<T>, EntityPickerValueHandler<T>>, ILoadableViewModel
        where T : class, Pelravel.Common.Models.IIdentifiableObject
    {
        /// <summary>
        /// Builds the handler and picker info from the shared providers and passes them to the full
        /// constructor; the cast throws if the provider returns another handler type.
        /// </summary>
        public EntityFilteredPickerViewModel(T value, IEnumerable<T> items)
            : this(
                   value,
                   items,
                   (EntityPickerValueHandler<T>)CellProvider.Instance.CreateEntityFilteredPickerHandler<T>(),
                   DependencyManager.GetInfo<PickerCellInfo<T>>(x => x.CreatePickerProperty<T>()))
        { }

        /// <summary>
        /// Holds a localized transitioning message until a caller sets StatusText.
        /// </summary>
        private string _statusText = LLR.Instance.MobileAppointmentTransitioning;

        public EntityFilteredPickerViewModel(T value, IEnumerable<T> items, EntityPickerValueHandler<T> handler, PickerCellInfo<T> info)
            : base(value, items, handler, info)
        {
            AppSettings = DependencyManager.GetService<IAppSettings>();
        }

        public string StatusText
        {
            get => _statusText;
            set => SetProperty(ref _statusText, value);
        }

        public IAppSettings AppSettings { get; }

        public override void MarkMissingData(int? missingDataId = default)
        {
            // With the new sync setting off the call does nothing, so the base marking, title
            // color and editability stay as they were.
            if (!AppSettings.UseNewSync) return;

            base.MarkMissingData(missingDataId);
            // The color is read by key from the running app's resources, and a missing key throws.
            TitleColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProRed"]).ToHex();
            IsEditable = false;
        }
    }
}
