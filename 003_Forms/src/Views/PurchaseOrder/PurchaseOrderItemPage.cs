using System.Diagnostics.CodeAnalysis;
using CustomForms.Models;
using Forms.Helpers;
using Forms.Renderers;
using Forms.RepeatableStuffFix;
using Forms.Resources;
using Forms.ViewModels;
using Forms.Views.Inventory.Controls;
using Microsoft.AppCenter.Crashes;
using Pelravel.Forms;
using Pelravel.Forms.Controls;
using Pelravel.Forms.Models;
using Pelravel.Forms.ViewModels.PageControlViewModels;
using Pelravel.MobileServices.Abstractions;
using Common.Helpers;
using Common.Library;
using Common.Models;
using Common.Models.Generated;
using ViewModels;
using ViewModels.Attributes;
using ViewModels.Infos;
using Xamarin.Forms;
using AppointmentCellViewModel = Forms.ViewModels.AppointmentCellViewModel;
using DateTimePickerPopup = CustomControls.Controls.DateTimePickerPopup;
using PLocation = Common.Extensions.PLocation;
using TabbedPage = Pelravel.Forms.TabbedPage;


namespace Forms.Views.PurchaseOrder
{
    /// <summary>
    /// List page for purchase order items. All list behaviour comes from EntityListPage; this type
    /// only gives these lists their own page type.
    /// </summary>
    internal class PurchaseOrderItemPage : EntityListPage
    {
        /// <summary>
        /// The caching strategy goes straight to the base list page, which decides how list cells
        /// are reused.
        /// </summary>
        public PurchaseOrderItemPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            
        }
        
    }
}
