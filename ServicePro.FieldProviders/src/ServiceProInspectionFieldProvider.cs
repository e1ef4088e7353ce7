/*
 * Inspection field provider for this app. Its constructor only calls the base, so all behaviour
 * comes from BaseInspectionFieldProvider.
 */
using System.Linq.Expressions;
using Telerik.XamarinForms.DataControls.ListView;
using Forms.ViewModels;
using Forms.FieldProviders;
using Forms;

namespace ServicePro.FieldProviders
{
    public class ServiceProInspectionFieldProvider : BaseInspectionFieldProvider
    {
        public ServiceProInspectionFieldProvider() : base()
        {
        }
    }
}
