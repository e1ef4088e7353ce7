/*
 * Customer-contact field provider for this app. It adds no members and defers entirely to the
 * BaseCustomerContactFieldProvider constructor.
 */
using Forms.FieldProviders;
using Forms.Providers;
using Forms.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;

namespace ServicePro.FieldProviders
{
  public  class ServiceProCustomerContactFieldProvider : BaseCustomerContactFieldProvider
    {
        public ServiceProCustomerContactFieldProvider()
          : base()
        {
        }
    }
}
