/*
 * Defines the types that service JSON is read into, plus helpers for checking the result.
 * OpenDataResponse wraps an OData verbose-style envelope: the "d" object carries the results and
 * paging fields, while Errors and Warnings hold lists that start empty. Assigning Data keeps a
 * MissingDataException entry in Errors.General in step with whether results arrived. The extension
 * methods read that state to decide success, extract Results or copy a response into another
 * result type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Net;

namespace Common.WebService
{
    /// <summary>
    /// Identity-provider settings read from JSON; the enabled flag is nullable, so an absent key
    /// reads as null rather than false.
    /// </summary>
    public class AuthDataConfiguration
    {
        [JsonProperty("auth0Enabled")]
        public bool? Auth0Enabled { get; set; }

        [JsonProperty("auth0")]
        public Auth0Config Auth0Config { get; set; }
    }

    public class Auth0Config
    {
        [JsonProperty("domain")]
        public string Domain { get; set; }

        [JsonProperty("servicepro")]
        public ConfigIds ServiceProConfigIds { get; set; }

        [JsonProperty("brimetopulse")]
        public ConfigIds BrimetoConfigIds { get; set; }
    }

    public class ConfigIds
    {
        [JsonProperty("mobileClientId")]
        public string MobileClientId { get; set; }
    }

    public class Data<T>
    {
        /// <summary>
        /// Nullable so that a payload without __count reads as null rather than 0.
        /// </summary>
        [JsonProperty("__count")]
        public int? Count { get; set; }

        [JsonProperty("__next")]
        public string Next { get; set; }

        [JsonProperty("__prev")]
        public string Prev { get; set; }

        [JsonProperty("__clock")]
        public string Clock { get; set; }

        [JsonProperty("results")]
        public T Results { get; set; }
    }

    [JsonObject]
    public class Errors
    {
        public IList<ValidationError> Validation { get; set; }
        public IList<GeneralError> General { get; set; }

        /// <summary>
        /// Both lists start empty so that HasValidationErrors and HasGeneralErrors can call Any()
        /// on a new response; a JSON null for either list would replace it.
        /// </summary>
        public Errors()
        {
            Validation = new List<ValidationError>();
            General = new List<GeneralError>();
        }
    }

    public class GeneralError
    {
        public string Error { get; set; }
        public object Details { get; set; }
        public int ErrorCode { get; set; }
        public string InnerException { get; set; }
        public object Data { get; set; }
        public string Source { get; set; }

        public override string ToString()
        {
            // E.g. "404 - MissingDataException - There is no data..."; a null Details leaves the
            // text ending in " - ".
            return ErrorCode.ToString() + " - " + Error + " - " + Details?.ToString();
        }
    }

    public class GeneralWarning
    {
        public int ErrorCode { get; set; }
        public string Warning { get; set; }
        public string Message { get; set; }
    }

    public class OpenDataResponse<T>
    {
        private Data<T> _data;

        [JsonProperty]
        public string Message { get; set; }

        [JsonProperty]
        public Errors Errors { get; set; }

        [JsonProperty]
        public Warnings Warnings { get; set; }

        [JsonIgnore]
        public RENTADEXRequest Request { get; set; }

        [JsonIgnore]
        public HttpStatusCode Code { get; set; }

        [JsonIgnore]
        public string MimeType { get; set; }

        [JsonIgnore]
        public bool HasValidationErrors => Errors.Validation.Any();

        [JsonIgnore]
        public bool HasGeneralErrors => Errors.General.Any();

        public OpenDataResponse()
        {
            Errors = new Errors();
            Warnings = new Warnings();
        }

        [JsonProperty("d")]
        public Data<T> Data
        {
            get { return _data; }
            // Newtonsoft calls this setter only when "d" is present in the JSON, so a payload
            // without it adds no MissingDataException and leaves Data null.
            set
            {
                _data = value;
                SetMissingData();
            }
        }

        private void SetMissingData()
        {
            // A null envelope or null Results adds a general error with ErrorCode 404, which makes
            // HasGeneralErrors true; the HTTP Code property is not changed. Setting Data again
            // with results removes the first such entry.
            if (_data == null || _data.Results == null)
            {
                Errors.General.Add(new GeneralError() { Error = "MissingDataException", Details = "There is no data that was collected from the provided request", ErrorCode = 404 });
            }
            else
            {
                var genericEx = Errors?.General?.FirstOrDefault(x => x.Error.Equals("MissingDataException"));

                if (genericEx != null)
                {
                    Errors.General.Remove(genericEx);
                }
            }
        }

        [JsonIgnore]
        public bool EncounteredInternalServerError => Code == HttpStatusCode.InternalServerError;

        [JsonIgnore]
        public bool IsAuthorized { get => Errors?.General?.FirstOrDefault(x => x.Error.Equals("UnauthorizedException")) == null; }
    }

    public static class OpenDataResponseExtensions
    {
        public static bool HasRequestFailed<TResult>(this OpenDataResponse<TResult> response, out TResult retval)
        {
            // Failure means a null response, a null Data or any general error. When it is not a
            // failure, Data is non-null.
            bool fail = response == null || response?.HasGeneralErrors == true || response.Data == null;
            // Because a null Results adds a general error through the Data setter, a success here
            // normally means Results is non-null as well; on failure retval is default.
            retval = !fail ? response.Data.Results : default;
            return fail;
        }

        public static bool HasRequestEncounteredAcceptableError<T>(this OpenDataResponse<T> response)
        {
            // Only the HTTP status is checked, not the 404 ErrorCode that the Data setter puts on
            // MissingDataException.
            return response != null && response.Code == HttpStatusCode.NotFound;
        }

        public static OpenDataResponse<TResult> Clone<TInput, TResult>(this OpenDataResponse<TInput> response, Action<Data<TInput>, OpenDataResponse<TResult>> afterCreationFunction)
        {
            // A null source yields a new empty response, and afterCreationFunction is not called.
            if (response == null)
                return new OpenDataResponse<TResult>();

            // Errors and Warnings are shared by reference with the source, so if the callback sets
            // retval.Data, the MissingDataException entry is added to or removed from the source's
            // list too.
            OpenDataResponse<TResult> retval = new OpenDataResponse<TResult>
            {
                Code = response.Code,
                Errors = response.Errors,
                Message = response.Message,
                MimeType = response.MimeType,
                Request = response.Request,
                Warnings = response.Warnings
            };

            // Data is not copied; the callback receives the source envelope, which may be null,
            // and has to fill retval itself.
            afterCreationFunction(response.Data, retval);

            return retval;
        }
    }

    public class UnknownField
    {
        public string Name { get; set; }
        public string Message { get; set; }
        public string EntityType { get; set; }
    }

    public class ValidationError
    {
        public string Record { get; set; }
        public int ErrorCode { get; set; }
        public IList<ValidationField> Fields { get; set; }

        public ValidationError()
        {
            Fields = new List<ValidationField>();
        }
    }

    public class ValidationField
    {
        public string Name { get; set; }
        public string Message { get; set; }
    }

    [JsonObject]
    public class Warnings
    {
        public IList<GeneralWarning> General { get; set; }
        public IList<UnknownField> UnknownFields { get; set; }

        public Warnings()
        {
            General = new List<GeneralWarning>();
            UnknownFields = new List<UnknownField>();
        }
    }
}
