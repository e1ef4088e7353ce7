/*
 * Base contract that reports only whether formatting is currently under way.
 */
namespace Pelravel.MobileServices.Abstractions
{
    public interface IDataFormatter
    {
        bool IsFormatting { get; }
    }
}
