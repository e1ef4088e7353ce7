/*
 * Cell for one field-visibility setting, titled with the entity type and field name and grouped by
 * entity type. Toggling IsChecked copies the new value into ShowOnMobile and persists it. For a
 * row with an Id above zero, it runs a SQL update and records a LocalChange with the old and new
 * values in one transaction. Otherwise the entity is inserted or replaced as a whole. Nothing is
 * written when the value already matches.
 */
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Providers;
using ViewModels;
using ViewModels.Infos;
using System;
using SQLite;
using Common.Database;

namespace Forms.ViewModels
{
	public class FieldVisibilitySettingsCellViewModel : EntityCellViewModel
	{
		public FieldVisibilitySettingsCellViewModel(FieldVisibilitySettings fvs, IAppSettings appSettings) :
			base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell(null)), fvs.Id, appSettings)
		{
			// FVS is assigned before IsChecked is set below, because the change callback reads
			// FVS.
			FVS = fvs;
			SetTitle(fvs.EntityType + "." + fvs.FieldName);
			Subtitle = $"{LLR.Instance.PlatformFVS}: {fvs.Platform}";
			// The third line is shown only when a screen name is set.
			LineThree = string.IsNullOrWhiteSpace(fvs.ScreenName) ? null : $"{LLR.Instance.ScreenNameFVS}: {fvs.ScreenName}";
			// A null ShowOnMobile shows as unchecked. When ShowOnMobile is true, any callback this
			// triggers finds the value already equal, so construction writes nothing.
			IsChecked = fvs.ShowOnMobile.GetValueOrDefault();
			ItemTypeString = "field visibility settings";
			CanDelete = false;
			GroupID = fvs.EntityType;
			Icon = ImagesHelper.Instance.SettingTab;
		}

		public FieldVisibilitySettings FVS { get; set; }

        private bool isCheckVisible = true;

		public bool IsCheckVisible
		{
			get => isCheckVisible;
			set => SetProperty(ref isCheckVisible, value);
		}

		private bool _isChecked;

		public bool IsChecked
        {
			get
			{
				return _isChecked;
			}
			set
			{
				SetProperty(ref _isChecked, value, OnIsCheckedChanged);
			}
        }

		void OnIsCheckedChanged(bool newValue)
        {
			// This is a nullable comparison, so a null ShowOnMobile differs from both true and
			// false.
			if (FVS.ShowOnMobile != IsChecked)
			{
				// The old value is captured before being overwritten, so the LocalChange can
				// record it.
				var oldValue = FVS.ShowOnMobile;
				FVS.ShowOnMobile = IsChecked;
				if (FVS.Id > 0)
				{
					var localChange = new LocalChange
					{
						EntityId = FVS.Id,
						EntityType = nameof(FieldVisibilitySettings),
						EntityField = nameof(FieldVisibilitySettings.ShowOnMobile),
						ValueType = EntityHelpers.GetValueType(nameof(FieldVisibilitySettings), nameof(FieldVisibilitySettings.ShowOnMobile)),
						OldValue = oldValue.ToString(),
						NewValue = IsChecked.ToString()
					};

					// The update and the change record run in one transaction, so neither is saved
					// without the other.
					DM.CDB.RunInTransactionAsync((conn) =>
					{
						conn.Execute($"UPDATE {nameof(FieldVisibilitySettings)} SET {nameof(FieldVisibilitySettings.ShowOnMobile)} = {IsChecked} WHERE {nameof(FieldVisibilitySettings.Id)} = {FVS.Id}");
						DM.CDB.SaveLocalChange(conn, localChange);
					});

					return;
				}
				// Rows with an Id of zero or below take this path, which writes the whole entity
				// and records no LocalChange.
				DM.CDB.InsertOrReplaceAsync(FVS);
			}
        }
    }
}
