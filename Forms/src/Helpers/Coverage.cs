namespace Forms.Helpers
{
    /// <summary>
    /// Coverage that applies to a given line (order line)
    /// </summary>
    public enum Coverage
    {
        /// <summary>
        /// A line is covered either for parts or for labor.
        /// </summary>
        Parts, Labor
    }
}
