/*
 * Format detail levels, running from none through short and long to full.
 */
namespace Pelravel.CustomForms
{
    public enum AbstractFormatStyle
    {
        None,
        Short,
        Long,
        Full
    }
}
