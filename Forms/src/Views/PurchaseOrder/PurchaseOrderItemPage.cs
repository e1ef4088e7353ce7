/*
 * Page for purchase order items. Its constructor only passes the list caching strategy to
 * EntityListPage, and it adds no behaviour of its own.
 */
using System.Diagnostics.CodeAnalysis;
using Forms.Helpers;
using Forms.ViewModels;
using Microsoft.AppCenter.Crashes;
using Pelravel.MobileServices.Abstractions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;
using AppointmentCellViewModel = Forms.ViewModels.AppointmentCellViewModel;


namespace Forms.Views.PurchaseOrder
{
    internal class PurchaseOrderItemPage : EntityListPage
    {
        public PurchaseOrderItemPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            
        }
        
    }
}
