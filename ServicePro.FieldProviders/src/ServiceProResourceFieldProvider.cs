/*
 * Resource field provider for this app. The constructor calls the base and does nothing else, so
 * all behaviour comes from BaseResourceFieldProvider.
 */
using System.Linq.Expressions;
using Telerik.XamarinForms.DataControls.ListView;
using Forms.ViewModels;
using Forms.FieldProviders;
using Forms;

namespace ServicePro.FieldProviders
{
    public class ServiceProResourceFieldProvider : BaseResourceFieldProvider
    {
        public ServiceProResourceFieldProvider()
            : base()
        {
        }
    }
}
