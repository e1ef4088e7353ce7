/*
 * Provider for serviceable-item requirement fields, registered with the Xamarin.Forms
 * DependencyService by an assembly attribute so it can be resolved at runtime.
 */
using Forms.FieldProviders;
using Forms.Providers;
using Forms.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;

[assembly: Xamarin.Forms.Dependency(typeof(ServicePro.FieldProviders.ServiceProServiceableItemRequirementsFieldProvider))]

namespace ServicePro.FieldProviders
{
    /// <summary>
    /// With no access modifier this class is internal. It adds nothing to
    /// BaseServiceableItemRequirementsFieldProvider beyond being the registered concrete type.
    /// </summary>
    class ServiceProServiceableItemRequirementsFieldProvider : BaseServiceableItemRequirementsFieldProvider
    {
        public ServiceProServiceableItemRequirementsFieldProvider()
          : base()
        {
        }
    }
}
