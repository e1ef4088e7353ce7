/*
 * Call-note field provider for this app. The constructor only invokes BaseCallNoteFieldProvider,
 * so nothing here alters its fields.
 */
using Forms.FieldProviders;
using Forms.Providers;
using Forms.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;

namespace ServicePro.FieldProviders
{
    public class ServiceProCallNoteFieldProvider : BaseCallNoteFieldProvider
    {
        public ServiceProCallNoteFieldProvider()
          : base()
        {
        }
    }
}
