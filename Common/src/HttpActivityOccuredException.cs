/*
 * Packs the context of one HTTP request on inspection data, or of one punch-clock stop, into an
 * exception whose message and log dictionaries can be handed to logging. Each constructor fills
 * only its own group of properties and leaves the rest null or false. GenerateInspectionResultLog
 * therefore suits objects from the first constructor, and GeneratePunchClockLog suits those from
 * the second.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Common
{
    public class HttpActivityOccuredException<TSubscriber> : Exception
    {
        /// <summary>
        /// The message joins the company and tech IDs with the HTTP verb and the subscriber type
        /// name. For example, companyId 7, techId null, HttpMethod.Get and a subscriber type named
        /// Foo give "[7|] GET-Foo". method must not be null, because its Method is read while the
        /// message is built.
        /// </summary>
        public HttpActivityOccuredException(
            TSubscriber subscriber,
            HttpMethod method,
            int? inspectionResultId,
            int? companyId = null,
            int? techId = null,
            int? orderId = null,
            int? orderLineId = null,
            int? orderSegmentId = null,
            bool successfulRequest = false,
            int? inspectionId = null) :
            base($"[{companyId}|{techId}] {method.Method}-{typeof(TSubscriber).Name}")
        {
            Method = method;
            CompanyId = companyId;
            TechId = techId;
            OrderId = orderId;
            OrderSegmentId = orderSegmentId;
            OrderLineId = orderLineId;
            InspectionResultId = inspectionResultId;
            InspectionId = inspectionId;
            SuccessfulRequest = successfulRequest;
        }

        /// <summary>
        /// Builds the fixed message "[companyId|techId] PunchClock_Stopped". Method stays null and
        /// SuccessfulRequest stays false.
        /// </summary>
        public HttpActivityOccuredException(
            DateTime? pcRealStartTime,
            double? pcRealDuration,
            DateTime? pcRoundedStartTime,
            double? pcRoundedDuration,
            int? interval,
            string roundDirection,
            int? companyId = null,
            int? techId = null,
            int? orderId = null,
            int? orderLineId = null,
            int? actualTimeId = null
        ) : base($"[{companyId}|{techId}] PunchClock_Stopped")
        {
            CompanyId = companyId;
            TechId = techId;
            OrderId = orderId;
            OrderLineId = orderLineId;
            PCRealStartTime = pcRealStartTime;
            PCRealDuration = pcRealDuration;
            PCRoundedStartTime = pcRoundedStartTime;
            PCRoundedDuration = pcRoundedDuration;
            ActualTimeId = actualTimeId;
            Interval = interval;
            RoundDirection = roundDirection;
        }

        public int? CompanyId { get; }
        public int? TechId { get; }
        public int? OrderId { get; }
        public int? OrderLineId { get; }
        public int? InspectionId { get; }
        public int? InspectionResultId { get; }
        public int? OrderSegmentId { get; }
        public bool SuccessfulRequest { get; }
        public HttpMethod Method { get; }

        public DateTime? PCRealStartTime { get; }
        public double? PCRealDuration { get; }
        public DateTime? PCRoundedStartTime { get; }
        public double? PCRoundedDuration { get; }
        public int? ActualTimeId { get; }
        public int? Interval { get; }
        public string RoundDirection { get; }

        /// <summary>
        /// Each entry's key names the pipe-joined values it holds. Null IDs add nothing, so OrderId
        /// 12 with no OrderSegmentId gives "12|".
        /// </summary>
        public Dictionary<string, string> GenerateInspectionResultLog()
        {
            var dictionary = new Dictionary<string, string>();
            dictionary.Add("Success|InspectionId", SuccessfulRequest + "|" + InspectionId);
            dictionary.Add("OrderId|OrderSegmentId", OrderId + "|" + OrderSegmentId);
            dictionary.Add("OrderLineId|InspectionResultId", OrderLineId +  "|" + InspectionResultId);
            return dictionary;
        }

        /// <summary>
        /// Start times keep only the hour and minute ("HH:mm"), and durations use the default
        /// double text. The empty slot between RoundDir and RealS in the key is matched by "||" in
        /// the value, so the columns line up.
        /// </summary>
        public Dictionary<string, string> GeneratePunchClockLog()
        {
            var dictionary = new Dictionary<string, string>();
            dictionary.Add("OrderId|OrderLineId|ActualTimeId", OrderId + "|" + OrderLineId + "|" + ActualTimeId);
            dictionary.Add(
                "Interval|RoundDir||RealS|RealD|RoundS|RoundD",
                Interval + "|"
                         + RoundDirection + "||"
                         + PCRealStartTime?.ToString("HH:mm") + "|"
                         + PCRealDuration + "|"
                         + PCRoundedStartTime?.ToString("HH:mm") + "|"
                         + PCRoundedDuration);
            return dictionary;
        }
	}
}
