/*
 * Helpers for user-defined fields. GetValue looks up a field by its bind name in the value
 * dictionary that matches the entity and the field's table. CollectListData pairs a list field's
 * selected entry with all of its entries. Parse turns stored text into an int id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Models;
using Common.Models.Generated;

namespace Forms.Helpers;

public static class UserDefinedFieldHelper
{
    public static bool IsOrderLinePunchClockUdf(string entityType, string userDefinedTable)
        => entityType == nameof(PunchClock) && userDefinedTable == nameof(OrderLine);

    public static bool IsActualTimePunchClockUdf(string entityType, string userDefinedTable)
        => entityType == nameof(PunchClock) && userDefinedTable == nameof(ActualTime);

    public static string GetValue(UserDefinedField field, ModelEntity modelEntity)
    {
        // The runtime type name is compared with nameof(PunchClock), so only an instance whose
        // exact type is PunchClock reaches the punch-clock branches. A subclass falls through to
        // UserDefinedValuesFromServer.
        var type = modelEntity.GetType().Name;
        object val;
        if (IsActualTimePunchClockUdf(type, field.TableName))
        {
            ((PunchClock)modelEntity).ActualTimeUserDefinedValues.TryGetValue(field.BindName, out val);
        }
        else if (IsOrderLinePunchClockUdf(type, field.TableName))
        {
            ((PunchClock)modelEntity).OrderLineUserDefinedValues.TryGetValue(field.BindName, out val);
        }
        else
        {
            modelEntity.UserDefinedValuesFromServer.TryGetValue(field.BindName, out val);
        }

        // A missing key leaves val null, so an absent value and a null value both return null
        // rather than an empty string.
        if (val == null)
        {
            return null;
        }
        return val.ToString();
    }

    public static Tuple<UserDefinedListValue, List<UserDefinedListValue>> CollectListData(int? id, UserDefinedField field)
    {
        // A field with no list or no list values gives an empty list and a null selection. A null
        // id, or an id that isn't in the list, also gives a null selection.
        var valuesList = field.UserDefinedList != null && field.UserDefinedList.UserDefinedListValue != null
            ? field.UserDefinedList.UserDefinedListValue.ToList()
            : new List<UserDefinedListValue>();

        return new Tuple<UserDefinedListValue, List<UserDefinedListValue>>(
            valuesList != null ? valuesList.FirstOrDefault(x => x.Id == id) : null,
            valuesList);
    }

    public static int? Parse(string value)
    {
        // Null, empty or non-numeric text such as "12a" returns null, while "42" returns 42.
        if (!int.TryParse(value, out int num))
        {
            return null;
        }

        return num;
    }
}
