/*
 * Equipment-meter provider for this app. It adds no members and passes construction straight to
 * BaseEquipmentMeterProvider.
 */
using Forms.FieldProviders;
using Forms.Providers;
using Forms.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;

namespace ServicePro.FieldProviders
{
    public class ServiceProEquipmentMeterFieldProvider : BaseEquipmentMeterProvider
    {
        public ServiceProEquipmentMeterFieldProvider()
          : base()
        {
        }
    }
}
