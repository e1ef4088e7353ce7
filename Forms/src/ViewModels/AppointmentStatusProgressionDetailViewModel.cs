/*
 * Loads one appointment status progression together with its source and target statuses. When
 * editing is allowed, it also loads the code numbers that the target may be changed to.
 * SaveStatusValue looks up a status by code number, writes that status's id as the progression's
 * new target, and then runs the caller's callback followed by the cell-update callback given to
 * the constructor. Initialize must finish before SaveStatusValue, because saving uses the
 * progression that Initialize loads.
 */
using Common.Attributes;
using Common.Models.Generated;
using Forms.Views;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Database;
using System;
using System.Linq;
using Common.Helpers;

namespace Forms.ViewModels
{
	[ViewType(typeof(AppointmentStatusProgressionDetailPage))]
	public class AppointmentStatusProgressionDetailViewModel : PageViewModel<PageInfo>
	{
		/// <summary>
		/// This code number stays selectable even if it is already used as a target. If it is still
		/// blank after the query, it is set to the first available option.
		/// </summary>
		string _initalizedAppointmentStatusCodeNumber;
		int _currentStatusProgressionId;
		AppointmentStatusProgression _currentStatusProgression;

		Action<int, AppointmentStatus> _updateCellAction;

		bool _canEdit;

		public List<string> AvailableStatusOptions;

		public AppointmentStatusProgressionDetailViewModel(int statusProgressionId, bool canEdit, Action<int, AppointmentStatus> updateCellAction)
			: base(DependencyManager.GetInfo<PageInfo>(x => x.CreatePage(null)))
		{
			_currentStatusProgressionId = statusProgressionId;
			_canEdit = canEdit;
			_updateCellAction = updateCellAction;
		}

		public AppointmentStatusProgression CurrentStatusProgression => _currentStatusProgression;

		public bool CanEdit => _canEdit;

		public async Task Initialize()
		{
			_currentStatusProgression = await DM.CDB.GetByIdAsync<AppointmentStatusProgression>(_currentStatusProgressionId);
			_currentStatusProgression.AppointmentStatus = await DM.CDB.GetByIdAsync<AppointmentStatus>(_currentStatusProgression.AppointmentStatusId);
			_currentStatusProgression.NextAppointmentStatus = await DM.CDB.GetByIdAsync<AppointmentStatus>(_currentStatusProgression.NextAppointmentStatusId);

			if (_canEdit)
			{
				// The subquery lists every target already used by a live progression from the same
				// source status. A null source id is compared as 0.
				var excludedStatusIdQuery = $"SELECT {nameof(AppointmentStatusProgression.NextAppointmentStatusId)} FROM {nameof(AppointmentStatusProgression)} WHERE {nameof(AppointmentStatusProgression.AppointmentStatusId)} = {_currentStatusProgression.AppointmentStatusId ?? 0} AND {nameof(AppointmentStatusProgression.NextAppointmentStatusId)} IS NOT NULL AND {nameof(AppointmentStatusProgression.IsDeleted)} = 0";
				// The options exclude the source status itself and every target already in use,
				// except the status whose code matches the initialized code. Example: a source of
				// 1 with live progressions to 2 and 3 leaves every live status except 1, 2 and 3.
				var query = $"SELECT CodeNumber FROM AppointmentStatus WHERE Id <> ? AND (Id NOT IN ({excludedStatusIdQuery}) OR CodeNumber = ?) AND IsDeleted = 0";
				var availableStatusOptions = await DM.CDB.QueryAsync<AppointmentStatus>(query, 
												_currentStatusProgression.AppointmentStatusId,
												_initalizedAppointmentStatusCodeNumber ?? string.Empty);

				AvailableStatusOptions = availableStatusOptions.Select(x => x.CodeNumber).ToList();

				if (string.IsNullOrWhiteSpace(_initalizedAppointmentStatusCodeNumber))
				{
					_initalizedAppointmentStatusCodeNumber = AvailableStatusOptions.FirstOrDefault();
				}
			}
		}

		public async Task SaveStatusValue(string statusCodeNumber, Action afterUpdateAction)
		{
			// Single quotes in the code number are doubled so the SQL literal stays intact. The
			// first matching status becomes the new target.
			_currentStatusProgression.NextAppointmentStatus =
				await DM.CDB.FindWithQueryAsync<AppointmentStatus>($"SELECT * FROM AppointmentStatus WHERE CodeNumber = '{statusCodeNumber?.Replace("'", "''")}'");

			await DM.CDB.ExecuteAsync(
				"UPDATE AppointmentStatusProgression SET NextAppointmentStatusId = ? WHERE Id = ?",
				_currentStatusProgression.NextAppointmentStatus.Id,
				_currentStatusProgressionId);

			// The caller's callback runs before the list-cell update.
			afterUpdateAction?.Invoke();
			_updateCellAction?.Invoke(_currentStatusProgressionId, _currentStatusProgression.NextAppointmentStatus);
		}
	}
}
