/*
 * Handles a picker whose value is an identifiable entity. It records the picked entity's id as a
 * local change and uploads the change through one of two sync paths chosen by app settings. For
 * appointment status changes, it decides whether the change must wait for a sync.
 */
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Forms.Helpers;
using Pelravel.Common.Models;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms
{
    public class EntityPickerValueHandler<T> : PickerValueHandler<T> where T : class, IIdentifiableObject
    {
        /// <summary>
        /// An entity type equal to this marker is never saved to the database.
        /// </summary>
        const string _noupdatetext = "NOUPDATE";

        public EntityPickerValueHandler() : base(DatabaseHelper.Instance, DisplayStringHelper.Instance, ImagesHelper.Instance)
        {
        }

        public override T Convert(object obj) => (T)System.Convert.ChangeType(obj, typeof(T));

        public override bool ItemEquals(object obj1, object obj2) => obj1.Equals(obj2);

		public async override Task<bool> IsPerformingSync<TInfo>(ILocalChange change, TInfo propertyInfo, object value)
		{
			bool flag = false;
			// Only the appointment status property is checked; the option holds status ids or code
			// numbers separated by '|', ';' or ','.
			if (propertyInfo.EntityType == "Appointment" && propertyInfo.PropertyName == "AppointmentStatusId")
			{
				var entity = await DatabaseHelper.Instance.FindWithQueryAsync<Options>("SELECT Value FROM 'Options' WHERE OptionNumber = 'MobileStatusesTriggeringSync'");
				string statusIdString = entity?.Value;

				var valueAppointment = value as AppointmentStatus;
				var valueIdString = valueAppointment.Id.ToString();
				var valueNumberString = valueAppointment.CodeNumber;

				// Both the id and the code number are tested as whole entries of the option
				// text.
				if (valueAppointment.WorkCompleted == true || !string.IsNullOrEmpty(statusIdString) && (ContainsEntry(statusIdString, valueIdString) || ContainsEntry(statusIdString, valueNumberString)))
				{
					// Because && binds tighter than ||, a work-completed status holds the change
					// back even when the option is empty; a held change has IsReadyToSend cleared
					// and returns true.
					flag = true;
					change.IsReadyToSend = false;
				}
			}
			return flag;
		}

		private static bool ContainsEntry(string list, string entry)
		{
			// Example: "2|OPEN;7" splits into "2", "OPEN" and "7", so id 7 or code OPEN match, but
			// id 12 does not match "2".
			return list.Split('|', ';', ',').Contains(entry);
		}

		/// <summary>
		/// The change records the picked entities' ids, as the property stores them.
		/// </summary>
		public override ILocalChange GenerateLocalChange<TInfo>(TInfo propertyInfo, object oldValue, object newValue)
		{
			// A null old or new value gives a null id string.
			return new LocalChange(propertyInfo.EntityId, propertyInfo.EntityType, propertyInfo.PropertyName, (oldValue as IIdentifiableObject)?.Id.ToString(), (newValue as IIdentifiableObject)?.Id.ToString());
		}

		public async override Task UploadChange(ILocalChange change)
        {
            var appSettings = DependencyManager.GetService<IAppSettings>();
            if (appSettings.UseNewSync)
            {
               // Either path receives the change as a one-element batch.
               await SyncDataController.Instance.UploadChange(new ILocalChange[] { change });
            }
            else
            {
                await MainSync.Instance.UploadChange(new ILocalChange[] { change });
            }
        }

		public override bool ShouldSaveToDatabase<TInfo>(TInfo propertyInfo)
		{
            // A null entity type makes this false, just as the marker does, so such a property is
            // not saved.
            return propertyInfo.EntityType?.Equals(_noupdatetext) == false;
        }

        public override async Task HandleChange<TInfo>(TInfo propertyInfo, T oldValue, T newValue, bool IsRequired)
        {
            await base.HandleChange(propertyInfo, oldValue, newValue, IsRequired);
        }
    }
}
