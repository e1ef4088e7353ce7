/*
 * Turns a nullable date and a mixed list of line objects into a history cell. The date picks the
 * cell's group heading. Each line is either a LineBuilder, flattened by joining its non-blank
 * parts, or a plain non-blank string; any other object is dropped. LineBuilder stores parts as
 * strings and joins them only when ToString is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Extensions;
using Common.Helpers;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    public class LineBuilder : List<string>
    {
        string _sep;

        public LineBuilder(string sep = " - ")
        {
            _sep = sep;
        }

        /// <summary>
        /// Null objects are skipped here. Non-null ones are stored through their ToString, which
        /// may still be blank; blank parts are filtered out later, when joining.
        /// </summary>
        public void AddObject(object o)
        {
            if (o != null)
                Add(o.ToString());
        }

        public override string ToString()
        {
            // Blank parts are removed before joining, so separators never double up: parts "A",
            // "", "B" give "A - B" with the default separator.
            return string.Join(_sep, this.Where(x => !string.IsNullOrWhiteSpace(x)));
        }
    }

    public class HistoryEntityCellViewModel : EntityCellViewModel
    {
        public DateTime? DT { get; set; }

        public HistoryEntityCellViewModel(DateTime? dt, IEnumerable<object> lines, IAppSettings appSettings)
            : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()),appSettings)
        {
            DT = dt;
            GroupID = SetGroup(DT);

            var strs = new List<string>();
            // Objects that are neither LineBuilder nor string, such as numbers, are ignored. A
            // LineBuilder whose parts are all blank still adds an empty line.
            foreach (var obj in lines.Where(x => x != null))
            {
                if (obj is LineBuilder builder)
                {
                    strs.Add(builder.ToString());
                }
                else if (obj is String str && !string.IsNullOrWhiteSpace(str))
                {
                    strs.Add(str);
                }
            }

            SetLines(strs);
        }

        public static string SetGroup(DateTime? obj)
        {
            // null means unscheduled
            if (!obj.HasValue)
                return LLR.Instance.Unscheduled;

            // Both sides are compared as calendar dates, so time of day is ignored. A date two or
            // more days away in either direction falls through to the current culture's short date
            // format.
            DateTime today = DateTime.Now.Date;
            DateTime dt = obj.UtcToLocal().Date;

            if (dt == today.AddDays(-1))
                return LLR.Instance.MobileYesterday;

            if (dt == today)
                return LLR.Instance.MobileToday;

            if (dt == today.AddDays(1))
                return LLR.Instance.MobileTomorrow;

            return dt.ToString("d");
        }
    }
}
