/*
 * Records a failed HTTP request as a SyncError row and passes failed POST and PATCH requests to
 * the active sync engine for resending. Both overloads follow the same steps. They fill defaults,
 * classify the URI with UriParser, and return early for CompanySystemVersion. They then read the
 * request body, derive entity and order identifiers, save the row, run the callback, and dispose
 * the request. Last, they notify either SyncDataController or MainSync and save the row again with
 * the captured headers. The second overload also stores the server's response body and checks a
 * passed status code instead of response.Code.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Common.WebService;
using Xamarin.Essentials;

// This is where calls that failed are logged in the SyncError table
namespace Common.Helpers
{
    public static class SyncErrorHandlerHelper
    {
        private static string AppVersionString =>
            $"{AppInfo.Version}{(AppInfo.Version.ToString().EndsWith($"{AppInfo.BuildString}.0") ? "" : $".{AppInfo.BuildString}")}";

        public static async Task HandleFailedRequest<T>(HttpRequestMessage request, OpenDataResponse<T> response, System.Action action = null)
        {
            SyncError error = DependencyManager.GetModel<SyncError>(x => x.CreateNew<SyncError>());
            error.TimeStamp = System.DateTime.UtcNow.ToUniversalTime();
            error.DontDisplay = false;
            error.Resolved = false;
            error.AttemptedResend = false;
            error.MobileVersion = AppVersionString;

            // HttpMethod types: GET, PUT, POST, DELETE
            error.RequestURI = request.RequestUri.ToString();
            error.RequestMethod = request.Method.ToString();
            error.ExceptionMessage = response.Message;
            // The entity type decides every branch below, including whether the row is saved or
            // resent.
            error.EntityType = UriParser.GetEntityType(error.RequestURI, error.RequestMethod);

            // CompanySystemVersion failures are never stored. A 500 is reported back by adding a
            // 401 UnauthorizedException to response.Errors.General, which must already be
            // non-null.
            if (error.EntityType == "CompanySystemVersion")
            {
                if (response.Code == HttpStatusCode.InternalServerError)
                {
                    response.Errors.General.Add(new GeneralError() { Error = "UnauthorizedException",
                        Details = "There is was a problem authorizing the current user.", ErrorCode = 401 });
                }
                return;
            }

            // The body is read before the id branches because GetJsonId parses ContentString.
            if (request.Content != null)
                error.ContentString = await request.Content.ReadAsStringAsync();

            // Populate error.EntityId per HttpMethod
            if (error.EntityType == "OrderLine")
            {
                // PATCH bodies carry the line Id. The local OrderLine and its OrderSegment then
                // supply line type, segment and order. If either lookup returns null, those fields
                // stay unset.
                if (error.RequestMethod.Equals("PATCH"))
                {
                    // Get OrderLine.Id from posted JSON
                    error.EntityId = await RENTADEXService.Instance.Serializer.GetJsonId(error.ContentString);

                    OrderLine orderLine = await CDB.GetByIdAsync<OrderLine>(error.EntityId);
                    if (orderLine != null)
                    {
                        error.OrderLineType = orderLine.LineType;
                        // Takes the first non-null of InventoryId and TaskId.
                        error.OrderLineTypeId = orderLine.InventoryId ?? orderLine.TaskId ?? orderLine.InventoryId;
                        error.SegmentId = orderLine.OrderSegmentId;
                        OrderSegment orderSegment = await CDB.GetByIdAsync<OrderSegment>(orderLine.OrderSegmentId);
                        if (orderSegment != null)
                        {
                            error.OrderId = orderSegment.OrderId;
                        }
                    }
                }
                else if (error.RequestMethod.Equals("POST"))
                {
                    // Get from URL
                    error.OrderLineType = UriParser.GetLineTypeFromPost(error.RequestURI);
                    error.OrderLineTypeId = UriParser.GetLineTypeId(error.RequestURI);
                    error.SegmentId = UriParser.GetSegmentId(error.RequestURI);
                    OrderSegment orderSegment = await CDB.GetByIdAsync<OrderSegment>(error.SegmentId);
                    if (orderSegment != null)
                    {
                        error.OrderId = orderSegment.OrderId;
                    }
                }
            }
            else if (request.Content != null && !error.EntityType.Equals("Attachment")
                && !error.EntityType.Equals("TechLocationHistory"))
            {
                // Get Id from posted JSON
                error.EntityId = await RENTADEXService.Instance.Serializer.GetJsonId(error.ContentString);
            }

            // The row is inserted only when the database handle exists.
            if (CDB != null)
                await CDB.InsertOrUpdateAsync(error);

            // The callback runs after the first save and before the request is disposed, so
            // callers must not reuse the request after this returns.
            action?.Invoke();
            request.Dispose();
            

            // TechLocationHistory failures are logged but never queued for resending.
            if (error.EntityType != "TechLocationHistory")
            {
                // Only attempt to re-send POST and PATCH methods
                if (error.RequestMethod.Equals("PATCH") || error.RequestMethod.Equals("POST"))
                {
                    // Headers are taken from the service's current headers at failure time, not
                    // from the failed request.
                    error.Headers = SyncError.ConvertHeadersToString(RENTADEXService.Instance.GetHeaders());
                    // The UseNewSync setting decides which sync engine receives the failure.
                    if (DependencyManager.GetService<IAppSettings>().UseNewSync)
                        SyncDataController.Instance.NotifyFailedRequest(new FailedRequestException(error));
                    else
                        MainSync.Instance.NotifyFailedRequest(new FailedRequestException(error));

                    // A second write persists Headers, which were set after the first save.
                    await CDB.UpdateAsync(error);
                }
            }
        }

        /// <summary>
        /// Status is judged by statusCode rather than response.Code, so a null statusCode never
        /// triggers the 401 entry.
        /// </summary>
        public static async Task HandleFailedRequest<T>(HttpRequestMessage request, Stream responseStream, OpenDataResponse<T> response,
            System.Action action = null, HttpStatusCode? statusCode = null)
        {
            SyncError error = DependencyManager.GetModel<SyncError>(x => x.CreateNew<SyncError>());
            error.TimeStamp = System.DateTime.UtcNow.ToUniversalTime();
            error.DontDisplay = false;
            error.Resolved = false;
            error.AttemptedResend = false;
            error.MobileVersion = AppVersionString;


            // The whole response stream is read up front so the server's reply is kept on the row
            // for diagnosing failures.
            StreamReader reader = new StreamReader(responseStream);
            // include the response to debug any issues from server responses
            error.RENTADEXResponseJSON = await reader.ReadToEndAsync();

            // HttpMethod types: GET, PUT, POST, DELETE
            error.RequestURI = request.RequestUri.ToString();
            error.RequestMethod = request.Method.ToString();
            error.ExceptionMessage = response.Message;
            error.EntityType = UriParser.GetEntityType(error.RequestURI, error.RequestMethod);

            if (error.EntityType == "CompanySystemVersion")
            {
                if (statusCode == HttpStatusCode.InternalServerError)
                {
                    response.Errors.General.Add(new GeneralError() { Error = "UnauthorizedException",
                        Details = "There is was a problem authorizing the current user.", ErrorCode = 401 });
                }
                return;
            }

            if (request.Content != null)
                error.ContentString = await request.Content.ReadAsStringAsync();

            // Populate error.EntityId per HttpMethod
            if (error.EntityType == "OrderLine")
            {
                if (error.RequestMethod.Equals("PATCH"))
                {
                    // Get OrderLine.Id from posted JSON
                    error.EntityId = await RENTADEXService.Instance.Serializer.GetJsonId(error.ContentString);
                    
                    OrderLine orderLine = await CDB.GetByIdAsync<OrderLine>(error.EntityId);
                    if (orderLine != null)
                    {
                        error.OrderLineType = orderLine.LineType;
                        error.OrderLineTypeId = orderLine.InventoryId ?? orderLine.TaskId ?? orderLine.InventoryId;
                        error.SegmentId = orderLine.OrderSegmentId;
                        OrderSegment orderSegment = await CDB.GetByIdAsync<OrderSegment>(orderLine.OrderSegmentId);
                        if (orderSegment != null)
                        {
                            error.OrderId = orderSegment.OrderId;
                        }
                    }
                }
                else if (error.RequestMethod.Equals("POST"))
                {
                    // Get from URL
                    error.OrderLineType = UriParser.GetLineTypeFromPost(error.RequestURI);
                    error.OrderLineTypeId = UriParser.GetLineTypeId(error.RequestURI);
                    error.SegmentId = UriParser.GetSegmentId(error.RequestURI);
                    OrderSegment orderSegment = await CDB.GetByIdAsync<OrderSegment>(error.SegmentId);
                    if (orderSegment != null)
                    {
                        error.OrderId = orderSegment.OrderId;
                    }
                }
            }
            else if (request.Content != null && !error.EntityType.Equals("Attachment")
                && !error.EntityType.Equals("TechLocationHistory"))
            {
                // Get Id from posted JSON
                error.EntityId = await RENTADEXService.Instance.Serializer.GetJsonId(error.ContentString);
            }

            if (CDB != null)
                await CDB.InsertOrUpdateAsync(error);

            action?.Invoke();
            // The reader, the response stream and the request are all disposed here, so the caller
            // gives up ownership of all three.
            reader.Dispose();
            responseStream.Dispose();
            request.Dispose();
            

            if (error.EntityType != "TechLocationHistory")
            {
                // Only attempt to re-send POST and PATCH methods
                if (error.RequestMethod.Equals("PATCH") || error.RequestMethod.Equals("POST"))
                {
                    error.Headers = SyncError.ConvertHeadersToString(RENTADEXService.Instance.GetHeaders());
                    if (DependencyManager.GetService<IAppSettings>().UseNewSync)
                        SyncDataController.Instance.NotifyFailedRequest(new FailedRequestException(error));
                    else
                        MainSync.Instance.NotifyFailedRequest(new FailedRequestException(error));

                    await CDB.UpdateAsync(error);
                }
            }
        }
    }
}
