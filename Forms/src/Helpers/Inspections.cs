namespace Forms.Helpers
{
    /// <summary>
    /// Inspection constants; QuestionTypes names the question type codes (QuestionType.CodeNumber).
    /// </summary>
    public static class Inspections
    {
        public enum QuestionTypes
        {
            ComboPicker,
            PickList
        }
    }
}
