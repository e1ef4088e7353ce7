using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Common.Database;
using Xunit;
using Models = Common.Models.Generated;

namespace ServicePro.Tests.Start
{
    /// <summary>The tabs of an appointment opened from the appointment list.</summary>
    public class OrderJobsTests : PhoneTests
    {
        protected override string Seed => global::Server.ServerHost.DefaultSeed().Replace(
            "\"QuestionLabel\": \"Filter condition\",", "\"QuestionLabel\": \"Filter condition\", \"CommentLabel\": \"Remarks\",");

        static Launcher.Phone OpenAppointment()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Gate code");
            return phone;
        }

        /// <summary>
        /// A part picked from the technician's van with its quantity becomes an inventory line of
        /// the order's open segment, listed on the Inventory tab.
        /// </summary>
        [Fact]
        public async Task InventoryTabAddsAPartFromTheVan()
        {
            var phone = OpenAppointment();
            DoAndWaitFor(phone, "tap Inventory", "2 x FLT-20");
            DoAndWaitFor(phone, "tap Add", "Available: 24");
            phone.Do("tap FLT-20");
            phone.Do("tap +");
            phone.Do("tap +");
            phone.Do("back");

            Models.OrderLine line = null;
            for (var i = 0; i < 100 && line == null; i++, await Task.Delay(100))
                line = await DM.CDB.Table<Models.OrderLine>().Where(x => x.Id < 0).FirstOrDefaultAsync();
            Assert.NotNull(line);
            Assert.Equal((1, 3.0, 2, 1), (line.InventoryId, line.Quantity, line.SourceWarehouseId, line.OrderSegmentId));

            phone.Do("tap Notes");
            DoAndWaitFor(phone, "tap Inventory", "3 x FLT-20");
        }

        /// <summary>The summary prices the order's labour and parts and totals them.</summary>
        [Fact]
        public void OrderSummaryTabTotalsLabourAndParts()
        {
            var phone = OpenAppointment();
            DoAndWaitFor(phone, "tap Order  Summary", $"Total {167.5:C}");
            var screen = phone.Render();
            Assert.Contains($"Labor {142.5:C}", screen);
            Assert.Contains($"Inventory {25:C}", screen);
        }

        /// <summary>An inspection begun from the Inspections tab keeps the answers given, and a comment cleared stays cleared.</summary>
        [Fact]
        public async Task InspectionsTabAnswersAQuestion()
        {
            var phone = OpenAppointment();
            DoAndWaitFor(phone, "tap Inspections", "Rooftop unit check Segment: 1");
            DoAndWaitFor(phone, "tap Rooftop unit check", "Begin");
            DoAndWaitFor(phone, "tap Begin", "Filter condition");
            phone.Do("type Notes Belt worn");
            phone.Do("type Remarks Dirty filter");
            phone.Do("type Remarks");
            var picker = Regex.Match(phone.Render(), @"\[(\d+)\] Filter condition: <").Groups[1].Value;
            DoAndWaitFor(phone, "tap " + picker, "FAIL");
            DoAndWaitFor(phone, "tap PASS", "Filter condition: <PASS>");
            phone.Do("back");
            Assert.True(phone.WaitFor("Continue", TimeSpan.FromSeconds(30)), phone.Render());

            var answers = await DM.CDB.Table<Models.InspectionQuestionResult>().ToListAsync();
            Assert.Contains(answers, a => a.InspectionQuestionId == 2 && a.Value == "Belt worn");
            Assert.Equal("", answers.Single(a => a.InspectionQuestionId == 1).Comment);
            var choices = await DM.CDB.Table<Models.InspectionQuestionChoiceResult>().Where(x => x.Selected == true).ToListAsync();
            Assert.Equal(1, Assert.Single(choices).InspectionQuestionChoiceId);
        }

        /// <summary>The segment's completed inspection names the technician who completed it, though no line of the order is theirs.</summary>
        [Fact]
        public async Task ACompletedInspectionNamesItsTechnicianWithNoLineOfTheirs()
        {
            var phone = OpenAppointment();
            await DM.CDB.ExecuteAsync("UPDATE OrderLine SET ServiceTechId = 100 WHERE ServiceTechId = 5");
            CompleteTheInspection(phone);
            DoAndWaitFor(phone, "back", "Rooftop unit check Segment: 1");
            DoAndWaitFor(phone, "tap Order Info", "Diagnose and repair");
            DoAndWaitFor(phone, "tap Diagnose and repair", "by Tech One");
        }

        /// <summary>The Contacts tab lists the customer's contacts; Call dials the contact's number.</summary>
        [Fact]
        public void ContactsTabCallsACustomerContact()
        {
            var phone = OpenAppointment();
            DoAndWaitFor(phone, "tap Contacts", "Ann Baker");
            Assert.DoesNotContain("Carl Diaz", phone.Render());
            DoAndWaitFor(phone, "tap Call", "555-0101");
            phone.Do("tap 1");
            Assert.Equal("555-0101", Xamarin.Essentials.PhoneDialer.LastDialed);
        }

        /// <summary>
        /// The order's equipment, opened from the Repair Items tab, takes a reading of its meter.
        /// </summary>
        [Fact]
        public async Task RepairItemsTabReadsTheEquipmentsMeter()
        {
            var phone = OpenAppointment();
            DoAndWaitFor(phone, "tap Repair Items", "CMP-3T Rooftop unit 1 EQ-1");
            DoAndWaitFor(phone, "tap Rooftop unit 1", "Compressor hours (M-1)");
            Assert.Contains("Equipment Number: [EQ-1]", phone.Render());
            phone.Do("type Enter Reading 1250");
            var meterButton = Regex.Matches(phone.Render(), @"\[(\d+)\] \(check\.png\)$", RegexOptions.Multiline).Last().Groups[1].Value;
            DoAndWaitFor(phone, "tap " + meterButton, "Type: Run hours, Last Reading: 1250");

            var reading = Assert.Single(await DM.CDB.Table<Models.EquipmentMeterReading>().ToListAsync());
            Assert.Equal((1, 1250.0), (reading.MeterId, reading.Reading));
        }
    }
}
