/*
 * Reports front and rear camera presence, alongside an async Initialize that yields a bool.
 */
using System.Threading.Tasks;

namespace Pelravel.MobileServices.Abstractions
{
    public interface IHardwareInfo
    {
        Task<bool> Initialize();
        bool HasRearCamera { get; }
        bool HasFrontCamera { get; }
    }
}
