using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common.Database;
using Common.WebService;
using Forms.Helpers;
using Launcher;
using Pelravel.MobileServices;
using Plugin.Media;
using Xunit;
using Models = Common.Models.Generated;

namespace ServicePro.Tests.Start
{
    /// <summary>The jobs a technician does on an appointment opened from the appointment list.</summary>
    public class AppointmentJobsTests : PhoneTests
    {
        static Phone OpenAppointment()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Gate code");
            return phone;
        }

        /// <summary>Waits (up to ten seconds) until the condition holds; the app saves and sends on its own time.</summary>
        static async Task<bool> Eventually(Func<Task<bool>> condition)
        {
            for (var tries = 0; tries < 50; tries++, await Task.Delay(200))
                if (await condition())
                    return true;
            return false;
        }

        /// <summary>Whether the server holds A-1 at the status, asked with the app's own client.</summary>
        static Task<bool> ServerHasStatus(int statusId) => Eventually(async () =>
            (await RENTADEXService.Instance.GetAllFromServer<Models.Appointment>(nameof(Models.Appointment), null)).Single(a => a.Id == 1).AppointmentStatusId == statusId);

        /// <summary>Whether the company database holds an order note with the contents.</summary>
        static Task<bool> NoteSaved(string contents) => Eventually(async () =>
            await DM.CDB.Table<Models.OrderNote>().Where(n => n.Contents == contents).CountAsync() == 1);

        /// <summary>
        /// The status cell offers the status that may follow the current one (Arrived); tapping it
        /// stores it on the appointment and sends it up.
        /// </summary>
        [Fact]
        public async Task TheNextStatusIsStoredAndSentUp()
        {
            var phone = OpenAppointment();
            Assert.Contains("Arrived", phone.Render());

            DoAndWaitFor(phone, "tap Work started", "Work completed");

            Assert.Equal(5, (await DM.CDB.GetByIdAsync<Models.Appointment>(1)).AppointmentStatusId);
            Assert.True(await ServerHasStatus(5));
        }

        /// <summary>The Notes tab adds a text note to the order, listed with its type.</summary>
        [Fact]
        public async Task AnOrderNoteIsAddedAndListed()
        {
            var phone = OpenAppointment();
            DoAndWaitFor(phone, "tap Notes", "Customer reports warm air");
            DoAndWaitFor(phone, "tap " + FontIconHelper.Instance.Add, "Add Note");
            DoAndWaitFor(phone, "tap Text", "Contents");
            phone.Do("type Note  Type General");
            phone.Do("type Contents Replaced the capacitor");
            Assert.True(await NoteSaved("Replaced the capacitor"), phone.Render());
            DoAndWaitFor(phone, "back", "General - Replaced the capacitor");

            var note = await DM.CDB.Table<Models.OrderNote>().Where(n => n.Contents == "Replaced the capacitor").FirstAsync();
            Assert.Equal((1, 1), (note.OrderId, note.NoteTypeId));
        }

        /// <summary>
        /// Completing the work opens the wrap-up, which asks for the order's required customer
        /// signature; the signature drawn on the canvas is saved as an attachment, and confirming
        /// closes the appointment and sends the status up.
        /// </summary>
        [Fact]
        public async Task TheWrapUpTakesTheSignatureAndCompletesTheAppointment()
        {
            var phone = OpenAppointment();
            DoAndWaitFor(phone, "tap Work started", "Work completed");
            DoAndWaitFor(phone, "tap Work completed", "Customer signature");
            phone.Do("type Full Name Ann Baker");
            DoAndWaitFor(phone, "tap " + FontIconHelper.Instance.Signature, "signature canvas");
            phone.Do("draw 10,10 50,40 90,10");
            DoAndWaitFor(phone, "tap Save", "Change Status");

            var signature = (await DM.CDB.Table<Models.Signature>().ToListAsync()).Single();
            Assert.Equal(("Ann Baker", 1), (signature.FullName, signature.RecordId));
            var drawing = await DM.CDB.GetByIdAsync<Models.Attachment>(signature.AttachmentId);
            Assert.True(CrossFileStorage.Current.AttachmentExists(drawing.FileName), drawing.FileName);

            DoAndWaitFor(phone, "tap Change Status", "follow up");
            DoAndWaitFor(phone, "tap No", "My Appointments");
            Assert.True(await ServerHasStatus(6));
        }

        /// <summary>Of two required order signatures, one taken, completing the work opens the wrap-up for the other.</summary>
        [Fact]
        public async Task TheWrapUpAsksForARequiredSignatureStillMissing()
        {
            var phone = SignIn();
            await DM.CDB.InsertAsync(new Models.UserDefinedField { Id = 4, TableName = "Order", BindName = "UDF_TechSignature", FieldName = "Tech signature", DisplayValue = "Tech signature",
                Type = "SIGNATURE", UserDefinedTypeId = 2, ShowOnMobile = true, SendToMobile = true, ReadOnly = false, Required = true });
            await DM.CDB.InsertAsync(new Models.Signature { Id = 9, RecordId = 1, AttachmentId = 9 });
            await DM.CDB.ExecuteAsync("UPDATE \"Order\" SET SerializedUserDefinedValues = '{\"UDF_GateCode\": \"4321\", \"UDF_CustomerSignature\": 9}' WHERE Id = 1");
            await DM.CDB.ExecuteAsync("UPDATE OrderLine SET IsDeleted = 1 WHERE InspectionId IS NOT NULL");
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Gate code");
            DoAndWaitFor(phone, "tap Work started", "Work completed");
            DoAndWaitFor(phone, "tap Work completed", "Tech signature");
        }

        /// <summary>
        /// A photo note takes the camera's picture, stores it as an attachment of the note and lists
        /// the note; a line drawn over the photo (annotate) stays in the stored picture.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task APhotoIsTakenAndListed(bool annotated)
        {
            var camera = PictureFileMedia.PictureFile;
            try
            {
                PictureFileMedia.PictureFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
                File.WriteAllBytes(PictureFileMedia.PictureFile, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAEElEQVR4nGP4z8AARwzEcQCukw/x0F8jngAAAABJRU5ErkJggg=="));
                var phone = OpenAppointment();
                DoAndWaitFor(phone, "tap Notes", "Customer reports warm air");
                DoAndWaitFor(phone, "tap " + FontIconHelper.Instance.Add, "Add Note");
                DoAndWaitFor(phone, "tap Photo", "Camera");
                DoAndWaitFor(phone, "tap Camera", "Attachment:");
                if (annotated)
                {
                    DoAndWaitFor(phone, "tap Pencil icon", "signature canvas");
                    phone.Do("draw 0,2 3,2");
                    DoAndWaitFor(phone, "tap Save", "Undo icon");
                }
                phone.Do("type Contents Burnt capacitor");
                Assert.True(await NoteSaved("Burnt capacitor"), phone.Render());
                DoAndWaitFor(phone, "back", "Burnt capacitor");

                var note = await DM.CDB.Table<Models.OrderNote>().Where(n => n.Contents == "Burnt capacitor").FirstAsync();
                var attachment = await DM.CDB.GetByIdAsync<Models.Attachment>(note.AttachmentId);
                Assert.True(CrossFileStorage.Current.AttachmentExists(attachment.FileName), attachment.FileName);
                using (var picture = SkiaSharp.SKBitmap.Decode(CrossFileStorage.Current.GetAttachmentFilePath(attachment.FileName)))
                    Assert.Equal(annotated, picture.GetPixel(1, 2).Red < 128);
            }
            finally
            {
                PictureFileMedia.PictureFile = camera;
            }
        }

        /// <summary>
        /// Deleting a note ends only once the work it passes on has (a photo note's photo is deleted
        /// so): the notes list reloaded after the deletion finds that work done.
        /// </summary>
        [Fact]
        public async Task ANotesDeletionEndsAfterTheWorkItPassesOn()
        {
            OpenAppointment();
            var started = new TaskCompletionSource<bool>();
            var passedOn = new TaskCompletionSource<bool>();
            var cell = global::Forms.Providers.CellProvider.Instance.GetEntityCellViewModel(1, "note", null, null);
            var deleting = ItemDeletionHelper.Instance.Delete<Models.OrderNote, global::ViewModels.ICellViewModel>(cell, async note => { started.SetResult(true); await passedOn.Task; });

            await started.Task.WaitAsync(TimeSpan.FromSeconds(30));
            Assert.NotSame(deleting, await Task.WhenAny(deleting, Task.Delay(3000)));
            Assert.Null(await DM.CDB.GetByIdAsync<Models.OrderNote>(1));
            passedOn.SetResult(true);
            await deleting;
        }
    }
}
