/*
 * Uploads LocalizedLanguage rows created on the device and swaps in the id the server assigns.
 * Rows are posted one at a time, and an exception on one row is reported with that row's data
 * while the loop moves on.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;

namespace Common.Sync
{
	public class LocalizedLanguageNewEntitySendingComponent : BaseSyncComponent
	{
		public LocalizedLanguageNewEntitySendingComponent() : base(false) { }

		public override async Task Run(CancellationToken ct)
		{
			try
			{
				// A negative Id together with a mobile creation time marks a row the server has
				// not yet accepted.
				List<LocalizedLanguage> unsavedTs = await CDB.QueryAsync<LocalizedLanguage>(
					"SELECT * FROM `LocalizedLanguage` WHERE MobileCreatedDateTime IS NOT NULL AND Id < 0").ConfigureAwait(false);
				foreach (LocalizedLanguage localizedLanguage in unsavedTs)
				{
					try
					{
						var person = localizedLanguage.GetPost();
						// A failed post returns from Run, leaving this row and all later rows for
						// a later run.
						if((await RENTADEXService.Instance.PostItem("LocalizedLanguage", person, "LocalizedLanguage").ConfigureAwait(false))
							.HasRequestFailed(out var newId)) return;

						localizedLanguage.IsDirty = false;
						// ReplaceIdAsync receives the server-assigned id after the row is marked
						// clean.
						await localizedLanguage.ReplaceIdAsync(newId).ConfigureAwait(false);
					}
					catch (Exception e)
					{
						HandleSyncExceptionWithData(e, localizedLanguage);
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
			}
		}

		protected override void HandleSyncExceptionWithData(Exception e, object obj)
		{
			ExceptionHandler.Instance.ReportException(e, ex =>
			{
				var result = obj as LocalizedLanguage;
				var extraData = new AnalyticsDataCollection();
				extraData.AddLocalizedLanguageData(result);

				CrossAnalytics.Current.Report(e, extraData);
			});
		}
	}
}
