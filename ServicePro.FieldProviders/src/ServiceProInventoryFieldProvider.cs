/*
 * Inventory field provider for this app. The constructor body is empty, so field definitions and
 * behaviour are exactly those of BaseInventoryFieldProvider.
 */
using System.Linq.Expressions;
using Telerik.XamarinForms.DataControls.ListView;
using Forms.ViewModels;
using Forms.FieldProviders;
using Forms;
using Forms.Providers;

namespace ServicePro.FieldProviders
{
    public class ServiceProInventoryFieldProvider : BaseInventoryFieldProvider
    {
        public ServiceProInventoryFieldProvider()
            : base()
        {

        }
    }
}
