using System.Linq.Expressions;

namespace Common.Extensions
{
    /// <summary>
    /// Utiility class to create TableQuery.OrderBy clauses dynamically.
    /// </summary>
    public class SortColumn
    {
        /// <summary>
        /// The expression to use when using LINQ, this should be for the field on the model within the list.
        /// </summary>
        public LambdaExpression LambdaExpr { get; }

        /// <summary>
        /// The name of the field.
        /// </summary>
        public string FieldName { get; }

        /// <summary>
        /// Whether the sorting is Descending or not.
        /// </summary>
        public bool Descending { get; }

        /// <summary>
        /// Creates a new instance of <see cref="SortColumn"/> that uses the provided <param name="fieldName"/>.
        /// </summary>
        /// <param name="fieldName">The name of the field to sort by.</param>
        /// <param name="descending">Whether the sort should be Descending or not.</param>
        public SortColumn(string fieldName, bool descending)
        {
            // Only the name is kept; LambdaExpr stays null, so callers must check FieldName to
            // know which form of sort to apply.
            FieldName = fieldName;
            Descending = descending;
        }

        /// <summary>
        /// Creates a new instance of <see cref="SortColumn"/> that uses the provided <param name="lambdaExpression"/>.<para/>
        /// This expression must be a valid LINQ expression to allow the sorting to work correctly.
        /// </summary>
        /// <param name="lambdaExpression">The expression used to perform the sort.</param>
        /// <param name="descending">Whether the sort should be Descending or not.</param>
        public SortColumn(LambdaExpression lambdaExpression, bool descending)
        {
            // This form leaves FieldName empty rather than null, so an empty FieldName marks an
            // expression-based sort.
            LambdaExpr = lambdaExpression;
            FieldName = string.Empty;
            Descending = descending;
        }
    }
}
