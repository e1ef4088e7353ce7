/*
 * Handles a plain form value rather than an entity. It validates nullable dates and records the
 * value's text as a local change, then uploads the change through the sync path chosen by app
 * settings. For appointment status ids, it loads the status to decide whether the change waits for
 * a sync.
 */
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Forms.Helpers;
using System;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms
{
	public class EntityValueHandler<T> : ValueHandler<T>
	{
		const string _noupdatetext = "NOUPDATE";

		public EntityValueHandler() : base(DatabaseHelper.Instance)
        {
        }

        public override bool IsValid(T oldValue, T newValue)
        {
            // For DateTime? only, null and both ends of the DateTime range are rejected, since the
            // check is strict; other types use the base check.
            if (typeof(T) == typeof(DateTime?))
            {
                var newVal = newValue as DateTime?;

                return newVal != null && newVal.Value < DateTime.MaxValue && newVal.Value > DateTime.MinValue;
            }

            return base.IsValid(oldValue, newValue);
        }

		public async override Task<bool> IsPerformingSync<TInfo>(ILocalChange change, TInfo propertyInfo, object value)
		{
            bool flag = false;
            if (propertyInfo.EntityType == "Appointment" && propertyInfo.PropertyName == "AppointmentStatusId")
            {
                var entity = await DatabaseHelper.Instance.FindWithQueryAsync<Options>("SELECT Value FROM 'Options' WHERE OptionNumber = 'MobileStatusesTriggeringSync'");
                string statusIdString = entity?.Value;

                // Here the value is a raw status id, so the status is loaded by id, whereas the
                // picker handler receives the entity itself.
                var integerValue = ((int?)value);

                var valueAppointment = await DatabaseHelper.Instance.GetByIdAsync<AppointmentStatus>(integerValue);
                var valueIdString = valueAppointment.Id.ToString();
                var valueNumberString = valueAppointment.CodeNumber;

                // Because && binds tighter than ||, work completed alone holds the change;
                // otherwise the id or code number must be a whole entry of the option.
                if (valueAppointment.WorkCompleted == true || !string.IsNullOrEmpty(statusIdString) && (statusIdString.Split('|', ';', ',').Contains(valueIdString) || statusIdString.Split('|', ';', ',').Contains(valueNumberString)))
                {
                    flag = true;
                    change.IsReadyToSend = false;
                }
			}

			return flag;
		}

		public override ILocalChange GenerateLocalChange<TInfo>(TInfo propertyInfo, object oldValue, object newValue)
		{
			// Values are stored as their ToString text; a null value stays null.
			return new LocalChange(propertyInfo.EntityId, propertyInfo.EntityType, propertyInfo.PropertyName, oldValue?.ToString(), newValue?.ToString());
		}

		public async override Task UploadChange(ILocalChange change)
        {
            var appSettings = DependencyManager.GetService<IAppSettings>();
            if (appSettings.UseNewSync)
            {
                await SyncDataController.Instance.UploadChange(new ILocalChange[] { change });
            }
            else
            {
                await MainSync.Instance.UploadChange(new ILocalChange[] { change });
            }
        }

        public override bool ShouldSaveToDatabase<TInfo>(TInfo propertyInfo)
        {
            // A null entity type yields false, as does the marker, so neither is saved.
            return propertyInfo.EntityType?.Equals(_noupdatetext) == false;
        }

        public async override Task HandleChange<TInfo>(TInfo propertyInfo, T oldValue, T newValue, bool IsRequired)
        {
            await base.HandleChange(propertyInfo, oldValue, newValue, IsRequired);
        }
    }
}
