/*
 * Checks the filtered status picker from CellProvider. Given each status's allowed next statuses,
 * it should offer only those that follow the current one. FormsApp.Start runs in the constructor
 * so the app's resources exist before the picker is built.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Models.Generated;
using Forms.Providers;
using Forms.ViewModels;
using ServicePro.Tests.CommonData;
using Xunit;

namespace ServicePro.Tests.Forms.ViewModels
{
    [Collection(nameof(Common.Helpers.DependencyManager))]
    public class AppointmentStatusProgressionTests : IClassFixture<CompanyDatabase>
    {
        public AppointmentStatusProgressionTests(CompanyDatabase databases)
        {
            FormsApp.Start();
        }

        /// <summary>
        /// Builds a status with one progression row per next id, each row pointing from this id to
        /// that one. Status(4, "DONE") gets an empty list.
        /// </summary>
        static AppointmentStatus Status(int id, string code, params int[] next) => new AppointmentStatus
        {
            Id = id,
            CodeNumber = code,
            AppointmentStatusProgression = next.Select(x => new AppointmentStatusProgression { AppointmentStatusId = id, NextAppointmentStatusId = x }).ToList(),
        };

        /// <summary>
        /// The appointment's status picker offers only the statuses that the current one may
        /// move to, and offers the next steps again once a status is picked.
        /// </summary>
        [Fact]
        public void OnlyTheStatusesThatMayFollowAreOffered()
        {
            var statuses = new List<AppointmentStatus> { Status(1, "DISPATCHED", 2), Status(2, "ENROUTE", 3), Status(3, "ONSITE", 4), Status(4, "DONE") };

            // The current value 1 is DISPATCHED, whose only progression leads to 2, so ENROUTE is
            // the only item.
            var picker = CellProvider.Instance.GetFilteredPicker(nameof(Appointment.AppointmentStatusId), 1, statuses, true, "Status", new AppointmentStatusFilteredValueHandler());
            Assert.Equal(new[] { "ENROUTE" }, picker.GenericItems.Cast<AppointmentStatus>().Select(x => x.CodeNumber));

            // Picking ENROUTE refilters the items from the new status, leaving only ONSITE.
            picker.SelectedItem = statuses[1];
            Assert.Equal(new[] { "ONSITE" }, picker.GenericItems.Cast<AppointmentStatus>().Select(x => x.CodeNumber));
        }
    }
}
