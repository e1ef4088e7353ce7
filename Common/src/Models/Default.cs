/*
 * Holds a value for one named field of a named model entity, keyed by Id.
 */
using Pelravel.Common.Models;
using Newtonsoft.Json;
using SQLite;

namespace Common.Models
{
    public class Default
    {
        public int Id { get; set; }
        public string Value { get; set; }
        public string Field { get; set; }
        public string ModelEntityName { get; set; }
    }
}
