/*
 * Binds actual-time fields for this app. The constructor body is empty, so all field definitions
 * come from BaseActualTimeFieldProvider unchanged.
 */
using System.Linq.Expressions;
using Telerik.XamarinForms.DataControls.ListView;
using Forms.ViewModels;
using Forms.FieldProviders;
using Forms;
using Forms.Providers;

namespace ServicePro.FieldProviders
{
    public class ServiceProActualTimeFieldProvider : BaseActualTimeFieldProvider
    {
        public ServiceProActualTimeFieldProvider()
            : base()
        {

        }
    }

}
