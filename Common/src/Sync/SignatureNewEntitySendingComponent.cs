/*
 * Uploads locally created signatures to the server and rewrites every local reference to them. Run
 * first sends pending signature attachments, then loads the SIGNATURE-type user defined fields and
 * groups them by table. For each table it reads the referenced rows' serialized value bags and
 * starts one SendSignature per signature, awaiting them all together. SendSignature posts the
 * signature and writes the returned id into the row's value bag. Inside the ReplaceIdAsync
 * callback it updates the row and the pending LocalChange rows, then patches server-known rows and
 * clears the pending change for every table except Order.
 */
using static Common.Database.DM;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class SignatureNewEntitySendingComponent : BaseSyncComponent
    {
        public SignatureNewEntitySendingComponent() : base(false)
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                // Runs before the query below, which only picks signatures whose AttachmentId is
                // already positive.
                await AttachmentNewEntitySendingComponent.SendAttachmentsSingle("Signature").ConfigureAwait(false);
                var udfs = new List <UserDefinedField>();
                var signatures = new List <Signature>();
                udfs = await CDB.Table <UserDefinedField>().Where(x => x.Type == "SIGNATURE").ToListAsync();
                // A negative Id marks a signature not yet on the server; only those with a
                // positive AttachmentId are sent.
                signatures = await CDB.QueryAsync<Signature>("SELECT * FROM Signature WHERE Id < 0 AND AttachmentId IS NOT NULL AND AttachmentId > 0");

                var sendTasks = new List<Task>();
                // Grouping by TableName lets each table's rows be read with one query for all of
                // its signatures.
                foreach (var group in udfs.GroupBy(x => x.TableName))
                {
                    var ids = group.Select(x => x.Id);
                    // Signatures with no UserDefinedFieldId match no group and are never sent.
                    var groupSigs = signatures.Where(x => x.UserDefinedFieldId.HasValue && ids.Contains(x.UserDefinedFieldId.Value)).ToList();
                    // Tables with no matching type in Common.Models.Generated are skipped, so
                    // their signatures stay unsent.
                    if (Type.GetType($"Common.Models.Generated.{group.Key}") != null)
                    {
                        var values = await CDB.QueryAsync<UserDefinedValueWrapper>($"SELECT Id, SerializedUserDefinedValues FROM '{group.Key}' WHERE Id IN ({string.Join(",", groupSigs.Select(x => x.RecordId))})");
                        foreach (var signature in groupSigs)
                        {
                            // A missing row or field gives null, which SendSignature treats as
                            // nothing to send.
                            var wrapper = values.FirstOrDefault(x => x.Id == signature.RecordId);
                            var udf = udfs.FirstOrDefault(x => x.Id == signature.UserDefinedFieldId);
                            sendTasks.Add(SendSignature(signature, udf, wrapper));
                        }
                    }
                }

                // Each SendSignature catches its own exceptions, so one failed upload does not
                // fault the others here.
                await Task.WhenAll(sendTasks).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Reached for failures in the attachment send, the queries or the grouping, which
                // stop the whole run.
                ExceptionHandler.Instance.HandleSyncComponentException(ex, _entityType);
            }
        }

        private async Task SendSignature(Signature signature, UserDefinedField udf, UserDefinedValueWrapper wrapper)
        {
            try
            {
                if (udf == null || wrapper == null || signature == null)
                {
                    return;
                }

                var idResult = (await RENTADEXService.Instance.AddSignature(signature).ConfigureAwait(false));

                // On a general error the signature keeps its negative id and is picked up again on
                // a later run.
                if (idResult.HasGeneralErrors)
                {
                    return;
                }

                var newId = idResult.Data.Results;
                // For example, BindName "CustSig" and a new id of 512 put "512" in the bag, which
                // the callback writes back to the row.
                wrapper.UserDefinedValuesFromServer[udf.BindName] = newId.ToString();

                // The row update and LocalChange edits go through the connection handed to the
                // callback, alongside the id replacement.
                await signature.ReplaceIdAsync(newId, c =>
                {
                    c.Execute($"UPDATE '{udf.TableName}' " +
                            $"SET SerializedUserDefinedValues = ? " +
                            $"WHERE Id = {signature.RecordId}", wrapper.SerializedUserDefinedValues);

                    // A positive row Id means the row exists on the server, so its pending change
                    // for this field takes the new id and becomes ready to send.
                    if (wrapper.Id > 0)
                    {
                        c.Execute(
                        $"UPDATE '{nameof(LocalChange)}' " +
                        $"SET {nameof(LocalChange.NewValue)} = {newId}, " +
                        $"{nameof(LocalChange.IsReadyToSend)} = 1 " +
                        "WHERE EntityType = ? " +
                        $"AND {nameof(LocalChange.EntityId)} = {wrapper.Id} " +
                        "AND EntityField = ?", udf.TableName, udf.BindName);
                    }

                    // Order rows get an extra LocalChange that is not ready to send; the delete at
                    // the end skips Order, so it stays.
                    if (udf.TableName.Equals("Order"))
                    {
                        var changeRevert = new LocalChange()
                        {
                            NewValue = newId.ToString(),
                            IsReadyToSend = false,
                            EntityType = udf.TableName,
                            EntityId = wrapper.Id,
                            EntityField = udf.BindName,
                            ValueType = EntityHelpers.GetValueType(nameof(Signature), nameof(Signature.Id)),
                        };
                        c.Insert(changeRevert);
                    }

                }).ConfigureAwait(false);

                // Server-known rows have the field patched directly with the new id string stored
                // in the bag.
                if (wrapper.Id > 0)
                {
                    var patchResult = await RENTADEXService.Instance.PatchItem(udf.TableName, new Dictionary<string, object>
                    {
                        {nameof(Order.Id), wrapper.Id},
                        {udf.BindName, wrapper.UserDefinedValuesFromServer[udf.BindName]}
                    }).ConfigureAwait(false);

                    // A rejected patch keeps the pending change so it is sent on a later sync.
                    if (patchResult.HasGeneralErrors)
                    {
                        return;
                    }
                }

                // We can't revert order signature chain, so keep it until next sync
                if (!udf.TableName.Equals("Order"))
                {
                    // Clears this field's pending change once the patch succeeded or when the row
                    // is only local.
                    await CDB.ExecuteAsync($"DELETE FROM '{nameof(LocalChange)}' " +
                                    "WHERE EntityType = ? " +
                                    $"AND {nameof(LocalChange.EntityId)} = {wrapper.Id} " +
                                    "AND EntityField = ?", udf.TableName, udf.BindName).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // Failures are reported with the signature's data attached and are not rethrown.
                var adc = new AnalyticsDataCollection();
                adc.AddSignatureData(signature);
                CrossAnalytics.Current.Report(ex, adc, ExceptionLevel.Error);
            }
        }
    }
}
