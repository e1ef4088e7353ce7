/*
 * Same shared-instance access for any console implementation V, with one instance per V.
 */
using Pelravel.Common.Interfaces;
using Pelravel.Common.Models;
using Pelravel.Common.Services;

namespace Pelravel.Common.Services
{    
    public class CrossConsole<V> : BaseService<V>  where V: class, IConsole
    {

    }

}
