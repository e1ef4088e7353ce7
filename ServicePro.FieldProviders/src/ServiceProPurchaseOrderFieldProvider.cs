/*
 * Purchase-order field provider, registered with the Xamarin.Forms DependencyService through an
 * assembly attribute so it can be resolved at runtime.
 */
using Forms.FieldProviders;
using Forms.Providers;
using Forms.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;

[assembly: Xamarin.Forms.Dependency(typeof(ServicePro.FieldProviders.ServiceProPurchaseOrderFieldProvider))]

namespace ServicePro.FieldProviders
{
    /// <summary>
    /// With no access modifier this class is internal, so other assemblies reach it only through
    /// the dependency registration.
    /// </summary>
    class ServiceProPurchaseOrderFieldProvider : BasePurchaseOrderFieldProvider
    {
        public ServiceProPurchaseOrderFieldProvider()
          : base()
        {
        }
    }
}
