/*
 * Describes a query text builder for a model type T, split into one method per clause from select
 * to limit, plus CreateQuery returning a single string.
 */
using Common.Models;
using System.Collections.Generic;
using System.Text;

namespace Forms.Helpers
{
    public interface IDatabaseQueryable<T> where T : class, ISPXModel
    {
        IEnumerable<string> DesiredPropertiesForQuery { get; }

        /// <summary>
        /// Taking the section as a Func defers producing its text until the implementation invokes
        /// it.
        /// </summary>
        void TryAppend(StringBuilder sb, System.Func<string> sectionToAppend);

        string CreateQuery();

        string CreateSelectSection();

        string CreateSelectSection(IEnumerable<string> desiredProperties);

        string CreateFromSection();

        string CreateJoinSection();

        string CreateWhereSection();

        string CreateGroupBySection();

        string CreateOrderBySection();

        string CreateLimitSection();
    }
}
