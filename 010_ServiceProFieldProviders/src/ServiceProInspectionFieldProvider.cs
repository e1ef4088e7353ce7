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
    /// Inspection fields come unchanged from BaseInspectionFieldProvider; override its members here
    /// to change layout.
    /// </summary>
    public class ServiceProInspectionFieldProvider : BaseInspectionFieldProvider
    {
        public ServiceProInspectionFieldProvider() : base()
        {
        }
    }
}
