/*
 * Maps entity type names to slash-separated paths that lead from each entity to its assigned tech
 * id, and turns them into OData-style filter text or Filter objects limited to one tech. Paths are
 * built with nameof, so renaming a model property changes the emitted path. The lazily created
 * Instance is filled once by the protected constructor.
 */
using Common.Models.Generated;
using Common.Models;
using Common.WebService;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace Common.Helpers
{
public class TechPathDictionary : Dictionary<string, string>
{
private static TechPathDictionary _instance;
public static TechPathDictionary Instance => _instance ?? (_instance = new TechPathDictionary());

/// <summary>
/// Each path climbs parent links up to Appointment and ends at AssignedTechId; ServiceTech is the
/// exception and matches on its own Id.
/// </summary>
protected TechPathDictionary()
{
Add(nameof(Appointment), $"{nameof(Appointment.AssignedTechId)}");
Add(nameof(ActualTime), $"{nameof(ActualTime.OrderLine)}/{nameof(OrderLine.OrderSegment)}/{nameof(OrderSegment.Order)}/{nameof(Order.Appointment)}/{nameof(Appointment.AssignedTechId)}");
Add(nameof(Order), $"{nameof(Order.Appointment)}/{nameof(Appointment.AssignedTechId)}");
Add(nameof(OrderSegment), $"{nameof(OrderSegment.Order)}/{nameof(Order.Appointment)}/{nameof(Appointment.AssignedTechId)}");
Add(nameof(OrderNote), $"{nameof(OrderNote.Order)}/{nameof(Order.Appointment)}/{nameof(Appointment.AssignedTechId)}");
Add(nameof(OrderLine), $"{nameof(OrderLine.OrderSegment)}/{nameof(OrderSegment.Order)}/{nameof(Order.Appointment)}/{nameof(Appointment.AssignedTechId)}");
Add(nameof(ContactInfo), $"{nameof(ContactInfo.Order)}/{nameof(Order.Appointment)}/{nameof(Appointment.AssignedTechId)}");
Add(nameof(RepairItem), $"{nameof(RepairItem.Order)}/{nameof(Order.Appointment)}/{nameof(Appointment.AssignedTechId)}");
Add(nameof(InspectionResult), $"{nameof(InspectionResult.OrderLine)}/{nameof(OrderLine.OrderSegment)}/{nameof(OrderSegment.Order)}/{nameof(Order.Appointment)}/{nameof(Appointment.AssignedTechId)}");
Add(nameof(InspectionPageResult), $"{nameof(InspectionPageResult.InspectionResult)}/{nameof(InspectionResult.OrderLine)}/{nameof(OrderLine.OrderSegment)}/{nameof(OrderSegment.Order)}/{nameof(Order.Appointment)}/{nameof(Appointment.AssignedTechId)}");
Add(nameof(InspectionSectionResult), $"{nameof(InspectionSectionResult.InspectionPageResult)}/{nameof(InspectionPageResult.InspectionResult)}/{nameof(InspectionResult.OrderLine)}/{nameof(OrderLine.OrderSegment)}/{nameof(OrderSegment.Order)}/{nameof(Order.Appointment)}/{nameof(Appointment.AssignedTechId)}");
Add(nameof(InspectionQuestionResult), $"{nameof(InspectionQuestionResult.InspectionSectionResult)}/{nameof(InspectionSectionResult.InspectionPageResult)}/{nameof(InspectionPageResult.InspectionResult)}/{nameof(InspectionResult.OrderLine)}/{nameof(OrderLine.OrderSegment)}/{nameof(OrderSegment.Order)}/{nameof(Order.Appointment)}/{nameof(Appointment.AssignedTechId)}");
Add(nameof(InspectionQuestionChoiceResult), $"{nameof(InspectionQuestionChoiceResult.InspectionQuestionResult)}/{nameof(InspectionQuestionResult.InspectionSectionResult)}/{nameof(InspectionSectionResult.InspectionPageResult)}/{nameof(InspectionPageResult.InspectionResult)}/{nameof(InspectionResult.OrderLine)}/{nameof(OrderLine.OrderSegment)}/{nameof(OrderSegment.Order)}/{nameof(Order.Appointment)}/{nameof(Appointment.AssignedTechId)}");
Add(nameof(ServiceTech), $"{nameof(ServiceTech.Id)}");
}

public string FilterForTechId(string entityType, int id)
{
// Unknown entity types yield null rather than a filter.
if (TryGetValue(entityType, out string path) == false)
return null;

// Takes the part before /AssignedTechId, the route to the Appointment: Order gives Appointment,
// OrderLine gives OrderSegment/Order/Appointment; Appointment and ServiceTech have no such
// separator, so their whole path comes back.
var idPath = path.Split(new[] { $"/{nameof(Appointment.AssignedTechId)}" }, StringSplitOptions.None).ElementAtOrDefault(0);
var filter = new StringBuilder($"{path} eq {id}");
// Appointment carries its status fields itself, so it gets no prefix; Order gets Appointment/.
var prefix = entityType == nameof(Appointment) ? string.Empty : idPath + "/";

// Example, Order with id 5: Appointment/AssignedTechId eq 5 and
// Appointment/AppointmentStatus/Closed eq false and Appointment/AppointmentStatus/ShowOnMobile eq
// true and Appointment/IsDeleted eq false.
if (entityType != nameof(ServiceTech) && string.IsNullOrWhiteSpace(idPath) == false)
{
filter.Append($" and {prefix}{nameof(Appointment.AppointmentStatus)}/{nameof(AppointmentStatus.Closed)} eq false");
filter.Append($" and {prefix}{nameof(Appointment.AppointmentStatus)}/{nameof(AppointmentStatus.ShowOnMobile)} eq true");
filter.Append($" and {prefix}{nameof(Order.IsDeleted)} eq false");
}

return filter.ToString();
}

/// <summary>
/// Builds one equality Filter on the tech path with no status or deletion clauses, so rows match
/// whatever their state; an unknown type gives an empty list, not null.
/// </summary>
public List<Filter> DeletedFiltersForTechId(string entityType, int id)
{
List<Filter> filters = new List<Filter>();

if (TryGetValue(entityType, out string path) == false)
return filters;

filters.Add(new Filter(path, "eq", id.ToString()));

return filters;
}
}
}
