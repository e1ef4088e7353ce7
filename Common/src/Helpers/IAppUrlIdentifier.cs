/*
 * Contract exposing a settable default URL string.
 */
namespace Common.Helpers
{
    public interface IAppUrlIdentifier
    {
        string DefaultURL { get; set; }
    }
}
