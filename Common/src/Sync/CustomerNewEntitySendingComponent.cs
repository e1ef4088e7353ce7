/*
 * Uploads customers that exist only locally, marked by a negative Id, and then repoints local data
 * to the Ids the server assigns. Run selects these customers and sends each one concurrently
 * through SendNewCustomer. It can limit the selection to the customer on one order, and to rows
 * older than the base class's post-delay cutoff. SendNewCustomer posts the customer with its
 * bill-to site and ship-to nested in one payload, reads back the server Ids, and posts the ship-to
 * tax code. It then replaces the negative Ids in each table this code updates, and failures are
 * reported per customer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;
using Newtonsoft.Json.Linq;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using SQLite;

namespace Common.Sync
{
    class CustomerNewEntitySendingComponent : BaseSyncComponent
    {
        public CustomerNewEntitySendingComponent(int? orderId = null, bool usePostDelay = false) : base(usePostDelay)
        {
            // When set, only the customer referenced by this order is sent, and the server copies
            // are written back locally afterwards.
            _orderId = orderId;
        }

        public override async Task Run(System.Threading.CancellationToken ct)
        {
            try
            {
                string rawQuery = $"SELECT * FROM {Customer.TableName} c WHERE Id < 0";
                var queryArgs = new List<object>();

                if (_orderId.HasValue)
                {
                    // Replaces the default query so that the ? placeholder binds to the order Id;
                    // the post-delay clause below is appended to whichever query was chosen.
                    rawQuery =
                        $"SELECT c.* FROM {Customer.TableName} c INNER JOIN `{Order.TableName}` o ON c.{Customer.IdField} = o.{Order.CustomerIdField} WHERE c.{Customer.IdField} < 0 AND o.{Order.IdField} = ?";
                    queryArgs.Add(_orderId.Value);
                }
                
                // With a post delay, customers updated after the cutoff are skipped; the cutoff is
                // bound as DateTime ticks, and a null cutoff binds 0.
                if (postDelayMinutes > 0)
                {
                    rawQuery += " AND c.LastUpdatedDateTime < ? ";
                    queryArgs.Add(postComparisonTime.GetValueOrDefault().Ticks);
                }
                var newCustomers = await CDB.QueryAsync<Customer>(rawQuery, queryArgs.ToArray());

                // SendNewCustomer catches its own exceptions, so one failing customer does not
                // fault WhenAll or stop the others.
                var tasks = newCustomers.Select(SendNewCustomer);

                await Task.WhenAll(tasks);
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        async Task SendNewCustomer(Customer customer)
        {
            // Captured before any Id replacement so that the transaction below can match rows that
            // still hold the negative Id.
            int oldCustomerId = customer.Id;
            try
            {
                JObject customerObj = await customer.GetPostAsync();
                // The bill-to is sent nested below instead of by its local Id, and
                // CustomerSalesperson is sent as null.
                customerObj.Remove("BillToId");
                customerObj.Add("CustomerSalesperson", null);
                int oldBillToId;
                int oldShipToId;
                Site billTo;
                ShipTo shipTo;
                {
                    billTo = await CDB.FindAsync<Site>(customer.BillToId);
                    oldBillToId = billTo.Id;
                    var billToObj = billTo.GetPost();
                    // Fields that hold the local customer and ship-to Ids are dropped, and the
                    // ship-to travels inside the bill-to, so one post carries all three records.
                    billToObj.Remove("OwningCustomerId");
                    billToObj.Remove("ShipToId");
                    shipTo = await CDB.FindAsync<ShipTo>(billTo.ShipToId);
                    oldShipToId = shipTo.Id;
                    var shipToObj = shipTo.GetPost();
                    billToObj.Add("ShipTo", shipToObj);
                    customerObj.Add("BillTo", billToObj);
                }

                OpenDataResponse<int> response;
                int remoteCustomerId;
                Customer uploadedCustomer;
                {
                    response = await RENTADEXService.Instance.PostItem(Customer.TableName, customerObj);

                    // A null response or Data yields null here. Nothing local has changed yet, so
                    // the customer keeps its negative Id and the next run selects it again.
                    if (response?.Data?.Results == null)
                        return;
                    remoteCustomerId = response.Data.Results;
                    // The post returns only the customer Id, so the customer is fetched with its
                    // bill-to expanded to learn the server Ids of the bill-to and ship-to.
                    uploadedCustomer = await RENTADEXService.Instance.GetCustomerWithExpandedBillTo(remoteCustomerId);
                }
                {
                    // The ship-to Id is replaced before the tax-code lookup below, and the
                    // callback moves tax-code rows from the old negative ship-to Id to the server
                    // Id.
                    await shipTo.ReplaceIdAsync((int)uploadedCustomer.BillTo.ShipToId, c =>
                    {
                        c.Execute($"UPDATE {ShipToTaxCode.TableName} SET {ShipToTaxCode.ShipToIdField} = ? WHERE {ShipToTaxCode.ShipToIdField} = ?", uploadedCustomer.BillTo.ShipToId, oldShipToId);
                    });
                }
                ShipToTaxCode shipToTaxCode;
                {
                    const string tableName = ShipToTaxCode.TableName;
                    const string shipToIdField = ShipToTaxCode.ShipToIdField;
                    shipToTaxCode = await CDB.FindWithQueryAsync<ShipToTaxCode>($"SELECT * FROM {tableName} WHERE {shipToIdField} = {shipTo.Id} LIMIT 1");

                    response = await RENTADEXService.Instance.PostItem(tableName, shipToTaxCode.GetPost());

                    // With no result here, the method returns before the bill-to and customer Ids
                    // are replaced and before references are repointed.
                    if (response?.Data?.Results == null)
                        return;
                }
                {
                    await billTo.ReplaceIdAsync((int)uploadedCustomer.BillToId);
                    await customer.ReplaceIdAsync(remoteCustomerId);
                    await shipToTaxCode.ReplaceIdAsync(response.Data.Results);
                }

                // Update site references too
                await CDB.RunInTransactionAsync(c =>
                {
                    // Example: customer -3 with bill-to -4 and ship-to -5, uploaded as 1042, 2001
                    // and 3001, turns orders with CustomerId -3 into 1042 and equipment on site -4
                    // into site 2001, all within one transaction.
                    c.Execute($"UPDATE {Site.TableName} SET {Site.ShipToIdField} = ? WHERE {Site.ShipToIdField} = ?", uploadedCustomer.BillTo.ShipToId, oldShipToId);
                    c.Execute($"UPDATE `{Order.TableName}` SET {Order.SiteIdField} = ? WHERE {Order.SiteIdField} = ?", uploadedCustomer.BillToId, oldBillToId);
                    c.Execute($"UPDATE `{Order.TableName}` SET {Order.CustomerIdField} = ? WHERE {Order.CustomerIdField} = ?", remoteCustomerId, oldCustomerId);
                    c.Execute($"UPDATE `{OrderSegment.TableName}` SET {OrderSegment.CustomerIdField} = ? WHERE {OrderSegment.CustomerIdField} = ?", remoteCustomerId, oldCustomerId);
                    c.Execute($"UPDATE {Site.TableName} SET {Site.OwningCustomerIdField} = ? WHERE {Site.OwningCustomerIdField} = ?", remoteCustomerId, oldCustomerId);
                    c.Execute($"UPDATE {Equipment.TableName} SET {Equipment.SiteIdField} = ? WHERE {Equipment.SiteIdField} = ?", uploadedCustomer.BillToId, oldBillToId);
                    c.Execute($"UPDATE {SerialNumber.TableName} SET {SerialNumber.SiteIdField} = ? WHERE {SerialNumber.SiteIdField} = ?", uploadedCustomer.BillToId, oldBillToId);
                });

                // Reached only when both posts returned results and every reference above has been
                // repointed.
                await customer.ClearChanges();
                await billTo.ClearChanges();
                await shipTo.ClearChanges();

                // With an order Id, the fetched server copies overwrite the local customer and
                // bill-to rows.
                if (_orderId != null)
                {
                    await CDB.UpdateAsync(uploadedCustomer);
                    await CDB.UpdateAsync(uploadedCustomer.BillTo);
                }
            }
            catch (Exception e)
            {
                HandleSyncExceptionWithData(e, customer);
            }
        }

        protected override void HandleSyncExceptionWithData(Exception e, object obj)
        {
            // Reports the exception with an empty analytics collection at the default exception
            // level.
            ExceptionHandler.Instance.ReportException(e, ex =>
            {
                var analyticsData = new AnalyticsDataCollection();
                CrossAnalytics.Current.Report(e, analyticsData, default(ExceptionLevel));
            });
        }
    }
}
