/*
 * Order-note field provider for this app. It defers construction to BaseOrderNoteFieldProvider and
 * overrides no members.
 */
using Forms.FieldProviders;
using Forms.Providers;
using Forms.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;

namespace ServicePro.FieldProviders
{
    public class ServiceProOrderNoteFieldProvider : BaseOrderNoteFieldProvider
    {
        public ServiceProOrderNoteFieldProvider()
          : base()
        {
        }
    }
}
