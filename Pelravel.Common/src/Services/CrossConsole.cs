/*
 * Shared access point to a single CommonConsole instance via the inherited Current.
 */
using Pelravel.Common.Interfaces;
using Pelravel.Common.Models;
using Pelravel.Common.Services;

namespace Pelravel.Common.Services
{
    public class CrossConsole : BaseService<CommonConsole>
    {

    }

}
