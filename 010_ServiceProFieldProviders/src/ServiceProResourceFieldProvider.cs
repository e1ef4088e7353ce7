using System.Linq.Expressions;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.DataControls.ListView.Commands;
using Forms.ViewModels;
using Services.Services;
using Forms.FieldProviders;
using Forms;
using Services.Resources;

namespace ServicePro.FieldProviders
{
    /// <summary>
    /// Resource layout comes wholly from BaseResourceFieldProvider; override its members here to
    /// change fields.
    /// </summary>
    public class ServiceProResourceFieldProvider : BaseResourceFieldProvider
    {
        public ServiceProResourceFieldProvider()
            : base()
        {
        }
    }
}
