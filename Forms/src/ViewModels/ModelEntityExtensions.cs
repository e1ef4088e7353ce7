/*
 * Builds typed cell view models for an entity's user-defined fields, and loads the field
 * visibility settings that shape those cells. UserDefinedCellViewModelss reads the entity's stored
 * values as a JSON object keyed by bind name. It then queries the UserDefinedField rows for the
 * entity's table, loads their lists and list values, and links them to each other. Each field is
 * turned into a cell through IPropertyCellViewModel and then SetupPropertyCellViewModelAsync.
 * GetFieldVisibilitySettingsForModel returns the list type that the visibilitySettings parameter
 * takes. Both public loaders report exceptions to analytics and return what they had collected so
 * far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Newtonsoft.Json;
using ViewModels;

namespace Forms.ViewModels
{
	public static class ModelEntityExtensions
	{
		/// <summary>
		/// Passes every argument unchanged to UserDefinedCellViewModelss and returns its task.
		/// </summary>
		public static Task<IEnumerable<IPropertyCellViewModel>> UserDefinedCellViewModels(this ModelEntity modelEntity, string subType = "", string typeFilter = "", bool locked = false,
			List<FieldVisibilitySettings> visibilitySettings = null, Func<bool> checkNewState = null, bool shouldBypassPermissionCheck = false, bool forWrapUpScreen = false)
		{
			return modelEntity.UserDefinedCellViewModelss(subType, typeFilter, locked, visibilitySettings,
				checkNewState, shouldBypassPermissionCheck, forWrapUpScreen);
		}

		/// <summary>
		/// Returns the cells sorted by SortOrder. If an exception occurs, it is reported and the
		/// cells built so far are returned. When forWrapUpScreen is set, only required, editable
		/// fields that still lack a value are kept.
		/// </summary>
		public static async Task<IEnumerable<IPropertyCellViewModel>> UserDefinedCellViewModelss(this ModelEntity modelEntity, string subType = "", string typeFilter = "", bool locked = false,
			List<FieldVisibilitySettings> visibilitySettings = null, Func<bool> checkNewState = null, bool shouldBypassPermissionCheck = false, bool forWrapUpScreen = false)
		{
			List<IPropertyCellViewModel> retVal = new List<IPropertyCellViewModel>();

			// A null entity yields an empty sequence.
			if (modelEntity == null)
			{
				return retVal;
			}

			try
			{
				string modelType = modelEntity.GetType().Name;

				// PunchClock entities take fields from two tables, and their permission checks
				// always use the model type name.
				bool isPunch = modelType == nameof(PunchClock);

				var userDefinedFields = new Dictionary<string, UserDefinedField>();
				var userDefinedLists = new Dictionary<int, UserDefinedList>();

			var json = JsonConvert.DeserializeObject<Dictionary<string, object>>(modelEntity.SerializedUserDefinedValues);

				// Permissions are checked on subType when one is given, except for punch clocks.
				// For example, subType "Service" on an Order checks rights on "Service".
				var tableName = string.IsNullOrWhiteSpace(subType) || isPunch ? modelType : subType;
				// An Edit right grants editing. An Add right grants it only while the entity is
				// new, judged by checkNewState when supplied and otherwise by a negative Id, so Id
				// -3 counts as new.
				var canBypassIndividualPermissionSetting = shouldBypassPermissionCheck || PermissionManager.Instance.HasRight(RightAction.Edit, tableName, RightState.Any) || (PermissionManager.Instance.HasRight(RightAction.Add, tableName, RightState.Any) && (checkNewState?.Invoke() ?? modelEntity.Id < 0));

				var tableWhere = isPunch ? "(TableName = 'OrderLine' OR TableName = 'ActualTime')" : $"TableName = '{modelType}'";
				// Without a typeFilter, signature fields are excluded. With one, only fields of
				// exactly that type are returned.
				var query = string.IsNullOrEmpty(typeFilter) ? $"SELECT * FROM UserDefinedField WHERE {tableWhere} AND NOT Type IN ('SIGNATURE')" : $"SELECT * FROM UserDefinedField WHERE {tableWhere} AND Type = '{EscapeSql(typeFilter)}'";
				// Matches subtype-specific fields as well as fields with no subtype.
				if (!string.IsNullOrEmpty(subType))
					query += $" AND (Subtype = '{EscapeSql(subType)}' OR Subtype IS NULL)";

				if (visibilitySettings != null)
				{
					// Bind names that a setting hides on mobile are escaped, de-duplicated and
					// excluded from the query.
					var notVisibleOnMobile = string.Join("', '", visibilitySettings.WhereSelect(x => !x.GetShowOnMobile(), x => EscapeSql(x.FieldName)).Distinct());

					if (!string.IsNullOrWhiteSpace(notVisibleOnMobile))
					{
						query += $" AND NOT BindName IN ('{notVisibleOnMobile}')";
					}
				}

				var fields = await (DM.CDB as SQLite.SQLiteAsyncConnection).QueryAsync<UserDefinedField>(query);
				// Duplicate BindName values make ToDictionary throw, which the catch below
				// reports.
				userDefinedFields = fields.ToDictionary(x => x.BindName);
				// Builds a comma-joined list of distinct ids; fields pointing at lists 4, 4 and 9
				// give "4, 9".
				var listIds = string.Join(", ", userDefinedFields.Values.WhereSelect(x => x.UserDefinedListId != null, x => x.UserDefinedListId.Value).Distinct());

				var lists = await (DM.CDB as SQLite.SQLiteAsyncConnection).QueryAsync<UserDefinedList>($"SELECT * FROM UserDefinedList WHERE Id IN ({listIds})");
				userDefinedLists = lists.ToDictionary(x => x.Id);
				var values = await (DM.CDB as SQLite.SQLiteAsyncConnection).QueryAsync<UserDefinedListValue>($"SELECT * FROM UserDefinedListValue WHERE IsDeleted = 0 AND UserDefinedListId IN ({listIds})");

				// Links values, lists and fields in both directions so picker cells can navigate
				// between them without further queries.
				foreach (var lv in values)
				{
					lv.UserDefinedList = lists.FirstOrDefault(x => x.Id == lv.UserDefinedListId);
				}

				foreach (var ii in userDefinedLists.Values)
				{
					ii.UserDefinedField = userDefinedFields.Values.Where(f => f.UserDefinedListId == ii.Id).ToList();
					ii.UserDefinedListValue = values.Where(x => x.UserDefinedListId == ii.Id).ToList();
				}

				foreach (var f in userDefinedFields.Values)
				{
					f.UserDefinedList = lists.FirstOrDefault(x => x.Id == f.UserDefinedListId);
				}

				foreach (var f in userDefinedFields)
				{
					// Gives every queried field a key in the local JSON dictionary; the entity's
					// stored string is not changed here.
					if (!json.ContainsKey(f.Key))
						json.Add(f.Key, null);

					var userDefinedField = f.Value;
					var visibilitySetting = visibilitySettings?.FirstOrDefault(x => x.FieldName == userDefinedField?.BindName);

					// Signature fields on an Order depend only on View rights for Order. Every
					// other field uses the table-level permission computed above.
					var allowEditingForWrapUpScreen = 
						modelType == nameof(Order) && userDefinedField?.Type == "SIGNATURE" 
							? PermissionManager.Instance.HasRight<Order>(RightAction.View)
							: canBypassIndividualPermissionSetting;

					// On the wrap-up screen, a field is a candidate only if the field or its
					// setting marks it required and it is also editable.
					if (forWrapUpScreen)
					{
						var forceEditWrapUp = (userDefinedField?.Required ?? false) || visibilitySetting.GetRequired();
						var editable = allowEditingForWrapUpScreen
						               && !locked
						               && userDefinedField?.ReadOnly != true
						               && visibilitySetting.GetEditableOnMobile();

						if (forceEditWrapUp && editable)
						{
							var jsonValue = json.Where(x => x.Key == f.Key).FirstOrDefault();
							// A stored signature id is kept only while its non-deleted Signature
							// row has no attachment. Any other id, including one with no matching
							// row, counts as filled and is skipped.
							if (userDefinedField?.Type == "SIGNATURE")
							{
								if (jsonValue.Value != null)
								{
									var emptySignature = await (DM.CDB as SQLite.SQLiteAsyncConnection).ExecuteScalarAsync<int>(
										$@"SELECT COUNT(1) FROM {"Signature"} WHERE {nameof(Signature.IsDeleted)} = 0 
                        AND {nameof(Signature.AttachmentId)} IS NULL AND {nameof(Signature.Id)} = ?", jsonValue.Value);

									if (emptySignature == 0)
										continue;
								}
							}
							else if (jsonValue.Value != null)
							{
								continue;
							}
						}
						else
						{
							continue;
						}
					}

					if (f.Value != null)
					{
						// The cell is locked when the caller locked the view or when editing
						// permission is missing.
						retVal.Add(await GetCellViewModelAsync(f.Value, modelEntity, !allowEditingForWrapUpScreen || locked, visibilitySetting));
					}					
				}
			}
			catch (Exception ex)
			{
				CrossAnalytics.Current.Report(ex);
			}

			// Drops null cells and sorts the rest by the sort order taken from the visibility
			// setting.
			return retVal.Where(x => x != null).OrderBy(f => f.SortOrder);
		}

		/// <summary>
		/// Creates the typed cell and applies the shared setup. A null cell is returned without
		/// setup.
		/// </summary>
		private static async Task<IPropertyCellViewModel> GetCellViewModelAsync(UserDefinedField field, ModelEntity value, bool locked, FieldVisibilitySettings visibilitySetting)
		{
			IPropertyCellViewModel model = IPropertyCellViewModel(field, value);
			if (model == null)
				return model;

			return await SetupPropertyCellViewModelAsync(model, field, value, locked, visibilitySetting);
		}

		/// <summary>
		/// Screen-specific settings take priority: generic settings with an empty ScreenName are
		/// added only for fields not already covered. Settings for the extra entity types are
		/// appended afterwards without de-duplication.
		/// </summary>
		public static async Task<List<FieldVisibilitySettings>> GetFieldVisibilitySettingsForModel(this ModelEntity modelEntity, string screenName = "", bool screenSpecificOnly = false, IEnumerable<string> otherTypesForFVSQuery = null)
		{
			var visibilitySettings = new List<FieldVisibilitySettings>();

			if (modelEntity == null)
			{
				return visibilitySettings;
			}

			try
			{
				var modelType = modelEntity.GetType().Name;
				// PunchClock settings are stored under OrderLine.
				var entityType = modelType.Equals("PunchClock") ? "OrderLine" : modelType;
				if (!string.IsNullOrWhiteSpace(screenName))
				{
					// ScreenName is matched as a substring through LIKE, so "Wrap" matches
					// "OrderWrapUp".
					visibilitySettings = await (DM.CDB as SQLite.SQLiteAsyncConnection)
						.QueryAsync<FieldVisibilitySettings>($"SELECT * FROM {nameof(FieldVisibilitySettings)} WHERE {nameof(FieldVisibilitySettings.EntityType)} = '{entityType}' AND {nameof(FieldVisibilitySettings.ScreenName)} LIKE '%{EscapeSql(screenName)}%' AND {nameof(FieldVisibilitySettings.IsDeleted)} = 0");
				}

				if (!screenSpecificOnly)
				{
					var query = $"SELECT * FROM {nameof(FieldVisibilitySettings)} WHERE {nameof(FieldVisibilitySettings.EntityType)} = '{entityType}' AND IFNULL({nameof(FieldVisibilitySettings.ScreenName)}, '') = '' AND {nameof(FieldVisibilitySettings.IsDeleted)} = 0";

					if (visibilitySettings?.Count > 0)
					{
						// For example, a screen setting for "Notes" keeps the generic "Notes" row
						// out of the list.
						query += $" AND NOT {nameof(FieldVisibilitySettings.FieldName)} IN ('{string.Join("', '", visibilitySettings?.Select(x => EscapeSql(x.FieldName)))}')";
					}

					visibilitySettings?.AddRange(await (DM.CDB as SQLite.SQLiteAsyncConnection)
						.QueryAsync<FieldVisibilitySettings>(query));
				}

				if (otherTypesForFVSQuery != null)
				{
					var query = $"SELECT * FROM '{nameof(FieldVisibilitySettings)}' WHERE {nameof(FieldVisibilitySettings.EntityType)} IN ({string.Join(",", otherTypesForFVSQuery.Select(x => $"'{EscapeSql(x)}'"))}) AND {nameof(FieldVisibilitySettings.IsDeleted)} = 0";
					visibilitySettings?.AddRange(await (DM.CDB as SQLite.SQLiteAsyncConnection)
						.QueryAsync<FieldVisibilitySettings>(query));
				}
			}
			catch (Exception ex)
			{
				CrossAnalytics.Current.Report(ex);
			}
			return visibilitySettings;
		}

		/// <summary>
		/// Doubles single quotes so a value can sit inside a SQL string literal. Null stays null.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value?.Replace("'", "''");
		}

		/// <summary>
		/// Maps the field's Type string to a cell class. Unknown or null types fall back to a
		/// string cell.
		/// </summary>
		private static IPropertyCellViewModel IPropertyCellViewModel(UserDefinedField field, ModelEntity modelEntity)
		{
			switch (field.Type)
			{
				case "CHECKBOX":
					return new UserDefinedBoolCellViewModel(field, modelEntity);


				case "DATE":
					return new UserDefinedDateCellViewModel(field, modelEntity);


				case "TIME":
				case "DATETIME":
					return new UserDefinedDateTimeCellViewModel(field, modelEntity);


				case "DECIMAL":
					return new UserDefinedDecimalCellViewModel(field, modelEntity);

				case "FLOAT":
					return new UserDefinedFloatCellViewModel(field, modelEntity);

				case "INT":
					return new UserDefinedIntegerCellViewModel(field, modelEntity);

				case "ENUM":
					// The current value is parsed to resolve its list data. The picker receives
					// both tuple items, or nulls when no list data is found.
					var value = UserDefinedFieldHelper.GetValue(field, modelEntity);
					var fieldJson = UserDefinedFieldHelper.Parse(value);
					var lvAndList = UserDefinedFieldHelper.CollectListData(fieldJson, field);
					return new UserDefinedPickerCellViewModel(field, modelEntity, lvAndList?.Item1, lvAndList?.Item2);


				case "SIGNATURE":
					return new UserDefinedSignatureCellViewModel(field, modelEntity);


				case "URL":
					return new UserDefinedUrlCellViewModel(field, modelEntity);


				default:
					return new UserDefinedStringCellViewModel(field, modelEntity);

			}
		}

		/// <summary>
		/// TranslateIdAsync is awaited before value.Id is copied into the cell. Required is true if
		/// either the field or the setting demands it.
		/// </summary>
		private static async Task<IPropertyCellViewModel> SetupPropertyCellViewModelAsync(IPropertyCellViewModel model, UserDefinedField field, ModelEntity value, bool locked, FieldVisibilitySettings visibilitySetting)
		{
			bool fvsRequired = visibilitySetting.GetRequired();
			bool fvsEditable = visibilitySetting.GetEditableOnMobile();
			var fvsSortOrder = visibilitySetting.GetMobileSortOrder();
			await value.TranslateIdAsync();

			// The extra display flags are set only when additional settings options are enabled.
			// The sort order is hidden in sales mode.
			DependencyManager.Get<IAppSettings>(x =>
			{
				if (x.DisplayAdditionalSettingsOptions)
				{
					model.ShouldDisplayShowOnMobileWarning = visibilitySetting.GetShouldDisplayShowOnMobileWarning(DependencyManager.GetSetting(x => x.DisplayAdditionalSettingsOptions));
					model.ShouldDisplaySortOrder = !x.SalesMode;
				}
			});
			model.EntityId = value.Id;
			model.SortOrder = fvsSortOrder;
			model.SetTitle(field.DisplayValue ?? field.FieldName);
			model.Required = (field.Required ?? false) || fvsRequired;
			// For example, ReadOnly null, not locked and a setting that allows mobile editing give
			// an editable cell. ReadOnly true alone makes the cell read-only.
			model.IsEditable = ((field.ReadOnly == true) == false) && locked == false && fvsEditable;
			model.AllowFVSEditing = true;
			model.AllowEditableToChange = false;
			model.AllowRequiredToChange = true;
			model.SetFVSData(field.TableName, field.BindName);
			model.IsTitleEditable = false;
			return model;
		}
	}
}
