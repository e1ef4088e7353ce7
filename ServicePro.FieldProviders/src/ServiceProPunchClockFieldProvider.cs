/*
 * Punch-clock field provider for this app. The constructor does nothing beyond calling the base,
 * leaving BasePunchClockFieldProvider behaviour untouched.
 */
using System.Linq.Expressions;
using Telerik.XamarinForms.DataControls.ListView;
using Forms.ViewModels;
using Forms.FieldProviders;
using Forms;
using Forms.Providers;

namespace ServicePro.FieldProviders
{
    public class ServiceProPunchClockFieldProvider : BasePunchClockFieldProvider
    {
        public ServiceProPunchClockFieldProvider()
            : base()
        {
        }
    }
}
