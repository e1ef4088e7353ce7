/*
 * Field provider for location-based meter readings in this app. The constructor only calls
 * BaseEquipmentMeterLocationReadingFieldProvider, so no field differs from the base.
 */
using Forms.FieldProviders;
using Forms.Providers;
using Forms.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;

namespace ServicePro.FieldProviders
{
    public class ServiceProEquipmentMeterLocationReadingFieldProvider : BaseEquipmentMeterLocationReadingFieldProvider
    {
        public ServiceProEquipmentMeterLocationReadingFieldProvider()
          : base()
        {
        }
    }
}
