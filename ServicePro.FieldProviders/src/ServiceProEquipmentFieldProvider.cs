/*
 * Equipment field provider for this app. The constructor does nothing beyond calling the base, so
 * every field rule comes from BaseEquipmentFieldProvider.
 */
using Forms.FieldProviders;
using Forms.Providers;
using Forms.ViewModels;
using System.Linq.Expressions;
using Telerik.XamarinForms.DataControls.ListView;

namespace ServicePro.FieldProviders
{
    public class ServiceProEquipmentFieldProvider : BaseEquipmentFieldProvider
    {
        public ServiceProEquipmentFieldProvider()
            : base()
        {

        }
    }
}
