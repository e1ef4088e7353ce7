/*
 * Contract for view models that load their data asynchronously and report their loading and
 * initialization state.
 */
using System.Threading.Tasks;

namespace ViewModels
{
    public interface IAsyncViewModel : IViewModel
    {
        bool IsLoading { get; }
        bool Initialized { get; }

        Task Initialize();

        Task LoadData();
    }
}
