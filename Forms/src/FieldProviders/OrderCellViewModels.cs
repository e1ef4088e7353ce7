/*
 * Adds an Order extension that passes the call to the IOrderFieldProvider the platform registered.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ViewModels;
using Common.Models;
using Common.Helpers;
using Common.Models.Generated;
using Xamarin.Forms;

namespace Forms.FieldProviders
{
  public static class OrderCellViewModels
  {
    /// <summary>
    /// Looked up once, when the class is first used, and shared by every call after that.
    /// </summary>
    private static readonly IOrderFieldProvider Provider = DependencyService.Get<IOrderFieldProvider>();

    public static Task<IEnumerable<IPropertyCellViewModel>> CellViewModels(this Order obj, List<FieldVisibilitySettings> visibilitySettings)
    {
      return Provider.GetCellViewModels(obj, visibilitySettings);
    }
  }
}
