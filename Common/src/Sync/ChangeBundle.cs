/*
 * Groups one entity's type name and id with its local changes and a JSON patch object, all as
 * settable properties.
 */
using static Common.Database.DM;
using Common.Models;
using System.Collections.Generic;

namespace Common.Sync
{
	public class ChangeBundle
	{
		public string EntityType { get; set; }
		public int EntityId { get; set; }
		public IEnumerable<LocalChange> LocalChanges { get; set; }
		public Newtonsoft.Json.Linq.JObject PatchContent { get; set; }
	}
}
