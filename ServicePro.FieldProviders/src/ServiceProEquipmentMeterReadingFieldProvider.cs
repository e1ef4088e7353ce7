/*
 * Meter-reading field provider for this app. Construction is delegated wholly to
 * BaseEquipmentMeterReadingFieldProvider, and no members are added or overridden.
 */
using Forms.FieldProviders;
using Forms.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;
using Forms.Providers;

namespace ServicePro.FieldProviders
{
    public class ServiceProEquipmentMeterReadingFieldProvider : BaseEquipmentMeterReadingFieldProvider
    {
        public ServiceProEquipmentMeterReadingFieldProvider()
          : base()
        {
        }
    }
}
