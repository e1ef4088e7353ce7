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
    /// Time entry fields and their validation are inherited unchanged from
    /// BaseActualTimeFieldProvider; override here to customise.
    /// </summary>
    public class ServiceProActualTimeFieldProvider : BaseActualTimeFieldProvider
    {
        public ServiceProActualTimeFieldProvider()
            : base()
        {

        }
    }

}
