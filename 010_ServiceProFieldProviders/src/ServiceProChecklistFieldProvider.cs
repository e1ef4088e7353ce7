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
    /// Checklist fields and any validation are inherited unchanged from BaseChecklistFieldProvider;
    /// override its members here to customise.
    /// </summary>
    public class ServiceProChecklistFieldProvider : BaseChecklistFieldProvider
    {
        public ServiceProChecklistFieldProvider()
            : base()
        {
            
        }
    }
}
