/*
 * Flattens an order, its appointment, customer and site into one set of settable fields and
 * derives display strings for list cells from them. The OrderLine properties describe an order row
 * and the AppointmentLine properties an appointment row. Both choose what to show from
 * SettingsAbstraction.Instance.IsVista, LLR.Instance text and whether OrderId or
 * LastIntegratedDateTime is set. AppointmentGroup places an appointment under Unscheduled,
 * Yesterday, Today, Tomorrow or its short date. Every derived string is recomputed on each read,
 * so changes to the fields show up at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Extensions;
using Common.Helpers;
using Pelravel.MobileServices;

namespace Common.Models
{
    public class OrderListCellData
    {
        #region Order Properties

        public int? OrderId { get; set; }
        public string OrderNumber { get; set; } // Vista Order Number
        public string OrderPriority { get; set; }
        public string OrderDescription { get; set; } // Repair Order Number
        public DateTime? LastIntegratedDateTime { get; set; }
        public bool? IsJobTypeWorkOrder { get; set; }

        #endregion

        #region Appointment Properties

        public int AppointmentId { get; set; }
        public int? AppointmentOrderId { get; set; }
        public string AppointmentName { get; set; } // Vista Order Number
        public string AppointmentNumber { get; set; } // Vista Order SegmentNumber
        public string AppointmentStatus { get; set; }
        public int AppointmentStatusId { get; set; }
        public string AppointmentDescription { get; set; } // Vista Order Description
        public string AppointmentNotes { get; set; } // RepairOrderData.Note
        public DateTime? AppointmentScheduledDateTime { get; set; }
        public string AppointmentColor { get; set; }
        public bool AppointmentIsCreatedOnMobile { get; set; }
        public int? AppointmentAssignedTechId { get; set; }

        #endregion

        #region Customer Properties

        public string CustomerName { get; set; }
        public string CustomerNumber { get; set; }

        #endregion

        #region Site Properties

        public string SiteName { get; set; }
        public string SiteAddress1 { get; set; }
        public string SiteCity { get; set; }
        public string SiteRegion { get; set; }
        public string SitePostalCode { get; set; }

        #endregion

        #region Column Properties

        public string AddressString => SiteAddress1.FormatAddress(SiteCity, SiteRegion, SitePostalCode);

        public string OrderLine1
        {
            get
            {
                var address = string.Empty;
                // The job-number prefix is used only when IsVista is on and IsJobTypeWorkOrder is
                // exactly true; null counts as false.
                if (SettingsAbstraction.Instance.IsVista && IsJobTypeWorkOrder == true)
                {
                    address = $" {LLR.Instance.JobNumberLabel}: {CustomerNumber} -";
                }

                if (!string.IsNullOrWhiteSpace(CustomerName) && !string.IsNullOrWhiteSpace(SiteName))
                {
                    // When IsVista is on and LastIntegratedDateTime is null,
                    // LLR.Instance.MobileNewOrder replaces OrderNumber; otherwise OrderNumber is
                    // shown. Both site and customer names must be non-blank to take this branch.
                    return "{0}:{1} {2} - {3}".Fmt(!SettingsAbstraction.Instance.IsVista || LastIntegratedDateTime.HasValue
                        ? OrderNumber
                        : LLR.Instance.MobileNewOrder,
                        address,
                        SiteName,
                        CustomerName);
                }

                // Fallback when either name is blank: only the label and the chosen order number,
                // without the job-number prefix.
                return LLR.Instance.OrderNumber + ": " + (!SettingsAbstraction.Instance.IsVista || LastIntegratedDateTime.HasValue
                    ? OrderNumber
                    : LLR.Instance.MobileNewOrder);
            }
        }

        public string OrderLine2 => AddressString;

        public string OrderLine3
        {
            get
            {
                // Stays empty, not null, when no scheduled time is set.
                var dateTime = string.Empty;
                if (AppointmentScheduledDateTime.HasValue)
                {
                    dateTime = AppointmentScheduledDateTime.UtcToLocal().GetFullDateString();
                }

                return dateTime;
            }
        }

        public string AppointmentLine1
        {
            get
            {
                var items = new List<string>(); // Doesn't have an Order so there's no Customer Number in Line 1.
                // With an order, the first item is AppointmentName unless IsVista is on. With
                // IsVista on, it is the job-number text for work orders and an empty string
                // otherwise, which the join below drops.
                if (OrderId.HasValue)
                {
                    items = new List<string>
                    {
                        // Is Vista & Is WorkOrder
                        !SettingsAbstraction.Instance.IsVista
                            ? AppointmentName
                            : IsJobTypeWorkOrder == true ? $"{LLR.Instance.JobNumberLabel}: {CustomerNumber}" : string.Empty,
                        SiteName,
                        CustomerName
                    };
                }
                else
                {
                    // Without an order, the appointment's own name, its number prefixed with '#',
                    // and its description are used; a blank number becomes null so it is dropped.
                    items = new List<string>
                    {
                            AppointmentName,
                            string.IsNullOrWhiteSpace(AppointmentNumber) ? null : "#" + AppointmentNumber,
                            AppointmentDescription
                        };
                }

                // Null or blank items are skipped, so separators never double up; for example
                // items "", "Site", "Cust" give "Site - Cust".
                var line = string.Join(" - ", items.Where(x => !string.IsNullOrWhiteSpace(x)));

                return line;
            }
        }

        public string AppointmentLine2
        {
            get
            {
                // Unscheduled appointments show the literal "Unscheduled" in place of a time.
                var scheduledDateTime = AppointmentScheduledDateTime.HasValue
                    ? AppointmentScheduledDateTime.UtcToLocal().ToString(CrossGlobalization.Current.ShortTimePattern)
                    : "Unscheduled";

                var items = new List<string>
                {
                    AppointmentStatus,
                    scheduledDateTime,
                    AddressString
                };

                var line = string.Join(" - ", items.Where(x => !string.IsNullOrWhiteSpace(x)));

                return line;
            }
        }

        public string AppointmentLine3
        {
            get
            {
                // IsVista picks AppointmentName as the appointment number, else AppointmentNumber.
                var appointmentNum =
                    SettingsAbstraction.Instance.IsVista ? AppointmentName : AppointmentNumber; // Left for cleaner readability in the next line.
                // Notes win only when there is no order. With an order, the order and appointment
                // numbers are shown even if notes exist, and with neither the result is null.
                if (!OrderId.HasValue && !string.IsNullOrWhiteSpace(AppointmentNotes))
                {
                    return AppointmentNotes;
                }

                if (OrderId.HasValue)
                {
                    return $"{LLR.Instance.OrderNumber}: {(!SettingsAbstraction.Instance.IsVista || LastIntegratedDateTime.HasValue ? OrderNumber : LLR.Instance.MobileNewOrder)}, {LLR.Instance.Appointment}: {appointmentNum}";
                }

                return null;
            }
        }

        public string AppointmentGroup
        {
            get
            {
                if (!AppointmentScheduledDateTime.HasValue)
                {
                    return "Unscheduled";
                }

                // Compares local calendar dates only. With today as day D, a time on day D-1 gives
                // Yesterday, D gives Today, D+1 gives Tomorrow, and any other day its date text.
                var today = DateTime.Now.Date;
                var date = AppointmentScheduledDateTime.UtcToLocal().Date;

                if (date == today.AddDays(-1))
                {
                    return "Yesterday";
                }

                if (date == today)
                {
                    return "Today";
                }

                if (date == today.AddDays(1))
                {
                    return "Tomorrow";
                }

                // The "d" format uses the current culture's short date pattern.
                return date.ToString("d");
            }
        }

        #endregion
    }
}
