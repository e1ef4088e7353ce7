using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using ViewModels;
using Forms.Controls;
using Forms.FieldProviders;
using Forms.Providers;
using Forms.Views;
using ViewModels.Infos;
using Pelravel.Localization.Interfaces;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using static Common.Database.DM;

namespace Forms.ViewModels
{
	/// <summary>
	/// The view model for the view showing the data recored at a meter location.
	/// </summary>
	[ViewType(typeof(EntityListPage))]
	public class MeterLocationReadingViewModel : BaseMeterReadingViewModel<EquipmentMeterLocationReading>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public MeterLocationReadingViewModel(int readingId, int meterId)
			: base(readingId, meterId)
		{
		}

		/// <summary>
		/// See <see cref="BaseMeterReadingViewModel"/>
		/// </summary>
		protected override IEnumerable<IPropertyCellViewModel> GetCellViewModels(EquipmentMeterLocationReading reading, List<FieldVisibilitySettings> fvs)
		{
			// The location reading's fields come from the location reading cell builder, filtered
			// by the settings loaded from the reading itself.
			return EquipmentMeterLocationReadingCellViewModels.CellViewModels(reading, fvs);
		}

		/// <summary>
		/// See <see cref="BaseMeterReadingViewModel"/>
		/// </summary>
		protected override Task<EquipmentMeterLocationReading> GetReading()
		{
			// A null result makes the base class close the page and warn instead of building
			// cells.
			return CDB.GetByIdAsync<EquipmentMeterLocationReading>(_readingId);
		}
	}
}
