/*
 * Pulls every signature from the server with its attachment expanded and stores them all locally.
 * Attachment records and files are kept only for signatures that some SIGNATURE field value in a
 * server-known row refers to. GetSignatureIds collects those ids by parsing each field's value out
 * of the rows of every table that maps to a generated model type.
 */
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class SignatureRetrieveDataComponent : BaseSyncComponent
    {
        public SignatureRetrieveDataComponent() : base(false)
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                var models = new List<ModelEntity>();
                var signatureIds = await GetSignatureIds();
                var sigs = await RENTADEXService.Instance.GetAllFromServer<Signature>(null, new List<string> { nameof(Attachment) }).ConfigureAwait(false);
                // Every fetched signature is stored, but only referenced ones have their
                // attachments saved and downloaded.
                var todownload = sigs.Where(x => signatureIds.Contains(x.Id)).ToList();
                var downloadAttachments = todownload.SelectWhere(x => x.Attachment, x => x.Id > 0);

                models.AddRange(sigs);
                models.AddRange(downloadAttachments);
                // Records are written before the files are downloaded.
                await CDB.InsertOrReplaceAllAsync(models).ConfigureAwait(false);
                await AttachmentRetrieveDataComponent.DownloadAttachments(downloadAttachments);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(ex, _entityType);
            }
        }

        private static async Task<List<int>> GetSignatureIds()
        {
            var signatureIds = new List<int>();
            var udfs = await CDB.QueryAsync<UserDefinedField>("SELECT BindName, TableName FROM UserDefinedField WHERE Type = 'SIGNATURE'");
            var groups = udfs.GroupBy(x => x.TableName);

            foreach (var group in groups)
            {
                if (Type.GetType($"Common.Models.Generated.{group.Key}") != null)
                {
                    // Only rows with a positive Id, which exist on the server, are searched for
                    // signature references.
                    var values = await CDB.QueryAsync<UserDefinedValueWrapper>($"SELECT Id, SerializedUserDefinedValues FROM '{group.Key}' WHERE Id > 0");
                    foreach (var udf in group)
                    {
                        signatureIds.AddRange(values.Select(x =>
                        {
                            // A missing key or non-numeric value parses to 0; for example "512"
                            // gives 512 and "abc" gives 0.
                            x.UserDefinedValuesFromServer.TryGetValue(udf.BindName, out var val);

                            int.TryParse(val?.ToString(), out var result);

                            return result;
                        }));
                    }
                }
            }

            // Zeros from failed parses are dropped; duplicate ids are kept.
            signatureIds.RemoveAll(x => x == 0);

            return signatureIds;
        }

        private class Scalar
        {
            public int Value { get; set; }
        }
    }
}
