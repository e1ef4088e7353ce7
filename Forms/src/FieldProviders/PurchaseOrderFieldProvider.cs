/*
 * Builds the property cell view models for a purchase order in order- and segment-level forms. The
 * static extension forwards to a provider resolved from DependencyService, and the base provider
 * opens a property session on the order's id, adds fixed-order string, date and pay-terms cells,
 * and resets the session. Each field's visibility setting comes from GetPOFVS, and a single edit
 * flag, worked out from completion state and rights, governs every editable cell.
 */
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Services;
using Forms.Providers;
using Forms.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ViewModels;
using Common.Database;
using Common.Extensions;
using System;

namespace Forms.FieldProviders
{
  public static class PurchaseOrderCellViewModels
  {
    /// <summary>
    /// Resolved once, when the type is first used, and shared by every call.
    /// </summary>
    private static readonly IPurchaseOrderFieldProvider Provider = DependencyService.Get<IPurchaseOrderFieldProvider>();

    /// <summary>
    /// Use this to get viewmodels for property cells for a purchase order in order and segment level forms.
    /// IMPORTANT: You will have problems if you load multiple pages with property cells; 
    /// you must call CellProvider.Instance.ResetPropertySession() in the Dispose method of each
    /// ViewModel that is calling this.  If you don't, the source ids of yor picker cells may conflict,
    /// causing your database refreshes not to work when you change the value on a picker
    /// </summary>
    public static Task<IEnumerable<IPropertyCellViewModel>> GetPurchaseOrderCellViewModels(this PurchaseOrder obj, int orderid, List<FieldVisibilitySettings> fieldVisibilitySettings, bool allowEditWithRights)
    {
      return Provider.GetCellViewModels(obj, orderid, fieldVisibilitySettings, allowEditWithRights);
    }
  }

  /// <summary>
  /// Default purchase order provider; it uses the base entity helpers for string and date cells and
  /// adds its own pay-terms picker.
  /// </summary>
  public class BasePurchaseOrderFieldProvider : BaseEntityFieldProvider, IPurchaseOrderFieldProvider
  {
    public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(PurchaseOrder obj, int orderid, List<FieldVisibilitySettings> fieldVisibilitySettings, bool allowEditWithRights)
    {
      var retval = new List<IPropertyCellViewModel>();

      CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(PurchaseOrder));

      // A Completed value of null counts as not completed, since null == true is false. New-state
      // rights apply only when the Id is below zero.
      var hasRightToEditPurchaseOrder = !(obj.Completed == true)
                                        && (PermissionManager.Instance.HasRight<PurchaseOrder>(RightAction.Edit)
                                            || (PermissionManager.Instance.HasRight<PurchaseOrder>(RightAction.Edit, RightState.New) && obj.Id < 0));

      // Purchase order number and vendor are passed false for editing, so they are always
      // read-only.
      retval.Add(await CreateStringField<PurchaseOrder>(
                   GetPOFVS(fieldVisibilitySettings, nameof(PurchaseOrder.PurchaseOrderNumber)),
                   10,
                   false,
                   nameof(PurchaseOrder.PurchaseOrderNumber),
                   obj.PurchaseOrderNumber,
                   maxLength: 50));

      // The field name is the Vendor type's name rather than a property, and the value is null
      // when no Vendor is attached.
      retval.Add(await CreateStringField<PurchaseOrder>(
                   GetPOFVS(fieldVisibilitySettings, nameof(PurchaseOrder.Vendor)),
                   20,
                   false,
                   nameof(Vendor),
                   obj.Vendor?.VendorName));

      // Description length is capped at 60 characters on the ERP variant and at 1000 otherwise.
      retval.Add(await CreateStringField<PurchaseOrder>(
                   GetPOFVS(fieldVisibilitySettings, nameof(PurchaseOrder.Description)),
                   30,
                   hasRightToEditPurchaseOrder,
                   nameof(PurchaseOrder.Description),
                   obj.Description,
                   maxLength: SettingsAbstraction.Instance.IsVista ? 60 : 1000));

      retval.Add(await CreateDateField<PurchaseOrder>(
                   GetPOFVS(fieldVisibilitySettings, nameof(PurchaseOrder.PurchaseOrderDate)),
                   40,
                   hasRightToEditPurchaseOrder,
                   nameof(PurchaseOrder.PurchaseOrderDate),
                   obj.PurchaseOrderDate));

      retval.Add(await CreateDateField<PurchaseOrder>(
                   GetPOFVS(fieldVisibilitySettings, nameof(PurchaseOrder.ExpectedDate)),
                   50,
                   hasRightToEditPurchaseOrder,
                   nameof(PurchaseOrder.ExpectedDate),
                   obj.ExpectedDate));

      // Only non-deleted pay terms are loaded from the local database and offered in the picker.
      var poPayTerms = await DM.CDB.GetAllWhereAsync<PurchaseOrderPayTerms>(x => !x.IsDeleted);
      retval.Add(CreatePayTermsField(
                   GetPOFVS(fieldVisibilitySettings, nameof(PurchaseOrder.PurchaseOrderPayTermsId)),
                   60,
                   hasRightToEditPurchaseOrder,
                   obj.PurchaseOrderPayTermsId,
                   poPayTerms));

      retval.Add(await CreateStringField<PurchaseOrder>(
                   GetPOFVS(fieldVisibilitySettings, nameof(PurchaseOrder.Notes)),
                   70,
                   hasRightToEditPurchaseOrder,
                   nameof(PurchaseOrder.Notes),
                   obj.Notes,
                   maxLength: -1));

      // Closes the session opened above; callers must still reset it in Dispose, as the doc
      // comment above describes.
      CellProvider.Instance.ResetPropertySession();

      return retval.Where(x => x != null);
    }

    /// <summary>
    /// Returns the first non-deleted PurchaseOrder setting for the field, or null when none
    /// matches.
    /// </summary>
    protected FieldVisibilitySettings GetPOFVS(IEnumerable<FieldVisibilitySettings> visibilitySettings, string fieldName)
    {
      return visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(PurchaseOrder) && x.FieldName == fieldName && x.IsDeleted == false);
    }

    protected IPropertyCellViewModel CreatePayTermsField(FieldVisibilitySettings fvs, int sortOrder, bool hasEditRights, int? selectedId, IEnumerable<PurchaseOrderPayTerms> poPayTerms)
    {
      // A hidden field yields null, which GetCellViewModels filters out before returning.
      if (fvs.GetShowOnMobile() != true) return null;

      // The last picker argument is true when a saved pay-terms id is missing from the loaded
      // list.
      return CellBuilder.Build(
               fvs, () => CellProvider.Instance.GetPicker(
                 nameof(PurchaseOrder.PurchaseOrderPayTermsId), selectedId, poPayTerms, true, false, false, LLR.Instance.PayTerms, null,
                 () => selectedId.HasValue && !poPayTerms.Any(popt => popt.Id == selectedId)),
               sortOrder,
               null,
               true,
               false,
               50,
               true,
               hasEditRights);
    }
  }
}
