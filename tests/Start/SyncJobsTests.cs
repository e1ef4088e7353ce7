using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Common.Database;
using Common.WebService;
using Forms.Helpers;
using Launcher;
using Plugin.Media;
using Xunit;
using Models = Common.Models.Generated;

namespace ServicePro.Tests.Start
{
    /// <summary>Changes made on the phone that go up with Tap To Sync, looked for on the server.</summary>
    public class SyncJobsTests : PhoneTests
    {
        static Phone OpenAppointment()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Gate code");
            return phone;
        }

        static void TapToSync(Phone phone)
        {
            phone.Do("tap menu");
            DoAndWaitFor(phone, "tap Tap To Sync", "Last Sync");
        }

        /// <summary>Waits (up to thirty seconds) until the server holds what the phone sent.</summary>
        static async Task Until(Phone phone, Func<Task<bool>> onServer)
        {
            for (var tries = 0; tries < 60; tries++, await Task.Delay(500))
                if (await onServer())
                    return;
            Assert.Fail(phone.Render());
        }

        /// <summary>
        /// The signature taken at the wrap-up of an appointment that is then completed goes up with
        /// the order's signature field, though the completed order leaves the phone in the same sync.
        /// </summary>
        [Fact]
        public async Task ACompletedAppointmentsSignatureReachesTheServer()
        {
            var phone = OpenAppointment();
            DoAndWaitFor(phone, "tap Work started", "Work completed");
            DoAndWaitFor(phone, "tap Work completed", "Customer signature");
            phone.Do("type Full Name Ann Baker");
            DoAndWaitFor(phone, "tap " + FontIconHelper.Instance.Signature, "signature canvas");
            phone.Do("draw 10,10 50,40 90,10");
            DoAndWaitFor(phone, "tap Save", "Change Status");
            DoAndWaitFor(phone, "tap Change Status", "follow up");
            DoAndWaitFor(phone, "tap No", "My Appointments");

            TapToSync(phone);
            await Until(phone, async () => (await RENTADEXService.Instance.GetAllFromServer<Models.Signature>()).SingleOrDefault(x => x.FullName == "Ann Baker") is Models.Signature signature
                && (await RENTADEXService.Instance.GetItems<Models.Order>(new[] { 1 })).Single().UserDefinedValuesFromServer.TryGetValue("UDF_CustomerSignature", out var value)
                && $"{value}" == signature.Id.ToString());
        }

        /// <summary>A completed inspection goes up with its answer, linked to its order line.</summary>
        [Fact]
        public async Task ACompletedInspectionsResultReachesTheServer()
        {
            var phone = OpenAppointment();
            CompleteTheInspection(phone);

            TapToSync(phone);
            await Until(phone, async () => (await RENTADEXService.Instance.GetAllFromServer<Models.OrderLine>()).Single(x => x.Id == 3).InspectionResultId is int resultId
                && (await RENTADEXService.Instance.GetAllFromServer<Models.InspectionResult>()).Single(x => x.Id == resultId).CompletedDateTime != null
                && (await RENTADEXService.Instance.GetAllFromServer<Models.InspectionQuestionChoiceResult>()).Any(x => x.InspectionQuestionChoiceId == 1 && x.Selected == true));
        }

        /// <summary>A photo added in the equipment's Attachment section goes up with its link to the equipment.</summary>
        [Fact]
        public async Task AnEquipmentPhotosLinkReachesTheServer()
        {
            var camera = PictureFileMedia.PictureFile;
            try
            {
                PictureFileMedia.PictureFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
                File.WriteAllBytes(PictureFileMedia.PictureFile, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAEElEQVR4nGP4z8AARwzEcQCukw/x0F8jngAAAABJRU5ErkJggg=="));
                var phone = OpenAppointment();
                DoAndWaitFor(phone, "tap Repair Items", "Rooftop unit 1");
                DoAndWaitFor(phone, "tap Rooftop unit 1", "Equipment Number: [EQ-1]");
                // The add button on the header of the last section, Attachment.
                var add = Regex.Matches(phone.Render(), @"\[(\d+)\] \(Add icon\)").Last().Groups[1].Value;
                DoAndWaitFor(phone, "tap " + add, "Camera");
                DoAndWaitFor(phone, "tap Camera", ".png");

                TapToSync(phone);
                await Until(phone, async () => (await RENTADEXService.Instance.GetAllFromServer<Models.EquipmentAttachment>()).Any(x => x.EquipmentId == 1 && x.AttachmentId > 0));
            }
            finally
            {
                PictureFileMedia.PictureFile = camera;
            }
        }

        /// <summary>A started punch clock is the phone's own: starting it and syncing warn of nothing.</summary>
        [Fact]
        public async Task AStartedPunchClockSyncsWithNoWarning()
        {
            var phone = OpenAppointment();
            DoAndWaitFor(phone, "tap Punch Clocks", "Search");
            DoAndWaitFor(phone, "tap Add", "Start Timer");
            DoAndWaitFor(phone, "tap Start Timer", "Stop Timer");

            TapToSync(phone);
            Assert.DoesNotContain("problem syncing", phone.Render());
            Assert.Equal(0, await DM.CDB.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM SyncError"));
        }

        /// <summary>A note deleted on the phone is deleted on the server.</summary>
        [Fact]
        public async Task ADeletedNoteIsDeletedOnTheServer()
        {
            var phone = OpenAppointment();
            DoAndWaitFor(phone, "tap Notes", "Customer reports warm air");
            DoAndWaitFor(phone, "tap Delete", "Delete this order note?");
            phone.Do("tap Yes");

            TapToSync(phone);
            await Until(phone, async () => !(await RENTADEXService.Instance.GetAllFromServer<Models.OrderNote>()).Any(x => x.Id == 1));
        }

        /// <summary>
        /// A reading added on a location meter's page is taken where the phone is, and goes up with
        /// that position.
        /// </summary>
        [Fact]
        public async Task ALocationReadingReachesTheServerWithThePhonesPosition()
        {
            var phone = OpenAppointment();
            phone.Do("position 39.78,-89.65");
            DoAndWaitFor(phone, "tap Repair Items", "Rooftop unit 1");
            DoAndWaitFor(phone, "tap Rooftop unit 1", "Unit position (M-2)");
            DoAndWaitFor(phone, "tap Unit position", "Reading Details");
            DoAndWaitFor(phone, "tap Add", "Longitude -89.65");

            TapToSync(phone);
            await Until(phone, async () => (await RENTADEXService.Instance.GetAllFromServer<Models.EquipmentMeterLocationReading>())
                .Any(x => x.MeterId == 300 && x.Latitude == 39.78 && x.Longitude == -89.65));
        }

        /// <summary>
        /// A status change logs the technician's location: none while the phone has no position,
        /// where the phone is once it has one, and the location goes up.
        /// </summary>
        [Fact]
        public async Task AStatusChangeLogsThePhonesPosition()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Freezer alarm", "Acknowledged");
            DoAndWaitFor(phone, "tap Acknowledged", "En route");
            Assert.Equal(0, await DM.CDB.Table<Models.TechLocation>().CountAsync());

            phone.Do("position 39.78,-89.65");
            DoAndWaitFor(phone, "tap En route", "Arrived");

            TapToSync(phone);
            await Until(phone, async () => (await RENTADEXService.Instance.GetAllFromServer<Models.TechLocation>())
                .Any(x => x.AppointmentId == 2 && x.EventId == 3 && x.Latitude == 39.78 && x.Longitude == -89.65));
        }
    }
}
