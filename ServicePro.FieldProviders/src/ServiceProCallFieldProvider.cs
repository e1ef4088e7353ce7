/*
 * Call field provider for this app. All behaviour is inherited, since the constructor just chains
 * to BaseCallFieldProvider.
 */
using Forms.FieldProviders;
using Forms.Providers;
using Forms.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;

namespace ServicePro.FieldProviders
{
    public class ServiceProCallFieldProvider : BaseCallFieldProvider
    {
        public ServiceProCallFieldProvider()
          : base()
        {
        }
    }
}
