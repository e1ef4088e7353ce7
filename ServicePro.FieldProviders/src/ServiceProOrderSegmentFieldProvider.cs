/*
 * Order-segment field provider for this app. The constructor just calls
 * BaseOrderSegmentFieldProvider, so all its fields are inherited.
 */
using Forms.FieldProviders;
using Forms.Providers;
using Forms.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;

namespace ServicePro.FieldProviders
{
    public class ServiceProOrderSegmentFieldProvider : BaseOrderSegmentFieldProvider
    {
        public ServiceProOrderSegmentFieldProvider()
          : base()
        {
        }
    }
}
