/*
 * Exposes punch clock cell creation as an extension method. It forwards to the
 * IPunchClockFieldProvider implementation that DependencyService resolves.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Enums;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Providers;
using Forms.ViewModels;
using ViewModels;
using Xamarin.Forms;

namespace Forms.FieldProviders
{
   public static class PunchClockCellViewModels
   {
      /// <summary>
      /// Resolved once, when the class is first used, and shared by every call.
      /// </summary>
      private static readonly IPunchClockFieldProvider Provider = DependencyService.Get<IPunchClockFieldProvider>();

      /// <summary>
      /// Passes the punch clock, its order, the visibility settings and the edit flag unchanged to
      /// the provider.
      /// </summary>
      public static Task<IEnumerable<IPropertyCellViewModel>> CellViewModels(this PunchClock obj, Order order, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights)
      {
         return Provider.GetCellViewModels(obj, order, visibilitySettings, allowEditWithRights);
      }
   }
}
