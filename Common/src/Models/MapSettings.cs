/*
 * Stores map view options in a SQLite row: the map mode, how appointments are selected, which
 * layers are shown, a trace color and the hours to display. The constructor sets defaults, and two
 * methods report whether any appointment layer or any history layer is switched on.
 */
using Newtonsoft.Json;
using SQLite;
using System;


namespace Common.Models
{
	public class MapSettings : ISQLiteModel
	{
		/// <summary>
		/// The defaults are street mode, single appointment select, every layer visible and 8
		/// hours, so both visibility checks below return true on a new instance.
		/// </summary>
		public MapSettings()
		{
			this.isSingleAppointmentSelect = true;
			this.IsCycleAppointmentSelect = false;
			// The three map mode flags and the two select flags are independent properties, so
			// setting one does not clear the others.
			this.isStreetMapMode = true;
			this.isSatelliteMapMode = false;
			this.isHybridMapMode = false;

			this.isTechLocationsFromServerVisible = true;
			this.isLocationHistoryVisible = true;
			this.LocationHistoryTraceColor = "#FF00FFFF";
			this.isTodaysAppointmentsVisible = true;
			this.isTommorrowsAppointmentsVisible = true;
			this.isUnfinishedAppointmentsVisible = true;
			this.isUnscheduledAppointmentsVisible = true;
			this.isAppointmentStatusChangesVisible = true;
			this.isStartedPunchClocksVisible = true;
			this.isStoppedPunchClocksVisible = true;
			this.isCompletedInspectionsVisible = true;
            this.isCompletedInspectionSignatureVisible = true;
            this.isCompletedOrderSummarySignaturesVisible = true;

            this.amountOfHoursToDisplay = 8.0d;
		}

		/// <summary>
		/// Every option and the Id carry JsonIgnore, so JSON holds only the audit fields.
		/// </summary>
		[JsonIgnore]
		public bool isTechLocationsFromServerVisible { get; set; }
		[JsonIgnore]
		public bool isLocationHistoryVisible { get; set; }
		[JsonIgnore]
		public string LocationHistoryTraceColor { get; set; }
		[JsonIgnore]
		public bool isTodaysAppointmentsVisible { get; set; }
		[JsonIgnore]
		public bool isTommorrowsAppointmentsVisible { get; set; }
		[JsonIgnore]
		public bool isUnfinishedAppointmentsVisible { get; set; }
		[JsonIgnore]
		public bool isUnscheduledAppointmentsVisible { get; set; }
		[JsonIgnore]
		public bool isAppointmentStatusChangesVisible { get; set; }
		[JsonIgnore]
		public bool isStartedPunchClocksVisible { get; set; }
		[JsonIgnore]
		public bool isStoppedPunchClocksVisible { get; set; }
		[JsonIgnore]
		public bool isCompletedInspectionsVisible { get; set; }
        [JsonIgnore]
        public bool isCompletedInspectionSignatureVisible { get; set; }
        [JsonIgnore]
        public bool isCompletedOrderSummarySignaturesVisible { get; set; }
        [JsonIgnore]
		public double amountOfHoursToDisplay { get; set; }

		[JsonIgnore]
		public bool isStreetMapMode { get; set; }
		[JsonIgnore]
		public bool isSatelliteMapMode { get; set; }
		[JsonIgnore]
		public bool isHybridMapMode { get; set; }

		[JsonIgnore]
		public bool isSingleAppointmentSelect { get; set; }
		[JsonIgnore]
		public bool IsCycleAppointmentSelect { get; set; }

		/// <summary>
		/// This is a primary key without AutoIncrement, so the caller supplies the Id.
		/// </summary>
		[JsonIgnore]
		[PrimaryKey]
		public int Id { get; set; }
		public DateTime CreatedDateTime { get; set; }
		public int CreatedUserId { get; set; }
		public DateTime LastUpdatedDateTime { get; set; }
		public int LastUpdatedUserId { get; set; }
		public DateTime? DeletedDateTime { get; set; }
		public bool IsDeleted { get; set; }

		/// <summary>
		/// True when any of the today, tomorrow, unfinished or unscheduled appointment flags is
		/// set; the history flags are not considered.
		/// </summary>
		public bool isAppointmentsVisible()
		{
			return isTodaysAppointmentsVisible ||
				   isTommorrowsAppointmentsVisible ||
				   isUnfinishedAppointmentsVisible ||
				   isUnscheduledAppointmentsVisible;
		}

		/// <summary>
		/// True when any of the seven location, status change, punch clock, inspection or signature
		/// flags is set; the appointment flags are not considered.
		/// </summary>
		public bool isHistoryLocationDataVisible()
		{
			return isLocationHistoryVisible ||
				   isAppointmentStatusChangesVisible ||
				   isStartedPunchClocksVisible ||
                   isStoppedPunchClocksVisible ||
                   isCompletedInspectionsVisible ||
                   isCompletedInspectionSignatureVisible ||
                   isCompletedOrderSummarySignaturesVisible;
		}
	}
}
