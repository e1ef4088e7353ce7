/*
 * Two ways to filter lines; Segment is 0 and so the default value.
 */
namespace Forms.ViewModels
{
    public enum LineFilter
    {
        Segment,
        LineType,
    }
}
