/*
 * Repair-item field provider for this app. The constructor only chains to
 * BaseRepairItemFieldProvider, so nothing is customised.
 */
using Forms.FieldProviders;
using Forms.Providers;
using Forms.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;

namespace ServicePro.FieldProviders
{
    public class ServiceProRepairItemFieldProvider : BaseRepairItemFieldProvider
    {
        public ServiceProRepairItemFieldProvider()
          : base()
        {
        }
    }
}
