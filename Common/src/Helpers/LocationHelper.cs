using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xamarin.Essentials;
using static Common.Database.DM;

namespace Common.Helpers
{
	/// <summary>
	/// The device's position, the technician locations logged on the device for the app's events
	/// and by the tech tracker, and their upload.
	/// </summary>
	public class LocationHelper : PelravelGeoLocator
	{
		public new static LocationHelper Instance => (_instance as LocationHelper) ?? (LocationHelper)(_instance = new LocationHelper());

		private CancellationTokenSource _tracking;

		/// <summary>
		/// The device's fix, or null while it has none (its callers say the location wasn't found,
		/// or log nothing); the base's all-zero position is no place the technician has been.
		/// </summary>
		public override System.Threading.Tasks.Task<Location> GetPosition(GeolocationAccuracy desiredAccuracy = GeolocationAccuracy.Medium, int? timeoutInSeconds = null) =>
			Geolocation.GetLocationAsync(new GeolocationRequest(desiredAccuracy, TimeSpan.FromSeconds(timeoutInSeconds ?? DefaultTimeoutInSeconds)));

		/// <summary>
		/// Posts each location; one the server has taken stays here for the map, no longer ready to
		/// send, a failed one stays ready for the next sync.
		/// </summary>
		public static async Task SendLocations(IEnumerable<TechLocation> locations)
		{
			foreach (var location in locations)
			{
				var response = await RENTADEXService.Instance.PostItem(nameof(TechLocation), location).ConfigureAwait(false);
				if (!response.HasRequestFailed(out _))
				{
					location.IsReadyToSend = false;
					await CDB.UpdateAsync(location).ConfigureAwait(false);
				}
			}
		}

		/// <summary>
		/// Starts the tech tracker: the technician's location is logged every
		/// TechTrackerLocationInterval seconds until Stop.
		/// </summary>
		public async Task StartLocationServices(int techId, int? appointmentId)
		{
			await Stop().ConfigureAwait(false);
			var tracking = _tracking = new CancellationTokenSource();
			_ = Task.Run(async () =>
			{
				while (!tracking.IsCancellationRequested)
				{
					await Log(TechEventType.LocationUpdate, default, techId, appointmentId: appointmentId).ConfigureAwait(false);
					try
					{
						await Task.Delay(TimeSpan.FromSeconds(Math.Max(1, SettingsAbstraction.Instance.TechTrackerLocationInterval)), tracking.Token).ConfigureAwait(false);
					}
					catch (OperationCanceledException)
					{
					}
				}
			});
		}

		public Task Stop()
		{
			_tracking?.Cancel();
			_tracking = null;
			return Task.CompletedTask;
		}

		public Task LogAppointmentStatusChanged(int appointmentId, int statusId, int? techId) =>
			Log(TechEventType.AppointmentStatus, MapEventType.isAppointmentStatusChange, techId, appointmentId: appointmentId, eventId: statusId);

		public Task LogInspectionComplete(int orderId, int inspectionId, int techId) =>
			Log(TechEventType.InspectionCompleted, MapEventType.isCompletedInspection, techId, orderId, eventId: inspectionId);

		public Task LogCompletedInspectionSignature(int techId) =>
			Log(TechEventType.InspectionSignature, MapEventType.isCompletedInspectionSignature, techId);

		public Task LogCompletedSummarySignature(int techId, int orderId) =>
			Log(TechEventType.SummarySignature, MapEventType.isCompletedOrderSummarySignature, techId, orderId);

		/// <summary>
		/// One location for each technician on the stopped punch clock.
		/// </summary>
		public async Task LogPunchClockStopped(PunchClock punchClock, IEnumerable<int> techIds)
		{
			foreach (var techId in techIds.Distinct())
				await Log(TechEventType.PunchOut, MapEventType.isStoppedPunchClock, techId, punchClock.OrderId, punchClock.AppointmentId, punchClock.Id).ConfigureAwait(false);
		}

		public Task LogPaymentCollected(Payment payment, int appointmentId) =>
			Log(TechEventType.PostPayment, MapEventType.isPostPayment, RENTADEXService.Instance.ServiceTechId, appointmentId: appointmentId, eventId: payment.Id);

		/// <summary>
		/// Stores the current position as a technician location, marked ready for the next sync
		/// to send. Nothing is stored without a database or a position.
		/// </summary>
		private async Task Log(string eventTypeCode, MapEventType eventType, int? techId, int? orderId = null, int? appointmentId = null, int? eventId = null)
		{
			try
			{
				if (CDB == null)
					return;
				var position = await GetPosition(GeolocationAccuracy.Best).ConfigureAwait(false);
				if (position == null)
					return;
				var techEventType = (await CDB.GetAllWhereAsync<TechEventType>(x => x.CodeNumber == eventTypeCode).ConfigureAwait(false)).FirstOrDefault();
				var location = DependencyManager.GetModel(x => x.CreateNew<TechLocation>());
				location.ServiceTechId = techId;
				location.OrderId = orderId;
				location.AppointmentId = appointmentId;
				location.EventId = eventId;
				location.TechEventTypeId = techEventType?.Id;
				location.EventType = eventType;
				location.Latitude = position.Latitude;
				location.Longitude = position.Longitude;
				location.MobileCreatedDateTime = DateTime.UtcNow;
				location.LoggedLocationDateTime = position.Timestamp.UtcDateTime;
				location.IsReadyToSend = true;
				await CDB.InsertOrUpdateAsync(location).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				ExceptionHandler.Instance.ReportException(e);
			}
		}
	}
}
