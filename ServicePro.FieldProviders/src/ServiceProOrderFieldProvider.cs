/*
 * Order field provider for this app. The constructor only chains to BaseOrderFieldProvider and
 * adds nothing of its own.
 */
using Forms.FieldProviders;
using Forms.Providers;
using Forms.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;

namespace ServicePro.FieldProviders
{
    public class ServiceProOrderFieldProvider : BaseOrderFieldProvider
    {
        public ServiceProOrderFieldProvider()
          : base()
        {
        }
    }
}
