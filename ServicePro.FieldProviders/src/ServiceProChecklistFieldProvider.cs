/*
 * Checklist field provider for this app. The constructor body is empty, so all field handling
 * stays exactly as BaseChecklistFieldProvider defines it.
 */
using System.Linq.Expressions;
using Telerik.XamarinForms.DataControls.ListView;
using Forms.ViewModels;
using Forms.FieldProviders;
using Forms;
using Forms.Providers;

namespace ServicePro.FieldProviders
{
    public class ServiceProChecklistFieldProvider : BaseChecklistFieldProvider
    {
        public ServiceProChecklistFieldProvider()
            : base()
        {
            
        }
    }
}
