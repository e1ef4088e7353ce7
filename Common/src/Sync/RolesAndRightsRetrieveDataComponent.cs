/*
 * Refreshes the logged-in user's roles and rights from the server and loads the resulting
 * permissions into PermissionManager. Run does nothing unless the roles-and-rights setting is on.
 * Otherwise it finds the local CompanyUser row for the logged-in user, and GetRolesRights empties
 * the CompanyUserRole, RoleRight and Right tables and refills them from server data filtered by
 * company and user. The rights for that company user are then read back locally and passed to
 * PermissionManager.Instance.Initalize.
 */
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class RolesAndRightsRetrieveDataComponent : BaseSyncComponent
    {
        /// <summary>
        /// Value compared with Right.Integration; rights carrying it are excluded unless the
        /// IsVista setting is on.
        /// </summary>
        public const string Vista = "Vista";

        public RolesAndRightsRetrieveDataComponent()
            : base(false)
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            if (!SettingsAbstraction.Instance.UseRolesAndRightsConfiguration)
                return;

            try
            {
                // Only the Id column is selected, so the other CompanyUser properties keep their
                // defaults.
                var compRecord = $"SELECT {nameof(CompanyUser.Id)} FROM {nameof(CompanyUser)} WHERE {nameof(CompanyUser.UserId)} = {RENTADEXService.Instance.LoggedInUserId}";
                var compUser = await CDB.FindWithQueryAsync<CompanyUser>(compRecord);
                await GetRolesRights(compUser.Id).ConfigureAwait(false);

                // This reads the tables that were just refilled. Because GetRolesRights handles
                // its own exceptions, a failed download still reaches this line and reads whatever
                // the tables hold at that point.
                var permissions = await CDB.GetRightsForUser(compUser.Id, true, nameof(Right.RightName), nameof(Right.Description)).ConfigureAwait(false);

                await PermissionManager.Instance.Initalize(permissions).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        private async Task GetRolesRights(int companyUserId)
        {
            try
            {
                // The three tables are emptied before the download, so rights removed on the
                // server do not remain locally.
                await Task.WhenAll(CDB.DeleteAllAsync<CompanyUserRole>(), CDB.DeleteAllAsync<RoleRight>(), CDB.DeleteAllAsync<Right>()).ConfigureAwait(false);

                var filtersForComUserRoles = new List<Filter>();
                filtersForComUserRoles.Add(new Filter(nameof(Right.CompanyId), "eq", RENTADEXService.Instance.CompanyId.ToString()));
                filtersForComUserRoles.Add(new Filter(nameof(CompanyUserRole.CompanyUserId), "eq", companyUserId.ToString()));
                var companyUserRoles = await RENTADEXService.Instance.GetAllFromServer<CompanyUserRole>(nameof(CompanyUserRole), filtersForComUserRoles).ConfigureAwait(false);
                if (companyUserRoles != null &&  companyUserRoles.Any()) //Any empty in case things go wrong once in production. We at least won't crash.
                {
                    await CDB.InsertOrReplaceAllAsync(companyUserRoles).ConfigureAwait(false);
                }

                // Only this company's mobile rights are requested; the "Right/" prefix filters on
                // each RoleRight's expanded Right.
                var filters = new List<Filter>()
                {
                    new Filter($"{nameof(RoleRight.Right)}/{nameof(Right.IsMobileRight)}", "eq", bool.TrueString),
                    new Filter(nameof(Right.CompanyId), "eq", RENTADEXService.Instance.CompanyId.ToString()),
                };
                if (!SettingsAbstraction.Instance.IsVista)
                {
                    filters.Add(new Filter($"{nameof(RoleRight.Right)}/{nameof(Right.Integration)}", "ne", Vista));
                }
                // Expanding Right returns each RoleRight's Right in the same response, which fills
                // the Right table without a separate request.
                var expands = new List<string>() { nameof(RoleRight.Right) };
                var roleRights = await RENTADEXService.Instance.GetAllFromServer<RoleRight>(nameof(RoleRight), filters, expands).ConfigureAwait(false);
                var rights = roleRights.WhereSelect(x => x.Right != null, x => x.Right).Distinct();
                if (roleRights != null && roleRights.Any())
                {
                    await CDB.InsertOrReplaceAllAsync(roleRights).ConfigureAwait(false);
                }
                if (rights?.Any() == true)
                {
                    await CDB.InsertOrReplaceAllAsync(rights).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }
    }
}
