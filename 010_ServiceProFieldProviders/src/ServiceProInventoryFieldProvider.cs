using System.Linq.Expressions;
using Common.Validation;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.DataControls.ListView.Commands;
using Forms.ViewModels;
using Services.Services;
using Forms.FieldProviders;
using Forms;
using Services.Resources;
using Forms.Providers;

namespace ServicePro.FieldProviders
{
    /// <summary>
    /// Inventory fields and any validation are inherited unchanged from BaseInventoryFieldProvider;
    /// override its members here to customise.
    /// </summary>
    public class ServiceProInventoryFieldProvider : BaseInventoryFieldProvider
    {
        public ServiceProInventoryFieldProvider()
            : base()
        {

        }
    }
}
