/*
 * Task field provider for this app. The constructor body is empty, so every field rule is the one
 * defined in BaseTaskFieldProvider.
 */
using System.Linq.Expressions;
using Telerik.XamarinForms.DataControls.ListView;
using Forms.ViewModels;
using Forms.FieldProviders;
using Forms;
using Forms.Providers;

namespace ServicePro.FieldProviders
{
    public class ServiceProTaskFieldProvider : BaseTaskFieldProvider
    {
        public ServiceProTaskFieldProvider()
            : base()
        {
        }
    }
}
