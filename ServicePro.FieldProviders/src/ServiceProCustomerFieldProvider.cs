/*
 * Customer field provider for this app. The constructor only chains to BaseCustomerFieldProvider,
 * so its behaviour is inherited unchanged.
 */
using Forms.FieldProviders;
using Forms.Providers;
using Forms.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;

namespace ServicePro.FieldProviders
{
    public class ServiceProCustomerFieldProvider : BaseCustomerFieldProvider
    {
        public ServiceProCustomerFieldProvider()
          : base()
        {
        }
    }
}
