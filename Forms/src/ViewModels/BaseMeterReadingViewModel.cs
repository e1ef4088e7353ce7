/*
 * Abstract base view model that shows one meter reading as a single read-only details section. The
 * constructor stores the reading and meter ids. LoadDataAction loads the meter, its equipment and
 * its meter type. It then gets the reading through the subclass's GetReading and builds cells from
 * GetCellViewModels plus user-defined fields. Subclasses supply only those two methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common;
using Common.Models.Generated;
using ViewModels;
using ViewModels.Infos;
using Forms.Controls;
using Forms.Providers;
using Common.Services;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using static Common.Database.DM;

namespace Forms.ViewModels
{
	/// <summary>
	/// Base class for the meter reading details
	/// </summary>
	public abstract class BaseMeterReadingViewModel<T> : MultiEntityListViewModel where T : ModelEntity
	{
		/// <summary>
		/// The id of the meter reading we are showing.
		/// </summary>
		protected readonly int _readingId;

		/// <summary>
		/// The id of the meter that the reading is for.
		/// </summary>
		protected readonly int _meterId;

		/// <summary>
		/// This should get the specific reading by id
		/// </summary>
		protected abstract Task<T> GetReading();

		/// <summary>
		/// This should convert the specific reading to cell view models.
		/// </summary>
		protected abstract IEnumerable<IPropertyCellViewModel> GetCellViewModels(T reading, List<FieldVisibilitySettings> fvs);

		/// <summary>
		/// Constructor
		/// </summary>
		public BaseMeterReadingViewModel(int readingId, int meterId)
		{
			_readingId = readingId;
			_meterId = meterId;
			LocalizationKey = LLR.Instance.MobileReadingDetailsKey;
			SearchEnabled = false;
			// These flags turn off searching and the timed dialog for this details view.
			ShouldBypassTimedDialog = true;
		}

		/// <summary>
		/// See <see cref="BaseSectionedTableViewModel.LoadDataAction"/>
		/// </summary>
		protected override async Task LoadDataAction()
		{
			string type = GetType().Name;
			// The timing name uses the concrete type, e.g. "LoadData_MeterReadingViewModel", so
			// each subclass is timed separately.
			using (CrossAnalytics.Current.TrackTime("LoadData_" + type))
			{
				// Sections start from the base collection, and the details section is appended
				// after it.
				var sections = CreateSectionCollection().ToList();

				var meter = await CDB.GetByIdAsync<EquipmentMeter>(_meterId);
				var equipment = await CDB.GetByIdAsync<Equipment>(meter.EquipmentId);
				var type2 = await CDB.GetByIdAsync<MeterType>(meter.MeterTypeId);

				var reading = await GetReading();

				// When the reading is not found, the page is popped before the alert, and Reset is
				// never called.
				if (null == reading)
				{
					await FormsNavigator.Instance.PopAsync();
					await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, "Unable to load the current reading.", LLR.Instance.Dismiss);
					return;
				}

				var fvs = await reading.GetFieldVisibilitySettingsForModel();

				var cvms = new List<IPropertyCellViewModel>(GetCellViewModels(reading, fvs));

				// Only visibility settings whose EntityType is "EquipmentMeterReading" are passed
				// for user-defined fields.
				var ucvms = await reading.UserDefinedCellViewModels("", "", false, fvs.Where(x => x.EntityType == "EquipmentMeterReading").ToList(), null);

				// Each InitalizeForPropertySession call ties the cells built next to one entity id
				// and type name.
				CellProvider.Instance.InitalizeForPropertySession(meter.Id, "EquipmentMeter");
				var name = CellProvider.Instance.GetString("EquipmentMeterName", meter.EquipmentMeterName ?? "", 50, LLR.Instance.MobileMeterNameKey);
				name.IsEditable = false;

				CellProvider.Instance.InitalizeForPropertySession(equipment.Id, "Equipment");
				var number = CellProvider.Instance.GetString("EquipmentNumber", equipment.EquipmentNumber ?? "", 50, LLR.Instance.MobileEquipmentNameKey);
				number.IsEditable = false;

				CellProvider.Instance.InitalizeForPropertySession(type2.Id, "EquipmentMeter");
				var unit = CellProvider.Instance.GetString("CodeNumber", type2.CodeNumber, 50, LLR.Instance.MobileMeasurementUnitKey);
				unit.IsEditable = false;

				// Closes the property session opened above, once the three read-only cells are
				// built.
				CellProvider.Instance.ResetPropertySession();

				var details = new List<ICellViewModel>() { name, number, unit };
				// Union drops duplicate cells, and the read-only meter, equipment and unit cells
				// stay first.
				details.AddRange(cvms.Union(ucvms));

				sections.Add(CreateSection(LLR.Instance.MobileDetailsKey, details));
				Reset(sections);
			}
		}
	}
}
