namespace Forms
{
    /// <summary>
    /// Codes the app's SQL names: the meter type of a failed reading and the task button that
    /// opens bulk inspection.
    /// </summary>
    public static class Constants
    {
        public static class METER_READING
        {
            public static class METER_TYPE
            {
                public const string FAIL = nameof(FAIL);
            }
        }

        public static class TaskButtons
        {
            public static class LINK_TYPE
            {
                public const string BulkInspect = nameof(BulkInspect);
            }
        }
    }
}
