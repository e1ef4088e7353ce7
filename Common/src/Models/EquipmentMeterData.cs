/*
 * One meter entry for a piece of equipment: name, number, location flag, a text Value beside a
 * numeric Reading, coordinates, a count and timestamps.
 */
using System;

namespace Common.Models
{
    public class EquipmentMeterData
    {
        public int Id { get; set; }
        public string EquipmentMeterName { get; set; }
        public string EquipmentMeterNumber { get; set; }
        public bool IsLocation { get; set; }
        /// <summary>
        /// Value is text, while Reading below is a nullable double, and this class does not tie one
        /// to the other.
        /// </summary>
        public string Value { get; set; }
        public string CodeNumber { get; set; }
        public double? Reading { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public DateTime? CreatedDateTime { get; set; }
        public int? Count { get; set; }
        public DateTime? DateMeterRead { get; set; }
    }
}
