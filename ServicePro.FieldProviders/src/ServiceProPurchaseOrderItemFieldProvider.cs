/*
 * Purchase-order-item field provider, registered with the Xamarin.Forms DependencyService by an
 * assembly attribute so it can be resolved at runtime.
 */
using Forms.FieldProviders;
using Forms.Providers;
using Forms.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;

[assembly: Xamarin.Forms.Dependency(typeof(ServicePro.FieldProviders.ServiceProPurchaseOrderItemFieldProvider))]

namespace ServicePro.FieldProviders
{
    /// <summary>
    /// With no access modifier this class is internal. DependencyService builds it through this
    /// public parameterless constructor, which only calls the base.
    /// </summary>
    class ServiceProPurchaseOrderItemFieldProvider : BasePurchaseOrderItemFieldProvider
    {
        public ServiceProPurchaseOrderItemFieldProvider()
          : base()
        {
        }
    }
}
