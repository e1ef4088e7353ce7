using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Common.Database;
using Common.Helpers;
using Common.Attributes;
using Common.Models;
using Common.Models.Generated;
using ViewModels;
using Forms.Controls;
using Forms.FieldProviders;
using ViewModels.Infos;
using Forms.Views;
using Forms.Providers;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Pelravel.Localization.Interfaces;
using static Common.Database.DM;

namespace Forms.ViewModels
{
	/// <summary>
	/// The view model for the view showing the details of an <see cref="EquipmentMeterReading"/>.
	/// </summary>
	[ViewType(typeof(EntityListPage))]
	public class MeterReadingViewModel : BaseMeterReadingViewModel<EquipmentMeterReading>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public MeterReadingViewModel(int readingId, int meterId) : base(readingId, meterId)
		{
		}

		/// <summary>
		/// See <see cref="BaseMeterReadingViewModel"/>
		/// </summary>
		protected override Task<EquipmentMeterReading> GetReading()
		{
			// A null result makes the base class close the page and warn instead of building
			// cells.
			return CDB.GetByIdAsync<EquipmentMeterReading>(_readingId);
		}

		/// <summary>
		/// See <see cref="BaseMeterReadingViewModel"/>
		/// </summary>
		protected override IEnumerable<IPropertyCellViewModel> GetCellViewModels(EquipmentMeterReading reading, List<FieldVisibilitySettings> fvs)
		{
			// The reading's own fields come from the meter reading cell builder, filtered by the
			// settings loaded from the reading itself.
			return EquipmentMeterReadingCellViewModels.CellViewModels(reading, fvs);
		}


	}
}
