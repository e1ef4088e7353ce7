namespace Forms
{
    /// <summary>
    /// Keys of theme resources (in LightResourceDictionary and DarkResourceDictionary) that views set
    /// as dynamic resources by name.
    /// </summary>
    public static class StyleTemplates
    {
        public const string DefaultTextColor = nameof(DefaultTextColor);
        public const string DefaultQuestionBackgroundColor = nameof(DefaultQuestionBackgroundColor);
        public const string QuestionBorderColor = nameof(QuestionBorderColor);
    }
}
