namespace Forms.Views
{
    public static class AssignExtensions
    {
        /// <summary>
        /// Stores the element in a field while it is built inside an initializer, and hands it on.
        /// </summary>
        public static T Assign<T>(this T element, out T field)
        {
            field = element;
            return element;
        }
    }
}
