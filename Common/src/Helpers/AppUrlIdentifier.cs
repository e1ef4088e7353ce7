/*
 * Holds a settable default URL behind the IAppUrlIdentifier interface.
 */
namespace Common.Helpers
{
    public class AppUrlIdentifier : IAppUrlIdentifier
    {
        public string DefaultURL { get; set; }
    }
}
