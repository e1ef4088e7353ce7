/*
 * Gives the app its order-segment-task field provider. The constructor only chains to
 * BaseOrderSegmentTaskFieldProvider, so every behaviour is inherited.
 */
using Forms.FieldProviders;
using Forms.Providers;
using Forms.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;

namespace ServicePro.Shared.FieldProviders
{
    public class ServiceProOrderSegmentTaskFieldProvider : BaseOrderSegmentTaskFieldProvider
    {
        public ServiceProOrderSegmentTaskFieldProvider()
          : base()
        {
        }
    }
}
